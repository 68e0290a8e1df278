using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;
using Fenlelio.Comms.Utils;
using Fenlelio.RelayStandIn;
using Fenlelio.Settings;
using Fenlelio.SolmeRen.DeviceSync;
using Fenlelio.SolmeRen.Templates;
using Microsoft.Win32;
using SolmeRen;
using Xunit;
using static Fenlelio.Tests.SolmeRenTests;
using static Fenlelio.Tests.SolmeRenItemsTests;

namespace Fenlelio.Tests
{
    /// <summary>
    /// The device sync jobs, from SolmeRen's start: the Synchronize task of the device Relay opens
    /// the sync panel, whose device's comms settings point at a relay stand-in on UDP loopback.
    /// </summary>
    public class DeviceSyncTests : SolmeRenStart
    {
        /// <summary>
        /// Device Capabilities and Templates are read from this folder, and the configurator
        /// registry value points at it.
        /// </summary>
        private static readonly string BinDir = Path.GetDirectoryName(typeof(ToolboxForm).Assembly.Location);
        private const string Mlfb = "7SR4503-1GA20-1CA0";

        private readonly List<IDisposable> _owned = new List<IDisposable>();
        private ToolboxForm _form;

        public override void Dispose()
        {
            Application.OpenForms.Cast<Form>().Where(f => All(f).OfType<SyncMultiDevicePanel>().Any()).ToList().ForEach(f => f.Dispose());
            _owned.ForEach(o => o.Dispose());
            base.Dispose();
        }

        private static int FreePort()
        {
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            }
        }

        /// <summary>A relay stand-in on a free loopback port, reporting the MLFB; user is its \USER folder.</summary>
        private int Relay(out string user, string mlfb = Mlfb, string address = "127.0.0.1")
        {
            string folder = SettingsTests.NewFolder();
            File.WriteAllText(Path.Combine(folder, "SystemInfo.txt"), "7SR45 2.1 1.0 8W 4I 2O 2G Bay 1\nMLFB:" + mlfb + "\n");
            user = Directory.CreateDirectory(Path.Combine(folder, "USER")).FullName;
            int port = FreePort();
            Relay relay = new Relay(folder, "NONE", new IPEndPoint(IPAddress.Parse(address), port));
            _owned.Add(relay);
            new Thread(relay.Run) { IsBackground = true }.Start();
            return port;
        }

        /// <summary>
        /// The project of SolmeRenItemsTests, its device in station North (the IED at 127.0.0.1)
        /// with saved settings, compiled logic and comms settings to the port; unless asked
        /// otherwise, with the station's SCD and the EN100 checksums up to date.
        /// </summary>
        private static string Project(int port, out string device, bool stationUpdated = true)
        {
            string project = WriteProject(true);
            string folder = Path.GetDirectoryName(project);
            device = Path.Combine(folder, "Device1");
            string kpf = Path.Combine(folder, "Station1", "Station.kpf");
            string scd = Path.Combine(folder, "Station1", "Station.scd");
            // The station's IED address is pointed at loopback, and its SCD path is made absolute.
            File.WriteAllText(kpf, File.ReadAllText(kpf).Replace("10.0.0.5", "127.0.0.1").Replace("<Path>Station.scd</Path>", "<Path>" + scd + "</Path>"));
            if (stationUpdated)
            {
                File.WriteAllText(scd, "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><Header id=\"Station\"></Header><Communication><SubNetwork name=\"S\">" +
                    "<ConnectedAP iedName=\"TEMPLATE\" apName=\"S1\"><Address><P type=\"IP\">127.0.0.1</P></Address></ConnectedAP></SubNetwork></Communication></SCL>");
                // Checksums of the current IXD, SCD and KPF are written after the templateRevision
                // attribute, so the station counts as up to date; a project without them makes
                // Synchronize ask for a station update first.
                File.WriteAllText(project, File.ReadAllText(project).Replace("templateRevision=\"1\"", string.Format("templateRevision=\"1\" ixdChecksum=\"{0}\" scdChecksum=\"{1}\" kpfChecksum=\"{2}\"",
                    ProjectFileUtilities.GetFileMD5Checksum(Path.Combine(device, "device.ixd")), ProjectFileUtilities.GetStationFileMD5Checksum(scd), ProjectFileUtilities.GetKpfFileMD5Checksum(kpf))));
            }
            // Saving the settings template writes Groups.rsf3 into the device folder, which is the
            // file SameSettings copies.
            new CSettingsFile(Path.Combine(device, "Device.SettingsTemplate"), device).SaveFiles();
            File.WriteAllText(Path.Combine(device, "UserLogic.rls"), "logic");
            RelayCommsSettings comms = new RelayCommsSettings { ActiveCommsMode = RelayCommsSettings.eActiveCommsMode.UDP, IpPort = port };
            comms.UdpSettings.DeviceIPAddress = IPAddress.Loopback;
            RelayCommsSettings.SaveSerialSettingsXml(comms, Path.Combine(device, "CommsSettings.xml"));
            return project;
        }

