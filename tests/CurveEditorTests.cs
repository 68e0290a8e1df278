/*
 * Checks the curve editor program: its points, curve, CSV and DCC file formats, its graph control,
 * and its windows driven as a user would. Form tests go through Run, which wraps
 * CommsTests.RunAnsweringYes and cancels modal dialogs left open for a minute. A Tick lambda runs
 * every 50 ms, even inside modal loops; it finds dialogs through Open and fills them, while Get,
 * Call and Click reach private fields, handlers and menu items by reflection. Most tests use
 * InEditor, which shows a CurveEditorForm, runs the action queued on its loop and rethrows any
 * failure on the test thread. The command-line test starts the program under mono as its own
 * process and finds its windows with xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CurveEditor;
using GraphControl;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>
    /// The relay fixture serves only the last test, which sends a curve to the relay.
    /// </summary>
    public class CurveEditorTests : IClassFixture<RelayFixture>
    {
        private readonly RelayFixture m_Relay;
        /// <summary>
        /// xunit makes a new instance for each test, so each test writes into a folder of its own.
        /// </summary>
        private readonly string m_Folder = SettingsTests.NewFolder();

        public CurveEditorTests(RelayFixture Relay)
        {
            m_Relay = Relay;
        }

        /// <summary>
        /// The three modes the splash screens offer, in the order of their buttons.
        /// </summary>
        private static List<ICurveEditorMode> Modes()
        {
            return new List<ICurveEditorMode> { new CurveEditorModeCurrent(), new CurveEditorModeVoltage(), new CurveEditorModeThermal() };
        }

        /// <summary>A private field of a form (its controls, menu items, mode).</summary>
        private static T Get<T>(object Owner, string Name)
        {
            // GetField with NonPublic finds fields declared on the object's own type; a wrong name
            // fails with a NullReferenceException.
            return (T)Owner.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Owner);
        }

        private static void Call(object Owner, string Name, params object[] Args)
        {
            // Exceptions from the invoked method arrive wrapped in a TargetInvocationException.
            Owner.GetType().GetMethod(Name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Owner, Args);
        }

        private static T Open<T>() where T : Form
        {
            // The last match in OpenForms is the most recently opened; null when none is open.
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        private static Curve ActiveCurve(CurveEditorForm Editor)
        {
            // The mode object sits in a private field and holds the curve being edited.
            return Get<ICurveEditorMode>(Editor, "m_CurveEditorMode").ActiveCurve;
        }

        /// <summary>A points file as the editor saves it, with the mode it was made in.</summary>
        private string PointsFile(string Name, string Mode, params double[] XY)
        {
            Curve curve = new Curve();
            // XY holds x, y pairs: (2, 10, 5, 3) gives points (2, 10) and (5, 3).
            for (int i = 0; i < XY.Length; i += 2)
            {
                curve.OperateCurvePoints.Add(XY[i], XY[i + 1]);
            }
            // Mode is the text stored in the file, such as "Voltage Curve", which sets the mode
            // when the file is opened again.
            CurveFromPointsFile file = new CurveFromPointsFile(curve, Path.Combine(m_Folder, Name), Mode);
            FileFormat_PointsFile.WritePointsFile(file);
            return file.FilePath;
        }

        /// <summary>
        /// CommsTests.RunAnsweringYes, but a modal dialog still open after a minute is cancelled, so
        /// that a test which fails to drive a dialog ends instead of hanging.
        /// </summary>
        private static void Run(Control Owner, Action Action, Func<bool> Done, Action Tick = null)
        {
            // The deadline is fixed once, before pumping starts.
            DateTime until = DateTime.Now.AddMinutes(1);
            CommsTests.RunAnsweringYes(Owner, Action, Done, () =>
            {
                Tick?.Invoke();
                // While Action waits in a modal loop, RunAnsweringYes cannot reach its own
                // 30-second check; only this tick can end such a dialog, by cancelling every modal
                // form once a minute has passed.
                if (DateTime.Now > until)
                {
                    Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel);
                }
            });
        }

        /// <summary>
        /// Runs Test with the program's folder (where Templates lies) as the base directory, which
        /// under the test host is the host's own folder.
        /// </summary>
        private static void BesideTheProgram(Action Test)
        {
            // SetupInformationNoCopy is a non-public property of AppDomain, read by reflection to
            // reach the domain's setup object.
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain, null);
            string host = setup.ApplicationBase;
            // The program's folder is the location of the assembly that holds CurveEditorForm.
            setup.ApplicationBase = Path.GetDirectoryName(typeof(CurveEditorForm).Assembly.Location);
            try
            {
                Test();
            }
            finally
            {
                // Restored even when Test throws, so later tests see the host's base again.
                setup.ApplicationBase = host;
            }
        }

        /// <summary>Shows an editor for Curve and runs Action in its message loop, answering message boxes Yes.</summary>
        private static void InEditor(ICurveEditorMode Mode, Curve Curve, Action<CurveEditorForm> Action, Func<bool> Done = null, Action Tick = null)
        {
            // Curve may be null, as the About and import tests pass it.
            using (CurveEditorForm editor = new CurveEditorForm(Mode, Curve))
            {
                bool ran = false;
                Exception failure = null;
                Run(editor, () =>
                {
                    // Action runs from the message loop, where an exception would not reach the
                    // test, so it is caught and kept.
                    try
                    {
                        editor.Show();
                        Action(editor);
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    // ran is set even after a failure, so the loop ends and reports it instead of
                    // waiting out the time-outs.
                    ran = true;
                }, () => ran && (Done == null || Done()), Tick);
                editor.Hide();
                if (failure != null)
                {
                    // Capture and Throw rethrow the caught exception on the test thread with its
                    // original stack trace.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
                }
            }
        }

        private static Process StartProgram(string Arguments)
        {
            // The assembly runs under mono with its path quoted; UseShellExecute must be false for
            // environment variables to be passed.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(CurveEditorForm).Assembly.Location + "\" " + Arguments) { UseShellExecute = false };
            // MONO_IOMAP=all makes Mono map Windows-style path names onto the file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(start);
        }

        /// <summary>Waits for a window of the program by its title (xdotool); empty if none shows.</summary>
        internal static string FindWindow(string Title)
        {
            // --sync waits until a window whose name matches exists, and timeout ends the search
            // after 30 seconds; --name takes a regular expression, so the titles' parentheses are
            // escaped.
            Process search = Process.Start(new ProcessStartInfo("timeout", "30 xdotool search --sync --name \"" + Title.Replace("(", "\\(").Replace(")", "\\)") + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Only the first window id is kept; no output splits into a single empty string, which
            // is the empty result.
            string id = search.StandardOutput.ReadToEnd().Split('\n')[0].Trim();
            search.WaitForExit();
            return id;
        }

        [Fact]
        public void CommandLineSetsModeTitleFolderAndFileAndRejectsBadOnes()
        {
            // An unknown mode makes the program exit with code 1.
            using (Process unknown = StartProgram("/mode=Nothing"))
            {
                Assert.True(unknown.WaitForExit(30000));
                Assert.Equal(1, unknown.ExitCode);
            }
            using (Process badFolder = StartProgram("\"/wf=" + Path.Combine(m_Folder, "missing") + "\""))
            {
                // A missing working folder brings up a message box with this title; Return
                // dismisses it and the program exits with code 2.
                string box = FindWindow("Error Setting Current Directory");
                Process.Start("xdotool", "key --window " + box + " Return").WaitForExit();
                Assert.True(badFolder.WaitForExit(30000));
                Assert.Equal(2, badFolder.ExitCode);
            }
            // The title and the mode, given in lower case, show in the window title, and the
            // working folder gets a Curve Editor subfolder; the program runs on until killed.
            using (Process manager = StartProgram("\"/wf=" + m_Folder + "\" \"/mode=current curve\" /title=Feeder"))
            {
                Assert.NotEqual("", FindWindow("Feeder - Fenlelio Curve Editor (Current Curve)"));
                Assert.True(Directory.Exists(Path.Combine(m_Folder, "Curve Editor")));
                manager.Kill();
            }
            // A points file passed on its own opens in the mode stored in it, with the file name
            // in the title.
            string file = PointsFile("opened.pts", "Voltage Curve", 2, 10, 5, 3);
            using (Process editor = StartProgram("\"" + file + "\""))
            {
                Assert.NotEqual("", FindWindow("opened.pts - Fenlelio Curve Editor (Voltage Curve)"));
                editor.Kill();
            }
        }

        [Fact]
        public void SplashMakesANewCurveOfEachMode()
        {
            List<string> titles = new List<string>();
            // Given the modes and no file, the splash screen offers new curves.
            using (SplashScreen splash = new SplashScreen(Modes()))
            {
                Run(splash, () =>
                {
                    splash.Show();
                    // Each button opens an editor, which the tick records and closes.
                    foreach (string button in new[] { "ButtonNewCurrentCurve", "ButtonNewVoltageCurve", "ButtonNewThermalCurve" })
                    {
                        Get<Button>(splash, button).PerformClick();
                    }
                }, () => titles.Count == 3, () =>
                {
                    CurveEditorForm editor = Open<CurveEditorForm>();
                    // titles.Contains keeps an editor from being counted twice while its close is
                    // still queued.
                    if (editor != null && editor.Visible && !titles.Contains(editor.Text))
                    {
                        titles.Add(editor.Text);
                        // The close is queued so it runs after the tick returns.
                        editor.BeginInvoke((Action)editor.Close);
                    }
                });
            }
            // New curves are titled Untitled Curve with their mode in parentheses, in the order of
            // the buttons.
            Assert.Equal(new[] { "Current Curve", "Voltage Curve", "Thermal Curve" }.Select(m => "Untitled Curve - Fenlelio Curve Editor (" + m + ")"), titles);
        }

        /// <summary>Opens File from the splash screen and returns the editor's title and curve; PickMode answers the mode question.</summary>
        private static Tuple<string, Curve> OpenFromSplash(string File, string PickMode = null)
        {
            Tuple<string, Curve> opened = null;
            // Given a file, the splash screen opens it once shown.
            using (SplashScreen splash = new SplashScreen(Modes(), File))
            {
                Run(splash, splash.Show, () => opened != null, () =>
                {
                    CurveEditorModeSelect select = Open<CurveEditorModeSelect>();
                    // A mode question comes up for files that carry no mode; PickMode is the
                    // caption of the button to press.
                    if (select != null && select.Visible && PickMode != null)
                    {
                        select.Controls.OfType<Button>().Single(b => b.Text == PickMode).PerformClick();
                    }
                    CurveEditorForm editor = Open<CurveEditorForm>();
                    // Only the first editor is recorded and closed, which ends the loop.
                    if (editor != null && editor.Visible && opened == null)
                    {
                        opened = Tuple.Create(editor.Text, ActiveCurve(editor));
                        editor.BeginInvoke((Action)editor.Close);
                    }
                });
            }
            return opened;
        }

        [Fact]
        public void ExistingCurveFilesOfEachKindOpenInTheirMode()
        {
            // A points file saved in voltage mode, with three points.
            string pts = PointsFile("voltage.pts", "Voltage Curve", 2, 10, 5, 3, 10, 1.5);
            string csv = Path.Combine(m_Folder, "plain.csv");
            // A CSV with a header line and two rows split differently, by comma and space and by a
            // tab; both come back as points.
            File.WriteAllText(csv, "x,t\n2, 10\n5\t3\n");
            // Loads the points and adds two reset points before exporting, so the curve file has a
            // reset part to read back.
            CurveFromPointsFile current = new CurveFromPointsFile(pts);
            current.ResetCurvePoints.Add(0.2, 4);
            current.ResetCurvePoints.Add(0.8, 8);
            string crv = Path.Combine(m_Folder, "exported.I_CRV");
            using (StreamWriter writer = new StreamWriter(crv))
            {
                Assert.True(new CurveEditorModeCurrent().ExportCurve(current, writer, "exported.I_CRV"));
            }
            string therm = Path.Combine(m_Folder, "exported.THERM_CRV");
            using (StreamWriter writer = new StreamWriter(therm))
            {
                // The thermal export is made from a fresh load of the same points, without the
                // reset points.
                Assert.True(new CurveEditorModeThermal().ExportCurve(new CurveFromPointsFile(pts), writer, "exported.THERM_CRV"));
            }

            // The file names its own mode, so no PickMode is given, and all three points return.
            Tuple<string, Curve> opened = OpenFromSplash(pts);
            Assert.Equal("voltage.pts - Fenlelio Curve Editor (Voltage Curve)", opened.Item1);
            Assert.Equal(3, opened.Item2.OperateCurvePoints.Count);

            // The CSV has no mode, so the Thermal Curve button answers the question.
            opened = OpenFromSplash(csv, "Thermal Curve");
            Assert.Equal("plain.csv - Fenlelio Curve Editor (Thermal Curve)", opened.Item1);
            Assert.Equal(new[] { 2.0, 10, 5, 3 }, opened.Item2.OperateCurvePoints.SelectMany(p => new[] { p.X, p.Y }));

            // The curve file holds times on a grid of multiples; those of the points come back.
            opened = OpenFromSplash(crv);
            Assert.Equal("exported.I_CRV - Fenlelio Curve Editor (Current Curve)", opened.Item1);
            Assert.Equal(10.0, opened.Item2.OperateCurvePoints.First(p => Math.Abs(p.X - 2) < 1e-9).Y, 2);
            Assert.Equal(3.0, opened.Item2.OperateCurvePoints.First(p => Math.Abs(p.X - 5) < 1e-9).Y, 2);
            // Reset times must come back within 5 percent: 3.8 to 4.2 around 4 and 7.6 to 8.4
            // around 8.
            Assert.InRange(opened.Item2.ResetCurvePoints.First(p => Math.Abs(p.X - 0.2) < 1e-9).Y, 3.8, 4.2);
            Assert.InRange(opened.Item2.ResetCurvePoints.First(p => Math.Abs(p.X - 0.8) < 1e-9).Y, 7.6, 8.4);

            // No mode is picked for either exported file, so the modes in their titles come from
            // the files themselves.
            opened = OpenFromSplash(therm);
            Assert.Equal("exported.THERM_CRV - Fenlelio Curve Editor (Thermal Curve)", opened.Item1);
            Assert.Equal(3.0, opened.Item2.OperateCurvePoints.First(p => Math.Abs(p.X - 5) < 1e-9).Y, 2);
        }

        /// <summary>All controls inside Parent, at any depth.</summary>
        private static IEnumerable<Control> Descendants(Control Parent)
        {
            // Depth first, each control before its own children.
            return Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>Answers an open file dialog with FileName; false if none is open.</summary>
        private static bool AnswerFileDialog(string FileName)
        {
            // The file dialog is found by the name of its form type and must be visible.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
            if (dialog == null)
            {
                return false;
            }
            // The file name box is the first DropDown combo box in the dialog.
            Descendants(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = FileName;
            Button save = Descendants(dialog).OfType<Button>().First(b => b.Text == "Save");
            // Save is queued so the tick returns before the dialog closes; when AnswerFileDialog
            // serves as a Tick, its result is discarded.
            dialog.BeginInvoke((Action)save.PerformClick);
            return true;
        }

        private static void Click(object Form, string MenuItem)
        {
            // Menu items are private fields, so the name must be the field's.
            Get<ToolStripItem>(Form, MenuItem).PerformClick();
        }

        /// <summary>A curve of the current mode that already has its points file name.</summary>
        private CurveFromPointsFile NamedCurve(string Name)
        {
            // Points (2, 10), (5, 3) and (10, 1.5) in current mode, with a file path so saving
            // needs no dialog.
            return new CurveFromPointsFile(PointsFile(Name, "Current Curve", 2, 10, 5, 3, 10, 1.5));
        }

        private static double[] Flat(PointList Points)
        {
            // Flattens points to x0, y0, x1, y1 and so on, for comparing with plain arrays.
            return Points.SelectMany(p => new[] { p.X, p.Y }).ToArray();
        }

        [Fact]
        public void ExportIsRequiredOnlyWhenTheCurveFileWouldChange()
        {
            CurveFromPointsFile curve = NamedCurve("compared.pts");
            string exported = Path.ChangeExtension(curve.FilePath, ".I_CRV");
            CurveEditorModeCurrent mode = new CurveEditorModeCurrent();
            // No curve file exists yet, so an export is required.
            Assert.True(mode.ExportIsRequired(curve, exported));
            using (StreamWriter writer = new StreamWriter(exported))
            {
                Assert.True(mode.ExportCurve(curve, writer, Path.GetFileName(exported)));
            }
            // A new export differs only in its time stamp.
            Assert.False(mode.ExportIsRequired(curve, exported));
            // Index 1 is the point (5, 3); making it (5, 4) changes the curve file, so an export
            // is required again.
            curve.OperateCurvePoints[1].Y = 4;
            Assert.True(mode.ExportIsRequired(curve, exported));
        }

        [Fact]
        public void ACurveFileLeavesTheResetPointsItIsGivenAsTheyWere()
        {
            GraphPoint[] reset = { new GraphPoint(0.2, 4), new GraphPoint(0.8, 8) };
            // The operate points come first and the reset array last; the output goes to a
            // MemoryStream nobody reads.
            new CurveFileCreator().GenerateCurveFile(new[] { new GraphPoint(2, 10), new GraphPoint(5, 3) }, 0, 20, 0.02, 1, new FilePropertiesClass(), new StreamWriter(new MemoryStream()), "a.I_CRV", reset);
            // The reset array still holds (0.2, 4) and (0.8, 8) after the file is generated.
            Assert.Equal(new[] { 0.2, 4, 0.8, 8 }, reset.SelectMany(p => new[] { p.X, p.Y }));
        }

        [Fact]
        public void CurveIsCreatedFromAFileATemplateAndAnEquation()
        {
            string source = PointsFile("source.pts", "Current Curve", 2, 10, 5, 3);
            // One action per import, in order: from the points file, from the first template, from
            // the default equation. In the first, Template is checked before PointsFile so the
            // points-file button changes state and its CheckedChanged runs even if it started
            // checked.
            Action<AddCurve>[] choices =
            {
                d => { Get<TextBox>(d, "CurveFilenameTextbox").Text = source; Get<RadioButton>(d, "TemplateRadioButton").Checked = true; Get<RadioButton>(d, "PointsFileRadioButton").Checked = true; },
                d => Get<RadioButton>(d, "TemplateRadioButton").Checked = true,
                d => Get<RadioButton>(d, "equationRadioButton").Checked = true,
            };
            // Holds the points of each import; its count also picks the next choice.
            List<Curve> made = new List<Curve>();
            CurveEditorForm editor = null;
            // busy stays true while an import is queued or running, so no second one is queued
            // meanwhile.
            bool busy = false;
            // Templates are looked up beside the program; editor is set by the InEditor action
            // once the form is shown.
            BesideTheProgram(() => InEditor(new CurveEditorModeCurrent(), null, e => editor = e, () => made.Count == choices.Length, () =>
            {
                AddCurve dialog = Open<AddCurve>();
                // Loading is a private flag of the dialog; a choice waits until it is false.
                if (dialog != null && dialog.Visible && !Get<bool>(dialog, "Loading"))
                {
                    choices[made.Count](dialog);
                    // OK is queued so the tick returns first.
                    dialog.BeginInvoke((Action)Get<Button>(dialog, "okButton").PerformClick);
                }
                else if (!busy && editor != null && made.Count < choices.Length)
                {
                    busy = true;
                    editor.BeginInvoke((Action)(() =>
                    {
                        // The click returns only once the import is done, its dialog confirmed by
                        // later ticks; the active curve then holds the imported points.
                        Click(editor, "importCurveToolStripMenuItem");
                        Curve active = ActiveCurve(editor);
                        // Copied into a Curve of its own, so the record keeps this import's list
                        // of points.
                        Curve copy = new Curve();
                        copy.OperateCurvePoints.AddRange(active.OperateCurvePoints);
                        copy.ResetCurvePoints.AddRange(active.ResetCurvePoints);
                        made.Add(copy);
                        busy = false;
                    }));
                }
            }));
            // The file import brings back exactly its two points.
            Assert.Equal(new[] { 2.0, 10, 5, 3 }, Flat(made[0].OperateCurvePoints));
            // Templates are listed by name, so the first is the IEC standard inverse file.
            Assert.Equal(11, made[1].OperateCurvePoints.Count);
            // 0.14 / (2^0.02 − 1) = 0.14 / 0.0139595 ≈ 10.0290, the standard inverse time at x = 2
            // with multiplier 1, checked to six decimals.
            Assert.Equal(10.029027, made[1].OperateCurvePoints.Single(p => p.X == 2).Y, 6);
            // The default equation: A 0.0515, B 0.114, P 0.02 operate; R 4.85, T 2 reset.
            Assert.Equal(0.0515 / (Math.Pow(2, 0.02) - 1) + 0.114, made[2].OperateCurvePoints.First(p => Math.Abs(p.X - 2) < 1e-9).Y, 6);
            // The reset time at x = 0.5 is R / (1 − x^T) = 4.85 / 0.75 ≈ 6.4667.
            Assert.Equal(4.85 / (1 - 0.5 * 0.5), made[2].ResetCurvePoints.First(p => Math.Abs(p.X - 0.5) < 1e-9).Y, 6);
            // At x = 1 the operate denominator 1^0.02 − 1 is zero; no point of the equation's
            // curve may come out infinite or NaN.
            Assert.DoesNotContain(made[2].OperateCurvePoints, p => double.IsInfinity(p.Y) || double.IsNaN(p.Y));
        }

        /// <summary>A curve whose reset curve starts at x = 0 (as the equation makes it) is in view when opened.</summary>
        [Fact]
        public void ACurveWhoseResetCurveStartsAtZeroIsShownWhenOpened()
        {
            Curve curve = new Curve();
            // Reset times at x = 0 and 0.5, as the default equation gives them: 4.85 and about
            // 4.85 / 0.75.
            curve.ResetCurvePoints.Add(0, 4.85);
            curve.ResetCurvePoints.Add(0.5, 6.47);
            curve.OperateCurvePoints.Add(2, 10);
            curve.OperateCurvePoints.Add(20, 1);
            double first = double.NaN, last = double.NaN;
            InEditor(new CurveEditorModeCurrent(), curve, editor =>
            {
                GraphControl.GraphControl graph = Get<GraphControl.GraphControl>(editor, "Graph");
                // Refresh paints the graph at once, before its private visible range is read.
                graph.Refresh();
                first = Get<double>(graph, "FirstVisibleXValue");
                last = Get<double>(graph, "LastVisibleXValue");
            });
            // A log axis has no place for x = 0; the view must still run from 0.01 to 1000.
            Assert.Equal(0.01, first, 6);
            Assert.Equal(1000, last, 3);
        }

        [Fact]
        public void PointsAreAddedEditedDeletedCutCopiedAndPasted()
        {
            CurveFromPointsFile curve = NamedCurve("edited.pts");
            string copied = null;
            double clickedX = 0, clickedY = 0;
            InEditor(new CurveEditorModeCurrent(), curve, editor =>
            {
                DataGridView grid = Get<DataGridView>(editor, "operateCurveDataGridView");
                // Grid cells hold floats, so rows are matched by float value.
                Action<float> select = x => { grid.ClearSelection(); grid.Rows.Cast<DataGridViewRow>().Single(r => (float)r.Cells[0].Value == x).Selected = true; };

                Get<TextBox>(editor, "xSettingTextbox").Text = "3";
                Get<TextBox>(editor, "TimeTextbox").Text = "5";
                // Adds (3, 5) from the two text boxes.
                Get<Button>(editor, "AddPointButton").PerformClick();
                // Edits the time cell of the row at x = 3; moving CurrentCell away commits the
                // typed 4.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (float)r.Cells[0].Value == 3f).Cells[1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "4";
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Grid edits reach the curve from the message loop.
                Application.DoEvents();

                GraphControl.GraphControl graph = Get<GraphControl.GraphControl>(editor, "Graph");
                // Converts the centre pixel to graph coordinates, the point the double-click below
                // should add.
                graph.GetCurrentMouseCoordinates(out clickedX, out clickedY, graph.Width / 2, graph.Height / 2);
                // With edit mode on, a double-click on the graph adds a point.
                Get<ToolStripButton>(editor, "EditPointsButton").Checked = true;
                // The private handler is called directly with a two-click left-button event at the
                // centre.
                Call(editor, "Graph_MouseDoubleClick", graph, new MouseEventArgs(MouseButtons.Left, 2, graph.Width / 2, graph.Height / 2, 0));
                Application.DoEvents();

                // Deletes (5, 3).
                select(5f);
                Click(editor, "GridContextMenuDeleteButton");
                select(2f);
                // Copy puts the selected row on the clipboard as tab-separated text ending in a
                // newline.
                Click(editor, "GridContextMenuCopyButton");
                copied = Clipboard.GetText();
                select(10f);
                // Cut removes (10, 1.5) from the curve at once, before Paste puts it back.
                Click(editor, "GridContextMenuCutButton");
                Assert.DoesNotContain(curve.OperateCurvePoints, p => p.X == 10);
                Click(editor, "GridContextMenuPasteButton");
            });
            Assert.Equal("2\t10\n", copied);
            // The grid keeps settings as float, so the double-clicked point comes back at float precision.
            var expected = new[] { Tuple.Create(2f, 10.0), Tuple.Create(3f, 4.0), Tuple.Create((float)clickedX, (double)(float)clickedY), Tuple.Create(10f, 1.5) }.OrderBy(t => t.Item1);
            Assert.Equal(expected, curve.OperateCurvePoints.Select(p => Tuple.Create((float)p.X, (double)(float)p.Y)));
        }

        [Fact]
        public void SaveAndSaveAsWriteThePointsAndTheCurveFile()
        {
            string path = Path.Combine(m_Folder, "saved.pts"), copy = Path.Combine(m_Folder, "copy.pts");
            // The curve has a file path, so Save writes with no dialog; Save As gets copy through
            // the file dialog.
            CurveFromPointsFile curve = new CurveFromPointsFile(new Curve(), path, "Current Curve");
            curve.OperateCurvePoints.Add(2, 10);
            curve.OperateCurvePoints.Add(5, 3);
            InEditor(new CurveEditorModeCurrent(), curve, editor =>
            {
                Click(editor, "saveToolStripMenuItem");
                Click(editor, "saveAsToolStripMenuItem");
            }, null, () => AnswerFileDialog(copy));
            foreach (string saved in new[] { path, copy })
            {
                // Both points files name their mode.
                Assert.Contains("Curve Editor Mode=Current Curve", File.ReadAllText(saved));
                // \r is removed so either line ending passes; the file must end with the
                // tab-separated points.
                Assert.EndsWith("2\t10\n5\t3\n", File.ReadAllText(saved).Replace("\r", ""));
                // Each save also writes the curve file beside the points file, with a ;DATA
                // section.
                Assert.Contains(";DATA", File.ReadAllText(Path.ChangeExtension(saved, ".I_CRV")));
            }
        }

        [Fact]
        public void PointsAreExportedToCsvAndOmicronDccWithTheModeSettings()
        {
            CurveFromPointsFile curve = NamedCurve("exported.pts");
            // A multiplier of 0.5 halves each exported time: 10, 3 and 1.5 become 5, 1.5 and 0.75.
            curve.TimeMultiplier = 0.5;
            // Both save dialogs get this name without extension; each writer adds its own.
            string export = Path.Combine(m_Folder, "export");
            InEditor(new CurveEditorModeCurrent(), curve, editor =>
            {
                Click(editor, "cSVFileToolStripMenuItem");
                Click(editor, "omicronDCCFileToolStripMenuItem");
            }, null, () => AnswerFileDialog(export));
            Assert.Equal(new[] { "2, 5", "5, 1.5", "10, 0.75" }, File.ReadAllLines(export + ".csv"));
            // The DCC table is named after the file without its extension and writes six decimals.
            Assert.Equal(new[] { "BEGIN CURR-DEVICE", "  BEGIN TABLE", "    NAME export", "    REM  I/Ip, t", "      2.000000, 5.000000", "      5.000000, 1.500000", "      10.000000, 0.750000", "  END TABLE", "END CURR-DEVICE" }, File.ReadAllLines(export + ".dcc"));
        }

        [Fact]
        public void OmicronDccKeepsADecimalPointUnderACommaLocale()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as 1,5 by default, so a culture-bound number format would change
            // the DCC line.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                MemoryStream stream = new MemoryStream();
                FileFormat_OmicronDcc.WriteDccFile(new List<GraphPoint> { new GraphPoint(2, 1.5) }, "export.dcc", new StreamWriter(stream));
                // Lines are split on \n and trimmed of \r, so either line ending passes.
                Assert.Contains("      2.000000, 1.500000", System.Text.Encoding.UTF8.GetString(stream.ToArray()).Split('\n').Select(l => l.TrimEnd('\r')));
            }
            finally
            {
                // Restored so later tests on this thread format numbers as before.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GraphAxesZoomLegendAndPointsFollowTheViewMenu()
        {
            InEditor(new CurveEditorModeCurrent(), NamedCurve("viewed.pts"), editor =>
            {
                GraphControl.GraphControl graph = Get<GraphControl.GraphControl>(editor, "Graph");
                // On a log x axis, the ratio of x at three quarters and at one quarter of the
                // width measures the zoom wherever the view sits; a smaller ratio means a closer
                // view.
                Func<double> span = () =>
                {
                    double left, right, y;
                    graph.GetCurrentMouseCoordinates(out left, out y, graph.Width / 4, graph.Height / 2);
                    graph.GetCurrentMouseCoordinates(out right, out y, graph.Width * 3 / 4, graph.Height / 2);
                    return right / left;
                };
                Click(editor, "linearXToolStripMenuItem");
                Click(editor, "linearYToolStripMenuItem");
                Assert.Equal(new[] { GraphControl.GraphControl.AxisType.Linear, GraphControl.GraphControl.AxisType.Linear }, new[] { graph.XAxisType, graph.YAxisType });
                Click(editor, "logXToolStripMenuItem");
                Click(editor, "logYToolStripMenuItem");
                Assert.Equal(new[] { GraphControl.GraphControl.AxisType.Log, GraphControl.GraphControl.AxisType.Log }, new[] { graph.XAxisType, graph.YAxisType });

                double fitted = span();
                Click(editor, "zoomInToolStripMenuItem");
                // Zooming in narrows the ratio; two steps out widen it past the fitted view.
                Assert.True(span() < fitted);
                Click(editor, "zoomOutToolStripMenuItem");
                Click(editor, "zoomOutToolStripMenuItem");
                Assert.True(span() > fitted);
                Click(editor, "setScaleToDefaultToolStripMenuItem");
                // The default scale returns to within 5 percent of the fitted ratio.
                Assert.InRange(span() / fitted, 0.95, 1.05);

                Click(editor, "viewLegendToolStripMenuItem");
                // The legend starts visible, so the menu item hides it.
                Assert.False(graph.IsLegendVisible);
                Click(editor, "DisplayPlottedCurvePointsMenuItem");
                // Single also checks that the curve is the only line drawn.
                Assert.True(graph.Lines.Cast<LineItem>().Single().ShowPointMarkers);
            });
        }

        [Fact]
        public void MouseCoordinatesFollowALinearXAxisThatStartsBelowZero()
        {
            GraphControl.GraphControl graph = new GraphControl.GraphControl { XAxisType = GraphControl.GraphControl.AxisType.Linear, StartXAxis = -10, EndXAxis = 10, Dock = DockStyle.Fill };
            using (Form form = new Form())
            {
                form.Controls.Add(graph);
                form.Show();
                graph.Refresh();
                // GraphArea, read after Refresh, is the plotting rectangle inside the control.
                System.Drawing.RectangleF area = Get<System.Drawing.RectangleF>(graph, "GraphArea");
                double x, y;
                // A quarter across the area is -10 + 0.25 × 20 = -5; the 0.2 tolerance absorbs
                // rounding to whole pixels.
                graph.GetCurrentMouseCoordinates(out x, out y, (int)(area.Left + area.Width / 4), (int)(area.Top + area.Height / 2));
                Assert.InRange(x, -5.2, -4.8);
            }
        }

        [Fact]
        public void ReferenceCurveIsAddedFromATemplateDrawnAndItsPointsListed()
        {
            CurveEditorForm editor = null;
            int listed = 0;
            bool done = false;
            BesideTheProgram(() => InEditor(new CurveEditorModeCurrent(), NamedCurve("referenced.pts"), e =>
            {
                editor = e;
                // The menu opens the reference curve dialog; done is set once the click returns.
                Click(editor, "ConfigureReferenceCurveMenuItem");
                done = true;
            }, () => done, () =>
            {
                AddCurve choose = Open<AddCurve>();
                ShowPoints points = Open<ShowPoints>();
                ReferenceCurves dialog = Open<ReferenceCurves>();
                // The chooser is checked first, since the reference dialog stays visible beneath
                // it.
                if (choose != null && choose.Visible && !Get<bool>(choose, "Loading"))
                {
                    Get<RadioButton>(choose, "TemplateRadioButton").Checked = true;
                    choose.BeginInvoke((Action)Get<Button>(choose, "okButton").PerformClick);
                }
                else if (points != null && points.Visible)
                {
                    listed = Descendants(points).OfType<ListView>().Single().Items.Count;
                    points.Close();
                    dialog.BeginInvoke((Action)Get<Button>(dialog, "ButtonOK").PerformClick);
                }
                else if (dialog != null && dialog.Visible && listed == 0)
                {
                    // The first reference control, or null before one is added.
                    ReferenceCurveControl control = Descendants(dialog).OfType<ReferenceCurveControl>().FirstOrDefault();
                    if (control == null)
                    {
                        Get<Button>(dialog, "ButtonAddCurve").PerformClick();
                    }
                    else if (control.ReferenceCurveObject.Mode.ActiveCurve.OperateCurvePoints.Count == 0)
                    {
                        // FileSelectionTextBox is a Button whose click opens the chooser, so it is
                        // queued to keep the tick from waiting in it.
                        dialog.BeginInvoke((Action)Get<Button>(control, "FileSelectionTextBox").PerformClick);
                    }
                    else
                    {
                        // Once the reference has points, they are shown in a list.
                        Get<Button>(control, "ViewPointsButton").PerformClick();
                    }
                }
            }));
            Assert.Equal(11, listed);
            // The graph draws the reference as a line named after its template, with the same
            // eleven points.
            Assert.Contains(Get<GraphControl.GraphControl>(editor, "Graph").Lines.Cast<LineItem>(), l => l.Name == "Template: IEC Standard Inverse" && l.Points.Count == 11);
        }

        [Fact]
        public void FilePropertiesAreSavedWithTheCurve()
        {
            CurveFromPointsFile curve = new CurveFromPointsFile(new Curve(), Path.Combine(m_Folder, "described.pts"), "Current Curve");
            curve.OperateCurvePoints.Add(2, 10);
            curve.OperateCurvePoints.Add(5, 3);
            InEditor(new CurveEditorModeCurrent(), curve, editor =>
            {
                // The menu opens the properties form, which the tick fills and confirms before
                // Save runs.
                Click(editor, "filePropertiesToolStripMenuItem");
                Click(editor, "saveToolStripMenuItem");
            }, null, () =>
            {
                FilePropertiesForm properties = Open<FilePropertiesForm>();
                if (properties != null && properties.Visible)
                {
                    Get<TextBox>(properties, "TextBoxAuthor").Text = "Ann";
                    Get<TextBox>(properties, "TextBoxCompany").Text = "Grid Co";
                    properties.BeginInvoke((Action)Get<Button>(properties, "ButtonOK").PerformClick);
                }
            });
            // The points file stores each property as a Name=value line.
            Assert.Contains("Author=Ann", File.ReadAllLines(curve.FilePath));
            Assert.Contains("Company=Grid Co", File.ReadAllLines(curve.FilePath));
            // The curve file repeats the author in its comment header.
            Assert.Contains("; Author:   Ann", File.ReadAllLines(Path.ChangeExtension(curve.FilePath, ".I_CRV")));
        }

        [Fact]
        public void PrintPreviewDrawsThePage()
        {
            int pages = 0;
            InEditor(new CurveEditorModeCurrent(), NamedCurve("printed.pts"), editor =>
            {
                // EndPrint fires once the preview has drawn the document, which is the Done
                // condition.
                Get<GraphControl.GraphControl>(editor, "Graph").PrintDocument.EndPrint += (s, e) => pages++;
                Click(editor, "printPreviewToolStripMenuItem");
            }, () => pages > 0);
            // The preview is still open after InEditor returns, so it is closed here.
            PrintPreviewDialog preview = Open<PrintPreviewDialog>();
            Assert.NotNull(preview);
            preview.Close();
        }

        [Fact]
        public void AboutShowsTheProgramAndVersion()
        {
            string about = null;
            InEditor(new CurveEditorModeCurrent(), null, editor => Click(editor, "aboutToolStripMenuItem1"), () => about != null, () =>
            {
                AboutBox box = Open<AboutBox>();
                if (box != null && box.Visible)
                {
                    // The box has a single label holding name and version on two lines.
                    about = Descendants(box).OfType<Label>().Single().Text;
                    box.BeginInvoke((Action)box.Close);
                }
            });
            Assert.Equal("Fenlelio Curve Editor\r\nVersion " + typeof(AboutBox).Assembly.GetName().Version, about);
        }

        /// <summary>Shows the SolmeRen window of the current mode over the current folder and runs Action in it.</summary>
        private static void InManager(Action<SolmeRenSplash, ListView> Action, Action Tick = null)
        {
            // The manager window for current mode lists the curves of the current directory.
            using (SolmeRenSplash manager = new SolmeRenSplash(new CurveEditorModeCurrent()))
            {
                bool ran = false;
                Run(manager, () =>
                {
                    manager.Show();
                    Action(manager, Get<ListView>(manager, "ListViewCurves"));
                    // Closing from within the action runs the window's close handling before the
                    // loop ends.
                    manager.Close();
                    ran = true;
                }, () => ran, Tick);
            }
        }

        [Fact]
        public void SolmeRenWindowMakesEditsActivatesAndDeletesCurvesAndExportsThemOnClose()
        {
            string previous = Environment.CurrentDirectory;
            // The manager works in the current directory, so it is moved to this test's folder and
            // restored in finally.
            Environment.CurrentDirectory = m_Folder;
            try
            {
                // Points files go into the Curve Editor subfolder; the active curve file sits in
                // the folder itself.
                string points = Path.Combine(m_Folder, "Curve Editor", "Feeder.pts"), active = Path.Combine(m_Folder, "Feeder.I_CRV");
                List<CurveEditorForm> edited = new List<CurveEditorForm>();
                string[] listed = null;
                InManager((manager, list) =>
                {
                    // A new curve asks for a name, which the tick answers with Feeder, then opens
                    // an editor.
                    Get<Button>(manager, "ButtonNewCurve").PerformClick();
                    // Each item is reported with its check state and, when its background is
                    // MistyRose, as unexported.
                    listed = list.Items.Cast<ListViewItem>().Select(i => i.Text + (i.Checked ? " on" : " off") + (i.BackColor == System.Drawing.Color.MistyRose ? " unexported" : "")).ToArray();
                    list.Items[0].Selected = true;
                    // Edit opens the same curve a second time.
                    Get<Button>(manager, "ButtonEditCurve").PerformClick();
                }, () =>
                {
                    FormCurveNameInput name = Open<FormCurveNameInput>();
                    CurveEditorForm editor = Open<CurveEditorForm>();
                    if (name != null && name.Visible)
                    {
                        name.EnteredName = "Feeder";
                        name.BeginInvoke((Action)Get<Button>(name, "ButtonOK").PerformClick);
                    }
                    else if (editor != null && editor.Visible && !edited.Contains(editor))
                    {
                        edited.Add(editor);
                        // Only the first editor, the one for the new curve, gets the points (2,
                        // 10) and (5, 3).
                        if (edited.Count == 1)
                        {
                            ActiveCurve(editor).OperateCurvePoints.AddRange(new PointList(new[] { 2.0, 5 }, new[] { 10.0, 3 }));
                        }
                        editor.BeginInvoke((Action)editor.Close);
                    }
                });
                // Right after creation the curve is checked and not marked unexported.
                Assert.Equal(new[] { "Feeder on" }, listed);
                Assert.Equal(2, edited.Count);
                Assert.True(File.Exists(points) && File.Exists(Path.ChangeExtension(points, ".I_CRV")));
                // From the third line on, the active copy matches the curve file beside the points
                // file.
                Assert.Equal(File.ReadAllLines(Path.ChangeExtension(points, ".I_CRV")).Skip(2), File.ReadAllLines(active).Skip(2));

                // Unchecking the curve and closing the window removes the active copy.
                InManager((manager, list) => list.Items[0].Checked = false);
                Assert.False(File.Exists(active));

                InManager((manager, list) =>
                {
                    list.Items[0].Selected = true;
                    // Delete removes the list item and the points file.
                    Get<Button>(manager, "ButtonDeleteCurve").PerformClick();
                    listed = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                });
                Assert.Empty(listed);
                Assert.False(File.Exists(points));
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }

        [Fact]
        public void CurveIsSavedAndSentToTheRelayThroughTheFileManager()
        {
            // As in the file manager test, UDP settings for the fixture's relay are saved for the
            // file manager to use.
            Fenlelio.Comms.Utils.RelayCommsSettings settings = new Fenlelio.Comms.Utils.RelayCommsSettings { ActiveCommsMode = Fenlelio.Comms.Utils.RelayCommsSettings.eActiveCommsMode.UDP, RelayPassword = "AB12", IpPort = RelayFixture.Port };
            settings.UdpSettings.DeviceIPAddress = System.Net.IPAddress.Loopback;
            Assert.True(Fenlelio.Comms.Utils.RelayCommsSettings.SaveSerialSettingsXml(settings, Path.Combine(Application.LocalUserAppDataPath, "CommsSettings")));
            // Where the relay stores the sent curve file.
            string sent = Path.Combine(m_Relay.User, "relayed.I_CRV");
            CurveFromPointsFile curve = new CurveFromPointsFile(new Curve(), Path.Combine(m_Folder, "relayed.pts"), "Current Curve");
            curve.OperateCurvePoints.Add(2, 10);
            curve.OperateCurvePoints.Add(5, 3);
            bool clicked = false;
            // The menu opens the file manager; the tick sends once it is ready and closes it once
            // the relay lists the file.
            InEditor(new CurveEditorModeCurrent(), curve, editor => Click(editor, "sendCurveToRelayToolStripMenuItem"), null, () =>
            {
                Fenlelio.FileManager.FileManagerForm manager = Open<Fenlelio.FileManager.FileManagerForm>();
                // list stays null without a manager; the else branch tests manager first, so it is
                // never read then.
                ListView list = manager == null ? null : (ListView)manager.Controls.Find("listView1", true)[0];
                // clicked keeps later ticks from sending again.
                if (manager != null && manager.Visible && Get<ToolStripStatusLabel>(manager, "toolStripStatusLabel1").Text.StartsWith("Status: Ready") && !clicked)
                {
                    clicked = true;
                    manager.BeginInvoke((Action)((Button)manager.Controls.Find("sendFileButton", true)[0]).PerformClick);
                }
                else if (manager != null && list.Items.Cast<ListViewItem>().Any(i => i.Text == "relayed.I_CRV"))
                {
                    manager.BeginInvoke((Action)manager.Close);
                }
            });
            // The relay's copy equals the curve file beside the points file, so that is the file
            // that was sent.
            Assert.Equal(File.ReadAllText(Path.Combine(m_Folder, "relayed.I_CRV")), File.ReadAllText(sent));
        }
    }
}
