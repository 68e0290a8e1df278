/*
 * Keeps the application's UDP connection settings and a flag for showing the session folder, and
 * saves them to and loads them from an XML file in the user's application data folder. COptions
 * holds one AppOptions instance and forwards every property to it. The constructor loads the file
 * straight away, so a new COptions is ready to use. Save writes the current instance over the
 * file. Reading either replaces the instance with the loaded one or keeps the defaults when the
 * file is missing, unreadable or has unknown nodes or attributes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace Comms_Editor2
{
    /// <summary>
    /// XmlSerializer writes and reads these public read-write properties; the field initialisers
    /// supply the values for any element that is absent from the file.
    /// </summary>
    public class AppOptions
    {
        [Category("Options"), Description("IP address for UDP connection")]
        public string UDP_Address
        {
            get { return _UDP_Address; }
            set { _UDP_Address = value; }
        }
        [Category("Options"), Description("Remote port for UDP connection")]
        public UInt16 UDP_Port
        {
            get { return _UDP_Port; }
            set { _UDP_Port = value; }
        }
        [Category("Options"), Description("Use the UDP for connections")]
        public bool UDP_IsUsed
        {
            get { return _UDP_IsUsed; }
            set { _UDP_IsUsed = value; }
        }
        [Category("Options"), Description("Show Open Session Folder")]
        public bool ShowOpenSessionFolder
        {
            get { return _ShowOpenSessionFolder; }
            set { _ShowOpenSessionFolder = value; }
        }
 
        string _UDP_Address = "192.0.0.1";
        UInt16 _UDP_Port = 50000;
        bool _UDP_IsUsed;
        bool _ShowOpenSessionFolder;

    }
    /// <summary>
    /// The accessors always go through opts, so they reflect whichever instance ReadAppSettings
    /// last put there.
    /// </summary>
    class COptions
    {
        #region Property accessors
        public string UDP_Address
        {
            get { return opts.UDP_Address; }
            set { opts.UDP_Address = value; }
        }
        public UInt16 UDP_Port
        {
            get { return opts.UDP_Port; }
            set { opts.UDP_Port  = value; }
        }
        public bool UDP_IsUsed
        {
            get { return opts.UDP_IsUsed ; }
            set { opts.UDP_IsUsed = value; }
        }
        
        public bool ShowOpenSessionFolder
        {
            get { return opts.ShowOpenSessionFolder; }
            set { opts.ShowOpenSessionFolder = value; }
        }
        #endregion
        //Storage
        AppOptions opts = new AppOptions();

        /// <summary>
        /// Any failure while loading is caught inside ReadAppSettings, so construction does not
        /// throw because of a bad or missing file.
        /// </summary>
        public COptions()
        {
            ReadAppSettings();
        }
        /// <summary>
        /// Creates the settings folder if it is missing, even when only the folder path is asked
        /// for.
        /// </summary>
        private string GetOptionsFileName(bool bAppendFileName)
        {
            // The trailing backslash lets the file name be appended directly when bAppendFileName
            // is true.
            string AppDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DRARODEX\\CommsEditor\\";
            Directory.CreateDirectory(AppDir);
            if (bAppendFileName) AppDir += @"Options.xml";
            return AppDir;
        }
        /// <summary>
        /// Throwing here makes ReadAppSettings drop a file that has unknown elements.
        /// </summary>
        private void serializer_UnknownNode
        (object sender, XmlNodeEventArgs e)
        {
            throw new Exception("Unknown Node:" + e.Name + "\t" + e.Text);
        }

        /// <summary>
        /// As with unknown nodes, throwing here rejects the whole file, and the catch in
        /// ReadAppSettings keeps the defaults.
        /// </summary>
        private void serializer_UnknownAttribute
        (object sender, XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            throw new Exception("Unknown attribute " + attr.Name + "='" + attr.Value + "'");
        }

        /// <summary>
        /// Creates or overwrites Options.xml with the current values; errors from opening the file
        /// or serialising are not caught and reach the caller.
        /// </summary>
        public void Save()
        {
            XmlSerializer x = new XmlSerializer(typeof(AppOptions));
            TextWriter writer = new StreamWriter(GetOptionsFileName(true));
            x.Serialize(writer, opts);
            writer.Close();
        }
        private void ReadAppSettings()
        {
            try
            {
                string FileName = GetOptionsFileName(true);

                #region Set defaults
                 // These defaults are set before any read, so every early exit through the catch
                 // leaves them in place.
                 opts.UDP_Address = "192.0.0.1";
                 opts.UDP_IsUsed = false;
                 opts.UDP_Port = 50000;
                #endregion

                // Throws if the file does not exist, so the load is skipped and the defaults set
                // above are kept.
                System.IO.File.GetAttributes(FileName);

                XmlSerializer serializer = new XmlSerializer(typeof(AppOptions));

                // The handlers must be attached before Deserialize runs, because they turn
                // unexpected content into an exception that abandons the load.
                serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);

                using (var fs = new FileStream(FileName, FileMode.Open))
                {
                    // If deserialising fails the defaults stay in use, and the stream is still
                    // closed when the using block is left.
                    opts = (AppOptions)serializer.Deserialize(fs);

                    fs.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
