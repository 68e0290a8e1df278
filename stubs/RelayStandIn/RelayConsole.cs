// Stand-in for a relay's serial console in debug mode, as LanguageEditor's Options > Create
// Template talks to it: it echoes each command line, then answers INFO, CONST_STRINGS, IS and DM
// (any case, arguments ignored) with the lines of <folder>/CONSOLE/<COMMAND>.txt, and says
// nothing for a command it doesn't know. It talks over a terminal device, one end of a
// pseudo-terminal pair that socat makes (the other end, /dev/ttyUSB..., is the program's port):
//   socat PTY,link=/dev/ttyUSB0,raw,echo=0 PTY,link=/tmp/relayconsole,raw,echo=0
// Usage: RelayStandIn.exe --console <folder> <device>
using System;
using System.IO;
using System.Text;

namespace Fenlelio.RelayStandIn
{
    public class RelayConsole
    {
        private static readonly string[] Commands = { "INFO", "CONST_STRINGS", "IS", "DM" };
        private readonly string m_Folder;
        private readonly FileStream m_In, m_Out;

        public RelayConsole(string Folder, string Device)
        {
            m_Folder = Folder;
            m_In = new FileStream(Device, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            m_Out = new FileStream(Device, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        /// <summary>Answers command lines until the device closes.</summary>
        public void Run()
        {
            StringBuilder line = new StringBuilder();
            try
            {
                int read;
                while ((read = m_In.ReadByte()) >= 0)
                {
                    if (read != '\r' && read != '\n')
                    {
                        line.Append((char)read);
                        continue;
                    }
                    string command = line.ToString().Trim();
                    line.Length = 0;
                    string name = command.Split(' ')[0].ToUpperInvariant();
                    string file = Path.Combine(Path.Combine(m_Folder, "CONSOLE"), name + ".txt");
                    if (Array.IndexOf(Commands, name) >= 0 && File.Exists(file))
                    {
                        byte[] reply = Encoding.GetEncoding(28591).GetBytes(command + "\r\n" + string.Join("\r\n", File.ReadAllLines(file)) + "\r\n");
                        m_Out.Write(reply, 0, reply.Length);
                        m_Out.Flush();
                    }
                }
            }
            catch (IOException) { }
        }
    }
}
