/*
 * Tests that drive the CommsEditor program's EditorForm through its menus, grids and dialogs on
 * the test thread, then check grid contents, cell colours, the window title, saved files and
 * settings. Show builds the editor and waits until its relay compatibility check is over. Click,
 * Edit and CellClick each perform one user action through Drive, which pumps messages while a
 * timer answers each window that opens. Relay points the SChange environment variables at a folder
 * in the test's own directory, and Dispose disposes the form, reloads the settings and clears
 * those variables so the next test starts fresh.
 */
extern alias CommsEditorProgram;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommsEditorProgram::CommsEditor;
using Xunit;

namespace Fenlelio.Tests
{
    /// <summary>
    /// CommsEditor driven through its menus. The relay behind SChange.dll is a folder
    /// (stubs/native/SChange.c, SCHANGE_RELAY and SCHANGE_PASSWORD).
    /// </summary>
    public class CommsEditorTests : IDisposable
    {
        /// <summary>
        /// The template shipped beside the program's assembly; tests that alter its text write the
        /// altered copy into their own folder.
        /// </summary>
        private static readonly string Template = Path.Combine(Path.GetDirectoryName(typeof(EditorForm).Assembly.Location), "Templates", "Default.rpdc");
        /// <summary>
        /// {0} is the binary output's comment text, filled by string.Format in WriteRelayFiles and
        /// in the DNP3 import test.
        /// </summary>
        private const string Dnp3 = "BINOUT, 0, 1, 1, 1, 160, 16, 0, 1, 3;{0}\r\nBININP, 0, 1, 1, 1, 160, 17, 0;Start\r\n";
        private const string Evt = "Trip,   160,   IEC,   16,   1,   1,   1,   1,   0,   1,   \"Trip\"\r\nEND\r\n";
        private const string Modbus = "00001,  160,  16;Trip\r\n";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string m_Folder = SettingsTests.NewFolder();
        /// <summary>
        /// Captions of the message boxes Drive answered, in the order they appeared; tests compare
        /// the whole list.
        /// </summary>
        private readonly List<string> m_Captions = new List<string>();
        /// <summary>
        /// Forms already handed to the timer handler. HashSet.Add returns false for a form seen
        /// before, so a window is answered at most once although the timer ticks every 100 ms while
        /// it stays open.
        /// </summary>
        private readonly HashSet<Form> m_Answered = new HashSet<Form>();
        private EditorForm m_Form;

        public CommsEditorTests()
        {
            // Cleared so that a test which never calls Relay starts with neither variable set,
            // whatever an earlier test left.
            Environment.SetEnvironmentVariable("SCHANGE_RELAY", null);
            Environment.SetEnvironmentVariable("SCHANGE_PASSWORD", null);
        }

        public void Dispose()
        {
            m_Form?.Dispose();
            // Reload throws away in-memory setting changes, such as theme colours a test set, that
            // were never saved.
            Settings.GetType().GetMethod("Reload").Invoke(Settings, null);
            Environment.SetEnvironmentVariable("SCHANGE_RELAY", null);
            Environment.SetEnvironmentVariable("SCHANGE_PASSWORD", null);
        }

        /// <summary>A relay with USER and SYSTEM folders, connected on the stand-in's USB port.</summary>
        private string Relay(string Password = null)
        {
            string relay = Path.Combine(m_Folder, "relay");
            Directory.CreateDirectory(Path.Combine(relay, "USER"));
            Directory.CreateDirectory(Path.Combine(relay, "SYSTEM"));
            // Set for this process, which also runs the editor. A null Password removes
            // SCHANGE_PASSWORD instead of setting it.
            Environment.SetEnvironmentVariable("SCHANGE_RELAY", relay);
            Environment.SetEnvironmentVariable("SCHANGE_PASSWORD", Password);
            return relay;
        }

