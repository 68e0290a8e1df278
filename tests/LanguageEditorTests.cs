/*
 * Drives the language editor's Windows Forms UI end to end under Mono. Each test writes a project
 * with NewProject, opens it in LangFileEditor or another form, acts through controls found by
 * name, and checks trees, the all-texts grid and files on disk. Run pumps a form's message loop
 * through CommsTests.RunAnsweringYes until a condition holds, passing each dialog to an answer
 * callback. m_Answered records every dialog a callback accepted, so each is handled once, and
 * tests count it to know a dialog was seen. The class fixture supplies a UDP relay for the send
 * test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fenlelio.Comms.Utils;
using Fenlelio.FileManager;
using Fenlelio.LanguageFile;
using LanguageEditor;
using Xunit;

namespace Fenlelio.Tests
{
    public class LanguageEditorTests : IClassFixture<RelayFixture>
    {
        /// <summary>
        /// This is the shared relay from the class fixture; the send test reads its User folder to
        /// find the file the relay received.
        /// </summary>
        private readonly RelayFixture m_Relay;
        /// <summary>
        /// Holds the dialog forms already answered by a Run callback. xUnit builds a new instance
        /// for each test, so the set starts empty per test and grows across that test's Run calls,
        /// which is why later waits check Count == 2 or 3.
        /// </summary>
        private readonly HashSet<Form> m_Answered = new HashSet<Form>();
        /// <summary>The character mappings beside the program.</summary>
        private static readonly string Mapping = Path.Combine(Path.GetDirectoryName(typeof(LangFileEditor).Assembly.Location), "Mapping");

        /// <summary>
        /// The test host brings an older System.Reflection.Metadata than the one binary resources
        /// (the editor's image lists) are read with, so the whole run reads them with the
        /// BinaryFormatter; this is set as the test assembly loads, before any form is built.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ReadBinaryResourcesWithTheBinaryFormatter()
        {
            AppContext.SetSwitch("System.Resources.Extensions.UseBinaryFormatter", true);
        }

        public LanguageEditorTests(RelayFixture Relay)
        {
            m_Relay = Relay;
        }

        /// <summary>A settings line in the relay's fixed columns.</summary>
        private static string Setting(string Parent, string Id, int Type, string Text, string Rule = "", char Hidden = ' ')
        {
            // Lays fields out at fixed widths: five spaces, parent and id padded to 26 each, a
            // space, the type right-aligned in 2, two spaces, the hidden flag, two spaces, then
            // the text padded to 33. That is 98 characters, padded to 122, so the rule always
            // starts at column 122. The create-template test swaps the first four spaces for a
            // four-digit number with Substring(4).
            return ("     " + Parent.PadRight(26) + Id.PadRight(26) + " " + Type.ToString().PadLeft(2) + "  " + Hidden + "  " + Text.PadRight(33)).PadRight(122) + Rule;
        }

        /// <summary>
        /// A project with a menu of settings (one hidden, one sub menu listed flat after its
        /// settings' menu), a meter with a comms text, and misc texts.
        /// </summary>
        private static string NewProject(string Folder, string Name = "French.rlp")
        {
            string rlp = Path.Combine(Folder, Name);
            // The setting rows make a top menu SYSCFG holding PICKUP, MODE, the hidden SECRET and
            // the sub menu PROT, with TRIP listed after it under PROT. The meter rows give a
            // CURRENT METERS group and its Ia meter. Of the three texts only Close is translated,
            // which the open test checks.
            new RlpFile(rlp, "first note\r\n", new DateTime(2024, 3, 5, 14, 7, 9),
                new Dictionary<string, string> { { "Open", "" }, { "Close", "Fermer" }, { "Trip.", "" } },
                new[] { Setting("<none>", "SYSCFG", 5, "SYSTEM CONFIG"), Setting("SYSCFG", "PICKUP", 0, "Pickup Level"),
                    Setting("SYSCFG", "MODE", 13, "Mode", "{\"Off\"},{\"On\"}"), Setting("SYSCFG", "SECRET", 0, "Secret", "", 'H'),
                    Setting("SYSCFG", "PROT", 5, "PROTECTION"), Setting("SYSCFG", "TRIP", 0, "Trip Time") },
                new[] { "\"M\",\"\",\"CURRENT METERS\",\"Current Meters\",\"\",\"\",\"\"", "\"M\",\"CURRENT METERS\",\"Ia\",\"Ia Current\",\"Phase A Current\",\"A\",\"\"" },
                null).Save();
            return rlp;
        }

        private static LangFileEditor Show(LangFileEditor Editor)
        {
            // DoEvents lets the newly shown form handle its pending messages, such as load and
            // layout, before the test reads its controls.
            Editor.Show();
            Application.DoEvents();
            return Editor;
        }

        private static T Find<T>(Control Parent, string Name) where T : Control
        {
            // Searches all descendants by control name and takes the first match; an absent name
            // throws IndexOutOfRangeException, failing the test at that point.
            return (T)Parent.Controls.Find(Name, true)[0];
        }

        private static ToolStripItem Menu(Form Editor, string Name)
        {
            // Looks one level into each top menu's drop-down; Single throws when no item, or more
            // than one, has that Name.
            return Find<MenuStrip>(Editor, "menuStrip1").Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == Name);
        }

        private static string[] Texts(TreeNodeCollection Nodes)
        {
            return Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        private static string Translation(Form Editor, string Original)
        {
            // Reads column 1, the translation, of the all-texts row whose column 0 (the original)
            // equals Original. Single throws if that row is missing or filtered out of the grid.
            return Find<DataGridView>(Editor, "allStringsGridView").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == Original).Cells[1].Value.ToString();
        }

        /// <summary>Runs Action on the editor's message loop, answering message boxes Yes and other dialogs with Answer, once each.</summary>
        private void Run(Form Editor, Action Action, Func<bool> Done, Func<Form, bool> Answer = null)
        {
            // The wrapped answer first returns true for a form already answered, so the callback
            // never runs twice for one dialog. Otherwise it calls Answer and, when that returns
            // true, records the form; HashSet.Add returns true for a new form, so the result stays
            // true. With no Answer, only forms already recorded count as answered.
            CommsTests.RunAnsweringYes(Editor, Action, Done, Answer: f => m_Answered.Contains(f) || (Answer != null && Answer(f) && m_Answered.Add(f)));
        }

        /// <summary>Fills in Mono's file dialog with FileName and confirms it.</summary>
        private static bool FileDialog(Form Dialog, string FileName)
        {
            // The exact type check leaves out combo boxes derived from ComboBox, keeping only the
            // editable drop-down that takes the file name.
            ComboBox name = Dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            // Any other form returns false, so it is not recorded as answered and can be offered
            // again.
            if (Dialog.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm" || name == null)
            {
                return false;
            }
            name.Text = FileName;
            // Clicks whichever of Open or Save the dialog shows, so one helper serves both open
            // and save dialogs.
            Click(Dialog, Dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save"));
            return true;
        }

        /// <summary>Answers a message box with Result.</summary>
        private static Func<Form, bool> MessageBox(DialogResult Result)
        {
            // Setting DialogResult on the modal form closes it with Result. The comparison only
            // turns the assignment into true, so the lambda is true just for forms whose type is
            // MessageBoxForm.
            return f => f.GetType().Name == "MessageBoxForm" && (f.DialogResult = Result) == Result;
        }

        private static void Click(Form Dialog, Button Button)
        {
            // BeginInvoke posts the click to the dialog's message queue, so it runs after the
            // answer callback has returned rather than inside it.
            Dialog.BeginInvoke((Action)Button.PerformClick);
        }

        /// <summary>Edits the node's text as a user does (Mono's tree keeps its edit box in edit_text_box).</summary>
        private static void EditLabel(TreeView Tree, TreeNode Node, string Text)
        {
            // Going through BeginEdit, the private edit box and EndEdit(false) raises the tree's
            // label-edit events with the new text, as typing would; false commits the edit rather
            // than cancelling it.
            Node.BeginEdit();
            ((TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Tree)).Text = Text;
            Node.EndEdit(false);
        }

        [Fact]
        public void FileArgumentOpensTheProjectWithItsSettingsMetersAndTexts()
        {
            string rlp = NewProject(SettingsTests.NewFolder());
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                // The window title takes the project file's name without its .rlp extension.
                Assert.Equal("French - Fenlelio Language Editor", editor.Text);
                TreeNode menu = Find<TreeView>(editor, "foreignSettingsTreeView").Nodes.Cast<TreeNode>().Single();
                // The foreign tree has one top menu with three children: hidden SECRET is left
                // out, and PROT is the third node. Trip Time, listed flat after PROT, is nested
                // under it.
                Assert.Equal(new[] { "Pickup Level", "Mode", "PROTECTION" }, Texts(menu.Nodes));
                Assert.Equal(new[] { "Trip Time" }, Texts(menu.Nodes[2].Nodes));
                TreeView meters = Find<TreeView>(editor, "foreignMetersTreeView");
                // The editor adds a HIDDEN METERS node that the project's meter rows do not
                // contain. The Ia meter's description sits two levels below the group.
                Assert.Equal(new[] { "Current Meters", "HIDDEN METERS" }, Texts(meters.Nodes));
                Assert.Equal(new[] { "Phase A Current" }, Texts(meters.Nodes[0].Nodes[0].Nodes));
                Assert.Equal("Fermer", Translation(editor, "Close"));
            }
        }

        [Fact]
        public void SplashOpensTheChosenProject()
        {
            string rlp = NewProject(SettingsTests.NewFolder());
            using (SplashScreen splash = new SplashScreen())
            {
                splash.Show();
                // The wait ends once the splash hides or is disposed after a choice; the file
                // dialog it raises is answered with the project path.
                Run(splash, Find<Button>(splash, "openProjectButton").PerformClick, () => splash.IsDisposed || !splash.Visible, f => FileDialog(f, rlp));
                Assert.Equal(SplashScreen.SplashChoices.OpenProject, splash.Choice);
                // The editor is opened from splash.Filename, the path picked in the dialog.
                using (LangFileEditor editor = Show(new LangFileEditor(splash.Filename, false)))
                {
                    Assert.Equal("French - Fenlelio Language Editor", editor.Text);
                }
            }
        }

        [Fact]
        public void ProjectFromATemplateIsSavedInTheWorkingFolderAndTheTemplateStays()
        {
            // The template shipped beside the program.
            string template = Path.Combine(Path.GetDirectoryName(typeof(LangFileEditor).Assembly.Location), "Templates", "7SR45.rlp");
            // The template's text is read first, so the final check can show the template was not
            // written over.
            string work = SettingsTests.NewFolder(), before = File.ReadAllText(template);
            string cwd = Directory.GetCurrentDirectory();
            // Moving into an empty folder shows where the save writes. The folder is restored in
            // finally so later tests keep the original working directory.
            Directory.SetCurrentDirectory(work);
            try
            {
                using (SplashScreen splash = new SplashScreen())
                {
                    splash.Show();
                    Run(splash, Find<Button>(splash, "newFromTemplateButton").PerformClick, () => splash.IsDisposed || !splash.Visible, f => FileDialog(f, template));
                    Assert.Equal(SplashScreen.SplashChoices.OpenFromTemplate, splash.Choice);
                    using (LangFileEditor editor = Show(new LangFileEditor(splash.Filename, true)))
                    {
                        Assert.Equal(new[] { "SYSTEM CONFIG", "WAVEFORM STORAGE" }, Texts(Find<TreeView>(editor, "englishSettingsTreeView").Nodes));
                        // The wait is for 7SR45.lng in the working folder, not beside the
                        // template; the .rlp is written there too, as the next check shows.
                        Run(editor, Menu(editor, "saveToolStripMenuItem").PerformClick, () => File.Exists(Path.Combine(work, "7SR45.lng")));
                    }
                }
                Assert.Contains("Pre-trigger Storage", File.ReadAllText(Path.Combine(work, "7SR45.rlp")));
                // An unchanged text shows the save wrote only to the working folder.
                Assert.Equal(before, File.ReadAllText(template));
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }

        [Fact]
        public void BlankProjectIsAnUntitledProjectInTheWorkingFolder()
        {
            string work = SettingsTests.NewFolder(), cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            try
            {
                using (SplashScreen splash = new SplashScreen())
                {
                    splash.Show();
                    Run(splash, Find<Button>(splash, "blankProjectButton").PerformClick, () => splash.IsDisposed || !splash.Visible);
                    Assert.Equal(SplashScreen.SplashChoices.BlankProject, splash.Choice);
                }
                using (LangFileEditor editor = Show(new LangFileEditor()))
                {
                    // With no file the project is named Untitled, and Save writes Untitled.lng and
                    // Untitled.rlp to the working folder.
                    Assert.Equal("Untitled - Fenlelio Language Editor", editor.Text);
                    Assert.Empty(Find<TreeView>(editor, "englishSettingsTreeView").Nodes);
                    Run(editor, Menu(editor, "saveToolStripMenuItem").PerformClick, () => File.Exists(Path.Combine(work, "Untitled.lng")));
                }
                Assert.True(File.Exists(Path.Combine(work, "Untitled.rlp")));
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }

        [Fact]
        public void ImportTakesTheTranslationsOfALanguageFile()
        {
            string folder = SettingsTests.NewFolder();
            // A second project saved through StandaloneLanguageMode supplies the language file to
            // import. Unknown is not among the target project's texts, yet it shows in the grid
            // after the import.
            StandaloneLanguageMode source = new StandaloneLanguageMode(NewProject(folder, "Source.rlp"), Mapping, "Default.xml");
            source.Translations = new Dictionary<string, string> { { "Open", "Ouvrir" }, { "Unknown", "Inconnu" } };
            Assert.True(source.Save());

            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(folder), false)))
            {
                // The wait ends when the Open row gets a non-empty translation, which only the
                // import gives it.
                Run(editor, Menu(editor, "importExistingLanguageFileToolStripMenuItem").PerformClick, () => Translation(editor, "Open") != "", f => FileDialog(f, source.FullPathRelayLanguageFile));
                Assert.Equal("Ouvrir", Translation(editor, "Open"));
                Assert.Equal("Inconnu", Translation(editor, "Unknown"));
                // Each changed text adds a log line ending with this message; EndsWith allows
                // whatever prefix the log line carries.
                Assert.Contains(Find<ListBox>(editor, "logListBox").Items.Cast<string>(), l => l.EndsWith("Text changed to \"Ouvrir\" for original text \"Open\"."));
            }
        }

        [Fact]
        public void EditedSettingAndMeterTextsAreCleanedAndShownForTheirOriginals()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                TreeView settings = Find<TreeView>(editor, "foreignSettingsTreeView"), meters = Find<TreeView>(editor, "foreignMetersTreeView");
                // Leading spaces go, and so do characters the relay's character set lacks.
                EditLabel(settings, settings.Nodes[0].Nodes[0], "  Seuil d'activé");
                // One level down edits the meter's title, and two levels down its description.
                // Each is stored against its English original.
                EditLabel(meters, meters.Nodes[0].Nodes[0], "Courant Ia");
                EditLabel(meters, meters.Nodes[0].Nodes[0].Nodes[0], "Courant phase A");

                // From "  Seuil d'activé" the leading spaces and the é are dropped, giving "Seuil
                // d'activ". The tree node then shows the cleaned text rather than what was typed.
                Assert.Equal("Seuil d'activ", Translation(editor, "Pickup Level"));
                Assert.Equal("Seuil d'activ", settings.Nodes[0].Nodes[0].Text);
                Assert.Equal("Courant Ia", Translation(editor, "Ia Current"));
                Assert.Equal("Courant phase A", Translation(editor, "Phase A Current"));
                Assert.Equal("Courant phase A", meters.Nodes[0].Nodes[0].Nodes[0].Text);
            }
        }

        [Fact]
        public void OptionsLimitTheTextLengthAndFilterTheTextLists()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                TreeView settings = Find<TreeView>(editor, "foreignSettingsTreeView");
                EditLabel(settings, settings.Nodes[0].Nodes[0], "Schwelle");
                // The callback acts only on the OptionsForm: it sets a 5-character limit,
                // restricts input, filters full stops and clicks OK once it returns. The wait ends
                // when that form is recorded, making the count 1.
                Run(editor, Menu(editor, "optionsToolStripMenuItem1").PerformClick, () => m_Answered.Count == 1, f =>
                {
                    if (!(f is OptionsForm)) return false;
                    Find<NumericUpDown>(f, "maxCharactersUpDown").Value = 5;
                    Find<CheckBox>(f, "restrictInputCheckBox").Checked = true;
                    Find<CheckBox>(f, "filterFullStopsCheckBox").Checked = true;
                    Click(f, Find<Button>(f, "okButton"));
                    return true;
                });
                // A text already longer than the limit is marked, a new one is cut.
                Assert.Equal(Color.Red, settings.Nodes[0].Nodes[0].ForeColor);
                EditLabel(settings, settings.Nodes[0].Nodes[1], "Betriebsart");
                // "Betriebsart" cut to its first 5 characters gives "Betri"; the earlier
                // "Schwelle" was not cut, only coloured red.
                Assert.Equal("Betri", Translation(editor, "Mode"));

                Find<TabControl>(editor, "tabControl1").SelectedTab = Find<TabPage>(editor, "allTextTabPage");
                DataGridView all = Find<DataGridView>(editor, "allStringsGridView");
                // With full stops filtered, the project's Trip. text is no longer listed in the
                // grid.
                Assert.DoesNotContain(all.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "Trip.");
                all.CurrentCell = all.Rows[0].Cells[1];
                // Making a cell current opens its editing TextBox, whose MaxLength carries the
                // 5-character limit.
                Assert.Equal(5, ((TextBox)all.EditingControl).MaxLength);
            }
        }

        [Fact]
        public void DisablingTheLanguageIsConfirmedAndAnEnabledLanguageNeedsAName()
        {
            StandaloneLanguageMode mode = new StandaloneLanguageMode(NewProject(SettingsTests.NewFolder()), Mapping, "Default.xml");
            using (LangFileEditor editor = Show(new LangFileEditor(mode)))
            {
                // The check box a user clicks (Mono raises CheckStateChanged only for CheckState).
                CheckBox enable = (CheckBox)((ToolStripControlHost)Find<ToolStrip>(editor, "toolStrip1").Items[0]).Control;
                // Cancelling the confirmation leaves support on, and OK turns it off. The counts
                // are 1 then 2 because m_Answered keeps both message boxes.
                Run(editor, () => enable.CheckState = CheckState.Unchecked, () => m_Answered.Count == 1, MessageBox(DialogResult.Cancel));
                Assert.True(mode.EnableLanguageSupport);
                Run(editor, () => enable.CheckState = CheckState.Unchecked, () => m_Answered.Count == 2, MessageBox(DialogResult.OK));
                Assert.False(mode.EnableLanguageSupport);

                editor.LanguageName = "Fr/ançais";
                // The name drops characters the mode rejects: "Fr/ançais" loses the slash and the
                // ç, giving "Franais".
                Assert.Equal("Franais", mode.LanguageName);

                enable.CheckState = CheckState.Checked;
                editor.LanguageName = "";
                // With support on and an empty name, closing raises a message box and the form
                // stays visible, so an enabled language cannot be closed without a name.
                Run(editor, editor.Close, () => m_Answered.Count == 3, MessageBox(DialogResult.OK));
                Assert.True(editor.Visible);
            }
        }

        [Fact]
        public void FindMovesToTheNextMatchAndTheFilterNarrowsTheList()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                Find<TabControl>(editor, "tabControl1").SelectedTab = Find<TabPage>(editor, "allTextTabPage");
                DataGridView all = Find<DataGridView>(editor, "allStringsGridView");
                Find<TextBox>(editor, "allStringsIncludeFilterTextBox").Text = "Current";
                // The include filter keeps only rows whose original contains "Current", in grid
                // order.
                Assert.Equal(new[] { "Current Meters", "Ia Current", "Phase A Current" }, all.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));

                Find<TextBox>(editor, "allStringsIncludeFilterTextBox").Text = "";
                Find<RadioButton>(editor, "allStringsEitherStringRadioButton").Checked = true;
                // Either-string mode searches both columns. "fermer" finds "Fermer", so the match
                // ignores case and moves the current cell onto that translation.
                Find<TextBox>(editor, "allStringsFindTextBox").Text = "fermer";
                Find<Button>(editor, "allStringsFindButton").PerformClick();
                Assert.Equal("Fermer", all.CurrentCell.Value);
                // Past the last match the search starts again from the top.
                Run(editor, Find<Button>(editor, "allStringsFindButton").PerformClick, () => m_Answered.Count == 1, MessageBox(DialogResult.OK));
                // Fermer is the only match, so after the wrap message the same cell is current
                // again.
                Assert.Equal("Fermer", all.CurrentCell.Value);
            }
        }

        [Fact]
        public void ExpandAndCollapseActOnBothTrees()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                TreeView[] trees = { Find<TreeView>(editor, "englishSettingsTreeView"), Find<TreeView>(editor, "foreignSettingsTreeView") };
                Find<Button>(editor, "expandAllSettingsButton").PerformClick();
                // Expanding reaches the nested PROT node in both the English and foreign trees,
                // and collapsing closes the top menu in each.
                Assert.All(trees, t => Assert.True(t.Nodes[0].Nodes[2].IsExpanded));
                Find<Button>(editor, "collapseAllSettingsButton").PerformClick();
                Assert.All(trees, t => Assert.False(t.Nodes[0].IsExpanded));

                Find<TabControl>(editor, "tabControl1").SelectedTab = Find<TabPage>(editor, "metersTabPage");
                TreeView[] meters = { Find<TreeView>(editor, "englishMetersTreeView"), Find<TreeView>(editor, "foreignMetersTreeView") };
                Find<Button>(editor, "expandMetersTreeViewButton").PerformClick();
                // In both meter trees, Nodes[0].Nodes[0] is the Ia meter under the Current Meters
                // group.
                Assert.All(meters, t => Assert.True(t.Nodes[0].Nodes[0].IsExpanded));
                Find<Button>(editor, "collapseMetersTreeViewButton").PerformClick();
                Assert.All(meters, t => Assert.False(t.Nodes[0].IsExpanded));
            }
        }

        [Fact]
        public void NotesAreEditedAndSavedWithTheProject()
        {
            string rlp = NewProject(SettingsTests.NewFolder());
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                // The callback appends a note in the RevisionHistory form and confirms with OK;
                // the count of 1 shows that form was handled.
                Run(editor, Menu(editor, "revisionHistoryToolStripMenuItem").PerformClick, () => m_Answered.Count == 1, f =>
                {
                    if (!(f is RevisionHistory)) return false;
                    Find<TextBox>(f, "revisionTextBox").AppendText("second note\r\n");
                    Click(f, Find<Button>(f, "okButton"));
                    return true;
                });
                // The save ends by writing the .log beside the project, so its appearance marks
                // the save as done.
                Run(editor, Menu(editor, "saveToolStripMenuItem").PerformClick, () => File.Exists(Path.ChangeExtension(rlp, ".log")));
            }
            // Notes are kept in the project file as lines starting "; ", the new note following
            // the first.
            Assert.Contains("; first note\r\n; second note\r\n", File.ReadAllText(rlp));
        }

        [Fact]
        public void SaveWritesTheProjectItsLanguageFileAndTheLog()
        {
            string rlp = NewProject(SettingsTests.NewFolder());
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                DataGridView all = Find<DataGridView>(editor, "allStringsGridView");
                // Setting the grid cell directly is how the Open translation is changed here,
                // alongside the tree edit below.
                all.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Open").Cells[1].Value = "Ouvrir";
                TreeView settings = Find<TreeView>(editor, "foreignSettingsTreeView");
                EditLabel(settings, settings.Nodes[0].Nodes[0], "Seuil");
                Run(editor, Menu(editor, "saveToolStripMenuItem").PerformClick, () => File.Exists(Path.ChangeExtension(rlp, ".log")));
            }
            // Reopening from disk shows the setting translation outlived the editor that made it.
            using (LangFileEditor reopened = Show(new LangFileEditor(rlp, false)))
            {
                Assert.Equal("Seuil", Translation(reopened, "Pickup Level"));
            }
            // The pair is written as "Open"="Ouvrir" both in the project and in the language file
            // beside it.
            Assert.Contains("\"Open\"=\"Ouvrir\"", File.ReadAllText(rlp));
            Assert.Contains("\"Open\"=\"Ouvrir\"", File.ReadAllText(Path.ChangeExtension(rlp, ".lng")));
            string log = File.ReadAllText(Path.ChangeExtension(rlp, ".log"));
            // The log records the change as an alternate text and names the language file it
            // saved.
            Assert.Contains("Alternate text changed to \"Ouvrir\" for original text \"Open\"", log);
            Assert.Contains("Saved language file French.lng", log);
        }

        [Fact]
        public void SaveAsWritesTheProjectAndItsLanguageFileUnderTheNewName()
        {
            string rlp = NewProject(SettingsTests.NewFolder()), other = Path.Combine(SettingsTests.NewFolder(), "Spanish.rlp");
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                // The dialog gets a path in a different folder, and the wait ends once the title
                // switches to the new name.
                Run(editor, Menu(editor, "saveAsToolStripMenuItem").PerformClick, () => editor.Text.StartsWith("Spanish"), f => FileDialog(f, other));
                Assert.Equal("Spanish - Fenlelio Language Editor", editor.Text);
            }
            Assert.Contains("\"Close\"=\"Fermer\"", File.ReadAllText(other));
            // The language file's header names its project file, now Spanish.rlp.
            Assert.Contains(";Project File: Spanish.rlp", File.ReadAllText(Path.ChangeExtension(other, ".lng")));
        }

        [Fact]
        public void PrintDrawsTheTranslatedTextsOntoPages()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                // The print document is a private field, read through reflection so its controller
                // can be swapped for a PreviewPrintController, which renders pages in memory
                // instead of sending them to a printer.
                PrintDocument document = (PrintDocument)typeof(LangFileEditor).GetField("PrintDocumentLanguage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                PreviewPrintController preview = new PreviewPrintController();
                document.PrintController = preview;
                // Only the print dialog, titled Print, is answered by clicking OK; the wait ends
                // when the preview holds at least one page.
                Run(editor, Menu(editor, "PrintMenuItem").PerformClick, () => preview.GetPreviewPageInfo().Length > 0, f =>
                {
                    if (f.Text != "Print" || f.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm") return false;
                    Click(f, f.Controls.OfType<Button>().First(b => b.Text == "OK"));
                    return true;
                });
                // The small project's texts fit on a single page.
                Assert.Single(preview.GetPreviewPageInfo());
            }
        }

        [Fact]
        public void AboutShowsTheProgramAndItsVersion()
        {
            using (LangFileEditor editor = Show(new LangFileEditor(NewProject(SettingsTests.NewFolder()), false)))
            {
                string about = null;
                Run(editor, Menu(editor, "aboutToolStripMenuItem1").PerformClick, () => m_Answered.Count == 1, f =>
                {
                    if (!(f is AboutBox)) return false;
                    about = Find<Label>(f, "aboutLabel").Text;
                    Click(f, Find<Button>(f, "okButton"));
                    return true;
                });
                // The label is the program name, a CR LF, then the assembly's version.
                Assert.Equal("Fenlelio Language Editor\r\nVersion " + typeof(LangFileEditor).Assembly.GetName().Version, about);
            }
        }

        /// <summary>
        /// Options > Create Template over a pseudo-terminal (socat) to the relay console stand-in,
        /// then with the stand-in stopped; the port takes the modem-line stand-in (LD_PRELOAD).
        /// </summary>
        [Fact]
        public void CreateTemplateDownloadsTheRelayConsoleIntoAProjectAndReportsASilentRelay()
        {
            // Random.Next(40, 99) picks 40 to 98, so the port link name is unlikely to clash with
            // another run's.
            string relay = SettingsTests.NewFolder(), console = Path.Combine(relay, "console"), port = "/dev/ttyUSB" + new Random().Next(40, 99);
            string rlp = Path.Combine(SettingsTests.NewFolder(), "Relay.rlp"), texts = Directory.CreateDirectory(Path.Combine(relay, "CONSOLE")).FullName;
            // The CONSOLE folder holds the texts the relay serves: product information, constant
            // strings, numbered settings and meters.
            File.WriteAllLines(Path.Combine(texts, "INFO.txt"), new[] { "Product Art No : 7SR4503-1GA20-1CA0", "Product Name : 7SR45", "Release Date : 01/02/26", "Release Time : 10:00:00", "Build : 42" });
            File.WriteAllLines(Path.Combine(texts, "CONST_STRINGS.txt"), new[] { "\"Trip\"=\"\"", "\"Block\"=\"\"" });
            // The relay numbers its settings, and each has a rule, since the form trims each line.
            File.WriteAllLines(Path.Combine(texts, "IS.txt"), new[] { "# settings", "==========", "0001" + Setting("<none>", "SYSCFG", 5, "SYSTEM CONFIG", "-").Substring(4),
                "0002" + Setting("SYSCFG", "PICKUP", 13, "Pickup Level", "{\"Low\"},{\"High\"}").Substring(4) });
            File.WriteAllLines(Path.Combine(texts, "DM.txt"), new[] { "\"M\",\"\",\"CURRENT METERS\",\"Current Meters\",\"\",\"\",\"\"" });
            // Creates two linked pseudo-terminals, one at the port name the form opens and one at
            // the console path the relay console process uses.
            Process socat = Process.Start("socat", string.Format("PTY,link={0},raw,echo=0 PTY,link={1},raw,echo=0", port, console));
            Process standIn = null;
            try
            {
                while (!File.Exists(port) || !File.Exists(console)) Thread.Sleep(50);
                standIn = Process.Start("mono", string.Format("\"{0}\" --console \"{1}\" \"{2}\"", typeof(Fenlelio.RelayStandIn.RelayConsole).Assembly.Location, relay, console));
                // The one-second pause gives the console process time to open its end before the
                // form starts talking.
                Thread.Sleep(1000);
                using (DownloadTemplateForm form = new DownloadTemplateForm())
                {
                    form.Show();
                    Find<ComboBox>(form, "comPortComboBox").SelectedItem = port;
                    // start clicks Start on the form's loop and is done as soon as the click
                    // returns. The status check right after relies on the download finishing
                    // within that click.
                    Action start = () => { bool ran = false; Run(form, () => { Find<Button>(form, "startButton").PerformClick(); ran = true; }, () => ran); };
                    start();
                    Assert.Equal("Status: Finished downloading template successfully.", Find<Label>(form, "statusLabel").Text);
                    // A target that cannot be opened is reported, and the save returns.
                    bool saved = false;
                    string locked = Path.Combine(Path.GetDirectoryName(rlp), "Locked.rlp");
                    // FileShare.None holds Locked.rlp exclusively until the using block ends, so
                    // the save cannot open it.
                    using (new FileStream(locked, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        Run(form, () => { Find<Button>(form, "saveButton").PerformClick(); saved = true; }, () => saved, f => FileDialog(f, locked));
                    }
                    Assert.True(saved);
                    // The template is still to be saved, so closing asks for it.
                    Assert.True((bool)form.GetType().GetField("SavingRequiredFlag", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    // The second save goes to rlp with nothing holding it; the wait ends when the
                    // file exists.
                    Run(form, Find<Button>(form, "saveButton").PerformClick, () => File.Exists(rlp), f => FileDialog(f, rlp));

                    // With the console process killed the link stays silent, so the second start
                    // gets no relay information and lists the error.
                    standIn.Kill();
                    standIn.WaitForExit();
                    start();
                    Assert.Contains("ERROR: Failed to get relay information", Find<ListBox>(form, "outputListBox").Items.Cast<string>());
                }
            }
            finally
            {
                // finally stops both processes even when an assertion throws, so neither outlives
                // the test.
                if (standIn != null && !standIn.HasExited) standIn.Kill();
                socat.Kill();
            }
            // The saved template opens as a project with one settings menu, and its texts include
            // the constant string Trip and the meter title.
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                Assert.Equal(new[] { "SYSTEM CONFIG" }, Texts(Find<TreeView>(editor, "englishSettingsTreeView").Nodes));
                string[] originals = Find<DataGridView>(editor, "allStringsGridView").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
                Assert.Contains("Trip", originals);
                Assert.Contains("Current Meters", originals);
            }
        }

        [Fact]
        public void SendSavesTheLanguageFileAndTheFileManagerSendsAndGetsIt()
        {
            // The comms settings point at the fixture's UDP relay on loopback. They are saved
            // under the user's CommsSettings folder before the editor opens.
            RelayCommsSettings settings = new RelayCommsSettings { ActiveCommsMode = RelayCommsSettings.eActiveCommsMode.UDP, RelayPassword = "AB12", IpPort = RelayFixture.Port };
            settings.UdpSettings.DeviceIPAddress = IPAddress.Loopback;
            Assert.True(RelayCommsSettings.SaveSerialSettingsXml(settings, Path.Combine(Application.LocalUserAppDataPath, "CommsSettings")));
            string rlp = NewProject(SettingsTests.NewFolder()), got = Path.Combine(SettingsTests.NewFolder(), "got.lng");
            using (LangFileEditor editor = Show(new LangFileEditor(rlp, false)))
            {
                FileManagerForm manager = null;
                // The callback sees each dialog the send raises. A file dialog is given the got
                // path. Each call on the file manager moves one step: send first, then select
                // French.lng and get it, then close once got exists. It always returns false for
                // the manager, so the manager is never recorded and is offered again; the wait
                // ends when it is disposed.
                Run(editor, Menu(editor, "sendLanguageFileToRelayToolStripMenuItem").PerformClick, () => manager != null && manager.IsDisposed, f =>
                {
                    if (!(f is FileManagerForm))
                    {
                        return FileDialog(f, got);
                    }
                    // Send the file once, then get it back, then close the manager.
                    ListView list = Find<ListView>(f, "listView1");
                    if (manager == null)
                    {
                        manager = (FileManagerForm)f;
                        Click(f, Find<Button>(f, "sendFileButton"));
                    }
                    else if (File.Exists(got))
                    {
                        f.BeginInvoke((Action)f.Close);
                    }
                    else if (list.SelectedItems.Count == 0 && list.Items.ContainsKey("French.lng"))
                    {
                        list.Items["French.lng"].Selected = true;
                        Click(f, Find<Button>(f, "getFileButton"));
                    }
                    return false;
                });
            }
            byte[] sent = File.ReadAllBytes(Path.ChangeExtension(rlp, ".lng"));
            // The bytes saved beside the project must match both the copy in the relay's user
            // folder and the copy got back.
            Assert.Equal(sent, File.ReadAllBytes(Path.Combine(m_Relay.User, "French.lng")));
            Assert.Equal(sent, File.ReadAllBytes(got));
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler recognises this attribute by its full name, so declaring it here lets
    /// ReadBinaryResourcesWithTheBinaryFormatter run as a module initializer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
