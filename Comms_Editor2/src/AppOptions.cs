/*
 * Keeps four application options and stores them as XML in Options.xml under the user's roaming
 * application-data folder. AppOptions is the serializable data holder, and its Category and
 * Description attributes group and label the properties for designer tools such as a property
 * grid. COptions wraps one AppOptions instance and loads it from the file in its constructor. Its
 * pass-through properties change only memory, so values reach disk only when Save is called. A
 * load replaces the whole instance only when the file deserializes with no unknown elements or
 * attributes; otherwise the built-in defaults stay.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.IO;
using System.Xml;

namespace Comms_Editor2
{
    public class AppOptions
    {
        /// <summary>
        /// These field initializers are the values in effect when no options file is read.
        /// XmlSerializer also leaves them in place for any element missing from a loaded file.
        /// </summary>
        private string _UDP_Address = "192.0.0.1";
        private ushort _UDP_Port = 50000;
        private bool _UDP_IsUsed = false;
        private bool _ShowOpenSessionFolder = false;
        /// <summary>
        /// Ip address for the UDP connection
        /// </summary>
        [Description("IP address for UDP connection")]
        [Category("Options")]
        public string UDP_Address
        {
            get { return _UDP_Address; }
            set { _UDP_Address = value; }
        }
        /// <summary>
        /// Remote port to use for UDP connection
        /// </summary>
        [Category("Options")]
        [Description("Remote port for UDP connection")]
        public ushort UDP_Port
        {
            get { return _UDP_Port; }
            set { _UDP_Port = value; }
        }
        /// <summary>
        /// Use UDP for slave connect?
        /// </summary>
        [Description("Use the UDP for connections")]
        [Category("Options")]
        public bool UDP_IsUsed
        {
            get { return _UDP_IsUsed; }
            set { _UDP_IsUsed = value; }
        }
        /// <summary>
        /// Show the option to open the session folder
        /// </summary>
        [Category("Options")]
        [Description("Show Open Session Folder")]
        public bool ShowOpenSessionFolder
        {
            get { return _ShowOpenSessionFolder; }
            set { _ShowOpenSessionFolder = value; }
        }
	}
    class COptions
    {
    	/// <summary>
    	/// ReadAppSettings replaces this instance after a successful load. The properties below
    	/// therefore read through to whichever instance is current rather than holding their own
    	/// copies.
    	/// </summary>
    	private AppOptions opts = new AppOptions();
    	public string UDP_Address { get { return opts.UDP_Address; } set { opts.UDP_Address = value; } }
    	public UInt16 UDP_Port { get { return opts.UDP_Port; } set { opts.UDP_Port = value; } }
    	public bool UDP_IsUsed { get { return opts.UDP_IsUsed; } set { opts.UDP_IsUsed = value; } }
        public bool ShowOpenSessionFolder { get { return opts.ShowOpenSessionFolder; } set { opts.ShowOpenSessionFolder = value; } }
    	
        /// <summary>
        /// Class constructor.
        /// </summary>
        public COptions()
        {
            ReadAppSettings();
        }
        /// <summary>
        /// Builds the per-user folder path, ending in a backslash, and creates the folder when it
        /// is absent. CreateDirectory does nothing if the folder already exists, so Save and
        /// ReadAppSettings never meet a missing folder. With bAppendFileName true, the result is
        /// that folder plus Options.xml.
        /// </summary>
        private string GetOptionsFileName(bool bAppendFileName)
        {
           string StartFilepath =	System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\DRARODEX\CommsEditor\";
           Directory.CreateDirectory(StartFilepath); 
            if (bAppendFileName)
                StartFilepath += "Options.xml";

            return StartFilepath;
        }
        /// <summary>
        /// Unknown node handler
        /// </summary>
        /// <param name="sender">
        /// Standard parameter
        /// </param>
        /// <param name="e">
        /// Standard parameter
        /// </param>
        private void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
            // XmlSerializer raises this for an element it cannot map onto AppOptions. The
            // exception aborts Deserialize and is caught in ReadAppSettings, so a file with one
            // extra element is ignored as a whole.
            throw new System.Exception("Unknown Node:" + e.Name + "\t" + e.Text);
        }

        /// <summary>
        /// Unknown attribute handler
        /// </summary>
        /// <param name="sender">
        /// Standard parameter
        /// </param>
        /// <param name="e">
        /// Standard parameter
        /// </param>
        private void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            XmlAttribute attr = e.Attr;
            // An unmapped attribute gets the same treatment: the whole load is abandoned and the
            // defaults are kept.
            throw new System.Exception("Unknown attribute " +
            attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// Write the options to it's default file
        /// </summary>
        public void Save()
        {
            // Serializes the current instance and overwrites any earlier Options.xml. The root
            // type is AppOptions, the same type ReadAppSettings deserializes.
            XmlSerializer serializer = new XmlSerializer(typeof(AppOptions));
            TextWriter textWriter =
                new StreamWriter(GetOptionsFileName(true));
            serializer.Serialize(textWriter, opts);
            textWriter.Close();
        }

        /// <summary>
        /// Read the options from it's default file
        /// </summary>
        private void ReadAppSettings()
        {
            // Any exception from here on is swallowed, so the constructor does not fail because of
            // the options file.
            try
            {
                string sFilePath = GetOptionsFileName(true);
                // Known values are set before reading, so every failure path below still leaves
                // defaults.
                opts.UDP_Address = "192.0.0.1";
                opts.UDP_IsUsed = false;
                opts.UDP_Port = 50000;
                // GetAttributes throws when the file has never been saved. Control then jumps to
                // the catch before any serializer is built.
                FileAttributes fa = File.GetAttributes(sFilePath);
                XmlSerializer serializer = new XmlSerializer(typeof(AppOptions));
                serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
                using (FileStream fs = new FileStream(sFilePath, FileMode.Open))
                {
                    // opts is swapped only after Deserialize returns, so a file that fails partway
                    // leaves the defaults untouched.
                    opts = (AppOptions)serializer.Deserialize(fs);
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