        private static void Pump(Func<bool> Done)
        {
            // The 30-second cap makes a condition that never comes true return here and fail at
            // the test's asserts instead of hanging the run.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!Done() && DateTime.Now < until)
            {
                // DoEvents handles queued messages on this thread, including timer ticks and calls
                // posted with BeginInvoke; the short sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Runs Action (on the editor's message loop once it is shown) and pumps until Done. Each
        /// window opened meanwhile is given once to Answer; message boxes are answered Yes and
        /// their captions kept, status and progress windows close themselves.
        /// </summary>
        private void Drive(Action Action, Func<bool> Done, Action<Form> Answer = null)
        {
            // A Windows Forms timer ticks on this thread's message loop, so the handler runs
            // inside Pump's DoEvents or inside a modal dialog's loop and can touch forms directly.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Where checks Visible before Add, so a hidden form is not recorded and can
                    // still be answered once it is shown. ToList takes a snapshot because
                    // answering a form can close it and change OpenForms.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != m_Form && f.Visible && m_Answered.Add(f)).ToList())
                    {
                        // Loading and splash windows are recorded but left alone; they close by
                        // themselves.
                        if (open is CommsEditorProgram::ConnectionStatus.LoadingScreen || open is CommsEditorProgram::SplashScreen.SplashForm)
                        {
                            continue;
                        }
                        // Setting DialogResult on a modal form closes it, so the message box
                        // returns Yes to whatever code showed it.
                        if (open.GetType().Name == "MessageBoxForm")
                        {
                            m_Captions.Add(open.Text);
                            open.DialogResult = DialogResult.Yes;
                        }
                        else
                        {
                            Answer?.Invoke(open);
                        }
                    }
                };
                timer.Start();
                // Once the editor has a handle, Action is posted and runs from Pump's message
                // handling. A modal dialog it opens then runs its own loop, and the timer keeps
                // answering windows inside that loop. Before the handle exists, for example while
                // Show is still running, Action runs directly.
                if (m_Form != null && m_Form.IsHandleCreated)
                {
                    m_Form.BeginInvoke(Action);
                }
                else
                {
                    Action();
                }
                // Callers set their flag at the end of Action, so Pump returns only after the
                // action has finished, including any modal dialog it opened.
                Pump(Done);
            }
        }

        /// <summary>Waits for the relay compatibility check and for what it posts to the editor.</summary>
        private void Settle()
        {
            // The private CompatibilityCheck thread is read through reflection.
            Thread check = (Thread)typeof(EditorForm).GetField("CompatibilityCheck", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
            bool posted = false;
            // First wait for the thread to end. Then a posted no-op runs after whatever was queued
            // on the editor before it, and the wait goes on until no window other than the editor
            // is visible.
            Pump(() => !check.IsAlive);
            Drive(() => posted = true, () => posted && !Application.OpenForms.Cast<Form>().Any(f => f != m_Form && f.Visible));
        }

        /// <summary>The editor shown with File (if any) open, once its compatibility check is done.</summary>
        private void Show(string File = null)
        {
            m_Form = new EditorForm();
            if (File != null)
            {
                // Opening is started before the form is shown, so the file is in the grids when
                // Show returns.
                m_Form.StartOpen(File, false);
            }
            // The handle does not exist yet, so Drive calls Show directly rather than posting it.
            Drive(m_Form.Show, () => m_Form.Visible);
            Settle();
        }

        private void Click(string Name, Action<Form> Answer = null)
        {
            // Single throws unless exactly one item in the whole menu tree, drop-downs included,
            // has this name.
            ToolStripItem item = Items(m_Form.MainMenuStrip.Items).Single(i => i.Name == Name);
            bool clicked = false;
            // Settle follows every click so that a compatibility check or a status window the
            // command left behind is over before the test asserts.
            Drive(() => { item.PerformClick(); clicked = true; }, () => clicked, Answer);
            Settle();
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection List)
        {
            // Flattens depth first: each item is followed by all the items of its drop-down, at
            // any depth.
            return List.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem menu ? Items(menu.DropDownItems) : new ToolStripItem[0]));
        }

