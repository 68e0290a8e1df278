/*
 * Exercises the project window's item jobs on projects written to fresh folders: insert, rename,
 * delete, properties, CID/SCD import, relocation, item and project export and import, migration
 * and template export. WriteProject lays out a project file with one device and one station,
 * copies the first variant's template files into the device folder and, when asked, assigns the
 * device to the station in both the project and the station file. The static helpers find the
 * project window's controls, select and rename items, pick templates and fill in save dialogs; the
 * compile tests reuse them through using static. Each test clicks menu items, answers the dialogs
 * they open, waits for a condition, then reads the written files back through Node's XPath
 * queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Fenlelio.Controls;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Templates;
using Microsoft.Win32;
using SolmeRen;
using Xunit;
using static Fenlelio.Tests.SolmeRenTests;

namespace Fenlelio.Tests
{
    /// <summary>
    /// The project items jobs of SolmeRen's project window, run from its start on the device
    /// templates shipped beside SolmeRen.exe.
    /// </summary>
    public class SolmeRenItemsTests : SolmeRenStart
    {
        /// <summary>
        /// The folder of the assembly holding ToolboxForm; WriteProject copies template files from
        /// its Templates folder.
        /// </summary>
        internal static readonly string BinDir = Path.GetDirectoryName(typeof(ToolboxForm).Assembly.Location);
        /// <summary>
        /// The variants are paths relative to the Templates folder. The same strings are written as
        /// a device's templateName and as the template information Private element in its ICD.
        /// </summary>
        internal const string Variant1 = @"7SR45\2.1\7SR4503-1GA20";
        private const string Variant2 = @"7SR45\2.1\7SR4505-1GA20";
        /// <summary>
        /// This is the SCL namespace, which Node binds to the prefix s.
        /// </summary>
        private const string Scl = "http://www.iec.ch/61850/2003/SCL";

        public SolmeRenItemsTests()
        {
            // Each test gets its own default project folder, so items created with default names
            // do not meet those of another test.
            SolmeRenTests.Settings["DefaultProjectPath"] = SettingsTests.NewFolder();
        }

        /// <summary>
        /// A project P holding a station North and a device Relay whose folder holds the files of
        /// the first shipped variant; when asked, the device is assigned to the station.
        /// </summary>
        internal static string WriteProject(bool assigned)
        {
            // Each call makes a new folder, so two projects written in one test do not collide, as
            // in the zip import test.
            string folder = SettingsTests.NewFolder();
            string device = Directory.CreateDirectory(Path.Combine(folder, "Device1")).FullName;
            // This folder is the one named by Variant1; every file except those ending in .cd is
            // copied into Device1.
            foreach (string file in Directory.GetFiles(Path.Combine(BinDir, "Templates", "7SR45", "2.1", "7SR4503-1GA20")).Where(f => !f.EndsWith(".cd")))
            {
                File.Copy(file, Path.Combine(device, Path.GetFileName(file)));
            }
            string project = Path.Combine(folder, "P.rpf");
            // The device starts with the IED name TEMPLATE. Its station attribute is a path
            // relative to the project folder, and it is written only when the device is assigned.
            File.WriteAllText(project, "<Project fileVersion=\"1\" name=\"P\" guid=\"1\">" +
                "<FenlelioDevice name=\"Relay\" folder=\"Device1\" filePath=\"device.icd\" iedName=\"TEMPLATE\" templateName=\"" + Variant1 +
                "\" templateVersion=\"1\" templateRevision=\"1\"" + (assigned ? " station=\"Station1/Station.kpf\"" : "") + " />" +
                "<Station name=\"North\" folder=\"Station1\" filePath=\"Station.kpf\" /></Project>");
            Directory.CreateDirectory(Path.Combine(folder, "Station1"));
            // The station's SCD path and the IED's ICD path are absolute paths into this folder.
            // The IED entry, written only when assigned, has NeedReimport true; the migration test
            // expects it to be false afterwards. It also carries the IPInfo that the compile tests
            // expect in IPAddress.inf.
            File.WriteAllText(Path.Combine(folder, "Station1", "Station.kpf"), "<SyskonProject xmlns=\"Siemens.Digsi.Syskon\"><IEC61850Station>" +
                "<Name>North</Name><HierName>P / North</HierName><ObjectName>North</ObjectName><Path>" + Path.Combine(folder, "Station1", "Station.scd") + "</Path></IEC61850Station>" +
                "<GracefullyShutdown>false</GracefullyShutdown>" + (assigned ? "<IED><Name>TEMPLATE</Name><ObjectName>Relay</ObjectName>" +
                "<HierName>P / Relay</HierName><Path>" + Path.Combine(device, "device.icd") + "</Path><NeedUpdate>true</NeedUpdate><NeedReimport>true</NeedReimport>" +
                "<IPInfo><IPAddress>10.0.0.5</IPAddress><SubnetMask>255.0.0.0</SubnetMask><StandardGateway>10.0.0.1</StandardGateway></IPInfo></IED>" : "") +
                "</SyskonProject>");
            return project;
        }

        /// <summary>
        /// Single throws unless exactly one project window is open, which is why the export test
        /// closes its window before starting a second project.
        /// </summary>
        internal static ProjectManager Window(ToolboxForm form)
        {
            return Projects(form).Single();
        }

        internal static ListView ItemList(ToolboxForm form)
        {
            // Find searches nested controls; indexing [0] throws if the window has no list with
            // this name.
            return (ListView)Window(form).Controls.Find("itemListView", true)[0];
        }

        internal static ListViewItem Select(ToolboxForm form, string name)
        {
            // First throws if no item has this text. Only the first item with a matching name is
            // selected.
            ListViewItem item = ItemList(form).Items.Cast<ListViewItem>().First(i => i.Text == name);
            item.Selected = true;
            return item;
        }

        internal static bool IsMessage(Form dialog)
        {
            // The message box is recognised by the name of its type, without referring to that
            // type directly.
            return dialog.GetType().Name == "MessageBoxForm";
        }

        internal static string Node(string file, string xpath)
        {
            // The file is loaded fresh from disk on each call, so asserts see what the program has
            // saved rather than anything held in memory.
            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
            // The prefix k is for station-file XPaths and s is for SCL files, as used throughout
            // the asserts.
            names.AddNamespace("k", "Siemens.Digsi.Syskon");
            names.AddNamespace("s", Scl);
            XmlNode node = document.SelectSingleNode(xpath, names);
            // An attribute or text node has a Value; an element's Value is null, so its InnerText
            // is used. A missing node gives null, which the delete and removal tests assert on.
            return node == null ? null : node.Value ?? node.InnerText;
        }

        private static void ChooseTemplate(Form dialog, string variant)
        {
            TreeView tree = All(dialog).OfType<TreeView>().Single();
            // The variants sit three levels down: under the first child of the first root node,
            // matched by their displayed text.
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == variant);
            Press(dialog, "OK");
        }

        internal static void SaveAs(Form dialog, string fileName)
        {
            // The editable combo box, the one whose style is DropDown, is taken as the dialog's
            // file name box.
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            Press(dialog, "Save");
        }

        private static void Rename(ToolboxForm form, string name, string newName)
        {
            ListView items = ItemList(form);
            // The protected OnAfterLabelEdit is invoked through reflection, as when a label edit
            // ends, with the item's index and the new text.
            typeof(ListView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(items, new object[] { new LabelEditEventArgs(Select(form, name).Index, newName) });
        }

        [Fact]
        public void InsertMakesADeviceFromATemplateAThirdPartyDeviceAStationAndAFolder()
        {
            string project = WriteProject(false);
            string icd = Path.Combine(SettingsTests.NewFolder(), "Other.icd");
            File.WriteAllText(icd, "<SCL xmlns=\"" + Scl + "\"><IED name=\"OTHER1\" /></SCL>");
            ToolboxForm form = Start(project);

            // Each insert waits for the list to grow by one from its starting two items, Relay and
            // North.
            Click(form, Menu(form, "Insert", "Device..."), dialog => ChooseTemplate(dialog, "7SR4505-1GA20"), () => ItemList(form).Items.Count == 3);
            Click(form, Menu(form, "Insert", "Third Party Device..."), dialog => AnswerFileDialog(dialog, icd), () => ItemList(form).Items.Count == 4);
            Click(form, Menu(form, "Insert", "Station"), dialog => { }, () => ItemList(form).Items.Count == 5);
            Click(form, Menu(form, "Insert", "Folder"), dialog => { }, () => ItemList(form).Items.Count == 6);

            string folder = Path.GetDirectoryName(project);
            Assert.Equal(Variant2, Node(project, "//FenlelioDevice[@name='New Device']/@templateName"));
            Assert.Equal("TEMPLATE", Node(project, "//FenlelioDevice[@name='New Device']/@iedName"));
            // The new device gets the next free folder, Device2, and its ICD records the second
            // variant.
            Assert.Equal(Variant2, Node(Path.Combine(folder, "Device2", "device.icd"), "//s:IED/s:Private[@type='FenlelioTemplateInformation']"));
            // The third-party device is named after its file, Other, takes its IED name from
            // inside the ICD, and gets folder Device3.
            Assert.Equal("OTHER1", Node(project, "//ThirdPartyDevice[@name='Other' and @folder='Device3']/@iedName"));
            Assert.True(File.Exists(Path.Combine(folder, "Device2", "Comms.RPDC")));
            Assert.True(File.Exists(Path.Combine(folder, "Device3", "Other.icd")));
            Assert.Equal("New Station", Node(Path.Combine(folder, "Station2", "Station.kpf"), "//k:IEC61850Station/k:Name"));
            // The new folder sits directly under Project and shows up as a child of the tree's
            // first node.
            Assert.NotNull(Node(project, "/Project/Folder[@name='New Folder']/@name"));
            Assert.Contains("New Folder", ((TreeView)Window(form).Controls.Find("projectTreeView", true)[0]).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void RenamingADeviceOrAStationRenamesItInTheStationFileAndANameTakenIsRefused()
        {
            string project = WriteProject(true);
            string kpf = Path.Combine(Path.GetDirectoryName(project), "Station1", "Station.kpf");
            ToolboxForm form = Start(project);

            // These two renames open no dialog, so they are called directly. The third opens a
            // message box, so it is run through Run, which answers that box.
            Rename(form, "North", "South");
            Rename(form, "Relay", "Feeder");
            string message = null;
            Run(form, () => Rename(form, "Relay", "south"), dialog => { message = MessageText(dialog); Press(dialog, "OK"); }, () => message != null);

            Assert.Equal("South", Node(project, "//Station/@name"));
            Assert.Equal("South", Node(kpf, "//k:IEC61850Station/k:Name"));
            // The hierarchy name is rebuilt as the project name, a slash and the new station name.
            Assert.Equal("P / South", Node(kpf, "//k:IEC61850Station/k:HierName"));
            Assert.Equal("Feeder", Node(project, "//FenlelioDevice/@name"));
            Assert.Equal("Feeder", Node(kpf, "//k:IED/k:ObjectName"));
            // "south" differs from the station's new name, "South", only in case, and the rename
            // is still refused.
            Assert.Equal("An item named \"south\" already exists here.", message);
        }

        /// <summary>
        /// A task that stays running until Release is set, so the delete can be tried while a task
        /// for the device is active.
        /// </summary>
        private class WaitingTask : QueueTask
        {
            public readonly ManualResetEvent Release = new ManualResetEvent(false);

            public WaitingTask(object node) : base("Compile", "Waits until released")
            {
                // Tag is set to the device's node, as it is for the compile tasks in the compile
                // tests.
                Tag = node;
            }

            protected override eQueueTaskSuccessState Execute()
            {
                Release.WaitOne();
                return eQueueTaskSuccessState.Success;
            }
        }

        [Fact]
        public void DeleteIsRefusedWhileATaskRunsForTheItemThenTakesItsFolderAndStationEntry()
        {
            string project = WriteProject(true);
            string folder = Path.GetDirectoryName(project);
            ToolboxForm form = Start(project);
            ListViewItem relay = Select(form, "Relay");
            // The item's XmlNode is read through reflection from the selected list item.
            WaitingTask task = new WaitingTask(relay.GetType().GetProperty("XmlNode").GetValue(relay));
            // The task goes into the task list of the one open background task list form.
            Application.OpenForms.OfType<BackgroundTaskListForm>().Single().TaskList.AddTask(task);

            string refusal = null;
            // The first delete is refused with a message box, and the device folder stays on disk.
            Click(form, Menu(form, "Edit", "Delete"), dialog => { refusal = MessageText(dialog); Press(dialog, "OK"); }, () => refusal != null);
            Assert.Contains("cannot be deleted while a task runs", refusal);
            Assert.True(Directory.Exists(Path.Combine(folder, "Device1")));

            task.Release.Set();
            // SpinUntil waits at most 5000 ms and its result is ignored; a task still running
            // would show up as a failed delete below.
            SpinWait.SpinUntil(() => task.TaskFinished, 5000);
            // This time the delete is confirmed with Yes, and the list drops from two items to
            // one.
            Click(form, Menu(form, "Edit", "Delete"), dialog => Press(dialog, "Yes"), () => ItemList(form).Items.Count == 1);
            Assert.Null(Node(project, "//FenlelioDevice/@name"));
            Assert.False(Directory.Exists(Path.Combine(folder, "Device1")));
            // Deleting the device also removes its IED entry from the station file.
            Assert.Null(Node(Path.Combine(folder, "Station1", "Station.kpf"), "//k:IED/k:Name"));
        }

        [Fact]
        public void PropertiesChangeADevicesIedNameInItsFilesAndAssignItToAStation()
        {
            string project = WriteProject(false);
            string folder = Path.GetDirectoryName(project);
            ToolboxForm form = Start(project);

            Select(form, "Relay");
            Click(form, Menu(form, "Edit", "Properties"), dialog =>
            {
                // The new name takes effect on OK, and the wait ends once the project file shows
                // it.
                dialog.Controls.Find("textBoxIedName", true)[0].Text = "FEEDER1";
                Press(dialog, "OK");
            }, () => Node(project, "//FenlelioDevice/@iedName") == "FEEDER1");
            Select(form, "North");
            // The unassigned-device list's first item is Relay, the only device in the project.
            Click(form, Menu(form, "Edit", "Properties"), dialog =>
            {
                ((ListView)dialog.Controls.Find("listViewUnassignedDevices", true)[0]).Items[0].Selected = true;
                Press(dialog, "Add to Station");
                Press(dialog, "OK");
            }, () => Node(project, "//FenlelioDevice/@station") != null);

            // The new name reaches the ICD, the IXD and the device's copy of Station.scd.
            Assert.Equal("FEEDER1", Node(Path.Combine(folder, "Device1", "device.icd"), "//s:IED/@name"));
            Assert.Equal("FEEDER1", Node(Path.Combine(folder, "Device1", "device.ixd"), "//s:IED/@name"));
            Assert.Equal("FEEDER1", Node(Path.Combine(folder, "Device1", "Station.scd"), "//s:ConnectedAP/@iedName"));
            Assert.Equal("Station1/Station.kpf", Node(project, "//FenlelioDevice/@station"));
            Assert.Equal("FEEDER1", Node(Path.Combine(folder, "Station1", "Station.kpf"), "//k:IED/k:Name"));
        }

        [Fact]
        public void PropertiesChangeADevicesIedNameButNotAnotherIedsNameThatBeginsWithIt()
        {
            string project = WriteProject(false);
            string scd = Path.Combine(Path.GetDirectoryName(project), "Device1", "Station.scd");
            // A second access point whose IED name begins with TEMPLATE is added after the
            // device's own, so the asserts below show that only whole-name matches are renamed.
            File.WriteAllText(scd, File.ReadAllText(scd).Replace("</SubNetwork>", "<ConnectedAP iedName=\"TEMPLATE2\" apName=\"S1\" /></SubNetwork>"));
            ToolboxForm form = Start(project);

            Select(form, "Relay");
            Click(form, Menu(form, "Edit", "Properties"), dialog =>
            {
                dialog.Controls.Find("textBoxIedName", true)[0].Text = "FEEDER1";
                Press(dialog, "OK");
            }, () => Node(project, "//FenlelioDevice/@iedName") == "FEEDER1");

            Assert.Equal("FEEDER1", Node(scd, "//s:ConnectedAP[1]/@iedName"));
            Assert.Equal("TEMPLATE2", Node(scd, "//s:ConnectedAP[2]/@iedName"));
        }

        [Fact]
        public void ALocalStationIsImportedFromAnScdAndRemovedInTheDevicesProperties()
        {
            string project = WriteProject(false);
            string localStation = Path.Combine(Path.GetDirectoryName(project), "Device1", "LocalStation");
            string scd = Path.Combine(SettingsTests.NewFolder(), "Site.scd");
            // The SCD describes an IED named TEMPLATE, the device's own name, with one IP address
            // and the first variant's template information.
            File.WriteAllText(scd, "<SCL xmlns=\"" + Scl + "\"><Communication><SubNetwork name=\"S\"><ConnectedAP iedName=\"TEMPLATE\" apName=\"S1\"><Address>" +
                "<P type=\"IP\">172.16.0.9</P></Address></ConnectedAP></SubNetwork></Communication>" +
                "<IED name=\"TEMPLATE\"><Private type=\"FenlelioTemplateInformation\">" + Variant1 + "</Private></IED></SCL>");
            ToolboxForm form = Start(project);

            Select(form, "Relay");
            Click(form, Menu(form, "Edit", "Import CID/SCD..."), dialog => AnswerFileDialog(dialog, scd), () => Node(project, "//FenlelioDevice/@station") != null);
            // The import assigns the device to a local station kept in a LocalStation folder
            // inside the device folder, and copies the SCD there.
            Assert.Equal("Device1/LocalStation/LocalStation.kpf", Node(project, "//FenlelioDevice/@station"));
            Assert.Equal("172.16.0.9", Node(Path.Combine(localStation, "LocalStation.kpf"), "//k:IED[k:Name='TEMPLATE']/k:IPInfo/k:IPAddress"));
            Assert.True(File.Exists(Path.Combine(localStation, "Site.scd")));

            Select(form, "Relay");
            Click(form, Menu(form, "Edit", "Properties"), dialog =>
            {
                // Any message box opened by the removal is answered Yes. The properties dialog
                // itself gets the removal queued through BeginInvoke.
                if (IsMessage(dialog))
                    Press(dialog, "Yes");
                else
                {
                    // The button asks first: its question is answered once the timer is free again.
                    dialog.BeginInvoke((Action)(() =>
                    {
                        Press(dialog, "Remove Local Station Assignment");
                        Press(dialog, "OK");
                    }));
                }
            }, () => Node(project, "//FenlelioDevice/@station") == null);
            // Removing the local station assignment deletes the LocalStation folder.
            Assert.False(Directory.Exists(localStation));
        }

        [Fact]
        public void ACidWithAnotherIedNameRenamesTheDeviceInItsStation()
        {
            string project = WriteProject(true);
            string cid = Path.Combine(SettingsTests.NewFolder(), "Feeder.cid");
            // The CID's IED name, FEEDER9, differs from the device's TEMPLATE, while the template
            // information matches its first variant.
            File.WriteAllText(cid, "<SCL xmlns=\"" + Scl + "\"><IED name=\"FEEDER9\"><Private type=\"FenlelioTemplateInformation\">" + Variant1 + "</Private></IED></SCL>");
            ToolboxForm form = Start(project);
            List<string> messages = new List<string>();

            Select(form, "Relay");
            Click(form, Menu(form, "Edit", "Import CID/SCD..."), dialog =>
            {
                if (IsMessage(dialog))
                {
                    messages.Add(MessageText(dialog));
                    Press(dialog, "OK");
                }
                else
                    AnswerFileDialog(dialog, cid);
            }, () => Node(project, "//FenlelioDevice/@station") == "Device1/LocalStation/LocalStation.kpf");

            // No message box appeared during the import.
            Assert.Empty(messages);
            Assert.Equal("FEEDER9", Node(project, "//FenlelioDevice/@iedName"));
            // The device's entry in North's station file is renamed as well, even though the
            // device is now assigned to a local station.
            Assert.Equal("FEEDER9", Node(Path.Combine(Path.GetDirectoryName(project), "Station1", "Station.kpf"), "//k:IED/k:Name"));
        }

        [Fact]
        public void AProjectOpenedAwayFromWhereItWasMadePointsItsStationsAtItsOwnFiles()
        {
            string project = WriteProject(true);
            string folder = Path.GetDirectoryName(project);
            string kpf = Path.Combine(folder, "Station1", "Station.kpf");
            // The project is made to look moved: projectPath and every folder path in the station
            // file point at /elsewhere.
            File.WriteAllText(project, File.ReadAllText(project).Replace("guid=\"1\"", "guid=\"1\" projectPath=\"/elsewhere/P.rpf\""));
            File.WriteAllText(kpf, File.ReadAllText(kpf).Replace(folder, "/elsewhere"));

            Start(project);

            // Opening the project rewrites projectPath and the station file's paths to the
            // project's actual location.
            Assert.Equal(project, Node(project, "/Project/@projectPath"));
            Assert.Equal(Path.Combine(folder, "Station1", "Station.scd"), Node(kpf, "//k:IEC61850Station/k:Path"));
            Assert.Equal(Path.Combine(folder, "Device1", "device.icd"), Node(kpf, "//k:IED/k:Path"));
        }

        [Fact]
        public void AnItemExportedToAZipIsImportedIntoAnotherProject()
        {
            string project = WriteProject(false);
            string other = WriteProject(false);
            string archive = Path.Combine(SettingsTests.NewFolder(), "Relay.zip");
            ToolboxForm form = Start(project);
            Select(form, "Relay");
            // A message box is answered OK and the save dialog is given the archive path. The wait
            // lasts until the zip exists and no modal form remains.
            Click(form, Menu(form, "File", "Export Item..."), dialog =>
            {
                if (IsMessage(dialog))
                    Press(dialog, "OK");
                else
                    SaveAs(dialog, archive);
            }, () => File.Exists(archive) && Application.OpenForms.Cast<Form>().All(f => !f.Modal));
            // The window is closed so that Window finds exactly one project window after the
            // second Start.
            Window(form).Close();

            form = Start(other);
            // The other project already has a device named Relay in Device1, so the imported one
            // becomes "Relay (1)" in Device2.
            Click(form, Menu(form, "File", "Import Item..."), dialog => AnswerFileDialog(dialog, archive), () => ItemList(form).Items.Count == 3);

            string folder = Path.GetDirectoryName(other);
            Assert.Equal("Device2", Node(other, "//FenlelioDevice[@name='Relay (1)']/@folder"));
            Assert.Equal(Variant1, Node(other, "//FenlelioDevice[@name='Relay (1)']/@templateName"));
            Assert.True(File.Exists(Path.Combine(folder, "Device2", "device.icd")));
            // The zip's Node.xml is not left in the imported device's folder.
            Assert.False(File.Exists(Path.Combine(folder, "Device2", "Node.xml")));
        }

        [Fact]
        public void ExportProjectPacksTheProjectFolderIntoAZip()
        {
            string project = WriteProject(false);
            string archive = Path.Combine(SettingsTests.NewFolder(), "P.zip");
            ToolboxForm form = Start(project);
            string message = null;
            // Here the wait ends on the message box that follows the save, not on the file's
            // existence.
            Click(form, Menu(form, "File", "Export Project..."), dialog =>
            {
                if (IsMessage(dialog))
                {
                    message = MessageText(dialog);
                    Press(dialog, "OK");
                }
                else
                    SaveAs(dialog, archive);
            }, () => message != null);

            string unpacked = SettingsTests.NewFolder();
            // Decompress reports success as a bool; the unpacked project file must match the
            // original text exactly.
            Assert.True(ZipArchiver.Decompress(archive, unpacked));
            Assert.Equal(File.ReadAllText(project), File.ReadAllText(Path.Combine(unpacked, "P.rpf")));
            Assert.True(File.Exists(Path.Combine(unpacked, "Device1", "device.icd")));
            Assert.True(File.Exists(Path.Combine(unpacked, "Station1", "Station.kpf")));
        }

        /// <summary>
        /// The station configurator is the stand-in copied beside the tests, found through the
        /// registry as SolmeRenConfig.xml names it.
        /// </summary>
        [Fact]
        public void MigrationCarriesTheSettingsOverToTheOtherTemplateAndUpdatesTheStation()
        {
            string project = WriteProject(true);
            string folder = Path.GetDirectoryName(project);
            // InstallPath is set only for the migration and removed in finally, even when the
            // migration fails.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Fenlelio\IEC61850 System Configurator");
            key.SetValue("InstallPath", BinDir);
            try
            {
                ToolboxForm form = Start(project);
                Select(form, "Relay");
                Click(form, Menu(form, "Edit", "Migrate Device..."), dialog =>
                {
                    // The template dialog picks the second variant; the other dialog copies the
                    // values, saves and closes.
                    if (dialog is FormDeviceTemplateSelect)
                        ChooseTemplate(dialog, "7SR4505-1GA20");
                    else
                    {
                        Press(dialog, "Copy Values");
                        Press(dialog, "Save");
                        Press(dialog, "Close");
                    }
                }, () => Node(project, "//FenlelioDevice/@templateName") == Variant2);
            }
            finally
            {
                key.DeleteValue("InstallPath");
            }

            string device = Path.Combine(folder, "Device1");
            // The device's Groups.rsf3 is read back from its folder after the migration.
            Fenlelio.Settings.CSettingsFile settings = new Fenlelio.Settings.CSettingsFile(Path.Combine(device, "Groups.rsf3"), device);
            // Pickup keeps its value of 1.0, and the Earth Fault setting is present after the
            // migration.
            Assert.Equal("1.0", settings.SettingsList.GetSetting("SYSTEM CONFIG", "Pickup").GetSettingDisplayValue(1));
            Assert.NotNull(settings.SettingsList.GetSetting("SYSTEM CONFIG", "Earth Fault"));
            // Exactly one migration log is written, and the working Migration folder is gone
            // afterwards.
            Assert.Single(Directory.GetFiles(device, "Settings Migration Log *.txt"));
            Assert.Equal(Variant2, Node(Path.Combine(device, "device.icd"), "//s:IED/s:Private[@type='FenlelioTemplateInformation']"));
            Assert.False(Directory.Exists(Path.Combine(device, "Migration")));
            // The station update clears NeedReimport, which WriteProject wrote as true.
            Assert.Equal("false", Node(Path.Combine(folder, "Station1", "Station.kpf"), "//k:IED/k:NeedReimport"));
        }

        [Fact]
        public void ExportTemplateWritesTheChosenVariantsIcdWithItsTemplateName()
        {
            string icd = Path.Combine(SettingsTests.NewFolder(), "Exported.icd");
            ToolboxForm form = Start(WriteProject(false));
            string message = null;
            // The menu path is three levels deep; the three dialogs are a template picker, a save
            // dialog and a message box.
            Click(form, Menu(form, "File", "Export Template", "IEC 61850 ICD"), dialog =>
            {
                if (dialog is FormDeviceTemplateSelect)
                    ChooseTemplate(dialog, "7SR4505-1GA20");
                else if (IsMessage(dialog))
                {
                    message = MessageText(dialog);
                    Press(dialog, "OK");
                }
                else
                    SaveAs(dialog, icd);
            }, () => message != null);

            // The success message contains the full path of the exported file.
            Assert.Equal(string.Format("Successfully exported file to '{0}'.", icd), message);
            Assert.Equal("Overcurrent and earth fault relay", Node(icd, "//s:IED/@desc"));
            Assert.Equal(Variant2, Node(icd, "//s:IED/s:Private[@type='FenlelioTemplateInformation']"));
        }
    }
}
