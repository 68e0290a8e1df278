/*
 * Runs the UDP client for the relay protocol against a Relay served on loopback, and drives the
 * file manager and comms settings forms built on it. RelayFixture first fills a fresh folder with
 * a system info text, the USER, FILES and SYSTEM folders and a saved settings file. It then starts
 * the relay on a background thread. xunit builds the fixture once for CommsTests and hands it to
 * every test, so all of them share one relay and one USER folder and keep to their own file names.
 * Tests place or check files directly in that folder to compare with what the protocol reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Fenlelio.FileManager;
using Fenlelio.Comms;
using Fenlelio.Comms.Utils;
using Fenlelio.RelayStandIn;
using Fenlelio.Settings;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>A relay stand-in on UDP loopback, on a port other than the default 50000, over a temp folder with system info and settings.</summary>
    public class RelayFixture : IDisposable
    {
        /// <summary>
        /// Used by the relay's endpoint, by every client Comms makes and by the settings the form
        /// tests save, so all of them meet on this loopback port.
        /// </summary>
        public const int Port = 50010;
        /// <summary>
        /// The relay gets this folder as its root, so relay paths starting with \USER land in its
        /// USER folder, as the Dir and GetFile tests show.
        /// </summary>
        public readonly string Folder = SettingsTests.NewFolder();
        /// <summary>
        /// Full local path of the USER folder, where tests write files for the relay to serve and
        /// check what the relay writes or deletes.
        /// </summary>
        public readonly string User;
        private readonly Relay m_Relay;

        public RelayFixture()
        {
            // Two lines: space-separated fields, then one starting with "MLFB:";
            // SystemInfoIsSplitIntoItsFields asserts how GetSystemInfo returns them.
            File.WriteAllText(Path.Combine(Folder, "SystemInfo.txt"), "7SR45 2.1 1.0 8W 4I 2O 2G Bay 1\nMLFB:7SR4503-1GA20-1CA0\n");
            User = Directory.CreateDirectory(Path.Combine(Folder, "USER")).FullName;
            Directory.CreateDirectory(Path.Combine(Folder, "FILES"));
            Directory.CreateDirectory(Path.Combine(Folder, "SYSTEM"));
            // Settings past index 127 as well, whose index bytes do not fit in ASCII.
            string extra = string.Concat(Enumerable.Range(5, 200).Select(i => string.Format("<Setting type='simple' isHidden='0' unit='' isCommon='0' isReadOnly='0' isLocked='0' index='{0}'>" +
                "<Id>X{0}</Id><Name>Extra {0}</Name><DisplayRule>[[0{{\"Off\"}}1{{\"On\"}}]][][]</DisplayRule><DependencyRule></DependencyRule><Values><Value group='0'>0</Value><Value group='1'>0</Value></Values></Setting>", i)));
            // Range(5, 200) yields indexes 5 through 204, so the settings Extra 63 and Extra 200
            // used later both exist; {{ and }} in the format string come out as single braces.
            string template = SettingsTests.Template.Replace("</SettingsTemplate>", extra + "</SettingsTemplate>");
            // The template goes to a folder of its own and the settings files are saved into User,
            // which is where the Groups.rsf3 used by the login, Dir and CRC tests comes from.
            new CSettingsFile(SettingsTests.WriteTemplate(SettingsTests.NewFolder(), template), User).SaveFiles();
            // This password is the default of Comms, so clients made without a Password argument
            // match it.
            m_Relay = new Relay(Folder, "AB12", new IPEndPoint(IPAddress.Loopback, Port));
            // Run is called on a thread of its own so the constructor can return; marking it
            // background keeps it from holding the test process open.
            new Thread(m_Relay.Run) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            m_Relay.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture makes xunit create one RelayFixture for this class and pass it to each test
    /// instance.
    /// </summary>
    public class CommsTests : IClassFixture<RelayFixture>
    {
        private readonly RelayFixture m_Relay;

        public CommsTests(RelayFixture Relay)
        {
            m_Relay = Relay;
        }

        /// <summary>
        /// A new client each call, sharing nothing with other calls; pass another Password to see
        /// how the relay treats a wrong one.
        /// </summary>
        private static Class103UDP Comms(string Password = "AB12")
        {
            return new Class103UDP(new Class103UDPSettings(IPAddress.Loopback) { RelayPort = RelayFixture.Port }) { Password = Password };
        }

        /// <summary>
        /// Writes straight into the relay's USER folder, not through the protocol, and returns the
        /// local path.
        /// </summary>
        private string Write(string Name, string Text)
        {
            string file = Path.Combine(m_Relay.User, Name);
            File.WriteAllText(file, Text);
            return file;
        }

        [Fact]
        public void LoginTakesThePasswordAndProtectedCommandsNeedIt()
        {
            Class103UDP comms = Comms();
            // The configured password logs in; a wrong one is reported as ParameterFailure, not as
            // a connection error.
            Assert.Equal(Class103.eCommandResult.Success, comms.Login());
            Assert.Equal(Class103.eCommandResult.ParameterFailure, comms.Login("WRONG"));

            // The connection is opened and reset directly, with no login on it, so the protected
            // DEL is refused with NoLoginFailure.
            Assert.Equal(Class103.eCommandResult.Success, comms.OpenConnectionAndReset());
            Assert.Equal(Class103.eCommandResult.NoLoginFailure, comms.Command_DEL(@"\USER\Groups.rsf3"));
            comms.CloseConnection();
            // The file is still there, so the refused DEL changed nothing.
            Assert.True(File.Exists(Path.Combine(m_Relay.User, "Groups.rsf3")));
        }

        [Fact]
        public void DirListsTheFilesOfARelayFolder()
        {
            Write("listed.txt", "12345");

            // Folders are named as the protocol writes them, with a leading backslash; each
            // entry's Filesystem repeats that name and Size counts bytes, five for "12345".
            Assert.Equal(Class103.eCommandResult.Success, Comms().Dir(@"\USER", out List<DirFileEntry> entries));
            DirFileEntry entry = entries.Single(e => e.Filename == "listed.txt");
            Assert.Equal(5u, entry.Size);
            Assert.Equal(@"\USER", entry.Filesystem);
            // Groups.rsf3 from the fixture shows that the whole folder is listed, not only files
            // the test wrote.
            Assert.Contains(entries, e => e.Filename == "Groups.rsf3");
        }

        [Fact]
        public void GetFileReturnsTheWholeFileOrFailsForAMissingOne()
        {
            // 10 lines of 8 bytes for 0 to 9 and 90 lines of 9 bytes for 10 to 99 make 890 ASCII
            // bytes.
            string text = string.Concat(Enumerable.Range(0, 100).Select(i => "line " + i + "\r\n"));
            Write("got.txt", text);

            // The path is asked for in other letter case than the file was written in, and is
            // still found.
            Assert.Equal(Class103.eCommandResult.Success, Comms().GetFile(@"\user\GOT.TXT", out byte[] contents));
            Assert.Equal(text, System.Text.Encoding.ASCII.GetString(contents));
            Assert.Equal(Class103.eCommandResult.ParameterFailure, Comms().GetFile(@"\USER\missing.txt", out contents));
        }

        [Fact]
        public void LoadFileWritesTheFileOnTheRelay()
        {
            // The byte cast wraps 256 to 299 round to 0 to 43, so the 300 bytes hold every byte
            // value at least once.
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            // The source lies outside USER, so only the LoadFile transfer can put the file there.
            string source = Path.Combine(SettingsTests.NewFolder(), "sent.bin");
            File.WriteAllBytes(source, data);

            Assert.Equal(Class103.eCommandResult.Success, Comms().LoadFile(source, @"\USER\sent.bin"));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(m_Relay.User, "sent.bin")));
        }

        [Fact]
        public void DeleteFileRemovesTheFileOnce()
        {
            string file = Write("gone.txt", "x");

            Assert.Equal(Class103.eCommandResult.Success, Comms().DeleteFile(@"\USER\gone.txt"));
            Assert.False(File.Exists(file));
            // The second delete finds nothing, so deleting a missing file counts as
            // ParameterFailure.
            Assert.Equal(Class103.eCommandResult.ParameterFailure, Comms().DeleteFile(@"\USER\gone.txt"));
        }

        [Fact]
        public void MeasurandInformationTheRelayRefusesIsAFailure()
        {
            // The stand-in answers the IM command with NAK.
            Assert.Equal(Class103.eCommandResult.ParameterFailure, Comms().GetInformationAboutMeasurand(out List<MeasurandDefinition> measurands));
            // A refused command leaves the out list null rather than empty.
            Assert.Null(measurands);
        }

        /// <summary>A relay that confirms every frame but answers each class 1 poll with "no data" (function 9).</summary>
        private class NoDataRelay : Class103
        {
            /// <summary>
            /// Both report success without opening anything, so ExecuteCommand runs only through
            /// the overridden Write.
            /// </summary>
            public override bool OpenConnection() { return true; }
            public override bool CloseConnection() { return true; }

            /// <summary>
            /// One exchange with the relay: Frame holds the bytes sent, the reply is copied into
            /// Response and the returned count is its length.
            /// </summary>
            protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse, TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
            {
                // 0x10 starts a fixed-length frame and the low four bits of its control byte are
                // the function code; a class 1 poll (function 10) is answered with function 9, any
                // other frame with function 0.
                byte function = (byte)(Frame[0] == 0x10 && (Frame[1] & 0x0F) == 10 ? 9 : 0);
                // A five-byte fixed frame of start, control, address 0, checksum and end 0x16;
                // with address 0 the checksum equals the control byte, so a class 1 poll gets 10
                // 09 00 09 16.
                new byte[] { 0x10, function, 0, function, 0x16 }.CopyTo(Response, 0);
                return 5;
            }
        }

        [Fact]
        public void CommandEndsWhenTheRelayKeepsAnsweringWithNoData()
        {
            // Runs on a pool thread so the test can bound the wait; the 100 ms time-out keeps each
            // exchange short.
            Task<Class103.eCommandResult> command = Task.Run(() => new NoDataRelay { TimeoutPeriod = TimeSpan.FromMilliseconds(100) }.ExecuteCommand("IM"));
            // Although the relay never has data, the command must finish within ten seconds, so it
            // stops polling on its own.
            Assert.True(command.Wait(10000));
            Assert.Equal(Class103.eCommandResult.CommandFailure, command.Result);
        }

        [Fact]
        public void RestartNeedsTheLogin()
        {
            // A wrong password makes the restart fail as Login does, with ParameterFailure.
            Assert.Equal(Class103.eCommandResult.ParameterFailure, Comms("WRONG").Restart(Class103.eRestartType.Warmstart));
            // A restart waits 1 ms for answers, so late ones go to a local port of its own.
            Class103UDP comms = new Class103UDP(new Class103UDPSettings(IPAddress.Loopback) { PCPort = 61001, RelayPort = RelayFixture.Port }) { Password = "AB12" };
            Assert.Equal(Class103.eCommandResult.Success, comms.Restart());
        }

        [Fact]
        public void SystemInfoIsSplitIntoItsFields()
        {
            Assert.Equal(Class103.eCommandResult.Success, Comms().GetSystemInfo(out Dictionary<string, string> info));

            Assert.Equal("7SR45", info[Class103.DeviceInfoField_RelayType]);
            // The four configuration fields come back joined by hyphens instead of spaces.
            Assert.Equal("8W-4I-2O-2G", info[Class103.DeviceInfoField_Configuration]);
            // The rest of the first line, inner space kept.
            Assert.Equal("Bay 1", info[Class103.DeviceInfoField_UserInformation]);
            Assert.Equal("7SR4503-1GA20-1CA0", info[Class103.DeviceInfoField_MLFB]);
            // GetDeviceCRC reads a CRC out of the software revision field; it must equal the CRC
            // of the settings file in USER.
            Assert.Equal(CSettingsFile.GetSettingsCRC(Path.Combine(m_Relay.User, "Groups.rsf3")), Class103.GetDeviceCRC(info[Class103.DeviceInfoField_SoftwareRevision]));
        }

        [Fact]
        public void SettingIsChangedInOneGroupAndReadBack()
        {
            Class103UDP comms = Comms();
            // The last argument is the group counted from 1: group 2 is read back below at index
            // 1, group 1 at index 0.
            Assert.Equal(Class103.eCommandResult.Success, comms.ChangeSetting("SYSTEM CONFIG", "Pickup", "1.5", 2));
            // Extra 200 has an index above 127, so this change goes through the index bytes the
            // fixture's extra settings were added for.
            Assert.Equal(Class103.eCommandResult.Success, comms.ChangeSetting("SYSTEM CONFIG", "Extra 200", "On", 1));
            // The relay refuses 9.9, and the read-back shows group 2 still holds 1.5.
            Assert.Equal(Class103.eCommandResult.ParameterFailure, comms.ChangeSetting("SYSTEM CONFIG", "Pickup", "9.9", 2));
            Assert.Equal(Class103.eCommandResult.ParameterFailure, comms.ChangeSetting("SYSTEM CONFIG", "No Such Setting", "1.5", 2));

            string file = Path.Combine(SettingsTests.NewFolder(), "read.rsf3");
            // Copies the relay's settings file to a local path, so the changes are checked through
            // a fresh parse.
            Assert.Equal(Class103.eCommandResult.Success, comms.GetRSF3File(file));
            CSettingsFile read = new CSettingsFile(file, Path.GetDirectoryName(file));
            CSettingBase pickup = read.SettingsList.GetSetting("SYSTEM CONFIG", "Pickup");
            // Group 1 keeps 0.5 and group 2 holds 1.5, so each change reached only its own group.
            Assert.Equal(new[] { "0.5", "1.5" }, new[] { 0, 1 }.Select(g => pickup.GetSettingDisplayValue(g)));
            // Relay Name keeps its padding to twelve characters.
            Assert.Equal("FEEDER 1    ", read.SettingsList.GetSetting("SYSTEM CONFIG", "Relay Name").GetValueString(1));
            Assert.Equal(new[] { "On", "Off" }, new[] { 0, 1 }.Select(g => read.SettingsList.GetSetting("SYSTEM CONFIG", "Extra 200").GetSettingDisplayValue(g)));
            // Extra 63, never changed, stays Off in both groups.
            Assert.Equal(new[] { "Off", "Off" }, new[] { 0, 1 }.Select(g => read.SettingsList.GetSetting("SYSTEM CONFIG", "Extra 63").GetSettingDisplayValue(g)));
        }

        /// <summary>
        /// Runs Action on the message loop and pumps until Done, answering every message box that
        /// opens with Yes (a timer, so that it also fires inside a message box's own loop). Tick,
        /// when given, runs on each timer tick too (to drive other dialogs); Answer, when given,
        /// sees every other open form first and returns true for those it answered.
        /// </summary>
        internal static void RunAnsweringYes(Control Owner, Action Action, Func<bool> Done, Action Tick = null, Func<Form, bool> Answer = null)
        {
            // A WinForms timer ticks every 50 ms on this thread's message loop, also inside the
            // loop a modal box runs; leaving the using stops it.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                answer.Tick += (s, e) =>
                {
                    // The list is copied first because a dialog given a result closes and changes
                    // OpenForms while it is walked; Owner is skipped so the form under test is
                    // never answered.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != Owner).ToList())
                    {
                        // Answer is asked first; only forms it leaves alone and whose type is
                        // named MessageBoxForm get Yes.
                        if ((Answer == null || !Answer(open)) && open.GetType().Name == "MessageBoxForm")
                        {
                            // Setting DialogResult on a modal form closes it, so the waiting
                            // MessageBox.Show returns Yes.
                            open.DialogResult = DialogResult.Yes;
                        }
                    }
                    Tick?.Invoke();
                };
                answer.Start();
                // Reading Handle creates the window handle if there is none yet, which BeginInvoke
                // needs.
                if (Owner.Handle != IntPtr.Zero)
                {
                    // Action is queued instead of called, so it runs inside the loop below while
                    // the timer keeps ticking.
                    Owner.BeginInvoke(Action);
                }
                // After 30 seconds the loop simply stops, so callers check their results
                // afterwards; while Action waits in a modal loop this check cannot run.
                DateTime until = DateTime.Now.AddSeconds(30);
                while (!Done() && DateTime.Now < until)
                {
                    // DoEvents runs the queued Action and the timer ticks; the 5 ms sleep keeps
                    // the loop from spinning.
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }
        }

        [Fact]
        public void FileManagerFormListsSendsGetsAndDeletesRelayFiles()
        {
            // UDP settings for the fixture's relay, saved to the per-user app data folder before
            // the form is made.
            RelayCommsSettings settings = new RelayCommsSettings { ActiveCommsMode = RelayCommsSettings.eActiveCommsMode.UDP, RelayPassword = "AB12", IpPort = RelayFixture.Port };
            settings.UdpSettings.DeviceIPAddress = IPAddress.Loopback;
            Assert.True(RelayCommsSettings.SaveSerialSettingsXml(settings, Path.Combine(Application.LocalUserAppDataPath, "CommsSettings")));
            Write("listed.cfg", "on the relay");
            string local = Path.Combine(SettingsTests.NewFolder(), "sent.cfg");
            File.WriteAllText(local, "from the PC");

            using (FileManagerForm form = new FileManagerForm(new[] { new FileManagerForm.FileTypeInfo(".cfg", "Config", 10) }))
            {
                ListView list = (ListView)form.Controls.Find("listView1", true)[0];
                Func<string[]> names = () => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                // Done once the shown form has listed the relay's USER folder, listed.cfg
                // included.
                RunAnsweringYes(form, form.Show, () => names().Contains("listed.cfg"));
                Assert.Contains("listed.cfg", names());

                // FileName is the local file the send button transfers; done once sent.cfg appears
                // in the refreshed list.
                form.FileName = local;
                RunAnsweringYes(form, ((Button)form.Controls.Find("sendFileButton", true)[0]).PerformClick, () => names().Contains("sent.cfg"));
                Assert.Equal("from the PC", File.ReadAllText(Path.Combine(m_Relay.User, "sent.cfg")));

                string got = Path.Combine(SettingsTests.NewFolder(), "got.cfg");
                // The private method is reached by reflection and takes the relay path, the local
                // path and a DateTime.
                System.Reflection.MethodInfo getFile = typeof(FileManagerForm).GetMethod("DoGetFileFromRelay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                bool gotOk = false;
                RunAnsweringYes(form, () => gotOk = (bool)getFile.Invoke(form, new object[] { @"\USER\listed.cfg", got, DateTime.MinValue }), () => gotOk);
                Assert.Equal("on the relay", File.ReadAllText(got));

                // Selecting the item gives the delete button its target; any confirmation box is
                // answered Yes by the timer.
                list.Items.Cast<ListViewItem>().First(i => i.Text == "listed.cfg").Selected = true;
                RunAnsweringYes(form, ((Button)form.Controls.Find("deleteFileButton", true)[0]).PerformClick, () => !names().Contains("listed.cfg"));
                Assert.DoesNotContain("listed.cfg", names());
                Assert.False(File.Exists(Path.Combine(m_Relay.User, "listed.cfg")));
            }
        }
    }

    public class CommsSettingsFormTests
    {
        [Fact]
        public void DialogEditsSerialAndUdpSettingsThatAreSavedAndLoadedBack()
        {
            string file = Path.Combine(SettingsTests.NewFolder(), "CommsSettings");
            RelayCommsSettings edited = null;
            // With AllowSetPassword false the password box is expected to be disabled.
            using (FormCommsSettings form = new FormCommsSettings(new RelayCommsSettings(), new CommsFormOptions { AllowSetPassword = false }))
            {
                // Shown fires inside ShowDialog's modal loop, so the edits and the OK click happen
                // before ShowDialog returns.
                form.Shown += (s, e) =>
                {
                    Control.ControlCollection controls = form.Controls;
                    Assert.False(controls.OfType<TextBox>().Single(t => t.UseSystemPasswordChar).Enabled);
                    controls.OfType<RadioButton>().Single(r => r.Text == "Ethernet").Checked = true;
                    controls.OfType<Fenlelio.Controls.IPAddressControl>().Single().Text = "127.0.0.1";
                    // The first NumericUpDown holds the serial port number, read back below as
                    // CommPort 4.
                    controls.OfType<NumericUpDown>().First().Value = 4;
                    // The only DropDownList combo box holds the parity values.
                    controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedItem = System.IO.Ports.Parity.Even;
                    controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                edited = form.CommsSettings;
            }
            // Saving to a new file and loading it back checks the XML round trip of both the
            // serial and the UDP part.
            Assert.True(RelayCommsSettings.SaveSerialSettingsXml(edited, file));

            RelayCommsSettings loaded = RelayCommsSettings.LoadSerialSettingsXmlOrNull(file);
            Assert.Equal(RelayCommsSettings.eActiveCommsMode.UDP, loaded.ActiveCommsMode);
            Assert.Equal(IPAddress.Loopback, loaded.UdpSettings.DeviceIPAddress);
            Assert.Equal(4u, loaded.SerialSettings.CommPort);
            Assert.Equal(System.IO.Ports.Parity.Even, loaded.SerialSettings.CommParity);
        }
    }
}
