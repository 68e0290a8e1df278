/*
 * Drives RLExpress end to end. Most tests run its Main in-process on the test thread, where two
 * Windows Forms timers tick inside the application's message loop and inside any modal dialog
 * loop: one answers message boxes, the other runs the test's job on the visible main window and
 * then closes it. Menu items, dialog buttons and controls are found by name, and non-public
 * handlers are reached through reflection. Failures in jobs and dialog actions are kept in a
 * static field and rethrown after Main returns. Command-line options are checked by starting
 * RLExpress.exe as a separate process, and schemes and template folders are written fresh for each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;
using RLExpress;
using RLExpress.MainTab;
using RLExpress.ProjectTree;
using Xunit;

namespace Fenlelio.Tests
{
    public class RLExpressTests
    {
        /// <summary>
        /// Folder of the test assembly; RLExpress.exe, the shipped Templates folder and the folder
        /// put on PATH for the compiler are all taken from here.
        /// </summary>
        static readonly string BinDir = Path.GetDirectoryName(typeof(RLExpressTests).Assembly.Location);
        /// <summary>
        /// Non-public instance members: the private menu and context handlers, the protected
        /// OnDragDrop and OnDoubleClick, and the m_DoubleBuffer field.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        // Templates/7SR45/2.1/<variant> with a logic template and the BrariVik capability, whose
        // files lie in "Device Capabilities" beside Templates; 7SR10 has settings only.
        static string Templates()
        {
            // The Templates folder itself is made by the CreateDirectory calls below, which create
            // every missing parent.
            string root = SettingsTests.NewFolder(), templates = Path.Combine(root, "Templates");
            string capabilities = Directory.CreateDirectory(Path.Combine(root, "Device Capabilities")).FullName;
            File.WriteAllText(Path.Combine(capabilities, "BrariVik.cd"), "<capability name='BrariVik Express'/>");
            File.WriteAllText(Path.Combine(capabilities, "Settings.cd"), "<capability name='Settings'/>");
            // Both variants sit under one family and version, so the selection tree runs 7SR45,
            // then 2.1, then the two variants.
            foreach (string variant in new[] { "7SR4503", "7SR4511" })
            {
                string device = Directory.CreateDirectory(Path.Combine(templates, "7SR45", "2.1", variant)).FullName;
                LogicTests.WriteTemplate(device);
                File.WriteAllText(Path.Combine(device, "BrariVik.cd"), "");
            }
            // Settings.cd goes beside the file SettingsTests.WriteTemplate returns; the selection
            // test expects only 7SR45 to be offered, so this settings-only device is left out of
            // that list.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(SettingsTests.WriteTemplate(Path.Combine(templates, "7SR10", "1.0", "7SR1001"))), "Settings.cd"), "");
            return templates;
        }

        static string Scheme(bool Faulty)
        {
            // Faulty chooses LogicTests' scheme that fails to compile; the template name points at
            // a variant that Templates() creates.
            ProjectFile project = LogicTests.Project(Faulty);
            project.TemplateName = @"7SR45\2.1\7SR4503";
            // Each call saves into a new folder, so the UserLogic.rls a compile writes beside the
            // scheme never meets one from another test.
            string file = Path.Combine(LogicTests.NewDir(), "UserLogic.rlep");
            project.XmlDoc.Save(file);
            return file;
        }

        static IEnumerable<Form> Open(string Type)
        {
            // Forms are matched by the name of their type, visible ones only; ToList takes a
            // snapshot at the call, so forms that close later do not change the result.
            return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == Type && f.Visible).ToList();
        }

        // Starts RLExpress through its Main; once its window is shown, Jobs runs on it and it is
        // closed. Message boxes take Answers in turn, then (and on closing) their default button.
        static void Run(string[] Args, Action<Form> Jobs, params DialogResult[] Answers)
        {
            // Both are restored in the finally below, since the application changes the current
            // directory (the start without a scheme moves it to the documents folder).
            string cwd = Directory.GetCurrentDirectory(), path = Environment.GetEnvironmentVariable("PATH");
            // As in LogicTests, the compiler finds PrinoroComp.exe on PATH.
            Environment.SetEnvironmentVariable("PATH", BinDir + Path.PathSeparator + path);
            // One queue serves the whole run: each message box takes the next answer, whichever
            // dialog raised it.
            Queue<DialogResult> answers = new Queue<DialogResult>(Answers);
            // Add returns false for a box already seen, so a box still open on a later tick is not
            // answered twice.
            HashSet<Form> answered = new HashSet<Form>();
            // The field is static and shared by all tests, so it is cleared before each run.
            s_Failure = null;
            // These are Windows Forms timers: they tick on this thread only while a message loop
            // runs, which Main's loop and every modal dialog loop provide.
            Timer answer = new Timer { Interval = 50 }, start = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                // Setting DialogResult on a modal box closes it with that result; pressing its
                // AcceptButton takes the default.
                foreach (Form box in Open("MessageBoxForm").Where(answered.Add))
                    if (answers.Count > 0) box.DialogResult = answers.Dequeue(); else box.AcceptButton.PerformClick();
            };
            start.Tick += (s, e) =>
            {
                Form main = Open("FormBrariVikMdiParent").FirstOrDefault();
                // Until the main window is visible, the tick just waits for the next one.
                if (main == null) return;
                // Stopped first, so Jobs runs once even though it may pump messages through modal
                // dialogs while it runs.
                start.Stop();
                // The ?? keeps a failure that a WhenShown action recorded earlier during Jobs.
                try { Jobs(main); } catch (Exception ex) { s_Failure = s_Failure ?? ex; }
                // Emptied so the prompts raised by closing take their default buttons instead of
                // leftover answers.
                answers.Clear();
                // Closing the main window ends Main's message loop, which lets Main return.
                main.Close();
            };
            answer.Start();
            start.Start();
            // Runs the program's Main synchronously on the test thread; it returns only when the
            // application's loop ends.
            try { typeof(FormBrariVikExpress).Assembly.EntryPoint.Invoke(null, new object[] { Args }); }
            finally { answer.Dispose(); start.Dispose(); Directory.SetCurrentDirectory(cwd); Environment.SetEnvironmentVariable("PATH", path); }
            // Wrapped in a new exception with the same message; the original, with its stack, is
            // the inner exception.
            if (s_Failure != null) throw new Exception(s_Failure.Message, s_Failure);
        }

        /// <summary>
        /// Written from the timer ticks of Run and WhenShown; Run's catch keeps a failure already
        /// stored, WhenShown's overwrites it.
        /// </summary>
        static Exception s_Failure;

        // Runs Act on the dialog of type Type once it is shown (from inside its own loop); a failure
        // closes the dialog and fails the run.
        static void WhenShown(string Type, Action<Form> Act)
        {
            // Must be set up before the action that shows the dialog, because a modal dialog
            // blocks that call until it closes; this timer then ticks inside the dialog's loop.
            Timer wait = new Timer { Interval = 50 };
            wait.Tick += (s, e) =>
            {
                Form dialog = Open(Type).FirstOrDefault();
                if (dialog == null) return;
                // Disposed on the first sighting, so Act runs only once.
                wait.Dispose();
                // Closing the dialog lets the blocked call that showed it return, so the job can
                // finish and Run can rethrow the failure.
                try { Act(dialog); } catch (Exception ex) { s_Failure = ex; dialog.Close(); }
            };
            wait.Start();
        }

        static ToolStripMenuItem Menu(Form Main, string Name)
        {
            // Looks only one level below the menu bar's top-level items; Single throws when no
            // item, or more than one, has the name.
            return Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == Name);
        }

        static void Click(Form Main, string MenuItem)
        {
            Menu(Main, MenuItem).PerformClick();
        }

        static void Press(Form Dialog, string Text)
        {
            // Only direct child buttons are searched, by their caption.
            Dialog.Controls.OfType<Button>().Single(b => b.Text == Text).PerformClick();
        }

        static T Find<T>(Form Main, string Name) where T : Control
        {
            // Searches all nested controls; exactly one must carry the name.
            return (T)Main.Controls.Find(Name, true).Single();
        }

        static object Call(object Target, string Method, params object[] Args)
        {
            // The non-public instance method is looked up by name on the target's runtime type; an
            // exception thrown inside it arrives wrapped in TargetInvocationException.
            return Target.GetType().GetMethod(Method, Hidden).Invoke(Target, Args);
        }

        static BrariVikDiagramCanvas Canvas(Form Main)
        {
            // The editor of the first diagram in the project tree, which is Main logic in a
            // freshly loaded scheme.
            return Find<BrariVikProjectTree>(Main, "TreeViewProjectExplorer").LogicDiagrams[0].DiagramWindow.DiagramEditor;
        }

        // Drops Data on the canvas at a diagram point, as a drag from the tree or the canvas ends.
        static void Drop(BrariVikDiagramCanvas Canvas, object Data, Point At)
        {
            // DragEventArgs carries screen coordinates, so the diagram point is mapped to the
            // screen as a real drop would report it.
            Point screen = Canvas.DiagramToScreen(At);
            // OnDragDrop is protected, so it is invoked through reflection on Control, and the
            // call still reaches the canvas's override; key state 0 means no keys or buttons, all
            // effects are allowed and Copy is the chosen one.
            typeof(Control).GetMethod("OnDragDrop", Hidden).Invoke(Canvas, new object[] { new DragEventArgs(new DataObject(Data), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Copy) });
        }

        static int Start(string Arguments, out string Error)
        {
            // The shell is not used, so that standard error can be redirected.
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(BinDir, "RLExpress.exe"), Arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (Process p = Process.Start(start))
            {
                // Reading to the end before waiting keeps the child from blocking on a full error
                // pipe.
                Error = p.StandardError.ReadToEnd();
                // A run longer than 60 seconds fails the test.
                Assert.True(p.WaitForExit(60000));
                // Only the low byte is kept, read as signed, so an exit code of 255 and one of -1
                // both come back as -1.
                return (sbyte)p.ExitCode;
            }
        }

        [Fact]
        public void StartsWithASchemeFileAndWithNone()
        {
            string file = Scheme(false);
            string[] loaded = null;
            // -T sets the window title; the scheme's main diagram holds ten objects.
            Run(new[] { "-T", "Feeder 1", file }, main =>
            {
                loaded = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer").LogicDiagrams.Select(d => d.DiagramName).ToArray();
                Assert.Equal("Brarivik Express - Feeder 1", main.Text);
                Assert.Equal(10, Canvas(main).BrariVikObjects.Count);
            });
            Assert.Equal(new[] { "Main logic" }, loaded);

            string folder = null;
            // No scheme file: the default is UserLogic.rlep in the user's documents; not saved here.
            Run(new string[0], main => folder = Directory.GetCurrentDirectory(), DialogResult.No, DialogResult.Yes);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), folder);
        }

        [Fact]
        public void VersionOptionPrintsTheVersion()
        {
            string error;
            Assert.Equal(0, Start("-v", out error));
            // Prefixing a newline to both sides makes EndsWith match a whole last line of the
            // error output, also when the version is its only line.
            Assert.EndsWith("\n" + typeof(FormBrariVikExpress).Assembly.GetName().Version, "\n" + error.Trim());
            // An unknown option exits with -1 and names the option on standard error.
            Assert.Equal(-1, Start("--bogus a b", out error));
            Assert.Contains("Unknown Option: --bogus", error);
        }

        [Fact]
        public void CompileOptionCompilesWithoutAWindowAndExitsByResult()
        {
            string templates = Templates(), valid = Scheme(false), faulty = Scheme(true), error;
            // -c compiles without opening a window, taking the templates folder from -I; success
            // exits 0 and writes UserLogic.rls beside the scheme, while the faulty scheme exits
            // -1.
            Assert.Equal(0, Start(string.Format("-c -I \"{0}\" \"{1}\"", templates, valid), out error));
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(valid), "UserLogic.rls")));
            Assert.Equal(-1, Start(string.Format("-c -I \"{0}\" \"{1}\"", templates, faulty), out error));
        }

        [Fact]
        public void SelectDeviceOffersTheTemplatesOfTheTemplatesFolder()
        {
            string file = Scheme(false);
            string[] offered = null;
            Run(new[] { "-I", Templates(), file }, main =>
            {
                // Registered before the menu click, which blocks until the dialog closes.
                WhenShown("FormDeviceTemplateSelect", dialog =>
                {
                    TreeView templates = dialog.Controls.OfType<TreeView>().Single();
                    // Only the top-level family nodes are read, so 7SR10, which holds settings
                    // only, must be absent.
                    offered = templates.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    // The tree runs family, version, variant, so Nodes[0].Nodes[0] is 7SR45 then
                    // 2.1.
                    templates.SelectedNode = templates.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "7SR4511");
                    Press(dialog, "OK");
                });
                Click(main, "MenuItemFileSelectDevice");
                Click(main, "MenuItemFileSave");
                // Saving compiles the scheme against the newly chosen variant, and the last
                // message reports the result.
                Assert.Equal("Valid Logic Scheme", Find<ListView>(main, "ListBoxMessages").Items.Cast<ListViewItem>().Last().Text);
            });
            Assert.Equal(new[] { "7SR45" }, offered);
            // The choice is written into the scheme file as the family, version and variant path.
            Assert.Equal(@"7SR45\2.1\7SR4511", new ProjectFile(file).TemplateName);
        }

        [Fact]
        public void TheShippedTemplatesAreOfferedWithTheirDeviceSignals()
        {
            string file = Scheme(false);
            string[] offered = null, signals = null;
            // Uses the Templates folder shipped beside the test assembly instead of one built by
            // Templates().
            Run(new[] { "-I", Path.Combine(BinDir, "Templates"), file }, main =>
            {
                WhenShown("FormDeviceTemplateSelect", dialog =>
                {
                    TreeView templates = dialog.Controls.OfType<TreeView>().Single();
                    // TreeNodeCollection's string indexer finds nodes by their Name key.
                    TreeNode version = templates.Nodes["7SR45"].Nodes["2.1"];
                    offered = version.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
                    templates.SelectedNode = version.Nodes.Cast<TreeNode>().Single(n => n.Text == "7SR4505-1GA20");
                    Press(dialog, "OK");
                });
                Click(main, "MenuItemFileSelectDevice");
                Click(main, "MenuItemFileSave");
                // Device Signals holds group nodes, each holding signal nodes; the signal texts
                // are gathered across groups and sorted.
                signals = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer").Nodes["Device Signals"].Nodes.Cast<TreeNode>()
                    .SelectMany(group => group.Nodes.Cast<TreeNode>()).Select(n => n.Text).OrderBy(n => n).ToArray();
            });
            Assert.Equal(new[] { "7SR4503-1GA20", "7SR4505-1GA20" }, offered);
            Assert.Equal(@"7SR45\2.1\7SR4505-1GA20", new ProjectFile(file).TemplateName);
            Assert.Equal(new[] { "Block", "Start", "Trip" }, signals);
        }

        [Fact]
        public void ASignalGroupWithAnOuterUnderscoreIsListed()
        {
            string template = Path.Combine(LogicTests.NewDir(), "LogicTemplate.rlet");
            // A single source signal in a group named _Inputs.
            File.WriteAllText(template, "<?xml version=\"1.0\" encoding=\"utf-8\"?><device><signals>" +
                "<signal type=\"source\"><system>BI1</system><user>Start</user><group>_Inputs</group></signal></signals></device>");
            string[] listed = null;
            Run(new[] { Scheme(false) }, main =>
            {
                BrariVikProjectTree tree = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer");
                tree.PopulateDeviceSignals(Fenlelio.LogicTemplateFile.LogicTemplate.CreateIOTemplateOrNull(template), false);
                listed = tree.Nodes["Device Signals"].Nodes.Cast<TreeNode>().Select(g => g.Text + ": " + g.Nodes[0].Text).ToArray();
            });
            // The group is listed as Inputs, with the outer underscore dropped, while the signal
            // keeps its user name.
            Assert.Equal(new[] { "Inputs: Start" }, listed);
        }

        [Fact]
        public void DiagramsAreAddedRenamedReorderedAndDeleted()
        {
            string file = Scheme(false);
            Run(new[] { file }, main =>
            {
                BrariVikProjectTree tree = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer");
                // Each New adds a diagram numbered after the ones made so far.
                Click(main, "MenuItemNew");
                Click(main, "MenuItemNew");
                Assert.Equal(new[] { "Main logic", "Diagram 1", "Diagram 2" }, tree.LogicDiagrams.Select(d => d.DiagramName));

                TreeNodeLogicDiagram renamed = tree.LogicDiagrams[1];
                tree.SelectedNode = renamed;
                // The private rename handler starts label editing in the tree, which shows an edit
                // TextBox inside it.
                Call(tree, "DiagramContextRename_MouseClick", tree, EventArgs.Empty);
                TextBox edit = tree.Controls.OfType<TextBox>().Single();
                Assert.True(edit.Visible);
                edit.Text = "Alarms";
                // EndEdit(false) commits the edit instead of cancelling it, and the diagram's tab
                // takes the new name.
                renamed.EndEdit(false);
                Assert.Equal("Alarms", Find<TabControlBrariVik>(main, "TabControlDiagrams").GetDiagramTab(renamed).Text);

                WhenShown("FormReorderDiagrams", dialog =>
                {
                    // Index 2 is Diagram 2; two Up presses move it from third to first: [Main
                    // logic, Alarms, Diagram 2] becomes [Main logic, Diagram 2, Alarms], then
                    // [Diagram 2, Main logic, Alarms].
                    dialog.Controls.OfType<ListBox>().Single().SelectedIndex = 2;
                    Press(dialog, "Up");
                    Press(dialog, "Up");
                    Press(dialog, "OK");
                });
                Call(tree, "DiagramsContextReorderDiagrams_MouseClick", tree, EventArgs.Empty);
                Assert.Equal(new[] { "Diagram 2", "Main logic", "Alarms" }, tree.LogicDiagrams.Select(d => d.DiagramName));

                tree.SelectedNode = tree.LogicDiagrams[1];
                // The selected node, Main logic after the reorder, is deleted.
                Call(tree, "DiagramContextDelete_MouseClick", tree, EventArgs.Empty);
                Assert.Equal(new[] { "Diagram 2", "Alarms" }, tree.LogicDiagrams.Select(d => d.DiagramName));
            });
            // Nothing was queued, so closing takes default buttons, and the file afterwards holds
            // the edited diagram list.
            Assert.Equal(new[] { "Diagram 2", "Alarms" }, new ProjectFile(file).Diagrams.Select(d => d.Name));
        }

        [Fact]
        public void ObjectsDraggedFromTheTreeAreDroppedAndConnected()
        {
            string file = Scheme(false);
            Run(new[] { file }, main =>
            {
                BrariVikProjectTree tree = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer");
                Click(main, "MenuItemNew");
                // The new, empty diagram is the second in the tree.
                BrariVikDiagramCanvas canvas = tree.LogicDiagrams[1].DiagramWindow.DiagramEditor;
                TreeNode[] kinds = tree.Nodes["Logic"].Nodes.Cast<TreeNode>().ToArray();
                for (int i = 0; i < kinds.Length; i++)
                {
                    // Each child of the Logic node is turned into a logic object by the tree's
                    // private factory.
                    object made = Call(tree, "CreateTypeFromLogicNode", kinds[i]);
                    // Five per row, 160 apart across and 120 down: i = 7 lands at (100 + 160 * 2,
                    // 100 + 120 * 1) = (420, 220).
                    Drop(canvas, new BrariVikNewDragDropEvent((ProjectFileLogicBase)made, tree), new Point(100 + 160 * (i % 5), 100 + 120 * (i / 5)));
                }
                // Type names are compared in drop order, with ProjectFileLogic and Gate removed.
                Assert.Equal(new[] { "Input", "Output", "And", "Or", "XOr", "Not", "Timer", "Latch", "Counter", "Label" },
                    canvas.BrariVikObjects.Cast<BrariVikObject>().Select(o => o.LogicObject.GetType().Name.Replace("ProjectFileLogic", "").Replace("Gate", "")));

                canvas.Refresh();   // places the connection points
                // The Input object is first and the And object third, following the drop order
                // above.
                BrariVikObject input = canvas.BrariVikObjects.Cast<BrariVikObject>().First(), and = canvas.BrariVikObjects.Cast<BrariVikObject>().ElementAt(2);
                DiagramConnectionPoint from = input.OutputConnectionPoints[0];
                // A connection-point drag from the Input's first output ends on the And's second
                // input point.
                Drop(canvas, new DiagramCanvasDaDEvent(from, canvas, DiagramCanvasDaDEvent.eGenericDragDropType.ConnectionPoint), and.InputConnectionPoints[1].Point);
                ProjectFileConnection wire = tree.LogicDiagrams[1].ProjectConnections.Single();
                // The wire records both object IDs and the input number; the second input point is
                // numbered 2.
                Assert.Equal(new[] { input.LogicObject.ID, and.LogicObject.ID, 2u }, new[] { wire.Start, wire.End, wire.Input });
            });
            // The ten dropped objects are in the file once the window has closed.
            Assert.Equal(10, new ProjectFile(file).Diagrams[1].Objects.Count);
        }

        [Fact]
        public void RenamingASignalOffersToRenameOrMergeItsTwins()
        {
            string file = Scheme(false);
            Run(new[] { file }, main =>
            {
                BrariVikProjectTree tree = Find<BrariVikProjectTree>(main, "TreeViewProjectExplorer");
                BrariVikDiagramCanvas canvas = Canvas(main);
                PropertyGrid grid = Find<PropertyGrid>(main, "PropertyGrid");
                Action<BrariVikObject, string> rename = (signal, name) =>
                {
                    // Only the signal is selected, so the property grid shows that one object.
                    canvas.BrariVikObjects.DeselectObjects();
                    canvas.BrariVikObjects.SelectObjects(signal);
                    GridItem item = grid.SelectedGridItem;
                    while (item.Parent != null) item = item.Parent;
                    // Name sits two levels under the grid's root, inside a category.
                    item = item.GridItems.Cast<GridItem>().SelectMany(g => g.GridItems.Cast<GridItem>()).Single(g => g.Label == "Name");
                    // As the grid does on an edit: set the value, then raise PropertyValueChanged.
                    item.GetType().GetMethod("SetValue").Invoke(item, new object[] { name, null });
                };
                // The Output node is looked up by its Name key under Logic.
                object made = Call(tree, "CreateTypeFromLogicNode", tree.Nodes["Logic"].Nodes["Output"]);
                Drop(canvas, new BrariVikNewDragDropEvent((ProjectFileLogicBase)made, tree), new Point(400, 300));
                // The new object is last in the canvas list.
                BrariVikObject added = canvas.BrariVikObjects.Cast<BrariVikObject>().Last();
                // The UserName of every Output on the canvas, in list order.
                Func<string[]> names = () => canvas.BrariVikObjects.Cast<BrariVikObject>().Select(o => o.LogicObject).OfType<ProjectFileLogicOutput>().Select(o => o.UserName).ToArray();

                rename(added, "Count done");   // the name exists: merge (OK)
                Assert.Equal(new[] { "Trip", "Count done", "Count done" }, names());
                rename(added, "Trip");         // rename both (Yes); the device signal Trip is no twin, so no merge prompt
                Assert.Equal(new[] { "Trip", "Trip", "Trip" }, names());
                rename(added, "Single");       // No: only this one
                Assert.Equal(new[] { "Trip", "Trip", "Single" }, names());
            }, DialogResult.OK, DialogResult.Yes, DialogResult.No);
        }

        [Fact]
        public void EditCommandsCutCopyPasteDeleteAndSelect()
        {
            string file = Scheme(false);
            Run(new[] { file }, main =>
            {
                BrariVikDiagramCanvas canvas = Canvas(main);
                BrariVikObjectList objects = canvas.BrariVikObjects;
                BrariVikObject latch = objects.GetObject(6);

                Click(main, "MenuItemEditSelectAll");
                // Select all covers all ten objects of the main diagram.
                Assert.Equal(10, objects.SelectedObjects.Count);
                Click(main, "MenuItemEditSelectNone");
                Assert.Empty(objects.SelectedObjects);

                objects.SelectObjects(latch);
                Click(main, "MenuItemEditCopy");
                // The pasted copy becomes the only selected object: 10 + 1 = 11.
                Click(main, "MenuItemEditPaste");
                BrariVikObject pasted = (BrariVikObject)objects.SelectedObjects.Cast<DiagramObject>().Single();
                Assert.Equal(11, objects.Count);
                Assert.Equal("Latch", ((ProjectFileLogicLatch)pasted.LogicObject).UserName);

                // Cut takes the selected copy away again: 11 - 1 = 10.
                Click(main, "MenuItemEditCut");
                Assert.Equal(10, objects.Count);

                objects.SelectObjects(latch);
                // Deleting the original also removes every connection that touched it, leaving
                // six.
                Click(main, "MenuItemEditDelete");
                Assert.Equal(9, objects.Count);
                Assert.DoesNotContain(canvas.BrariVikConnections.Cast<BrariVikConnection>(), c => c.StartObject == latch || c.EndObject == latch);
                Assert.Equal(6, canvas.BrariVikConnections.Count);
            });
        }

        [Fact]
        public void ZoomCommandsChangeWhatTheCanvasShows()
        {
            Run(new[] { Scheme(false) }, main =>
            {
                BrariVikDiagramCanvas canvas = Canvas(main);
                // The diagram rectangle visible in the canvas, built from its top-left and
                // bottom-right client corners mapped to diagram coordinates.
                Func<Rectangle> shown = () => Rectangle.FromLTRB(canvas.ClientToDiagram(Point.Empty).X, canvas.ClientToDiagram(Point.Empty).Y,
                    canvas.ClientToDiagram(new Point(canvas.Width, canvas.Height)).X, canvas.ClientToDiagram(new Point(canvas.Width, canvas.Height)).Y);

                Click(main, "MenuItemViewZoomIn");
                Assert.True(canvas.ZoomLevel > 1);
                // An object is drawn where the zoomed canvas places it (the left edge of the output at 400, 80).
                canvas.Refresh();
                // The canvas draws into this private double buffer, so pixels are read from it
                // after Refresh.
                Bitmap drawn = (Bitmap)typeof(DrawingCanvas).GetField("m_DoubleBuffer", Hidden).GetValue(canvas);
                Rectangle box = canvas.BrariVikObjects.GetObject(9).BoundingBox;
                Point from = canvas.DiagramToClient(box.Location), to = canvas.DiagramToClient(new Point(box.Right, box.Bottom));
                // In one of the three columns around the box's left edge (from.X - 1 to from.X +
                // 1), at least 15 pixels over the box's height must be dark, with brightness below
                // 0.5.
                Assert.Contains(Enumerable.Range(from.X - 1, 3), x => Enumerable.Range(from.Y, to.Y - from.Y).Count(y => drawn.GetPixel(x, y).GetBrightness() < 0.5) >= 15);
                Click(main, "MenuItemViewZoomReset");
                Assert.Equal(1.0, canvas.ZoomLevel);
                Click(main, "MenuItemViewZoomOut");
                Assert.True(canvas.ZoomLevel < 1);

                Click(main, "MenuItemViewZoomDocument");
                // Zoom to document must fit the whole TotalWidth by TotalHeight area.
                Assert.True(shown().Contains(new Rectangle(0, 0, canvas.TotalWidth, canvas.TotalHeight)));
                Click(main, "MenuItemViewZoomDiagram");
                // Zoom to diagram must fit the area the diagram's objects occupy.
                Assert.True(shown().Contains(canvas.BrariVikObjects.DiagramVisibleArea));
                canvas.BrariVikObjects.SelectObjects(canvas.BrariVikObjects.GetObject(10));
                Click(main, "MenuItemViewZoomSelection");
                // Zoom to selection fits object 10 closely enough that object 8 falls outside the
                // view.
                Assert.True(shown().Contains(canvas.BrariVikObjects.GetObject(10).BoundingBox));
                Assert.False(shown().Contains(canvas.BrariVikObjects.GetObject(8).BoundingBox));
            });
        }

        [Fact]
        public void PanesAreHiddenAndShown()
        {
            Run(new[] { Scheme(false) }, main =>
            {
                string[] items = { "MenuItemViewLogicInfo", "MenuItemViewObjectProperties", "MenuItemViewProjectTree" };
                Control[] panes = { Find<Control>(main, "ListBoxMessages"), Find<Control>(main, "PropertyGrid"), Find<Control>(main, "TreeViewProjectExplorer") };
                // The first pass hides each pane and clears its check mark, and the second shows
                // and checks it again.
                foreach (bool shown in new[] { false, true })
                    for (int i = 0; i < 3; i++)
                    {
                        Click(main, items[i]);
                        Assert.Equal(shown, panes[i].Visible);
                        Assert.Equal(shown, Menu(main, items[i]).Checked);
                    }
            });
        }

        [Fact]
        public void SaveWritesAndCompilesAndAMessageLeadsToItsObject()
        {
            // The faulty scheme, so the compile that Save runs reports errors.
            string file = Scheme(true);
            Run(new[] { "-I", Templates(), file }, main =>
            {
                Click(main, "MenuItemNew");
                Click(main, "MenuItemFileSave");
                // The added diagram is written, so the file now holds two.
                Assert.Equal(2, new ProjectFile(file).Diagrams.Count);

                ListView messages = Find<ListView>(main, "ListBoxMessages");
                Assert.Equal("Invalid Logic Scheme", messages.Items.Cast<ListViewItem>().Last().Text);
                // The error row whose second column names the Main logic diagram mentions input 2.
                ListViewItem error = messages.Items.Cast<ListViewItem>().Single(i => i.SubItems.Count > 1 && i.SubItems[1].Text == "Main logic");
                Assert.Contains("input 2", error.Text);
                error.Selected = true;
                // OnDoubleClick is protected and called through reflection, as a double-click on
                // the selected row would raise it.
                Call(messages, "OnDoubleClick", EventArgs.Empty);
                // The double-click selects the faulty object, ID 4, on its canvas and makes its
                // diagram's tab active.
                Assert.Equal(4u, ((BrariVikObject)Canvas(main).SelectedObjects.Cast<DiagramObject>().Single()).LogicObject.ID);
                Assert.Equal("Main logic", Find<TabControlBrariVik>(main, "TabControlDiagrams").GetActiveDiagramTab().Text);
            });
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            string text = null;
            Run(new[] { Scheme(false) }, main =>
            {
                WhenShown("FormAbout", about =>
                {
                    text = about.Controls.OfType<Label>().Single().Text;
                    Press(about, "OK");
                });
                Click(main, "MenuItemHelpAbout");
            });
            // The About label contains the word Version followed by the assembly version.
            Assert.Contains("Version " + typeof(FormBrariVikExpress).Assembly.GetName().Version, text);
        }
    }
}
