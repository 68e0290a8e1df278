/*
 * Keeps one project's DNP3, EVT and Modbus file names and contents in static fields, and moves
 * them to and from a single XML project file. ReadXMLFile reads the whole file as text and pulls
 * sections out with non-greedy, case-insensitive regular expressions instead of an XML parser. It
 * fills the static buffers and rebuilds ListCommandFiles from each CommandFile section.
 * SaveXMLFile writes the same layout back through one shared XmlTextWriter, emitting names and
 * contents raw so that their text is stored unchanged. Because all state is static, a read
 * replaces whatever the previous project held.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
namespace CommsEditor
{
    static class XMLFileStream
    {
        private static string m_XMLFileName = "";
        private static string m_DNP3FileName="";
        private static string m_EVTFileName="";
        private static string m_MODBUSFileName="";
        private static string m_DNP3Buffer="";
        private static string m_EVTBuffer="";
        private static string m_ModbusBuffer="";
        public const string ProjectSection = "Comms Project";
        public const string DNP3Section = "DNP3";
        public const string EVTSection = "EVT";
        public const string ModbusSection = "MODBUS";
        public const string CommandSection = "CommandFile";
        public const string FileNameSection = "FileName";
        public const string ContentSection = "Content";
        
        
        public const string TimeStampSection="LastSave";

        /// <summary>
        /// Shared by SaveXMLFile and WriteFileSection; WriteFileSection only works while
        /// SaveXMLFile has this writer open.
        /// </summary>
        private static XmlTextWriter XMLWrite;
        public static string XMLFileName
        {
            get { return m_XMLFileName; }
            set { m_XMLFileName = value; }
        }
        public static string DNP3FileName
        {
            get { return m_DNP3FileName; }
            set { m_DNP3FileName = value; }
        }
        public static string EVTFileName
        {
            get { return m_EVTFileName; }
            set { m_EVTFileName = value; }
        }
        public static string ModbusFileName
        {
            get { return m_MODBUSFileName; }
            set { m_MODBUSFileName = value; }
        }

        public static string DNP3Buffer
        {
            get { return m_DNP3Buffer; }
            set { m_DNP3Buffer = value; }
        }
        public static string EVTBuffer
        {
            get { return m_EVTBuffer; }
            set { m_EVTBuffer = value; }
        }
        public static string ModbusBuffer
        {
            get { return m_ModbusBuffer; }
            set { m_ModbusBuffer = value; }
        }

        /// <summary>
        /// SectionName is inserted into the pattern as is, so it is read as regex syntax. Only the
        /// first match is used, and no match gives "". For example, SectionName "FileName" on
        /// "&lt;filename&gt; a.cfg &lt;/FileName&gt;" yields "a.cfg", since case is ignored and the
        /// capture is trimmed.
        /// </summary>
        public static string GetXMLSection(string Buffer, string SectionName)
        {
            string Value = "";
            Regex myRegex;
            string Expression = "<SECTION_NAME>(.*?)</SECTION_NAME>";
            Expression = Expression.Replace("SECTION_NAME", SectionName);
            myRegex = new Regex(Expression, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            Value = ReturnMatchGroup1FromExpression(Buffer,myRegex);
            return Value;
        }
        /// <summary>
        /// Returns every non-overlapping match, untrimmed, or an empty array when none match.
        /// Because matching is non-greedy, a nested tag of the same name ends the capture at its
        /// first closing tag.
        /// </summary>
        public static string[] GetXMLSections(string Buffer, string SectionName)
        {
            string[] Value;
            Regex myRegex;
            string Expression = "<SECTION_NAME>(.*?)</SECTION_NAME>";
            Expression = Expression.Replace("SECTION_NAME", SectionName);
            myRegex = new Regex(Expression, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            Value = ReturnMatchesGroup1FromExpression(Buffer, myRegex);
            return Value;           
        }
        /// <summary>
        /// The buffers are emptied and XMLFileName is set before the file is opened. If opening
        /// fails, the buffers are already empty and XMLFileName already holds the new path.
        /// </summary>
        public static void ReadXMLFile(string XMLFile)
        {
            string Buffer;
            string[] CommandFiles;
            Buffer = "";
            ModbusBuffer = Buffer;
            EVTBuffer = Buffer;
            DNP3Buffer = Buffer;
            XMLFileName = XMLFile;
            using (StreamReader fs = new StreamReader(XMLFile))
            {
                Buffer = fs.ReadToEnd();
            }
            CommandFiles = GetXMLSections(Buffer, CommandSection);
            // Cleared before adding, so loading a project does not append to the command files of
            // the previous one.
            ListCommandFiles.ClearList();
            GetSingleFile(Buffer,ref m_DNP3Buffer,ref m_DNP3FileName,DNP3Section);
            GetSingleFile(Buffer, ref m_EVTBuffer, ref m_EVTFileName, EVTSection);
            GetSingleFile(Buffer, ref m_ModbusBuffer, ref m_MODBUSFileName, ModbusSection);
            // Each CommandFile section becomes one CommandFile, with its FileName and Content
            // captured and trimmed.
            foreach (string CommandFile in CommandFiles)
            {
                ListCommandFiles.AddCommandFile( new CommandFile { RelayFileName = GetXMLSection(CommandFile, FileNameSection), 
                                                                   FileBuffer = GetXMLSection(CommandFile,ContentSection )
                                                                });
            }
        }
        /// <summary>
        /// Writes straight into the backing fields through ref. A missing section gives "" for both
        /// the name and the content, because searching an empty string finds no match.
        /// </summary>
        static void GetSingleFile(string XMLBuffer, ref string Buffer, ref string FileName, string Section)
        {            
            string SectionBuffer;
            SectionBuffer = GetXMLSection(XMLBuffer, Section);
            FileName = GetXMLSection(SectionBuffer, FileNameSection);
            Buffer = GetXMLSection(SectionBuffer, ContentSection);
        }
        /// <summary>
        /// The parameter hides the XMLFileName property, so saving to a path does not update the
        /// stored name. An empty path returns false without writing anything.
        /// </summary>
        public static bool SaveXMLFile(string XMLFileName)
        {
            bool flag = true;
            try
            {
                if (XMLFileName == "")
                {
                    return false;
                }
                XMLWrite = new XmlTextWriter(XMLFileName, null);
                XMLWrite.Formatting = Formatting.Indented;
                XMLWrite.Indentation = 2;
                XMLWrite.WriteStartDocument();
                XMLWrite.WriteStartElement(ProjectSection);
                // The DNP3 section is always written, even when its buffer is empty.
                // Path.GetFileName keeps only the bare name: "C:\proj\a.dnp" is stored as "a.dnp".
                WriteFileSection(Path.GetFileName(DNP3FileName), DNP3Buffer, DNP3Section);
                // The EVT and Modbus sections are both written when either buffer holds text, so
                // a Modbus section is kept with an empty EVT buffer (read back as DNP3 only).
                if (EVTBuffer != "" || ModbusBuffer != "")
                {
                    WriteFileSection(Path.GetFileName(EVTFileName), EVTBuffer, EVTSection);
                    WriteFileSection(Path.GetFileName(ModbusFileName), ModbusBuffer, ModbusSection);
                }
                // Command files go inside the root element, after the single-file sections and
                // before the root is closed.
                ListCommandFiles.WriteXML(XMLWrite);
                XMLWrite.WriteEndElement();
                XMLWrite.WriteEndDocument();
                XMLWrite.Close();
            }
            catch (Exception eee)
            {
                // Any failure while writing is reported in a message box and makes the method
                // return false.
                MessageBox.Show(eee.Message, "Error with SaveXMLFile", MessageBoxButtons.OK, MessageBoxIcon.Error);
                flag = false;
            }
            finally
            {
                // Releases the file when an exception interrupts writing before the Close call in
                // the try block.
                if (XMLWrite != null)
                {
                    XMLWrite.Close();
                }
                
            }
            return flag;
        }
        /// <summary>
        /// Writes Section, then FileName and Content inside it. WriteRaw skips escaping, so
        /// characters such as '&lt;' or '&amp;' in the buffer land in the file as is. That is what
        /// lets the regex reader return the buffer verbatim.
        /// </summary>
        static void WriteFileSection(string FileName, string Buffer,string Section)
        {
            XMLWrite.WriteStartElement(Section);
            XMLWrite.WriteStartElement(FileNameSection);
            XMLWrite.WriteRaw(FileName);
            XMLWrite.WriteEndElement();
            XMLWrite.WriteStartElement(ContentSection);
            XMLWrite.WriteRaw(Buffer);
            XMLWrite.WriteEndElement();
            XMLWrite.WriteEndElement();
        }
        

        /// <summary>
        /// Group 1 is the text between the tags, with surrounding whitespace trimmed off.
        /// </summary>
        private static string ReturnMatchGroup1FromExpression(string Buffer, Regex Expression)
        {
            Match myMatch = Expression.Match(Buffer);
            string Value = "";
            if (myMatch.Success)
            {
                Value = myMatch.Groups[1].ToString().Trim();
            }
            return Value;
        }
        /// <summary>
        /// Captures are left untrimmed because each one is parsed further with GetXMLSection, which
        /// trims its own results.
        /// </summary>
        private static string[] ReturnMatchesGroup1FromExpression(string Buffer, Regex Expression)
        {
            MatchCollection myMatch = Expression.Matches(Buffer);
            string[] Value;
            List<string> MatchList = new List<string>();
            foreach (Match match in myMatch)
            {
                MatchList.Add(match.Groups[1].ToString());
            }
            Value = MatchList.ToArray();
            return Value;
        }
    }
}
