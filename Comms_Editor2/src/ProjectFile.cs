/*
 * Packs every file of a session folder into one project file and unpacks it again.
 * SaveSessionToProject writes XML-like text in which each file becomes a block labelled by its
 * extension, holding its bare name in FileName tags and its raw text, copied verbatim, in Content
 * tags. OpenProjectToSession reads the whole project back as plain text. ProcessFileAsText then
 * finds each FileName/Content pair by case-insensitive string search rather than by XML parsing,
 * and writes each content into the session folder under that name.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;

namespace Comms_Editor2
{
    class ProjectFile
    {
        #region Projects Work with XML reader
        private static XmlDocument ReadXmlDoc(string FileName)
        {
            XmlTextReader r = new XmlTextReader("file://" + FileName);
            r.Namespaces = false;
            r.XmlResolver = null;
            XmlDocument d = new XmlDocument();
            d.Load(r);
            r.Close();
            return d;
        }
        #endregion
        #region Projects Work with Plain text reader
        /// <summary>
        /// For each block, the loop skips the 10 characters of the opening FileName tag and takes
        /// the text up to its closing tag. It then finds Content, skips its 9 characters and writes
        /// the text up to the closing Content tag. Any missing tag throws, so the caller sees an
        /// exception instead of a false result, and files written for earlier blocks stay on disk.
        /// </summary>
        static bool ProcessFileAsText(string Folder, string content)
        {
            bool Ok = true;
            int IdxFn = 0;
            while (0 < (IdxFn = content.IndexOf("<FileName>", IdxFn, StringComparison.CurrentCultureIgnoreCase)))
            {
                IdxFn += 10; //skip <FileName>
                int IdxFnEnd = content.IndexOf("</FileName>", IdxFn, StringComparison.CurrentCultureIgnoreCase);
                if (0 < IdxFnEnd)
                {
                    string fn = content.Substring(IdxFn, IdxFnEnd - IdxFn);
                    IdxFn = content.IndexOf("<Content>", IdxFn + 11, StringComparison.CurrentCultureIgnoreCase);
                    if (0 < IdxFn)
                    {
                        IdxFn += 9;
                        IdxFnEnd = content.IndexOf("</Content>", IdxFn, StringComparison.CurrentCultureIgnoreCase);
                        if (0 < IdxFnEnd)
                        {
                            // Resolves the name against the folder and refuses any name that lands
                            // outside it or on the folder itself. For example, with folder C:\S
                            // the name ..\x.cmd resolves to C:\x.cmd, which does not start with
                            // C:\S\, so it throws. The trailing separator keeps C:\S2\a from
                            // passing as a path inside C:\S.
                            string baseDir = Path.GetFullPath(Folder + "\\");
                            string target = Path.GetFullPath(Path.Combine(baseDir, fn));
                            if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || target.Length <= baseDir.Length)
                            {
                                Ok = false;
                                throw new Exception("ProcessFileAsText: invalid file name " + fn);
                            }
                            fn = target;
                            // Overwrites any existing session file of the same name.
                            File.WriteAllText(fn, content.Substring(IdxFn, IdxFnEnd - IdxFn));
                        }
                        else
                        {
                            Ok = false;
                            throw new Exception("ProcessFileAsText: </Content> not found");
                        }
                    }
                    else
                    {
                        Ok = false;
                        throw new Exception("ProcessFileAsText: <Content> not found");
                    }
                }
                else
                {
                    Ok = false;
                    throw new Exception("ProcessFileAsText: </FileName> not found");
                }
            }
             
            return Ok;
        }

        /// <summary>
        /// Reads the whole project into memory. Any exception from reading, from a malformed block
        /// or from a name outside the folder is shown in a message box and gives false.
        /// </summary>
        public static bool OpenProjectToSession(string SessionFolder, string FileName)
        {
            bool Ok = false;

            try
            {
                Ok = ProcessFileAsText(SessionFolder, File.ReadAllText(FileName));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Error", MessageBoxButton.OK);

            }
            return Ok;
        }

        /// <summary>
        /// Strips the folder from the file name, so reading restores the file into whatever session
        /// folder is passed then. The text goes directly after the opening Content tag and directly
        /// before the closing one, with no added newline, so ProcessFileAsText extracts exactly the
        /// original text.
        /// </summary>
        private static void DoWriteBlock(System.IO.StreamWriter wtr, string Key, string FileName)
        {
            wtr.WriteLine("  <" + Key + ">");
            wtr.WriteLine("    <FileName>" + Path.GetFileName(FileName) + "</FileName>");
            wtr.Write("    <Content>");
            wtr.Write(File.ReadAllText(FileName));
            wtr.WriteLine("</Content>");
            wtr.WriteLine("  </" + Key + ">");
        }
        /// <summary>
        /// Lists only the top-level files of the session folder. The block key comes from the first
        /// suffix that matches, case-insensitively; .cmd and .idr both map to CommandFile, and any
        /// other file maps to FILE. Reading ignores the key. On any exception, a partly written
        /// project is left on disk and false is returned without a message.
        /// </summary>
        public static bool SaveSessionToProject(string SessionFolder, string FileName)
        {
             bool Ok = false;
             try
             {
                 using (var filestream = new FileStream(FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                 using (var file = new StreamWriter(filestream))
                 {
                     file.WriteLine("<?xml version=\"1.0\"?>");
                     file.WriteLine("<Comms Project>");
                     string[] files = Directory.GetFiles(SessionFolder);
                     foreach (string str in files)
                     {
                         if (str.EndsWith(".2.dnp3", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "DNP3", str);
                         }
                         else if (str.EndsWith(".cmd", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "CommandFile", str);
                         }
                         else if (str.EndsWith(".2.evt", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "EVT", str);
                         }
                         else if (str.EndsWith(".2.i01", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "IEC101", str);
                         }
                         else if (str.EndsWith(".idr", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "CommandFile", str);
                         }
                         else if (str.EndsWith(".modbus", StringComparison.CurrentCultureIgnoreCase))
                         {
                             DoWriteBlock(file, "MODBUS", str);
                         }
                         else
                         {
                             DoWriteBlock(file, "FILE", str);
                         }
                     }
                     file.WriteLine("</Comms Project>");
                     file.Close();
                     filestream.Close();
                     Ok = true;
                 }
             }
             catch (Exception)
             {
             }
             return Ok;
        }
        #endregion
    }
}
