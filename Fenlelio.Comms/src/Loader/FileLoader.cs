using System;
using System.IO;
using System.IO.Ports;

namespace Fenlelio.Comms.Loader
{
    /// <summary>
    /// Loads files into a relay over a serial port, through Class103Serial: each file goes, under
    /// its own name, into the relay's current folder (LOADEX between a login and a logout).
    /// </summary>
    public class FileLoader
    {
        public enum eFileLoadResult { Ok, Failed }

        public class ProgressUpdateEventArgs : EventArgs
        {
            /// <summary>Percent of the file in transfer sent so far.</summary>
            public int Percent { get; private set; }

            public ProgressUpdateEventArgs(int Percent)
            {
                this.Percent = Percent;
            }
        }

        public event EventHandler<ProgressUpdateEventArgs> ProgressUpdate;

        /// <summary>Open the port (and reset the link) before each load.</summary>
        public bool OpenPortBeforeLoad { get; set; }

        /// <summary>Close the port after each load.</summary>
        public bool ClosePortAfterLoad { get; set; }

        /// <summary>Password each load logs in with ("NONE" until set).</summary>
        public string Password
        {
            get { return m_Relay.Password; }
            set { m_Relay.Password = value; }
        }

        private readonly Class103Serial m_Relay;

        public FileLoader(SerialPort Port)
        {
            m_Relay = new Class103Serial(Port);
            m_Relay.ProgressUpdateEvent += (Sender, e) =>
            {
                if (ProgressUpdate != null)
                {
                    ProgressUpdate(this, new ProgressUpdateEventArgs(e.Percent));
                }
            };
        }

        public eFileLoadResult FileLoad(string FileName)
        {
            return FileLoad(FileName, File.ReadAllBytes(FileName));
        }

        public eFileLoadResult FileLoad(string FileName, byte[] Contents)
        {
            Class103.eCommandResult Result = OpenPortBeforeLoad ? m_Relay.OpenConnectionAndReset() : Class103.eCommandResult.Success;
            if (Result == Class103.eCommandResult.Success)
            {
                Result = m_Relay.Command_PW(m_Relay.Password);
            }
            if (Result == Class103.eCommandResult.Success)
            {
                Result = m_Relay.Command_LOADEX(new MemoryStream(Contents), Path.GetFileName(FileName));
                m_Relay.Command_LO();
            }
            if (ClosePortAfterLoad)
            {
                m_Relay.CloseConnection();
            }
            return Result == Class103.eCommandResult.Success ? eFileLoadResult.Ok : eFileLoadResult.Failed;
        }
    }
}