        private DataGridView Grid(string Name)
        {
            // Searches nested controls too; Single requires the grid name to be unique in the
            // form.
            return (DataGridView)m_Form.Controls.Find(Name, true).Single();
        }

        private static IEnumerable<Control> All(Control Parent)
        {
            // Every descendant control, so buttons and boxes nested in panels or group boxes can
            // be found.
            return Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static void Press(Form Dialog, string Text)
        {
            // First button whose text matches exactly; First throws if the dialog has none.
            All(Dialog).OfType<Button>().First(b => b.Text == Text).PerformClick();
        }

        private static object Settings
        {
            // Reached by the type's name in the program assembly, through its static Default
            // property.
            get { return typeof(EditorForm).Assembly.GetType("CommsEditor.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        private static T Setting<T>(string Name)
        {
            return (T)Settings.GetType().GetProperty(Name).GetValue(Settings);
        }

        private static void SetColour(string Name, Color Colour)
        {
            // Changes only the in-memory value; Dispose's Reload discards it unless a test saved
            // the settings.
            Settings.GetType().GetProperty(Name).SetValue(Settings, Colour);
        }

        /// <summary>Edits a cell as the user does: begin, type (or tick), end.</summary>
        private void Edit(DataGridView Grid, int Column, int Row, object Value)
        {
            bool done = false;
            Drive(() =>
            {
                // BeginEdit(true) selects the cell's current text, so the new text replaces it.
                Grid.CurrentCell = Grid[Column, Row];
                Grid.BeginEdit(true);
                // Text cells get an editing control, and Value must then be a string or the cast
                // throws. Check box cells have none, so the value goes through
                // IDataGridViewEditingCell, and NotifyCurrentCellDirty marks the cell changed so
                // EndEdit commits it.
                if (Grid.EditingControl != null)
                {
                    Grid.EditingControl.Text = (string)Value;
                }
                else
                {
                    ((IDataGridViewEditingCell)Grid.CurrentCell).EditingCellFormattedValue = Value;
                    Grid.NotifyCurrentCellDirty(true);
                }
                Grid.EndEdit();
                done = true;
            }, () => done);
        }

        /// <summary>Clicks a grid cell (the grid's CellClick event).</summary>
        private void CellClick(DataGridView Grid, int Column, int Row, Action<Form> Answer = null)
        {
            bool done = false;
            // OnCellClick is protected; calling it raises CellClick as a mouse click would,
            // without moving the mouse.
            MethodInfo click = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Drive(() => { click.Invoke(Grid, new object[] { new DataGridViewCellEventArgs(Column, Row) }); done = true; }, () => done, Answer);
        }

        /// <summary>Answers a file dialog with File.</summary>
        private static void Choose(Form Dialog, string File)
        {
            // The file name box is taken to be the one control whose type is exactly ComboBox, not
            // a subclass, in DropDown style.
            All(Dialog).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = File;
            // Works only for dialogs captioned "Save As", which are confirmed with a "Save"
            // button, or for those confirmed with "Open".
            Press(Dialog, Dialog.Text == "Save As" ? "Save" : "Open");
        }

        private static void WriteRelayFiles(string Relay, string Folder, string Name, string Trip)
        {
            // Trip becomes the binary output's comment and the text of the cmd and IDR comment
            // lines, so a test can tell which folder's set was loaded.
            File.WriteAllText(Path.Combine(Relay, Folder, Name + ".2.DNP3"), string.Format(Dnp3, Trip));
            File.WriteAllText(Path.Combine(Relay, Folder, Name + ".2.EVT"), Evt);
            File.WriteAllText(Path.Combine(Relay, Folder, Name + ".MODBUS"), Modbus);
            File.WriteAllText(Path.Combine(Relay, Folder, Name + ".cmd"), "; " + Trip + "\r\n");
            File.WriteAllText(Path.Combine(Relay, Folder, Name + ".IDR"), "; " + Trip + "\r\n");
        }

        [Fact]
        public void CommandLineOpensAnRpdcFileAndRefusesOtherExtensions()
        {
            string file = Path.Combine(m_Folder, "Bay.RPDC");
            File.Copy(Template, file);
            MethodInfo main = typeof(EditorForm).Assembly.EntryPoint;
            string title = null;
            int points = 0;
            // m_Form is null, so Main runs directly on this thread while the timer keeps ticking.
            // The editor it shows is not m_Form, so it reaches Answer, which records its title and
            // binary output row count and then closes it.
            Drive(() => main.Invoke(null, new object[] { new[] { file } }), () => title != null, open =>
            {
                if (open is EditorForm editor)
                {
                    title = editor.Text;
                    points = ((DataGridView)editor.Controls.Find("binoutDataGrid", true)[0]).RowCount;
                    editor.Close();
                }
            });
            Assert.Equal("Comms Editor :- [" + file + "]", title);
            Assert.Equal(1, points);

            // A .txt argument should bring only a message box with this caption, which Drive
            // answers and records.
            Drive(() => main.Invoke(null, new object[] { new[] { Path.ChangeExtension(file, ".txt") } }), () => m_Captions.Count > 0);
            Assert.Equal(new[] { "Incorrect file extension" }, m_Captions);
        }

        [Fact]
        public void NewOpensTheChosenTemplate()
        {
            Show();
            Click("newToolStripMenuItem", open =>
            {
                // New shows a dialog holding one ListBox of template names; choosing "Default" and
                // OK opens the shipped template.
                ListBox templates = open.Controls.OfType<ListBox>().Single();
                templates.SelectedItem = "Default";
                Press(open, "OK");
            });

            Assert.Equal("Comms Editor :- [" + Template + "]", m_Form.Text);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { "binoutDataGrid", "bininpDataGrid", "anainpDataGrid", "EVTDataGridView", "CoilsDataGrid", "InputsDataGrid", "InputRegDataGrid" }.Select(g => Grid(g).RowCount));
        }

        [Fact]
        public void EditedCellIsMarkedAndUndoRestoresIt()
        {
            Show(Template);
            DataGridView points = Grid("binoutDataGrid");

            // The typed text "5" must come back as the integer 5, not the string.
            Edit(points, 0, 0, "5");
            Assert.Equal(5, points[0, 0].Value);
            Assert.Equal(Setting<Color>("EditedCellBGround"), points[0, 0].Style.BackColor);

            Click("undoToolStripMenuItem");
            Assert.Equal(0, points[0, 0].Value);
            Assert.Equal(Setting<Color>("DefaultCellBGround"), points[0, 0].Style.BackColor);
        }

        [Fact]
        public void RecordsWithoutANameOrWithFewFieldsDoNotStopTheLoad()
        {
            string file = Path.Combine(m_Folder, "Short.RPDC");
            // Drops the binary output's name, cuts a binary input down to three fields and drops
            // its name as well; each grid must still load one row.
            File.WriteAllText(file, File.ReadAllText(Template).Replace("1, 3;Trip", "1, 3").Replace("BININP, 0, 1, 1, 1, 160, 17, 0", "BININP, 0, 1").Replace("17;Start", "17"));
            Show();

            Click("openToolStripMenuItem", open => Choose(open, file));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { "binoutDataGrid", "bininpDataGrid", "anainpDataGrid", "CoilsDataGrid", "InputsDataGrid", "InputRegDataGrid" }.Select(g => Grid(g).RowCount));
            Assert.Equal("", Grid("binoutDataGrid")["DNP3_BOut_Comment", 0].Value);
        }

        [Fact]
        public void AnalogValuesAreSavedWithADecimalPointWhateverTheRegionalSettings()
        {
            string file = Path.Combine(m_Folder, "Analog.RPDC"), saved = Path.Combine(m_Folder, "Saved.RPDC");
            // Gives the record a value other than the template's, so the check below shows the
            // loaded 0.25 is written back unchanged.
            File.WriteAllText(file, File.ReadAllText(Template).Replace("Ia, 1, 0.5", "Ia, 0.25, 0.5"));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Under de-DE the comma is the decimal separator, so "0,75" means 0.75, and the
                // saved file must still show 0.25 and 0.75 with points.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Show(file);
                DataGridView points = Grid("anainpDataGrid");

                Edit(points, points.Columns["DNP3_AInp_Deadband"].Index, 0, "0,75");
                Click("saveAsToolStripMenuItem", open => Choose(open, saved));
                Assert.Contains("ANAINP, 0, 1, 1, 1, 0,Ia, 0.25, 0.75, 0, 0, 0;Current A", File.ReadAllText(saved));
            }
            finally
            {
                // Restored because the culture belongs to the test runner's thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ClassDialogOpensWhateverTheStaticVariation()
        {
            string file = Path.Combine(m_Folder, "Variation.RPDC");
            // Changes the record's fourth field, so the point's value there is no longer the
            // template's.
            File.WriteAllText(file, File.ReadAllText(Template).Replace("BINOUT, 0, 1, 1", "BINOUT, 0, 1, 8"));
            Show(file);
            DataGridView points = Grid("binoutDataGrid");
            string[] offered = null;

            CellClick(points, 1, 0);
            CellClick(points, 1, 0, open =>
            {
                offered = All(open).OfType<CheckedListBox>().Single().Items.Cast<string>().ToArray();
                Press(open, "OK");
            });
            Assert.Equal(new[] { "CLASS 1", "CLASS 2", "CLASS 3" }, offered);
        }

        [Fact]
        public void AnalogPointsFollowAChangedIecPair()
        {
            string file = Path.Combine(m_Folder, "Iec.RPDC");
            // Point A has the pair (160, 16), the same as the template's Trip event; point B has
            // it reversed as (16, 160). Changing the event's FUN from 160 to 161 should give A
            // (161, 16) and leave B at (16, 160), which is the expected sequence 161, 16, 16, 160.
            File.WriteAllText(file, File.ReadAllText(Template).Replace("ANAINP, 0, 1, 1, 1, 0,Ia, 1, 0.5, 0, 0, 0;Current A", "ANAINP, 0, 1, 1, 1, 0,Ia, 1, 0.5, 0, 160, 16;A\r\nANAINP, 1, 1, 1, 1, 0,Ib, 1, 0.5, 0, 16, 160;B"));
            Show(file);
            DataGridView events = Grid("EVTDataGridView"), points = Grid("anainpDataGrid");

            Edit(events, events.Columns["EVT_FUN"].Index, 0, "161");
            Assert.Equal(new object[] { 161, 16, 16, 160 }, new[] { 0, 1 }.SelectMany(r => new[] { points["DNP3_AInp_FUN", r].Value, points["DNP3_AInp_INF", r].Value }));
        }

        [Fact]
        public void DisabledPointIsGreyedAndCellColoursFollowTheProperties()
        {
            Show(Template);
            DataGridView points = Grid("binoutDataGrid");
            DataGridViewColumn description = points.Columns["DNP3_BOut_Comment"];
            Assert.Equal(Setting<Color>("ReadOnlyColour"), description.DefaultCellStyle.BackColor);

            // Unticking Enabled greys the row's first cell, while the Enabled cell itself takes
            // the edited colour.
            Edit(points, points.Columns["DNP3_BOut_Enabled"].Index, 0, false);
            Assert.Equal(Setting<Color>("DisabledCellBGround"), points[0, 0].Style.BackColor);
            Assert.Equal(Setting<Color>("EditedCellBGround"), points["DNP3_BOut_Enabled", 0].Style.BackColor);

            Click("themeToolStripMenuItem", open =>
            {
                // The theme dialog is answered by changing the settings directly and closing it;
                // the cells must take the new colours once it closes.
                SetColour("DisabledCellBGround", Color.Pink);
                SetColour("EditedCellBGround", Color.Orange);
                SetColour("ReadOnlyColour", Color.Khaki);
                open.Close();
            });
            Assert.Equal(Color.Pink, points[0, 0].Style.BackColor);
            Assert.Equal(Color.Orange, points["DNP3_BOut_Enabled", 0].Style.BackColor);
            Assert.Equal(Color.Khaki, description.DefaultCellStyle.BackColor);
        }

        [Fact]
        public void CrobMaskIsChosenFromTheOperationsThePointAllows()
        {
            Show(Template);
            DataGridView points = Grid("binoutDataGrid");
            int crob = points.Columns["DNP3_BOut_Crob"].Index;
            string[] offered = null;
            bool[] ticked = null;

            CellClick(points, crob, 0);
            CellClick(points, crob, 0, open =>
            {
                CheckedListBox choices = All(open).OfType<CheckedListBox>().Single();
                offered = choices.Items.Cast<string>().ToArray();
                ticked = offered.Select((o, i) => choices.GetItemChecked(i)).ToArray();
                // The second choice is ticked on top of the first, which was already ticked, and
                // the stored value is then expected to be 3.
                choices.SetItemChecked(1, true);
                Press(open, "OK");
            });
            Assert.Equal(new[] { "PULSE ON", "PULSE OFF" }, offered);
            Assert.Equal(new[] { true, false }, ticked);
            Assert.Equal(3, points["DNP3_BOut_CrobVal", 0].Value);
            Assert.Equal(Setting<Color>("EditedCellBGround"), points[crob, 0].Style.BackColor);
        }

        [Fact]
        public void DisableAllAndEnableAllSetEveryPointOfTheGrid()
        {
            Show(Template);
            DataGridView points = Grid("binoutDataGrid");

            Click("disableAllToolStripMenuItem");
            Assert.Equal(false, points["DNP3_BOut_Enabled", 0].Value);
            Assert.Equal(Setting<Color>("DisabledCellBGround"), points[0, 0].Style.BackColor);

            Click("enableAllToolStripMenuItem");
            Assert.Equal(true, points["DNP3_BOut_Enabled", 0].Value);
            Assert.Equal(Setting<Color>("DefaultCellBGround"), points[0, 0].Style.BackColor);
            // Each command asks first in a message box, which Drive answers Yes, so two identical
            // captions are recorded.
            Assert.Equal(new[] { "Message 007 : Enable / Disable All", "Message 007 : Enable / Disable All" }, m_Captions);
        }

        [Fact]
        public void SaveAsWritesTheEditsAndSaveWritesThemAgainToTheSameFile()
        {
            Show(Template);
            DataGridView points = Grid("binoutDataGrid");
            string file = Path.Combine(m_Folder, "Saved.RPDC");

            Edit(points, 0, 0, "5");
            // The template's Trip event is enabled; unticked, it is shown and saved disabled.
            DataGridView events = Grid("EVTDataGridView");
            Assert.Equal(true, events["EVT_Enabled", 0].Value);
            Edit(events, events.Columns["EVT_Enabled"].Index, 0, false);
            Assert.Equal(Setting<Color>("DisabledCellBGround"), events["EVT_FUN", 0].Style.BackColor);
            Click("saveAsToolStripMenuItem", open => Choose(open, file));
            // The pattern allows any number of spaces after each comma.
            Assert.Matches("0, +0, +\"Trip\"", File.ReadAllText(file));
            Assert.Equal(file, m_Form.Text);
            Assert.Contains("BINOUT, 5, 1, 1, 1, 160, 16, 0, 1, 3;Trip", File.ReadAllText(file));

            Edit(points, 0, 0, "7");
            Click("saveToolStripMenuItem");
            string saved = File.ReadAllText(file);
            Assert.Contains("BINOUT, 7, 1, 1, 1, 160, 16, 0, 1, 3;Trip", saved);
            Assert.Contains("Trip,", saved.Substring(saved.IndexOf("<EVT>")));
            Assert.Contains("30001,  0,Ia,  FLOAT_IEEE_754;Current A", saved);
        }

        [Fact]
        public void DnpOnlyProjectKeepsItsModbusSectionWhenSaved()
        {
            string file = Path.Combine(m_Folder, "NoEvt.RPDC"), saved = Path.Combine(m_Folder, "Saved.RPDC");
            // Singleline lets .* cross line ends, so the whole EVT section is removed.
            File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Template), "<EVT>.*</EVT>", "", System.Text.RegularExpressions.RegexOptions.Singleline));
            Show(file);

            Click("saveAsToolStripMenuItem", open => Choose(open, saved));
            Assert.Contains("<FileName>Default.MODBUS</FileName>", File.ReadAllText(saved));
            Assert.Contains("00001,  160,  16;Trip", File.ReadAllText(saved));
        }

