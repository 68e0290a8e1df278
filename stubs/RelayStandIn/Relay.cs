// Stand-in for a protection relay on UDP, as Fenlelio.Comms.Class103UDP talks to it: the
// IEC 60870-5-103 link frames of Class103 (fixed 0x10 and variable 0x68 frames, FCB, resets,
// link status, class 1 polls) and the text commands it sends in Cyteno ASDUs (0xFE segment,
// 0xFF last), answered in the same form. Written from Class103's own framing code.
// A folder stands for the relay's file system (\USER\x.txt is <folder>/USER/x.txt, any case);
// SystemInfo.txt in it holds the SI reply (first line the seven words and user text, then one
// key:value per line), USER/Groups.rsf3 the settings.
// Usage: RelayStandIn.exe <folder> [password=NONE] [address=127.0.0.1] [port=50000]
// (RelayStandIn.exe --console <folder> <device>: the relay's serial console, see RelayConsole.cs)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Fenlelio.Settings;

namespace Fenlelio.RelayStandIn
{
    /// <summary>
    /// Relay answers each UDP datagram in Run through Answer. Answer drops a datagram whose framing
    /// or checksum is wrong, and sends no reply to DANOCF. For other frames it handles link resets
    /// and repeated FCBs, and collects the 0xFE/0xFF command segments until the last one arrives.
    /// Execute then runs the text command, and QueueReply splits the reply into ASDUs sent on later
    /// class 1 polls. State is kept between datagrams: the pending queue, the partial command, the
    /// last FCB and reply, the login flag, the active group and any LOADEX transfer in progress.
    /// </summary>
    public class Relay : IDisposable
    {
        private const byte FCB = 32, FCV = 16, ACD = 32;
        private const int RESCUN = 0, DACONF = 3, DANOCF = 4, RESFCB = 7, LNKREQ = 9, CL1REQ = 10;
        private const int POCONF = 0, PODATA = 8, NEDATA = 9, LINKOK = 11;
        private const int MAX_CYTENO_DATA = 246;
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private static readonly string[] Commands = { "WARMSTART", "RESTART", "LOADEX", "TYPE", "DEL", "DIR", "XIS", "IS", "SS", "US", "SI", "SG", "CG", "PW", "LO" };
        private static readonly string[] Protected = { "WARMSTART", "RESTART", "LOADEX", "DEL", "US", "CG" };

        private readonly string m_Folder;
        private readonly string m_Password;
        private readonly UdpClient m_Udp;
        private readonly Queue<byte[]> m_Pending = new Queue<byte[]>();
        private MemoryStream m_Command = new MemoryStream();
        private byte[] m_LastReply;
        private int m_LastFcb = -1;
        private bool m_LoggedIn;
        private int m_ActiveGroup = 1;
        private string m_LoadFile;
        private int m_LoadSize, m_LoadCounter;
        private MemoryStream m_LoadData;

        public Relay(string Folder, string Password, IPEndPoint EndPoint)
        {
            m_Folder = Folder;
            m_Password = Password;
            m_Udp = new UdpClient(EndPoint);
        }

        public static void Main(string[] args)
        {
            if (args[0] == "--console")
            {
                new RelayConsole(args[1], args[2]).Run();
                return;
            }
            using (Relay relay = new Relay(args[0], args.Length > 1 ? args[1] : "NONE",
                new IPEndPoint(IPAddress.Parse(args.Length > 2 ? args[2] : "127.0.0.1"), args.Length > 3 ? int.Parse(args[3]) : 50000)))
            {
                relay.Run();
            }
        }

