/*
 * Keeps one process-wide list of CommandFile objects and applies operations across all of them.
 * Files enter through AddCommandFile or OpenCommandFiles and leave only through ClearList.
 * Renumbering, timestamping, saving, size reporting and XML export each loop over the whole list.
 * Sending first stamps and saves every file into RelayCommunications.TempFolder, then sends the
 * saved copies, so the relay receives the in-memory content with the new stamp.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace CommsEditor
{
    public static class ListCommandFiles
    {
        private static List<CommandFile> m_AllCommandFiles = new List<CommandFile>();
        public const string XML_TITLE = "CommandFile";

        public static int CommandFileCount
        {
            get
            {
                return m_AllCommandFiles.Count;
            }
        }

        public static void AddCommandFile(CommandFile CmdFile)
        {
            m_AllCommandFiles.Add(CmdFile);
        }

        /// <summary>
        /// Loads the whole file into the buffer but keeps only the file name, so later saves go to
        /// whichever folder is passed in.
        /// </summary>
        public static void AddCommandFile(string FileLocation)
        {
            CommandFile CommFile = new CommandFile();
            CommFile.RelayFileName = Path.GetFileName(FileLocation);
            using (StreamReader FileReader = new StreamReader(FileLocation))
            {
                CommFile.FileBuffer = FileReader.ReadToEnd();
            }
            m_AllCommandFiles.Add(CommFile);
        }

        public static void OpenCommandFiles(List<CommandFile> CommandFiles)
        {
            foreach (CommandFile CmdFile in CommandFiles)
            {
                m_AllCommandFiles.Add(CmdFile);
            }
        }

        /// <summary>
        /// Applies the same renumbering to every loaded file, so a changed pair stays consistent
        /// across them.
        /// </summary>
        public static void IECValueChanged(int OldInf, int OldFun, int NewInf, int NewFun)
        {
            foreach (CommandFile CommandFile in m_AllCommandFiles)
            {
                CommandFile.ValueChanged(OldInf, OldFun, NewInf, NewFun);
            }
        }

        /// <summary>
        /// Returns true only when every file has a .cmd or .IDR extension and every send succeeds.
        /// A file with any other extension is not sent and sets the result false, but the loop
        /// continues. Because &amp;= does not short-circuit, SendCmdFileToRelay is still called
        /// after an earlier failure.
        /// </summary>
        public static bool SendCommandFilesToRelay(IntPtr ProgressBarHandle, string TimeStamp)
        {
            string SendFileName = "";
            bool Send = true;
            // Stamping comes before saving so the temp copies carry the new time; the in-memory
            // buffers are changed as well.
            WriteTimeStamp(TimeStamp);
            SaveCommandFiles(RelayCommunications.TempFolder);
            foreach (CommandFile CommFile in m_AllCommandFiles)
            {
                if ((Path.GetExtension(CommFile.RelayFileName).ToLower() == CommandFile.CMD_EXT.ToLower())
                    || (Path.GetExtension(CommFile.RelayFileName).ToLower() == CommandFile.IDR_EXT.ToLower()))
                {
                    SendFileName = Path.Combine(RelayCommunications.TempFolder, Path.GetFileName(CommFile.RelayFileName));
                    Send &= RelayCommunications.SendCmdFileToRelay(ProgressBarHandle, Path.GetFileName(CommFile.RelayFileName), SendFileName);
                }
                else
                {
                    Send = false;
                }
            }
            return Send;
        }

        /// <summary>
        /// Saves each file under its own name in FolderLocation, overwriting any existing file of
        /// that name.
        /// </summary>
        public static void SaveCommandFiles(string FolderLocation)
        {
            string FileLocation = "";
            foreach (CommandFile CommFile in m_AllCommandFiles)
            {
                FileLocation = Path.Combine(FolderLocation, Path.GetFileName(CommFile.RelayFileName));
                CommFile.SaveCommandFile(FileLocation);
            }
        }

        public static void WriteXML(XmlTextWriter XmlFileWriter)
        {
            foreach (CommandFile CommFile in m_AllCommandFiles)
            {
                XmlFileWriter.WriteStartElement(XML_TITLE);

                XmlFileWriter.WriteStartElement("FileName");
                XmlFileWriter.WriteString(CommFile.RelayFileName);
                XmlFileWriter.WriteEndElement();//FileName

                XmlFileWriter.WriteStartElement("Content");
                // WriteRaw inserts the buffer without XML escaping, so the content is stored
                // exactly as written.
                XmlFileWriter.WriteRaw(CommFile.FileBuffer);
                XmlFileWriter.WriteEndElement();//Content

                XmlFileWriter.WriteEndElement();//CommandFile
            }
        }

        /// <summary>
        /// Saves all files to the temp folder first so the lengths reflect the current buffers.
        /// Returns the summed byte length of the files whose extension matches Extension regardless
        /// of case, or 0 if none match.
        /// </summary>
        public static float GetFileSizes(string Extension)
        {
            float FileSize = 0;
            SaveCommandFiles(RelayCommunications.TempFolder);
            foreach (CommandFile CommFile in m_AllCommandFiles)
            {
                if (Path.GetExtension(CommFile.RelayFileName).ToLower() == (Extension.ToLower()))
                {
                    FileInfo ComNetFileInfo = new FileInfo(Path.Combine(RelayCommunications.TempFolder, CommFile.RelayFileName));
                    FileSize += ComNetFileInfo.Length;
                }
            }
            return FileSize;
        }

        /// <summary>
        /// Puts TimeStamp followed by the current time as ddMMyyyy HH:mm:ss on the first line of
        /// each file. The first line is replaced if it already starts with TimeStamp, otherwise the
        /// stamp is inserted above it. An empty buffer just receives the stamp.
        /// </summary>
        public static void WriteTimeStamp(string TimeStamp)
        {
            foreach (CommandFile CommFile in m_AllCommandFiles)
            {
                StringReader sr = new StringReader(CommFile.FileBuffer);
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                //read the first line to see if there is already a timestamp
                string line = sr.ReadLine();
                if (line != null && line.StartsWith(TimeStamp))
                {//there is already a timestamp so change the old timestamp
                    sw.WriteLine(TimeStamp + System.DateTime.Now.ToString("ddMMyyyy HH:mm:ss"));
                }
                else
                {//there is no timestamp, add a new one
                    sw.WriteLine(TimeStamp + System.DateTime.Now.ToString("ddMMyyyy HH:mm:ss"));
                    if (line != null)
                        sw.WriteLine(line);
                }
                // The rest of the buffer follows unchanged after the stamp and, when kept, the
                // original first line.
                sw.Write(sr.ReadToEnd());
                CommFile.FileBuffer = sw.ToString();
            }
        }

        public static void ClearList()
        {
            m_AllCommandFiles.Clear();
        }

    }
}