        [Fact]
        public void EventTextWithACommaIsKeptWholeAndNotSavedAsAComment()
        {
            string file = Path.Combine(m_Folder, "Comma.RPDC"), saved = Path.Combine(m_Folder, "Saved.RPDC");
            File.WriteAllText(file, File.ReadAllText(Template).Replace("\"Trip\"", "\"Trip, A\""));
            Show(file);

            Assert.Equal("Trip, A", Grid("EVTDataGridView")["EVT_DisplayText", 0].Value);
            Click("saveAsToolStripMenuItem", open => Choose(open, saved));
            Assert.Matches("\"Trip, A\"\r?\nEND", File.ReadAllText(saved));
        }

        [Fact]
        public void ImportDnp3OpensADnp3FileAlone()
        {
            string file = Path.Combine(m_Folder, "Bay.2.DNP3");
            File.WriteAllText(file, string.Format(Dnp3, "Close"));
            Show();

            Click("importDNP3MenuItem", open => Choose(open, file));
            Assert.Equal("DNP3 Editor :- [" + file + "]", m_Form.Text);
            Assert.Equal("Close", Grid("binoutDataGrid")["DNP3_BOut_Comment", 0].Value);
            Assert.Equal(1, Grid("bininpDataGrid").RowCount);
            Assert.False(m_Form.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Name == "EVTStripButton").Enabled);
        }

        [Fact]
        public void GetDataReadsTheRelaysFilesAndGetDefaultFilesItsSystemOnes()
        {
            string relay = Relay();
            WriteRelayFiles(relay, "USER", "Bay", "User trip");
            WriteRelayFiles(relay, "SYSTEM", "Default", "Default trip");
            Show();
            DataGridView points = Grid("binoutDataGrid");

            Click("getDataToolStripMenuItem");
            // Get Data loads the USER set; the reset command then loads the SYSTEM set without
            // showing a message box.
            Assert.Equal("Comms Editor - Relay Files", m_Form.Text);
            Assert.Equal("User trip", points["DNP3_BOut_Comment", 0].Value);
            Assert.Equal(1, Grid("EVTDataGridView").RowCount);
            Assert.Equal(1, Grid("CoilsDataGrid").RowCount);

            Click("resetRelayToolStripMenuItem");
            Assert.Equal("Default trip", points["DNP3_BOut_Comment", 0].Value);
            Assert.Empty(m_Captions);
        }

        [Fact]
        public void SendDataWritesEveryFileToTheRelayAndRestartsIt()
        {
            string relay = Relay();
            string user = Path.Combine(relay, "USER");
            WriteRelayFiles(relay, "USER", "Bay", "User trip");
            Show();
            Click("getDataToolStripMenuItem");
            Edit(Grid("binoutDataGrid"), 0, 0, "5");

            Click("sendDataToolStripMenuItem");
            Assert.Contains("BINOUT, 5, 1, 1, 1, 160, 16, 0, 1, 3;User trip", File.ReadAllText(Path.Combine(user, "Bay.2.DNP3")));
            // Each file sent starts with a LastSave header line. The restart appears as WARMSTART
            // in Events.log, and both confirmations are answered Yes.
            Assert.All(new[] { "Bay.2.DNP3", "Bay.2.EVT", "Bay.MODBUS", "Bay.cmd", "Bay.IDR" }, name => Assert.StartsWith("; LastSave: ", File.ReadAllText(Path.Combine(user, name))));
            Assert.StartsWith(".2.DNP3 latest file.=", File.ReadAllText(Path.Combine(user, "Bay_2_DNP3.inf")));
            Assert.Equal("WARMSTART\r\n", File.ReadAllText(Path.Combine(relay, "Events.log")));
            Assert.Equal(new[] { "Are you sure?", "Restart Relay?" }, m_Captions);
        }

        [Fact]
        public void RestartNeedsTheRelaysPasswordAndAWrongOneIsRefused()
        {
            string relay = Relay("AB12");
            WriteRelayFiles(relay, "SYSTEM", "Default", "Default trip");
            string events = Path.Combine(relay, "Events.log");
            Show();
            // The password dialog holds one TextBox; the same helper is used for the wrong
            // password and the right one.
            Action<string> restart = password => Click("restartRelayToolStripMenuItem", open =>
            {
                All(open).OfType<TextBox>().Single().Text = password;
                Press(open, "OK");
            });

            restart("WRONG");
            Assert.Contains("Message 010 : Incorrect password", m_Captions);
            // A refused password must not restart the relay, so no Events.log appears.
            Assert.False(File.Exists(events));

            restart("AB12");
            Assert.Equal("WARMSTART\r\n", File.ReadAllText(events));
        }

        [Fact]
        public void CompatibilityIsCheckedOnLoad()
        {
            WriteRelayFiles(Relay(), "SYSTEM", "Default", "Default trip");
            m_Form = new EditorForm();

            // The form has no handle, so LoadCheck runs directly. The wait ends only when no form
            // at all is open, since the editor itself was never shown.
            Drive(m_Form.LoadCheck, () => Application.OpenForms.Count == 0);
            Assert.Equal(EditorType.EditorCompatibility.CommsEditor, EditorType.EditorMode);
            Assert.Equal("Compatibility : Full Comms", m_Form.Controls.OfType<StatusStrip>().Single().Items["CompatibilityEditLabel"].Text);
            Assert.True(Items(m_Form.MainMenuStrip.Items).Single(i => i.Name == "relayToolStripMenuItem").Enabled);
        }

        [Fact]
        public void FontAndOptionsAreSaved()
        {
            Show(Template);
            Color edited = Setting<Color>("EditedCellBGround");
            try
            {
                Click("fontToolStripMenuItem", open =>
                {
                    // The size list is found as the first ListBox showing "8".
                    ListBox sizes = All(open).OfType<ListBox>().First(l => l.Text == "8");
                    sizes.SelectedIndex = sizes.FindStringExact("12");
                    Press(open, "OK");
                });
                Assert.Equal(12, Grid("binoutDataGrid").DefaultCellStyle.Font.Size);
                // The option is toggled and the options saved, so after Reload it is expected to
                // read false.
                Click("checkRelayOnLoadToolStripMenuItem");
                Click("saveOptionsToolStripMenuItem");

                // Reload reads the saved values back, proving the font and the option were stored;
                // the edited colour is unchanged because it was never altered.
                Settings.GetType().GetMethod("Reload").Invoke(Settings, null);
                Assert.Equal(12, Setting<Font>("DefaultFont").Size);
                Assert.False(Setting<bool>("CheckRelay"));
                Assert.Equal(edited, Setting<Color>("EditedCellBGround"));
            }
            finally
            {
                // Reset puts the saved settings back to their defaults so the next test sees them.
                Settings.GetType().GetMethod("Reset").Invoke(Settings, null);
            }
        }

        [Fact]
        public void AboutShowsTheProgramsVersion()
        {
            Show();
            string about = null;
            Click("aboutToolStripMenuItem", open =>
            {
                // The dialog's caption followed by the text of each of its labels, joined with
                // spaces.
                about = open.Text + " " + string.Join(" ", All(open).OfType<Label>().Select(l => l.Text));
                Press(open, "OK");
            });
            Assert.Equal("About CommsEditor CommsEditor\r\nVersion " + typeof(EditorForm).Assembly.GetName().Version, about);
        }
    }
}
