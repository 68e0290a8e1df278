/*
 * Provides the base that starts SolmeRen's main form and disposes it, plus helpers shared with the
 * task tests. These find menu items and controls, press dialog buttons, and Run, which pumps the
 * message loop while a timer answers each modal dialog. SolmeRenStart clears the stored open
 * projects and recent list for each test, and SolmeRenTests then turns window position storing on,
 * so a start sees only what the test itself saved. The tests write projects to disk, drive the
 * main form through menus, drops and list activation, and check the opened windows, the stored
 * settings and the files written.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fenlelio.Controls;
using SolmeRen;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>
    /// Starts SolmeRen's main window as Main does, with no projects open from before, and
    /// disposes what it started after each test.
    /// </summary>
    public abstract class SolmeRenStart : IDisposable
    {
        /// <summary>
        /// The forms this test started, disposed together when the test ends.
        /// </summary>
        private readonly List<Form> _started = new List<Form>();

        protected SolmeRenStart()
        {
            // Cleared so that a new main form neither reopens projects nor lists recent files from
            // an earlier test.
            SolmeRenTests.Settings["OpenProjects"] = null;
            SolmeRenTests.Settings["MruList"] = null;
        }

        public virtual void Dispose()
        {
            // Disposing closes any form the test left open, so windows do not pile up across
            // tests.
            _started.ForEach(form => form.Dispose());
        }

        protected ToolboxForm Start(params string[] args)
        {
            // The form is added to the list before Show, so it is disposed at the end even if
            // showing it throws.
            ToolboxForm form = new ToolboxForm(args);
            _started.Add(form);
            form.Show();
            return form;
        }
    }

    public class SolmeRenTests : SolmeRenStart
    {
        internal static ApplicationSettingsBase Settings
        {
            // The program's generated settings class is not public, so its static Default is
            // fetched by reflection; tests read and write the same instance the program uses.
            get { return (ApplicationSettingsBase)typeof(ToolboxForm).Assembly.GetType("SolmeRen.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        public SolmeRenTests()
        {
            // Runs after the base constructor; the window placement tests depend on storing being
            // on.
            Settings["StoreWindowPositions"] = true;
        }

        internal static ProjectManager[] Projects(ToolboxForm form)
        {
            // Project windows are the main form's MDI children of type ProjectManager.
            return form.MdiChildren.OfType<ProjectManager>().ToArray();
        }

        internal static ToolStripMenuItem Menu(ToolboxForm form, params string[] path)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                // Each path element is matched at the next menu level by its text without
                // mnemonics or by its item name; First throws when a step is missing.
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == text || i.Name == text);
                items = item.DropDownItems;
            }
            // With an empty path this returns null.
            return item;
        }

        internal static IEnumerable<Control> All(Control control)
        {
            // Yields each descendant before its own children, so controls nested in panels are
            // found too.
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        internal static void Press(Form dialog, string button)
        {
            // The first button whose text, with & removed, equals the given label is clicked.
            All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        internal static void AnswerFileDialog(Form dialog, string fileName)
        {
            // The editable combo box is taken as the file dialog's file name field.
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            Press(dialog, "Open");
        }

        internal static string MessageText(Form dialog)
        {
            // Reads the private msgbox_text field, so it works only on message box dialogs that
            // have it.
            return (string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
        }

        /// <summary>
        /// Runs the action in the form's message loop; each dialog that opens meanwhile is given
        /// once to answer (the program's own windows are not), until done.
        /// </summary>
        internal static void Run(ToolboxForm form, Action action, Action<Form> answer, Func<bool> done)
        {
            // Each dialog is answered once, because HashSet.Add returns false for one already
            // seen.
            HashSet<Form> answered = new HashSet<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the matches first, because answering a dialog can close it and
                    // change OpenForms during the loop.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && answered.Add(f)).ToList())
                    {
                        answer(dialog);
                    }
                };
                timer.Start();
                // The action is queued rather than called, so it runs inside the loop below, and a
                // modal dialog it opens still gets timer ticks.
                form.BeginInvoke(action);
                // After 30 seconds the loop gives up without failing; the assertions after Run
                // then report what did not happen.
                DateTime until = DateTime.Now.AddSeconds(30);
                while (!done() && DateTime.Now < until)
                {
                    // DoEvents handles pending messages, the timer's included; the short sleep
                    // keeps the loop from spinning at full speed.
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            }
        }

        internal static void Click(ToolboxForm form, ToolStripItem item, Action<Form> answer, Func<bool> done)
        {
            // The menu click is the action, so a dialog it opens is answered like any other.
            Run(form, item.PerformClick, answer, done);
        }

        /// <summary>
        /// A project file named P in a folder of its own, holding the given items; a Station gets
        /// the station file the program reads.
        /// </summary>
        private static string WriteProject(string items)
        {
            // Each project gets a fresh folder from NewFolder, so tests do not share files.
            string folder = SettingsTests.NewFolder();
            string project = Path.Combine(folder, "P.rpf");
            // The items string becomes the Project element's content, for example a Folder element
            // for the tree.
            File.WriteAllText(project, "<Project fileVersion=\"1\" name=\"P\" guid=\"1\">" + items + "</Project>");
            Directory.CreateDirectory(Path.Combine(folder, "Station1"));
            // The station file is written even when no Station item refers to it.
            File.WriteAllText(Path.Combine(folder, "Station1", "Station.kpf"),
                "<SyskonProject xmlns=\"Siemens.Digsi.Syskon\"><IEC61850Station><Name>North</Name><Path>Station.scd</Path></IEC61850Station></SyskonProject>");
            return project;
        }

        [Fact]
        public void StartOpensTheProjectsOnTheCommandLineAndIgnoresOtherArguments()
        {
            string project = WriteProject("");
            // The .zip argument is not a project and must open nothing; with no arguments nothing
            // opens, since the stored list was cleared.
            Assert.Equal(new[] { project }, Projects(Start(project, Path.ChangeExtension(project, ".zip"))).Select(p => p.ProjectFileName));
            Assert.Empty(Projects(Start()));
        }

        [Fact]
        public void NewProjectIsCreatedInAFolderOfItsOwnAndOpened()
        {
            string location = SettingsTests.NewFolder();
            ToolboxForm form = Start();
            Click(form, Menu(form, "File", "New"), dialog =>
            {
                dialog.Controls.Find("nameTextBox", true)[0].Text = "Alpha";
                dialog.Controls.Find("locationTextBox", true)[0].Text = location;
                Press(dialog, "OK");
            }, () => Projects(form).Length == 1);

            string project = Path.Combine(location, "Alpha", "Alpha.rpf");
            Assert.Equal(project, Projects(form).Single().ProjectFileName);
            Assert.Equal("Alpha", Projects(form).Single().Text);
            Assert.Contains("guid=", File.ReadAllText(project));
        }

        [Fact]
        public void OpenAndDropOpenEachProjectOnceAndReportAFileThatIsNoProject()
        {
            string first = WriteProject("");
            string second = WriteProject("");
            string notProject = Path.Combine(SettingsTests.NewFolder(), "Other.rpf");
            File.WriteAllText(notProject, "<Other />");
            ToolboxForm form = Start();
            // first is opened through the menu before the drop, so the drop includes a project
            // that is already open.
            Click(form, Menu(form, "File", "Open"), dialog => AnswerFileDialog(dialog, first), () => Projects(form).Length == 1);

            string message = null;
            DataObject dropped = new DataObject(DataFormats.FileDrop, new[] { first, second, Path.ChangeExtension(first, ".zip"), notProject });
            MethodInfo onDragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);
            Run(form, () => onDragDrop.Invoke(form, new object[] { new DragEventArgs(dropped, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }),
                dialog => { message = MessageText(dialog); Press(dialog, "OK"); }, () => message != null);

            // Each project must be open once: first is not added again and the zip is ignored;
            // OrderBy puts first (key false) before second (key true).
            Assert.Equal(new[] { first, second }, Projects(form).Select(p => p.ProjectFileName).OrderBy(p => p == second));
            Assert.Contains("is not a Cyteno Manager project file", message);
        }

        [Fact]
        public void OpenRecentOpensAListedProjectAndReportsOneThatHasGone()
        {
            string kept = WriteProject("");
            string gone = WriteProject("");
            // Starting with both puts them in the recent list; closing both and deleting one
            // leaves a listed project missing on disk.
            ToolboxForm form = Start(kept, gone);
            foreach (ProjectManager project in Projects(form))
            {
                project.Close();
            }
            File.Delete(gone);

            // The recent menu entries are looked up by the project's path.
            Click(form, Menu(form, "File", "Open Recent", kept), dialog => { }, () => Projects(form).Length == 1);
            string message = null;
            Click(form, Menu(form, "File", "Open Recent", gone), dialog => { message = MessageText(dialog); Press(dialog, "OK"); }, () => message != null);

            Assert.Equal(new[] { kept }, Projects(form).Select(p => p.ProjectFileName));
            Assert.Equal(string.Format("File \"{0}\" not found.", gone), message);
        }

        [Fact]
        public void StartReopensTheProjectsOpenAtExitWithTheirViewAndTheWindowPlace()
        {
            string project = WriteProject("<Folder name=\"Bay\"><Folder name=\"Sub\" /></Folder>");
            ToolboxForm form = Start(project);
            form.Bounds = new Rectangle(30, 40, 800, 600);
            ProjectManager window = Projects(form).Single();
            window.ViewMode = View.List;
            window.TreeViewState.SelectedNode = @"P\Bay\Sub";
            window.TaskPaneSplitterPosition = 250;
            // Closing stores the window place and each project window's view state; the next Start
            // reads them back, because clearing happens only when the test is constructed.
            form.Close();

            form = Start();
            window = Projects(form).Single();
            Assert.Equal(project, window.ProjectFileName);
            Assert.Equal(View.List, window.ViewMode);
            Assert.Equal(@"P\Bay\Sub", window.TreeViewState.SelectedNode);
            Assert.Equal(250, window.TaskPaneSplitterPosition);
            Assert.Equal(new Rectangle(30, 40, 800, 600), form.Bounds);
        }

        [Fact]
        public void ProjectWindowShowsTheTreeTheItemsOfTheSelectedNodeAndTheirTasks()
        {
            // The device names a template that is not found, which the status column reports
            // below.
            string project = WriteProject(
                "<Folder name=\"Bay\"><FenlelioDevice name=\"Relay\" folder=\"Device1\" templateName=\"7SR45/2.1/7SR4503\" /><Folder name=\"Sub\" /></Folder>" +
                "<Station name=\"North\" folder=\"Station1\" filePath=\"Station.kpf\" />");
            ProjectManager window = Projects(Start(project)).Single();
            TreeView tree = (TreeView)window.Controls.Find("projectTreeView", true)[0];
            ListView items = (ListView)window.Controls.Find("itemListView", true)[0];
            ListView tasks = (ListView)window.Controls.Find("taskPaneListView", true)[0];
            Func<ListView, string[]> texts = list => list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray();

            TreeNode root = tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "Bay" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // At the root the items are its folder and the station, sorted before comparing.
            Assert.Equal(new[] { "Bay", "North" }, texts(items));
            items.Items.Cast<ListViewItem>().First(i => i.Text == "North").Selected = true;
            Assert.Equal(new[] { "Export as Single File", "Export SCD" }.OrderBy(t => t), texts(tasks));

            // Selecting the Bay node refills the item list with Bay's children.
            tree.SelectedNode = root.Nodes[0];
            Assert.Equal(new[] { "Relay", "Sub" }, texts(items));
            Assert.Equal("Device Template Missing", items.Items.Cast<ListViewItem>().First(i => i.Text == "Relay").SubItems["status"].Text);
            items.Items.Cast<ListViewItem>().First(i => i.Text == "Relay").Selected = true;
            // Without its template the device has no features: no logic editor, no IEC 61850 tasks.
            Assert.Equal(new[] { "Comms Editor", "Comms Settings", "Current Curves", "Export as Single File", "Language Editor", "Synchronize",
                "Thermal Curves", "Update Relay Firmware", "Voltage Curves" }.OrderBy(t => t), texts(tasks));
            Assert.Equal(new[] { "Curves", "Device", "Export" }, tasks.Groups.Cast<ListViewGroup>().Select(g => g.Header));

            // A double click on an empty part of the list (Mono activates with nothing selected).
            items.SelectedItems.Clear();
            // Activation with nothing selected must change nothing; activating Sub afterwards
            // opens it, as the tree's selected path shows.
            typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(items, new object[] { EventArgs.Empty });
            items.Items.Cast<ListViewItem>().First(i => i.Text == "Sub").Selected = true;
            typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(items, new object[] { EventArgs.Empty });
            Assert.Equal(@"P\Bay\Sub", window.TreeViewState.SelectedNode);
        }

        [Fact]
        public void ImportProjectExtractsAnArchiveIntoTheChosenFolderAndOpensIt()
        {
            string project = WriteProject("<Folder name=\"Bay\" />");
            string archive = Path.Combine(SettingsTests.NewFolder(), "P.zip");
            // The whole project folder is packed, Station1 included, and its file must come out at
            // the destination.
            Assert.True(ZipArchiver.Compress(archive, Path.GetDirectoryName(project)));
            string destination = SettingsTests.NewFolder();
            // The default project folder decides where the import lands.
            Settings["DefaultProjectPath"] = destination;
            ToolboxForm form = Start();

            Click(form, Menu(form, "File", "Import Project"), dialog =>
            {
                // The file dialog is known by its title; any other dialog is accepted with OK.
                if (dialog.Text == "Import Cyteno Manager Project")
                    AnswerFileDialog(dialog, archive);
                else
                    Press(dialog, "OK");
            }, () => Projects(form).Length == 1);

            // The archive's content is extracted directly into the destination, not into a
            // subfolder.
            Assert.Equal(Path.Combine(destination, "P.rpf"), Projects(form).Single().ProjectFileName);
            Assert.True(File.Exists(Path.Combine(destination, "Station1", "Station.kpf")));
        }

        [Fact]
        public void BackgroundTasksShowsTheTaskList()
        {
            ToolboxForm form = Start();
            // The task list form already exists at start, hidden; Single fails if there is none or
            // more than one.
            BackgroundTaskListForm tasks = Application.OpenForms.OfType<BackgroundTaskListForm>().Single();
            Click(form, Menu(form, "View", "Background Tasks"), dialog => { }, () => tasks.Visible);
            Assert.True(tasks.Visible);
            tasks.Hide();
        }

        [Fact]
        public void OptionsChangeTheDefaultProjectFolderAndWindowPositionStoring()
        {
            string folder = SettingsTests.NewFolder();
            ToolboxForm form = Start();
            bool closed = false;
            Click(form, Menu(form, "Tools", "Options"), dialog =>
            {
                dialog.Controls.Find("defaultProjectPathTextBox", true)[0].Text = folder;
                ((CheckBox)dialog.Controls.Find("storeWindowPositionsCheckBox", true)[0]).Checked = false;
                Press(dialog, "OK");
                closed = true;
            }, () => closed && Application.OpenForms.Cast<Form>().All(f => !f.Modal));

            Assert.Equal(folder, Settings["DefaultProjectPath"]);
            Assert.Equal(false, Settings["StoreWindowPositions"]);
        }

        [Fact]
        public void WindowMenuArrangesTheProjectWindows()
        {
            ToolboxForm form = Start(WriteProject(""), WriteProject(""));
            ProjectManager[] windows = Projects(form);
            Click(form, Menu(form, "Window", "Tile Vertically"), dialog => { }, () => windows[0].Top == windows[1].Top);
            Assert.Equal(windows[0].Top, windows[1].Top);
            // Tiled side by side, each window is at most half the client width and at most 10
            // pixels narrower.
            Assert.InRange(windows[0].Width, form.ClientSize.Width / 2 - 10, form.ClientSize.Width / 2);
            Assert.NotEqual(windows[0].Left, windows[1].Left);

            Click(form, Menu(form, "Window", "Minimize All"), dialog => { }, () => windows.All(w => w.WindowState == FormWindowState.Minimized));
            Assert.All(windows, w => Assert.Equal(FormWindowState.Minimized, w.WindowState));
        }

        [Fact]
        public void AboutShowsTheProgramAndItsVersion()
        {
            ToolboxForm form = Start();
            string[] shown = null;
            Click(form, Menu(form, "Help", "About..."), dialog =>
            {
                shown = All(dialog).OfType<Label>().Select(l => l.Text).ToArray();
                Press(dialog, "OK");
            }, () => shown != null);
            // A label must show the program assembly's own version.
            Assert.Contains("Version " + typeof(ToolboxForm).Assembly.GetName().Version, shown);
        }

        [Fact]
        public void ExitSavesTheWindowPlaceAndTheOpenProjects()
        {
            string project = WriteProject("");
            ToolboxForm form = Start(project);
            form.Bounds = new Rectangle(50, 60, 700, 500);
            // Exit hides the main form, which done waits for.
            Click(form, Menu(form, "File", "Exit"), dialog => { }, () => !form.Visible);

            // Reload re-reads the stored settings, so the checks see what was saved rather than
            // what is only in memory.
            Settings.Reload();
            Assert.Equal(new Point(50, 60), Settings["WindowPosition"]);
            Assert.Equal(new Size(700, 500), Settings["WindowSize"]);
            Assert.Equal(project, ((global::SolmeRen.StoreState.SaveWindowState[])Settings["OpenProjects"]).Single().ProjectFile);
        }
    }
}