        /// <summary>Answers frames until disposed.</summary>
        public void Run()
        {
            IPEndPoint from = null;
            try
            {
                while (true)
                {
                    byte[] reply = Answer(m_Udp.Receive(ref from));
                    if (reply != null)
                    {
                        m_Udp.Send(reply, reply.Length, from);
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        public void Dispose()
        {
            m_Udp.Close();
        }

        private byte[] Answer(byte[] f)
        {
            bool isFixed = f.Length == 5 && f[0] == 0x10 && f[3] == (byte)(f[1] + f[2]) && f[4] == 0x16;
            bool isVariable = f.Length > 6 && f[0] == 0x68 && f[3] == 0x68 && f[1] == f[2] && f.Length == f[1] + 6
                && f[f.Length - 1] == 0x16 && f[f.Length - 2] == Sum(f, 4, f[1]);
            if (!isFixed && !isVariable)
            {
                return null;
            }
            byte control = f[isFixed ? 1 : 4], address = f[isFixed ? 2 : 5];
            int function = control & 0x0F;
            if (function == DANOCF)
            {
                return null;
            }
            if (function == RESCUN || function == RESFCB)
            {
                m_LastFcb = -1;
                if (function == RESCUN)
                {
                    m_Pending.Clear();
                }
                return Fixed(POCONF, address);
            }
            if ((control & FCV) != 0)
            {
                // The same FCB again means our last answer was lost: repeat it.
                if ((control & FCB) == m_LastFcb)
                {
                    return m_LastReply;
                }
                m_LastFcb = control & FCB;
            }
            switch (function)
            {
                case LNKREQ:
                    m_LastReply = Fixed(LINKOK, address);
                    break;
                case CL1REQ:
                    if (m_Pending.Count == 0)
                    {
                        m_LastReply = Fixed(NEDATA, address);
                    }
                    else
                    {
                        byte[] asdu = m_Pending.Dequeue();
                        // Here ACD is set only on a class 1 data reply, and only while more
                        // fragments are still queued. The LINKOK and POCONF replies never carry
                        // it, even with data pending, whereas IEC 60870-5-103 has the secondary
                        // station set ACD in any reply while class 1 data waits.
                        m_LastReply = Variable((byte)(PODATA | (m_Pending.Count > 0 ? ACD : 0)), address, asdu);
                    }
                    break;
                case DACONF:
                    if (f[6] == 0xFE || f[6] == 0xFF)
                    {
                        m_Command.Write(f, 7, f[1] - 3);
                        if (f[6] == 0xFF)
                        {
                            QueueReply(Execute(m_Command.ToArray()));
                            m_Command = new MemoryStream();
                        }
                    }
                    m_LastReply = Fixed(POCONF, address);
                    break;
                default:
                    m_LastReply = Fixed(NEDATA, address);
                    break;
            }
            return m_LastReply;
        }

        private static byte Sum(byte[] Data, int Start, int Length)
        {
            byte sum = 0;
            for (int i = Start; i < Start + Length; i++)
            {
                sum += Data[i];
            }
            return sum;
        }

        private static byte[] Fixed(int Function, byte Address)
        {
            return new byte[] { 0x10, (byte)Function, Address, (byte)(Function + Address), 0x16 };
        }

        private static byte[] Variable(byte Control, byte Address, byte[] Asdu)
        {
            byte[] f = new byte[Asdu.Length + 8];
            f[0] = f[3] = 0x68;
            f[1] = f[2] = (byte)(Asdu.Length + 2);
            f[4] = Control;
            f[5] = Address;
            Asdu.CopyTo(f, 6);
            f[f.Length - 2] = Sum(f, 4, Asdu.Length + 2);
            f[f.Length - 1] = 0x16;
            return f;
        }

        /// <summary>The reply goes out to the next class 1 polls as 0xFE fragments and a last 0xFF one.</summary>
        private void QueueReply(byte[] Reply)
        {
            for (int i = 0; i == 0 || i < Reply.Length; i += MAX_CYTENO_DATA)
            {
                int n = Math.Min(MAX_CYTENO_DATA, Reply.Length - i);
                byte[] asdu = new byte[n + 1];
                asdu[0] = (byte)(i + n < Reply.Length ? 0xFE : 0xFF);
                Array.Copy(Reply, i, asdu, 1, n);
                m_Pending.Enqueue(asdu);
            }
        }

        private byte[] Execute(byte[] Command)
        {
            string text = Latin1.GetString(Command);
            string name = Commands.FirstOrDefault(c => text.StartsWith(c));
            string arg = name == null ? string.Empty : text.Substring(name.Length).Trim();
            Console.WriteLine(name == "LOADEX" || name == "US" ? string.Format("{0} ({1} bytes)", name, Command.Length) : text);
            string ok = "OK", nak = "NAK";
            if (Protected.Contains(name) && !m_LoggedIn)
            {
                return Latin1.GetBytes("ERROR");
            }
            try
            {
                string settings = Map(@"\USER\Groups.rsf3");
                switch (name)
                {
                    case "PW":
                        m_LoggedIn = arg == m_Password;
                        return Latin1.GetBytes(m_LoggedIn ? ok : nak);
                    case "LO":
                        m_LoggedIn = false;
                        return Latin1.GetBytes(ok);
                    case "SI":
                        return SystemInfo(settings);
                    case "DIR":
                        return Latin1.GetBytes(string.Concat(new DirectoryInfo(Map(arg)).GetFiles().Select(e => string.Format("D\tT\t{0}\t{1}\r\n", e.Length, e.Name))) + "\r\n");
                    case "TYPE":
                        return File.ReadAllBytes(Map(arg));
                    case "DEL":
                        if (!File.Exists(Map(arg)))
                        {
                            return Latin1.GetBytes(nak);
                        }
                        File.Delete(Map(arg));
                        return Latin1.GetBytes(ok);
                    case "LOADEX":
                        return Latin1.GetBytes(Load(Command) ? ok : nak);
                    case "RESTART":
                    case "WARMSTART":
                        return Latin1.GetBytes(ok);
                    case "IS":
                    case "XIS":
                        // The definitions section of the rsf file: from the SOH after the header to the next 0x1A.
                        byte[] data = File.ReadAllBytes(settings);
                        int start = Array.IndexOf(data, (byte)0x01, Array.IndexOf(data, (byte)0x1A)) + 1;
                        return data.Skip(start).Take(Array.IndexOf(data, (byte)0x1A, start) - start).ToArray();
                    case "SS":
                        return Values(new CSettingsFile(settings, Path.GetDirectoryName(settings)), int.Parse(arg) - 1);
                    case "US":
                        return Latin1.GetBytes(ChangeSettings(settings, Command) ? ok : nak);
                    case "SG":
                        return Latin1.GetBytes(m_ActiveGroup.ToString());
                    case "CG":
                        int group = int.Parse(arg);
                        if (group < 1 || group > new CSettingsFile(settings, Path.GetDirectoryName(settings)).NumGroups)
                        {
                            return Latin1.GetBytes(nak);
                        }
                        m_ActiveGroup = group;
                        return Latin1.GetBytes(ok);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return Latin1.GetBytes(nak);
        }

        /// <summary>A relay path (\USER\x.txt) in the folder, each part matched in any case.</summary>
        private string Map(string RelayPath)
        {
            string path = m_Folder;
            foreach (string part in RelayPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string found = Directory.Exists(path) ? Directory.GetFileSystemEntries(path).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase)) : null;
                path = found ?? Path.Combine(path, part);
            }
            return path;
        }

        /// <summary>SystemInfo.txt, lines joined by NUL; the software revision ends in "#" and the settings CRC.</summary>
        private byte[] SystemInfo(string Settings)
        {
            string[] lines = File.ReadAllLines(Map("SystemInfo.txt")).Where(l => l.Length > 0).ToArray();
            if (File.Exists(Settings))
            {
                string[] words = lines[0].Split(' ');
                words[1] = words[1].Split('#')[0] + "#" + CSettingsFile.GetSettingsCRC(Settings);
                lines[0] = string.Join(" ", words);
            }
            return Latin1.GetBytes(string.Join("\0", lines));
        }

        private static byte[] Values(CSettingsFile File, int Group)
        {
            if (Group < 0 || Group >= File.NumGroups)
            {
                throw new ArgumentException("No group " + (Group + 1));
            }
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (CSettingBase setting in File.SettingsList)
            {
                setting.WriteValue(writer, Group);
            }
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>"US", the group digit, then for each setting its two-byte index and value.</summary>
        private static bool ChangeSettings(string Settings, byte[] Command)
        {
            CSettingsFile file = new CSettingsFile(Settings, Path.GetDirectoryName(Settings));
            int group = Command[2] - '0';
            if (group < 1 || group > file.NumGroups)
            {
                return false;
            }
            for (int offset = 3; offset + 2 < Command.Length;)
            {
                int index = Command[offset] | (Command[offset + 1] << 8);
                CSettingBase setting = file.SettingsList.FirstOrDefault(s => s.Index == index);
                if (setting == null)
                {
                    return false;
                }
                offset += 2 + setting.SetValueFromByteStream(Command, offset + 2, group - 1);
            }
            file.SaveFiles();
            return true;
        }

        /// <summary>
        /// "LOADEX", a two-byte record counter: 0 for the header (four-byte size, then the relay
        /// path), 1, 2, ... for the data records. The file is written once all its bytes are in.
        /// </summary>
        private bool Load(byte[] Command)
        {
            int counter = Command[6] | (Command[7] << 8);
            if (counter == 0)
            {
                m_LoadSize = BitConverter.ToInt32(Command, 8);
                m_LoadFile = Map(Latin1.GetString(Command, 12, Command.Length - 12));
                m_LoadData = new MemoryStream();
                m_LoadCounter = 1;
            }
            else if (m_LoadData == null || counter != m_LoadCounter)
            {
                return false;
            }
            else
            {
                m_LoadData.Write(Command, 8, Command.Length - 8);
                m_LoadCounter = counter == 0xFFFF ? 1 : counter + 1;
            }
            if (m_LoadData.Length >= m_LoadSize)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_LoadFile));
                File.WriteAllBytes(m_LoadFile, m_LoadData.ToArray());
                m_LoadData = null;
            }
            return true;
        }
    }
}