        /// <summary>Starts SolmeRen on the project and runs the device's Synchronize task from the task pane.</summary>
        private Form Synchronize(string project, Action<Form> answer = null)
        {
            _form = Start(project);
            Form window = null;
            // The wait ends once a form holding a SyncMultiDevicePanel is open; the lambda also
            // stores that form so it can be returned.
            SolmeRenTasksTests.RunTask(_form, "Relay", "Synchronize", answer ?? Unexpected,
                () => (window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => All(f).OfType<SyncMultiDevicePanel>().Any())) != null);
            return window;
        }

        /// <summary>A dialog no test expects is closed, so a test fails rather than hangs.</summary>
        private static void Unexpected(Form dialog)
        {
            dialog.Close();
        }

        /// <summary>The relay gets the device's settings (so the same settings CRC), dated long ago.</summary>
        private static string SameSettings(string device, string user)
        {
            string groups = Path.Combine(user, "Groups.rsf3");
            // The file is copied with the device's own bytes and dated far back, so a later write
            // time shows that it was sent again.
            File.Copy(Path.Combine(device, "Groups.rsf3"), groups);
            File.SetLastWriteTime(groups, new DateTime(2000, 1, 1));
            return groups;
        }

        private static ToolStripItem Item(Form window, string text)
        {
            return All(window).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == text);
        }

        private static SyncStatusPanel Panel(Form window)
        {
            // Only the per-device panel carries comms settings; Single throws where two devices
            // give two such panels, so the two-device test filters the panels itself.
            return All(window).OfType<SyncStatusPanel>().Single(p => p.CommsSettings != null);
        }

        /// <summary>Clicks the panel's buttons in turn and waits until the sync they start has ended.</summary>
        private SyncStateHolder Do(Form window, Action<Form> answer, params string[] buttons)
        {
            SyncStateHolder ended = null;
            SyncStatusPanel panel = Panel(window);
            // The handler keeps the latest state that reports SyncEnded, and it stays attached
            // after Do returns.
            panel.SyncStateChangedEvent += (s, e) => ended = (e.State.StartEndState == SyncStateHolder.eStartEndStates.SyncEnded) ? e.State : ended;
            // All buttons are clicked inside one Run, so a later button such as Cancel is pressed
            // while the sync the first button started is still running.
            Run(_form, () => Array.ForEach(buttons, b => Item(window, b).PerformClick()), answer ?? Unexpected, () => ended != null);
            return ended;
        }

        /// <summary>A row of the panel's check list: its status text, marked when shown failed.</summary>
        private static string Row(Form window, string name)
        {
            ListViewItem row = ((ListView)Panel(window).Controls.Find("ListViewCheck", true)[0]).Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == name);
            // A failed check row reads, for example, "FAILED: Could not connect to the device.",
            // with the text taken from the second column.
            return row == null ? null : (row.ImageKey == "OutOfDate" ? "FAILED: " : "") + row.SubItems[1].Text;
        }

        /// <summary>The device's node in the panel's tree, under the folder of its project.</summary>
        private static TreeNode DeviceNode(Form window)
        {
            // The first root is the project's folder, and its first child is the device.
            return All(window).OfType<TreeView>().Single().Nodes[0].Nodes[0];
        }

        [Fact]
        public void CheckStatusShowsTheConnectionModelMinorRevisionAndProjectOfTheDevice()
        {
            string user;
            string project = Project(Relay(out user), out string device);
            File.WriteAllText(Path.Combine(user, "ProjectGuid.txt"), "1\n");
            File.WriteAllText(Path.Combine(user, "MinorRevision.inf"), "MinorRevision = \"1\"\r\n");
            Form window = Synchronize(project);

            Assert.True(Do(window, null, "Check Status").Succes);
            Assert.Equal("Device is connected.", Row(window, "Device Connection"));
            Assert.Equal(Mlfb, Row(window, "Device MLFB"));
            Assert.Equal("1", Row(window, "Device Minor Revision"));
            Assert.Equal("Device is associated with this project.", Row(window, "Device Project Association"));
        }

        [Fact]
        public void CheckStatusShowsAnotherModelAnUnknownRevisionAndAnUnassociatedDeviceFailedAndChangesNothing()
        {
            string user;
            string project = Project(Relay(out user, "7SR4505-1GA20-1CA0"), out string device);
            Form window = Synchronize(project);

            Do(window, null, "Check Status");
            Assert.Equal("FAILED: Device MLFB (7SR4505-1GA20-1CA0) does not match the project device (7SR4503-1GA20).", Row(window, "Device MLFB"));
            Assert.Equal("FAILED: Device has minor revision '', project has '1'.", Row(window, "Device Minor Revision"));
            Assert.Equal("FAILED: Device is not associated with a project.", Row(window, "Device Project Association"));
            // Checking the status writes nothing to the relay.
            Assert.Empty(Directory.GetFiles(user));
        }

        [Fact]
        public void CheckStatusOfARelayThatDoesNotAnswerIsShownFailed()
        {
            Form window = Synchronize(Project(FreePort(), out string device));

            Assert.Equal(SyncStateHolder.eStopStates.Fail, Do(window, null, "Check Status").StopState);
            Assert.Equal("FAILED: Could not connect to the device.", Row(window, "Device Connection"));
            Assert.Null(Row(window, "Device MLFB"));
            Assert.Equal("Fail", DeviceNode(window).ImageKey);
        }

        [Fact]
        public void SendChangesSendsOnlyWhatDiffersByIndexAndSettingsCrcThenRestarts()
        {
            string user;
            string project = Project(Relay(out user), out string device);
            // The relay holds the project's settings under their index, its values changed but
            // not its definitions (so the same settings CRC): they are not sent again.
            string groups = SameSettings(device, user);
            File.WriteAllText(Path.Combine(user, "Settings.index"), new DeviceCapability(Path.Combine(BinDir, "Device Capabilities", "Settings.cd")).CreateIndexForDevice(device).IndexString);
            Form window = Synchronize(project);

            Assert.True(Do(window, null, "Send Changes").Succes);
            // The old write time proves that the settings were not sent.
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTime(groups));
            Assert.Equal(File.ReadAllText(Path.Combine(device, "UserLogic.rls")), File.ReadAllText(Path.Combine(user, "UserLogic.rls")));
            Assert.Contains("UserLogic.rls", File.ReadAllText(Path.Combine(user, "Logic.index")));
            // After the send, both sides hold the same Logic.index, which lists the logic file
            // that was sent.
            Assert.Equal(File.ReadAllText(Path.Combine(user, "Logic.index")), File.ReadAllText(Path.Combine(device, "Logic.index")));
            Assert.Contains("MinorRevision = \"1\"", File.ReadAllText(Path.Combine(user, "MinorRevision.inf")));
            // No restart flag file is left in the device folder after the send.
            Assert.False(File.Exists(Path.Combine(device, SyncStatusPanel.RequiresRestartFlagFile)));
            Assert.Equal("Device Up to Date", Row(window, "Sync State: BrariVik Express"));
        }

        /// <summary>
        /// Two devices of station North (the second a copy of the first, IED TEMPLATE2 at
        /// 127.0.0.2), whose relays hold settings of the other variant and another serial number:
        /// the project is synchronized.
        /// </summary>
        [Fact]
        public void SendChangesToTwoDevicesAsksEachQuestionInTurnAndSendsBoth()
        {
            string user1, user2;
            string project = Project(Relay(out user1), out string device1);
            int port2 = Relay(out user2, address: "127.0.0.2");
            File.WriteAllText(Path.Combine(device1, "DeviceSerialNumber.txt"), "OLD");
            Array.ForEach(new[] { user1, user2 }, u => File.AppendAllText(Path.Combine(u, "..", "SystemInfo.txt"), "Serial Number:" + u.GetHashCode() + "\n"));
            string folder = Path.GetDirectoryName(project), device2 = Directory.CreateDirectory(Path.Combine(folder, "Device2")).FullName;
            Array.ForEach(Directory.GetFiles(device1), f => File.Copy(f, Path.Combine(device2, Path.GetFileName(f))));
            RelayCommsSettings comms = new RelayCommsSettings { ActiveCommsMode = RelayCommsSettings.eActiveCommsMode.UDP, IpPort = port2 };
            RelayCommsSettings.SaveSerialSettingsXml(comms, Path.Combine(device2, "CommsSettings.xml"));
            // The checksum is taken before the SCD gains TEMPLATE2, so the project's old value can
            // be found and swapped for the new one below.
            string scd = Path.Combine(folder, "Station1", "Station.scd"), checksum = ProjectFileUtilities.GetStationFileMD5Checksum(scd);
            File.WriteAllText(scd, File.ReadAllText(scd).Replace("</SubNetwork>",
                "<ConnectedAP iedName=\"TEMPLATE2\" apName=\"S1\"><Address><P type=\"IP\">127.0.0.2</P></Address></ConnectedAP></SubNetwork>"));
            XmlDocument document = new XmlDocument();
            document.LoadXml(File.ReadAllText(project).Replace(checksum, ProjectFileUtilities.GetStationFileMD5Checksum(scd)));
            // The second device is a clone of the first device element, given its own name, folder
            // and IED name.
            XmlElement second = (XmlElement)document.DocumentElement.AppendChild(document.SelectSingleNode("//FenlelioDevice").Clone());
            second.SetAttribute("name", "Relay2");
            second.SetAttribute("folder", "Device2");
            second.SetAttribute("iedName", "TEMPLATE2");
            document.Save(project);
            string other = SettingsTests.NewFolder();
            new CSettingsFile(Path.Combine(BinDir, "Templates", "7SR45", "2.1", "7SR4505-1GA20", "Device.SettingsTemplate"), other).SaveFiles();
            File.Copy(Path.Combine(other, "Groups.rsf3"), Path.Combine(user1, "Groups.rsf3"));
            File.Copy(Path.Combine(other, "Groups.rsf3"), Path.Combine(user2, "Groups.rsf3"));

            _form = Start(project);
            Form window = null;
            SolmeRenTasksTests.RunTask(_form, null, "Synchronize", Unexpected,
                () => (window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => All(f).OfType<SyncMultiDevicePanel>().Any())) != null);
            SyncStatusPanel[] panels = All(window).OfType<SyncStatusPanel>().Where(p => p.CommsSettings != null).ToArray();
            int ended = 0;
            // Each panel adds one when its sync ends, and the run waits for a count of two.
            Array.ForEach(panels, panel => panel.SyncStateChangedEvent += (s, e) => ended += (e.State.StartEndState == SyncStateHolder.eStartEndStates.SyncEnded) ? 1 : 0);
            List<string> questions = new List<string>();
            // Checking the project node takes both devices into the send.
            All(window).OfType<TreeView>().Single().Nodes[0].Checked = true;
            Run(_form, Item(window, "Send Changes").PerformClick, dialog =>
            {
                // A question asked while another message box is open gets marked, so the assertion
                // can tell questions asked in turn from questions asked at once.
                questions.Add(dialog.Text + (Application.OpenForms.Cast<Form>().Count(IsMessage) > 1 ? " (with another)" : ""));
                Press(dialog, "Yes");
            }, () => ended == 2);

            // Each device gets two questions titled by project and device name, and none is marked
            // as asked beside another.
            Assert.Equal(new[] { "P/Relay", "P/Relay", "P/Relay2", "P/Relay2" }, questions.OrderBy(q => q));
            Assert.True(File.Exists(Path.Combine(user1, "UserLogic.rls")));
            Assert.True(File.Exists(Path.Combine(user2, "UserLogic.rls")));
            Assert.Equal(user2.GetHashCode().ToString(), File.ReadAllText(Path.Combine(device2, "DeviceSerialNumber.txt")));
        }

        /// <summary>A passive check (Check Status) reports what an active one fails as a warning.</summary>
        [Fact]
        public void APassiveCheckReportsAFailureAsAWarning()
        {
            string user;
            int port = Relay(out user);
            Class103 relay = new Class103UDP(new Class103UDPSettings(IPAddress.Loopback) { RelayPort = port });
            // The check task type is internal, so it is built and run through reflection; its
            // arguments are the relay, the project GUID "1", a name, the passive flag and a null.
            Type check = typeof(SyncStatusPanel).Assembly.GetType("Fenlelio.SolmeRen.DeviceSync.QueueTaskCheckProjectGuid");
            Func<bool, object> run = passive => check.GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Activator.CreateInstance(check, relay, "1", "P / Relay", passive, null), null);

            Assert.Equal(eQueueTaskSuccessState.Warning, run(true));
            Assert.Equal(eQueueTaskSuccessState.Failure, run(false));
        }

        [Fact]
        public void SendEntireProjectSendsEveryFileWhateverTheDeviceIndexSays()
        {
            string user;
            string project = Project(Relay(out user), out string device);
            string groups = SameSettings(device, user);
            foreach (string capability in new[] { "Settings", "Logic" })
            {
                File.WriteAllText(Path.Combine(user, capability + ".index"), new DeviceCapability(Path.Combine(BinDir, "Device Capabilities", capability + ".cd")).CreateIndexForDevice(device).IndexString);
            }
            Form window = Synchronize(project);

            Assert.True(Do(window, null, "Send Entire Project").Succes);
            // Groups.rsf3 was rewritten with the device's bytes even though the index matched.
            Assert.NotEqual(new DateTime(2000, 1, 1), File.GetLastWriteTime(groups));
            Assert.Equal(File.ReadAllBytes(Path.Combine(device, "Groups.rsf3")), File.ReadAllBytes(groups));
            Assert.Equal(File.ReadAllText(Path.Combine(device, "UserLogic.rls")), File.ReadAllText(Path.Combine(user, "UserLogic.rls")));
        }

        [Fact]
        public void RestartRestartsTheRelay()
        {
            string user;
            Form window = Synchronize(Project(Relay(out user), out string device));
            SameSettings(device, user);
            TextWriter console = Console.Out;
            StringWriter relayLog = new StringWriter();
            Console.SetOut(relayLog);
            try
            {
                Assert.True(Do(window, null, "Restart").Succes);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("RESTART", relayLog.ToString());
        }

        [Fact]
        public void CancelStopsARunningSyncBeforeAnythingIsSent()
        {
            string user;
            Form window = Synchronize(Project(Relay(out user), out string device));
            string groups = SameSettings(device, user);

            Assert.True(Do(window, null, "Send Entire Project", "Cancel").Canceled);
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTime(groups));
            Assert.False(File.Exists(Path.Combine(user, "Settings.index")));
        }

        [Fact]
        public void CommsSettingsFromThePanelPointTheDeviceAtAnotherRelay()
        {
            string user;
            int port = Relay(out user);
            Form window = Synchronize(Project(FreePort(), out string device));

            // The dialog's port box is a private field reached through reflection, and the run
            // ends once the panel's settings hold the new port.
            Run(_form, Item(window, "Comms Settings").PerformClick, dialog =>
            {
                ((NumericUpDown)dialog.GetType().GetField("numericIpPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Value = port;
                Press(dialog, "OK");
            }, () => Panel(window).CommsSettings.IpPort == port);

            // The node text is the device name followed by its IP address.
            Assert.Equal("Relay (127.0.0.1)", DeviceNode(window).Text);
            Assert.True(Do(window, null, "Check Status").Succes);
            Assert.Equal("Device is connected.", Row(window, "Device Connection"));
        }

        /// <summary>
        /// The station configurator is the stand-in beside the tests, found through the registry
        /// as SolmeRenConfig.xml names it.
        /// </summary>
        [Fact]
        public void SynchronizeUpdatesTheStationAndCompilesTheDeviceBeforeOfferingIt()
        {
            string user;
            // Without checksums, the station counts as out of date.
            string project = Project(Relay(out user), out string device, false);
            string question = null;
            // The configurator is found through this per-user value; only the value is removed in
            // finally, and the key stays.
            RegistryKey configurator = Registry.CurrentUser.CreateSubKey(@"Software\Fenlelio\IEC61850 System Configurator");
            configurator.SetValue("InstallPath", BinDir);
            Form window;
            try
            {
                // The recompile dialog closes itself once its compiles end.
                window = Synchronize(project, dialog =>
                {
                    // Only message boxes are answered; the recompile dialog is left to close
                    // itself.
                    if (IsMessage(dialog))
                    {
                        question = MessageText(dialog);
                        Press(dialog, "Yes");
                    }
                });
            }
            finally
            {
                configurator.DeleteValue("InstallPath");
            }

            Assert.Contains("Perform station update now?", question);
            string scd = Path.Combine(Path.GetDirectoryName(project), "Station1", "Station.scd");
            // After the station update, the SCD holds TEMPLATE's address.
            Assert.Equal("127.0.0.1", SclFileUtilities.GetIpAddressFromSclFile(scd, "TEMPLATE").ToString());
            // The device was compiled: its EN100 binary exists and starts with its header text.
            Assert.StartsWith("EN100BIN", File.ReadAllText(Path.Combine(device, "IEC61850Binary.En100Bin")));
            Assert.NotEqual("SyncDisabled", DeviceNode(window).ImageKey);
            Assert.True(Do(window, null, "Check Status").Succes);
        }
    }
}
