/*
 * Runs the main window of a translation editor. An ILanguageMode supplies the original strings,
 * the saved translations and the setting and meter definitions, and each of these becomes a row of
 * the StringList table, keyed by the original text. The settings and meters tabs show each
 * hierarchy twice: an original tree, and an alternate tree copied from it node for node. Each pair
 * of nodes shares a Name and the same Tag object, so selection, scrolling, expansion and edits can
 * be mirrored from one tree to the other. Edits made in a grid or an alternate tree land in the
 * table, and its RowChanged handler pushes the new text back into the alternate trees. Saving,
 * closing, sending and printing all read the table: translations are collected from it, handed to
 * the mode and saved, and the session log is appended beside the project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Windows.Forms;

using Fenlelio.LanguageFile;
using Fenlelio.FileManager;
using Fenlelio.Settings;
using LanguageEditor.Properties;

namespace LanguageEditor
{
    public partial class LangFileEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the project being edited. The constructor pulls strings, settings and meters from
        /// it once. Collected translations, the language name and the enable flag are pushed back
        /// into it before each save, close check or send.
        /// </summary>
        ILanguageMode m_LanguageMode;

        /// <summary>
        /// Created once and kept for the form's whole lifetime, so options chosen in one visit to
        /// the dialog stay in force. Its maximum length, its length-limit switch and its filter
        /// switches are read by the grids, the alternate trees and the row filters.
        /// </summary>
        OptionsForm m_OptionsForm = new OptionsForm();

        /// <summary>
        /// Built in code and placed first on the toolbar through a ToolStripControlHost in the
        /// constructor, because a tool strip holds ToolStripItems rather than plain controls.
        /// </summary>
        CheckBox m_EnableLanguageSupport = new CheckBox();
        /// <summary>
        /// Setting a different value changes the checkbox, which raises CheckStateChanged. That
        /// runs the disable confirmation and passes the value on to the mode.
        /// </summary>
        public bool EnableLanguageSupport 
        { 
            get { return m_EnableLanguageSupport.Checked; }
            set { m_EnableLanguageSupport.Checked = value; }
        }
        /// <summary>
        /// Reads and writes the toolbar text box directly. A write that changes the text raises
        /// TextChanged, which strips disallowed characters and copies the result into the mode.
        /// </summary>
        public string LanguageName
        {
            get { return languageFileNameTextBox.Text; }
            set { this.languageFileNameTextBox.Text = value; }
        }

        /// <summary>
        /// Holds the rows still to print and the headers already printed. BeginPrint creates it,
        /// PrintRows drains it page by page, and EndPrint clears it, so it is null outside a print
        /// job.
        /// </summary>
        PrintState LanguagePrintState;
        private IContainer components;
        private DataSet dataSet1;
        private DataTable stringListTable;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataView allStringsDataView;
        private DataView miscTextDataView;
        private DataView settingsDataView;
        private ImageList metersImageList;
        private DataColumn dataColumn3;
        private DataColumn dataColumn4;
        private ImageList settingsImageList;
        private TabPage logTabPage;
        private ListBox logListBox;
        private TabPage miscTabPage;
        private Label numMiscTextRowsLabel;
        private DataGridView miscTextGridView;
        private GroupBox miscTextFindGroupBox;
        private CheckBox miscTextCaseSensitiveCheckBox;
        private RadioButton miscTextEitherLanguageRadioButton;
        private RadioButton miscTextForeignStringRadioButton;
        private RadioButton miscTextEnglishStringRadioButton;
        private TextBox miscTextFindTextBox;
        private Label label8;
        private Button miscTextFindButton;
        private GroupBox groupBox2;
        private TabPage metersTabPage;
        private Label label6;
        private Label label5;
        private Label foreignMetersTextLabel;
        private Label label2;
        private SynchronizedTreeView foreignMetersTreeView;
        private SynchronizedTreeView englishMetersTreeView;
        private Button collapseMetersTreeViewButton;
        private Button expandMetersTreeViewButton;
        private TabPage settingsTabPage;
        private GroupBox settingLegendGroupBox;
        private Label label7;
        private Label label9;
        private Label label10;
        private Label foreignSettingsTextLabel;
        private Label englishSettingsTextLabel;
        private DataGridView settingValueStringsGridView;
        private Label settingTypeLabel;
        private Label settingValueTextLabel;
        private SynchronizedTreeView foreignSettingsTreeView;
        private SynchronizedTreeView englishSettingsTreeView;
        private Button collapseAllSettingsButton;
        private Button expandAllSettingsButton;
        private TabPage allTextTabPage;
        private Label numRowsLabel;
        private DataGridView allStringsGridView;
        private GroupBox findGroupBox;
        private CheckBox allStringsCaseSensitiveCheckBox;
        private RadioButton allStringsEitherStringRadioButton;
        private RadioButton allStringsForeignStringRadioButton;
        private RadioButton allStringsEnglishStringRadioButton;
        private TextBox allStringsFindTextBox;
        private Label FindTextLabel;
        private Button allStringsFindButton;
        private GroupBox filterGroupBox;
        private TabControl tabControl1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private TextBox allStringsIncludeFilterTextBox;
        private Label label1;
        private Label label11;
        private TextBox miscStringFilterTextBox;
        private DataGridViewTextBoxColumn englishStringDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn foreignStringDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn englishStringDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn foreignStringDataGridViewTextBoxColumn1;
        private ToolStripPanel toolStripPanel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem revisionHistoryToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem1;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem userGuideToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private ToolStripContentPanel ContentPanel;
        private ToolStrip toolStrip1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripTextBox languageFileNameTextBox;
        private ToolStripMenuItem importExistingLanguageFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private SplitContainer splitContainerMeters;
        private Label labelMeterLegend;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem sendLanguageFileToRelayToolStripMenuItem;
        private PrintDialog PrintDialogLanguage;
        private PrintDocument PrintDocumentLanguage;
        private ToolStripMenuItem PrintMenuItem;

        /// <summary>
        /// Win32 message call, used here only to reach the native edit box that a tree view opens
        /// for label editing and to cap its length.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);
        /// <summary>
        /// Tree-view messages are numbered from this base. Adding 15 gives the message that returns
        /// the label edit box's handle, and EM_LIMITTEXT is the edit-box message that sets its
        /// maximum text length.
        /// </summary>
        private const int TV_FIRST = 0x1100;
        private const int TVM_GETEDITCONTROL = (TV_FIRST + 15);
        private const int EM_LIMITTEXT = 197;

        /// <summary>
        /// The character mappings ship in this folder beside the program. A project that names no
        /// mapping of its own uses the default one.
        /// </summary>
        private const string MAPPING_FOLDER = "Mapping";
        private const string DEFAULT_MAPPING_FILE = "Default.xml";

        /// <summary>
        /// Opens a project file. A template opens as a new project of the same name in the current
        /// folder, so that saving never overwrites the template.
        /// </summary>
        public LangFileEditor(string filename, bool isTemplate)
            : this(new StandaloneLanguageMode(Path.GetFullPath(filename), Path.Combine(Path.GetDirectoryName(typeof(LangFileEditor).Assembly.Location), MAPPING_FOLDER), DEFAULT_MAPPING_FILE))
        {
            // The template's own path is used only for loading. Pointing Filename and the language
            // file folder at the working directory means a later save writes a new project there
            // under the template's file name, so a template German.rlp is saved as German.rlp in
            // the working directory.
            if (isTemplate)
            {
                m_LanguageMode.Filename = Path.Combine(Directory.GetCurrentDirectory(), Path.GetFileName(filename));
                m_LanguageMode.RelayLanguageFileFolder = Directory.GetCurrentDirectory();
            }
        }

        /// <summary>
        /// A blank project is a new project "Untitled" from an empty template.
        /// </summary>
        public LangFileEditor()
            : this(CreateBlankTemplate(), true)
        {
        }

        /// <summary>
        /// Writes an empty project named Untitled.rlp into the temp folder and returns its path.
        /// The default constructor opens it as a template, so a save lands as Untitled.rlp in the
        /// working directory rather than in the temp folder.
        /// </summary>
        private static string CreateBlankTemplate()
        {
            string filename = Path.Combine(Path.GetTempPath(), "Untitled.rlp");
            new RlpFile(filename, string.Empty, DateTime.MinValue, new Dictionary<string, string>(), new string[0], new string[0], null).Save();
            return filename;
        }

        /// <summary>
        /// The order of steps matters here. The table must exist before the RowChanged handler is
        /// attached, and StringList must be filled before the trees are built, because the
        /// alternate trees take their text from it through GetAlternateText.
        /// </summary>
        public LangFileEditor(ILanguageMode languageMode)
        {
            InitializeComponent();
            // Every later change to a row, whether from a grid, a tree edit or an import, reaches
            // LangFileEditor_RowChanged, which refreshes the matching alternate tree nodes.
            this.dataSet1.Tables["StringList"].RowChanged += new DataRowChangeEventHandler(LangFileEditor_RowChanged);

            m_LanguageMode = languageMode;
            // The mode writes its own messages to the Log tab through this delegate.
            m_LanguageMode.WriteLog = new DelegateWriteLog(AddEntryToLog);
            // BeginLoadData suspends notifications, index upkeep and constraints while the two
            // loads add rows, and EndLoadData restores them. Available strings go in first with
            // empty translations. Loading the saved translations second fills ForeignString on
            // rows that already exist and adds rows for keys that were not offered. Both loads
            // pass false, so opening a project writes no per-string log entries.
            dataSet1.Tables["StringList"].BeginLoadData();
            AddEntryToLog("Opened file " + Path.GetFullPath(m_LanguageMode.Filename));
            LoadTranslations(m_LanguageMode.GetStringsAvailableForTranslation(), false);
            LoadTranslations(m_LanguageMode.Translations, false);
            dataSet1.Tables["StringList"].EndLoadData();
            // Settings and meters are built after the table load for two reasons: building them
            // adds their strings with the setting or meter flag set, and their alternate trees
            // read translations that are already in the table.
            LoadSettings(m_LanguageMode.SettingLines);
            LoadMeters(m_LanguageMode.MeterLines);
            // Sets a title from the file name. The call at the end of the constructor replaces it
            // with one built from the mode's Title, and a null or empty Title leaves only the
            // editor's bare name.
            SetApplicationTitle(languageMode.Filename);

            m_EnableLanguageSupport.Text = "Enable User-Defined Language";
            // The initial state is set before the handler is attached, so loading a project with
            // the language disabled does not raise the disable prompt.
            this.m_EnableLanguageSupport.Checked = this.m_LanguageMode.EnableLanguageSupport;
            this.m_EnableLanguageSupport.CheckStateChanged += new EventHandler(m_EnableLanguageSupport_CheckedChanged);
            // Setting the box raises TextChanged when the text changes. That strips disallowed
            // characters and writes the cleaned name back to the mode.
            this.languageFileNameTextBox.Text = languageMode.LanguageName;

            // The host wraps the checkbox so the tool strip can hold it, and Insert at 0 puts it
            // before the language name label.
            ToolStripControlHost c = new ToolStripControlHost(m_EnableLanguageSupport);
            c.BackColor = Color.Transparent;
            toolStrip1.Items.Insert(0, c);

            // When the toolbar is shown, both strips are joined into row 0 of the top panel so
            // that they share one line.
            if (languageMode.ShowLanguageNameToolbar)
            {
                // Layout toolbars
                toolStripPanel1.Join(toolStrip1, 0);
                toolStripPanel1.Join(menuStrip1, 0);
            }
            else
            {
                // Hide the toolstrip
                toolStrip1.Hide();
            }

            // A mode of type RdmLanguageMode loses the Save As and send commands, and the options
            // dialog hides its template button.
            if (languageMode is RdmLanguageMode)
            {
                this.fileToolStripMenuItem.DropDownItems.Remove(this.saveAsToolStripMenuItem);
                this.fileToolStripMenuItem.DropDownItems.Remove(this.sendLanguageFileToRelayToolStripMenuItem);
                this.m_OptionsForm.ShowCreateTemplateButton = false;
            }

            //Create event handlers to synchronize the setting and meter setting tree views
            englishSettingsTreeView.AddPartnerControl(foreignSettingsTreeView);
            foreignSettingsTreeView.AddPartnerControl(englishSettingsTreeView);

            this.englishMetersTreeView.AddPartnerControl(this.foreignMetersTreeView);
            this.foreignMetersTreeView.AddPartnerControl(this.englishMetersTreeView);

            this.SetApplicationTitle(languageMode.Title);
        }
        /// <summary>
        /// The title reads "&lt;name&gt; - Fenlelio Language Editor". An existing file path is
        /// shown by its name without extension, so French.rlp gives "French - Fenlelio Language
        /// Editor". Any other text is used as it is, and null or empty gives the bare editor name.
        /// </summary>
        private void SetApplicationTitle(string titlePrefix)
        {
            Text = "Fenlelio Language Editor";

            if( !String.IsNullOrEmpty(titlePrefix))
            {
                 // File.Exists tells a real path apart from a plain title. Only an existing file
                 // is cut down to its bare name, so a title that merely looks like a path is shown
                 // as written.
                 if(File.Exists(titlePrefix))
                {                
                    // A failure here is only logged, and the bare name set above stays as the
                    // title.
                    try
                    {
                        Text = String.Format("{0} - {1}",Path.GetFileNameWithoutExtension(titlePrefix), "Fenlelio Language Editor");
                    }
                    catch(Exception e)
                    {
                        AddEntryToLog(String.Format("Error setting title: {0}", e.Message));
                    }
                }
                else
                {
                    Text = String.Format("{0} - {1}",titlePrefix, "Fenlelio Language Editor");
                }
            }
        }
        
        /// <summary>
        /// Runs after construction, so the first row filters and column limits match the options
        /// form's current values. It also makes sure the template folder named in the settings
        /// exists under the start-up folder, creating it when it is absent.
        /// </summary>
        private void LangFileEditor_Load(object sender, System.EventArgs e)
        {
            ApplyLanguageEditorOptions();

            if (!Directory.Exists(Application.StartupPath + "\\" + Settings.Default.TemplateDir))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\" + Settings.Default.TemplateDir);
            }
        }

        /// <summary>
        /// Colours an alternate tree node red when its text is a real translation (it differs from
        /// the original) and is longer than the option's maximum; otherwise the node takes the
        /// tree's normal colour. With a maximum of 16, a 20-character translation turns red, but an
        /// untranslated 20-character original does not. The colour does not depend on whether input
        /// limiting is switched on.
        /// </summary>
        private void ChangeNodeTextColourIfLongerThanMaxChars(string ForeignString, string EnglishString, TreeNode Node)
        {
            if (((EnglishString != ForeignString) && (ForeignString.Length > m_OptionsForm.MaxNumCharacters)))
            {
                Node.ForeColor = Color.Red;
            }
            else
            {
                Node.ForeColor = Node.TreeView.ForeColor;
            }
        }

        // Gets the translated strings that aren't handled by the Impsetting and MeterEntry classes.
        // Localised strings for these classes are handled by reading/writing via those classes.
        private Dictionary<string, string> GetTranslatedStrings()
        {
            return this.GetTranslatedStrings(false);
        }
        /// <summary>
        /// Walks every StringList row in original-text order and turns each into a key/translation
        /// pair for saving. Rows with a null original or a null translation are skipped. Unless
        /// includeEmptyTranslations is set, only rows with a non-empty translation that differs
        /// from the original are kept, so untranslated strings are not written.
        /// </summary>
        private Dictionary<string, string> GetTranslatedStrings(bool includeEmptyTranslations)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            DataView dataView1 = new DataView(dataSet1.Tables["StringList"]);
            dataView1.Sort = "EnglishString ASC";
            foreach (DataRow dataRow in dataView1.Table.Select("", "EnglishString ASC"))
            {
                if (dataRow[0] != System.DBNull.Value && dataRow[1] != System.DBNull.Value)
                {
                    string key = (string)dataRow[0];
                    string translation = (string)dataRow[1];
                    // Keys that end in a space are stored wrapped in double quotes so the space
                    // stays visible. The quotes are removed here, so the stored "Off " becomes Off
                    // followed by a space.
                    if (key.StartsWith("\"") && key.EndsWith("\""))
                    {
                        key = key.Substring(1, key.Length - 2);
                    }
                    // The table shows a tab as the two characters backslash and t. Both the key
                    // and the translation get real tab characters back, which reverses what
                    // LoadTranslation does; the stored Name\tValue is saved with a tab between the
                    // two words.
                    key = key.Replace("\\t", "\t");
                    translation = translation.Replace("\\t", "\t");

                    // This comparison runs after unquoting and unescaping, so a translation that
                    // equals its original counts as no translation.
                    if (includeEmptyTranslations)
                    {
                        dictionary.Add(key, translation);
                    }
                    else if (translation != string.Empty && key != translation)
                    {
                        dictionary.Add(key, translation);
                    }
                }
            }
            dataView1.Dispose();
            return dictionary;
        }

        /// <summary>
        /// Keeps the two settings trees side by side, with equal widths, in the space left of the
        /// value grid. With a tab 824 wide and a grid 253 wide, width is 824 - 8 - 10 - 253 = 553,
        /// and each tree becomes 553 / 2 - 3 = 273. With the original tree at left 8, the alternate
        /// tree and its label move to 8 + 273 + 6 = 287.
        /// </summary>
        private void settingsTabPage_Resize(object sender, System.EventArgs e)
        {
            // The available width of the tab.	
            int width = settingsTabPage.Width - 8 - 10 - settingValueStringsGridView.Width;

            // Resize the treeviews.	
            englishSettingsTreeView.Width = width / 2 - 3;
            foreignSettingsTreeView.Width = englishSettingsTreeView.Width;

            // Move the right side components. 
            foreignSettingsTreeView.Left = englishSettingsTreeView.Width + englishSettingsTreeView.Left + 6;
            foreignSettingsTextLabel.Left = foreignSettingsTreeView.Left;
        }


        /// <summary>
        /// Only the alternate column, index 1, is handled. The typed text is passed through the
        /// mode's GetValidatedString. If validation changes it, the cleaned text is written back,
        /// which raises this event again for the cleaned text. A change is logged only on a pass
        /// where validation leaves the text as it is.
        /// </summary>
        private void settingValueStringsGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.settingValueStringsGridView.Rows.Count > 0 && e.ColumnIndex == 1)
            {
                var value = settingValueStringsGridView[e.ColumnIndex, e.RowIndex].FormattedValue.ToString();

                var newValue = this.m_LanguageMode.GetValidatedString(value);

                if (String.Compare(value, newValue) != 0)
                {
                    settingValueStringsGridView[e.ColumnIndex, e.RowIndex].Value = newValue;
                }
                else
                {
                    this.AddEntryToLog("Setting value text changed to \"" + settingValueStringsGridView.Rows[e.RowIndex].Cells[1].Value.ToString() + "\" for setting value \"" + settingValueStringsGridView.Rows[e.RowIndex].Cells[0].Value.ToString() + "\"");
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Unchecking asks for confirmation, because the device then loses its user-defined
        /// language. On Cancel the box is flipped back, which raises this handler again with the
        /// box checked: there is no prompt, and true goes to the mode. The outer call then also
        /// sends the restored value, so the mode ends up with the box's final state.
        /// </summary>
        private void m_EnableLanguageSupport_CheckedChanged(object sender, EventArgs e)
        {
            var result = DialogResult.OK;
            if (this.EnableLanguageSupport == false)
            {
                result = MessageBox.Show("This will remove the user defined language file from the device the next time the device is synchronized.\r\n" +
                    "Are you sure you want to remove the user defined language file from the device?", "Disable User Defined Language?",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            }

            if (result == DialogResult.Cancel)
            {
                this.EnableLanguageSupport = !this.EnableLanguageSupport;
            }

            //This needs to be done after the user defined language setting is toggled as the camel file uses it in its determination
            //if the user defined file should be removed. Therefore we need all files saved that are relevant, including the camel file.
            m_LanguageMode.EnableLanguageSupport = EnableLanguageSupport;
        }
        
        /// <summary>
        /// Builds the Yes/No/Cancel prompt for unsaved work, showing an empty file name as
        /// "Untitled", and returns the user's choice for the caller to act on.
        /// </summary>
        private DialogResult ConfirmSaveChanges(string FileName)
        {
            DialogResult result;
            if (FileName == "")
            {
                result = MessageBox.Show("Save changes to " + "\"Untitled\"?", "Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
            else
            {
                result = MessageBox.Show("Save changes to " + FileName + "?", "Save Changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
            return result;
        }



        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // A menu save passes forceSave as true to the mode's Save.
            SaveLanguageFile(true);
        }

        /// <summary>
        /// The dialog opens in the project's folder with its current file name preselected, and it
        /// asks before overwriting an existing file.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Fenlelio Language Project (*.rlp)|*.rlp";
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Title = "Save Langauge Project As";
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.InitialDirectory = Path.GetDirectoryName(m_LanguageMode.Filename);
            saveFileDialog1.FileName = Path.GetFileName(m_LanguageMode.Filename);

            // The language name is taken from the chosen file name without its extension, and the
            // language file goes beside the new project. The project is then saved under the new
            // path, and the title follows the new file.
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_LanguageMode.Filename = saveFileDialog1.FileName;
                m_LanguageMode.LanguageName = Path.GetFileNameWithoutExtension(saveFileDialog1.FileName);
                m_LanguageMode.RelayLanguageFileFolder = Path.GetDirectoryName(saveFileDialog1.FileName);
                SaveLanguageFile(true);
                SetApplicationTitle(m_LanguageMode.Filename);
            }

            saveFileDialog1.Dispose();
        }

        /// <summary>
        /// Collects the translations from the table, hands them to the mode and asks it to save,
        /// passing forceSave on. It returns true only when the mode reports a save; the session log
        /// is then appended to a .log file with the same name, so French.rlp gets French.log. A
        /// false result shows an error only when the mode reports no change and the project file
        /// does not exist. Any exception is shown with its message and also gives false.
        /// </summary>
        private bool SaveLanguageFile(bool forceSave)
        {
            bool success = false;
            string name = Path.GetFileName(m_LanguageMode.Filename);
            try
            {
                Dictionary<string, string> dictionary = GetTranslatedStrings();
                m_LanguageMode.Translations = dictionary;

                if (m_LanguageMode.Save(forceSave))
                {
                    MessageBox.Show("Language file saved.", "Language File Saved", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    success = true;
                    string logFileName = Path.ChangeExtension(m_LanguageMode.Filename, ".log");
                    this.SaveLogFile(logFileName);
                }
                else
                {
                    if (!m_LanguageMode.Properties.FileChanged
                        && !File.Exists(m_LanguageMode.Filename))
                    {
                        MessageBox.Show("Error saving language file \"" + name + "\".", "Error Saving Language File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Error saving language file \"" + name + "\". Error:\r\n" + exception.Message, "Error Saving Language File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return success;
        }

        private void aboutToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            AboutBox aboutBox1 = new AboutBox();
            aboutBox1.ShowDialog();
            aboutBox1.Dispose();
        }

        /// <summary>
        /// Closing is blocked while the user-defined language is enabled and the language name is
        /// empty, because that name identifies the file on the device. Otherwise the grid's
        /// translations are first pushed into the mode, so that a Yes answer saves them. Cancel
        /// keeps the form open, Yes saves and appends the log, and No closes without saving.
        /// </summary>
        private void LangFileEditor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (this.EnableLanguageSupport && this.languageFileNameTextBox.Text == String.Empty)
            {
                MessageBox.Show("User defined language has been enabled but the language name is empty.\r\nPlease enter a valid language name to continue.", "No Language Name Specified", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
            }
            else
            {
                Dictionary<string, string> dictionary = GetTranslatedStrings();
                m_LanguageMode.Translations = dictionary;

                if (m_LanguageMode.Properties.FileChanged)
                {
                    DialogResult dialogResult = this.ConfirmSaveChanges(this.m_LanguageMode.Filename);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else if (dialogResult == DialogResult.Yes)
                    {
                        m_LanguageMode.Save();
                        string logFileName = Path.ChangeExtension(m_LanguageMode.Filename, ".log");
                        this.SaveLogFile(logFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the guide PDF next to the executable and opens it with the shell's default
        /// handler. A missing file gives a warning instead.
        /// </summary>
        private void userGuideToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Process UserGuideView = new Process();
            //can't use currentpath as it gets set to more than 1 thing by more than 1 process. So using the exe's path. 
            string UserGuidePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\LanguageFileEditorGuide.pdf";
            if (File.Exists(UserGuidePath) == true)
            {
                UserGuideView.StartInfo.FileName = UserGuidePath;
                UserGuideView.Start();
            }
            else
            {
                MessageBox.Show("Cannot find user guide.", "Error Opening User Guide", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Appends every entry of the Log tab to logFileName, creating its folder first when
        /// needed. The file is opened in append mode, so each save adds the current Log tab
        /// contents after the text already in the file. A write error is shown in a message box and
        /// the rest of the entries are skipped.
        /// </summary>
        private void SaveLogFile(string logFileName)
        {
            // Make sure the path exists.	
            string path = Path.GetDirectoryName(logFileName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // Create the file.	
            using (StreamWriter writer = new StreamWriter(logFileName, true, Encoding.Default))
            {
                try
                {
                    for (int i = 0; i < this.logListBox.Items.Count; i++)
                    {
                        writer.WriteLine(this.logListBox.Items[i]);
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
                finally
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Shows the project notes for editing. They are written back only when OK is pressed and
        /// the text actually differs, so opening and closing the dialog leaves the notes untouched.
        /// </summary>
        private void revisionHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RevisionHistory revisionHistory1 = new RevisionHistory(this.m_LanguageMode.Properties.RevisionHistory);
            if ((revisionHistory1.ShowDialog() == DialogResult.OK) &&
                (String.Compare(this.m_LanguageMode.Properties.RevisionHistory, revisionHistory1.RevisionText) != 0))
            {
                this.m_LanguageMode.Properties.RevisionHistory = revisionHistory1.RevisionText;
            }
            revisionHistory1.Dispose();
        }

        /// <summary>
        /// Keeps the language name to ASCII letters, digits, underscore, hyphen and space. If any
        /// character fails IsValidCharacter, the box is rebuilt from the valid characters only, so
        /// Fr@nçais becomes Frnais. Assigning the cleaned text raises TextChanged again, and that
        /// second pass finds nothing to strip. Each pass copies the box's text into the mode's
        /// LanguageName.
        /// </summary>
        private void languageFileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            bool wasModified = false;

            string displayString = languageFileNameTextBox.Text;

            for (int i = 0; i < displayString.Length; i++)
            {
                char c = displayString[i];

                wasModified |= !IsValidCharacter(c);
            }

            if (wasModified)
            {
                // modify the user's string so it conforms

                string conformingString = string.Empty;
                displayString = languageFileNameTextBox.Text;

                for (int i = 0; i < displayString.Length; i++)
                {
                    char c = displayString[i];

                    if (IsValidCharacter(c))
                    {
                        conformingString += c;
                    }
                }

                languageFileNameTextBox.Text = conformingString;
            }
            else
            {
                IsStringValid(this.languageFileNameTextBox.Text);
            }

            m_LanguageMode.LanguageName = languageFileNameTextBox.Text;
        }

        /// <summary>
        /// Returns true when s is non-empty and neither starts nor ends with a space: " Fr" and "Fr
        /// " give false, while "Fr" gives true.
        /// </summary>
        private bool IsStringValid(string s)
        {
            bool isValid = true;

            if ((s.Length <= 0) || s.StartsWith(" ") || s.EndsWith(" "))
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// A character passes when it converts to exactly one ASCII byte equal to its own code and
        /// it is also accepted by the allowed-character check below. The ASCII encoder turns a
        /// non-ASCII character into a replacement question mark, so é comes back as ? and fails the
        /// equality test, while a comes back as a and passes.
        /// </summary>
        private bool IsValidCharacter(char c)
        {
            bool valid = false;

            byte[] sourceBytes = Encoding.Unicode.GetBytes(new char[] { c });
            byte[] sourceBytesAsASCII = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, sourceBytes);
            // A conversion that does not yield exactly one byte is rejected straight away.
            if (sourceBytesAsASCII.Length != 1)
            {
                return false;
            }
            else
            {
                valid = IsAllowedFenlelioCharacter(c)
                    && (sourceBytesAsASCII[0] == c);
            }

            return valid;
        }

        /// <summary>
        /// Accepts letters and digits plus underscore, hyphen and space. char.IsLetterOrDigit also
        /// accepts non-ASCII letters, so it is the ASCII test in IsValidCharacter that keeps é out
        /// of the name.
        /// </summary>
        private bool IsAllowedFenlelioCharacter(char c)
        {
            // Fenlelio's character table makes all of these characterns unique.
            List<char> extraAllowedCharacters = new List<char>();
            extraAllowedCharacters.Add('_');
            extraAllowedCharacters.Add('-');
            extraAllowedCharacters.Add(' ');

            // Fenlelio's character table contains the first 127 ASCII characters.
            bool allowed = char.IsLetterOrDigit(c) || extraAllowedCharacters.Contains(c);

            return allowed;
        }

        /// <summary>
        /// Reads a .lng file through LngUtf8AndLcdFormat.Open, using the mode's MappingPool, and
        /// merges its translations into the table with logging on, so each new or changed
        /// translation appears in the Log tab. A null result means the file could not be read.
        /// Strings in the import that the project does not offer are still added as rows.
        /// </summary>
        private void importExistingLanguageFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Fenlelio Language File (*.lng)|*.lng";
            openFileDialog1.Title = "Select Fenlelio Language File";
            openFileDialog1.FileName = "";
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.DefaultExt = "*.lng";
            openFileDialog1.AddExtension = true;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            if (openFileDialog1.ShowDialog() == DialogResult.OK)//dialog result
            {
                LngUtf8AndLcdFormat languageFile = LngUtf8AndLcdFormat.Open(this.m_LanguageMode.MappingPool, openFileDialog1.FileName);
                if (languageFile == null)
                {
                    MessageBox.Show("The specified file could not be read.", "Error Reading File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    LoadTranslations(languageFile.Properties.Translations, true);
                }
            }
            openFileDialog1.Dispose();
        }

        /// <summary>
        /// Logs an edit made in a grid, with different wording when the alternate text was emptied.
        /// </summary>
        private void AddEntryToLogOnCellChanged(string originalText, string alternateText)
        {
            if (string.IsNullOrEmpty(alternateText))
            {
                AddEntryToLog("Alternate text cleared for \"" + originalText + "\"");
            }
            else
            {
                AddEntryToLog("Alternate text changed to \"" + alternateText + "\" for original text \"" + originalText + "\"");
            }
        }

        /// <summary>
        /// Prefixes each entry with the local time to the second, formatted as year-month-day
        /// hour:minute:second.
        /// </summary>
        private void AddEntryToLog(string logText)
        {
            logListBox.Items.Add(String.Format("[{0}]: {1}",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),logText));            
        }

        /// <summary>
        /// Runs each time a grid opens its editing text box. It tints the cell, copies the column's
        /// MaxInputLength onto the box and attaches the validating TextChanged handler. The handler
        /// is removed before it is added because the grid reuses its editing control; without the
        /// removal, every edit would attach one more copy.
        /// </summary>
        private void GridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.CellStyle.BackColor = SystemColors.GradientInactiveCaption;
            // Mono's grid does not hand the column's MaxInputLength on to its edit box.
            ((TextBox)e.Control).MaxLength = ((DataGridViewTextBoxColumn)((DataGridView)sender).CurrentCell.OwningColumn).MaxInputLength;

            e.Control.TextChanged -= new EventHandler(Control_TextChanged);
            e.Control.TextChanged += new EventHandler(Control_TextChanged);
        }

        /// <summary>
        /// Rewrites the edit box text through the mode's GetValidatedString as the user types, then
        /// puts the caret back, shifted left by the number of characters validation removed. With
        /// the caret at 5 in a 10-character text that validation cuts to 8, the caret goes to 5 -
        /// (10 - 8) = 3. Math.Min keeps the caret inside the new text.
        /// </summary>
        private void Control_TextChanged(object sender, EventArgs e)
        {
            if (sender is DataGridViewTextBoxEditingControl)
            {
                // Perform ASCII substitution.

                var textBox = (DataGridViewTextBoxEditingControl)sender;

                int selectionStart = textBox.SelectionStart;

                int origLength = textBox.Text.Length;

                textBox.Text = m_LanguageMode.GetValidatedString(textBox.Text);

                textBox.SelectionStart = Math.Min(textBox.Text.Length, selectionStart - (origLength - textBox.Text.Length));
            }
        }

        /// <summary>
        /// Before sending, the grid's translations are pushed into the mode. If there is no
        /// language file at FullPathRelayLanguageFile yet, the project is saved without asking, so
        /// there is a file to send. If a file exists but there are unsaved changes, Yes saves; any
        /// other answer warns that the file on disk will be sent without those changes, and Cancel
        /// on that warning stops.
        /// </summary>
        private void sendLanguageFileToRelayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Dictionary<string, string> dictionary = GetTranslatedStrings();
            m_LanguageMode.Translations = dictionary;			

			if(!File.Exists(m_LanguageMode.FullPathRelayLanguageFile))
			{
				m_LanguageMode.Save();
			}
			else if (m_LanguageMode.Properties.FileChanged)
			{
				DialogResult dialogResult = this.ConfirmSaveChanges(this.m_LanguageMode.Filename);
				if (dialogResult == DialogResult.Yes)
				{                    
					m_LanguageMode.Save();
				}
                else if (MessageBox.Show("There are unsaved changes. These changes will not be sent to the device", "Send Unsaved Changes", 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                        return;
                }
            }								               
           
            // Checked again because a save may not have produced the file; in that case no dialog
            // is shown.
            if (File.Exists(m_LanguageMode.FullPathRelayLanguageFile))
            {
                // The file-manager dialog is set up with a single .lng file type and opens on the
                // project's language file, using the form's icon.
                var fileManagerForm = new FileManagerForm(new FileManagerForm.FileTypeInfo[] {
                    new FileManagerForm.FileTypeInfo(
                        ".lng",
                        "language",
                        -1) })
                {
                    Title = "Language Files",
                    OpenDialogFilterText = "Fenlelio Language File (*.lng)|*.lng",
                    OpenDialogTitleText = "Select Language File",
                    FileName = m_LanguageMode.FullPathRelayLanguageFile,
                    Icon = Icon
                };
                
				fileManagerForm.ShowDialog();
                fileManagerForm.Dispose();
			}
		}

        /// <summary>
        /// Rebuilds both settings trees from the raw setting lines. SettingList parses the lines,
        /// every setting's text is added to the table flagged as a setting string, the original
        /// tree is built, and then the alternate tree is copied from it with translations.
        /// BeginUpdate and EndUpdate stop the trees from redrawing while nodes are added.
        /// </summary>
        private void LoadSettings(string[] settingLines)
        {
            this.englishSettingsTreeView.BeginUpdate();
            this.foreignSettingsTreeView.BeginUpdate();
            englishSettingsTreeView.Nodes.Clear();
            foreignSettingsTreeView.Nodes.Clear();

            SettingList settings = new SettingList(settingLines);
            foreach (SettingList.Setting setting in settings.Settings)
            {
                AddEnglishStringToStringList(setting.SettingText, true, false);
            }
            AddSettingsToEnglishSettingsTreeView(settings.Settings);

            PopulateForeignSettingsTree();

            this.englishSettingsTreeView.EndUpdate();
            this.foreignSettingsTreeView.EndUpdate();
        }

        private void AddSettingsToEnglishSettingsTreeView(List<SettingList.Setting> SettingItemsList)
        {            
            TreeNode PreviousMenu = null;
            
            for (int idx = 0; idx < SettingItemsList.Count; idx++)
            {
                SettingList.Setting Setting = SettingItemsList[idx];
                // A setting that has already been placed, for example as a parent built on demand,
                // is not added again. Its node only becomes the new cursor, so the items after it
                // in the list can attach to it.
                if (Setting.SettingProcessed)
                {
                    //See if there are any other nodes with the same identifier (only under the root parent node)
                    foreach (TreeNode nodeFound in englishSettingsTreeView.Nodes.Find(Setting.Identifier, true))
                    {
                        //Check that the setting text is the same as well, as different string tables could have 
                        //the same identifier
                        if (Setting.SettingText == nodeFound.Text)
                        {
                            //Found the relevant identifier - so exit loop with nodeFound set correctly
                            PreviousMenu = nodeFound;
                            break;
                        }
                    }
                }
                else
                {
                    if (Setting.Parent == "<none>")
                    {
                        //We have found a root menu so add it to the root of the english settings tree view
                        TreeNode locNode = englishSettingsTreeView.Nodes.Add(Setting.Identifier, Setting.SettingText);
                        locNode.ImageIndex = 0;
                        locNode.SelectedImageIndex = 1;
                        locNode.Tag = Setting;
                        PreviousMenu = locNode;
                    }
                    //See if current parent is the same as the previous menu - as this indicates there is no
                    //need to search the entire treeview for the parent.
                    else if (PreviousMenu != null && PreviousMenu.Name == Setting.Parent)
                    {
                        TreeNode rightParentNode = null;

                        //See if there are any other nodes with the same identifier (only under the root parent node)
                        foreach (TreeNode nodeFound in englishSettingsTreeView.Nodes.Find(Setting.Parent, true))
                        {
                            //Check that the setting text is the same as well, as different string tables could have 
                            //the same identifier
                            if (nodeFound.Text == PreviousMenu.Text && nodeFound.Name == PreviousMenu.Name)
                            {
                                //Found the relevant identifier - so exit loop with nodeFound set correctly
                                rightParentNode = nodeFound;
                                break;
                            }
                        }
                        // If no node matches both name and text, the setting is left out of the
                        // tree, but it is still marked processed below.
                        if (rightParentNode != null)
                            AddNewNodeToSettingList(ref PreviousMenu, rightParentNode, Setting);
                    }
                    else //go search back up the list to find the parent
                    {                        
                        // The scan starts from the top of the list, so a parent listed after its
                        // child is still found.
                        for (int j = 0; j < SettingItemsList.Count; j++)
                        {
                            SettingList.Setting foundParent = SettingItemsList[j];
                            if (foundParent.Identifier == Setting.Parent) //found parent
                            {
                                TreeNode locParentNode = null;
                                TreeNode[] nodeFoundArray = englishSettingsTreeView.Nodes.Find(foundParent.Identifier, true);
                                if (nodeFoundArray.Length == 0)
                                {
                                    locParentNode = CreateParentNodeBeforeAddingChildren(SettingItemsList, j, foundParent);
                                }
                                else
                                {
                                    foreach (TreeNode nodeFound in nodeFoundArray)
                                    {
                                        if (nodeFound.Name == foundParent.Identifier &&
                                            nodeFound.Text == foundParent.SettingText)
                                        {
                                            //Found the relevant identifier - so exit loop with nodeFound set correctly
                                            locParentNode = nodeFound;
                                            break;
                                        }
                                    }
                                }

                                // Once the setting is added the scan stops. A null parent node
                                // moves the scan on to the next list entry with that identifier.
                                if (locParentNode != null)
                                {
                                    AddNewNodeToSettingList(ref PreviousMenu, locParentNode, Setting);
                                    break;
                                }
                            }
                        }
                    }
                    Setting.SettingProcessed = true;
                }
            }
            // Tidying runs only after all settings are placed. First, empty menus adopt the loose
            // items that follow them; then hidden settings and menus are removed together with
            // everything below them.
            MoveSettingItemsIntoEmptyMenus();
            RemoveHiddenSettingsAndMenus(englishSettingsTreeView.Nodes);
        }

        /// <summary>
        /// Check to see if the parent is in the settings treeview. Returns null if parent node not found.
        /// </summary>
        /// <param name="Identifier"></param>
        /// <returns></returns>
        private TreeNode GetParentNode(string Identifier)
        {
            TreeNode locParentNode = null;
            //See if there are any other nodes with the same identifier (only under the root parent node)
            foreach (TreeNode nodeFound in englishSettingsTreeView.Nodes.Find(Identifier, true))
            {
                // Only nodes whose Tag is a MENU setting count as parents, so a non-menu setting
                // with the same identifier is passed over.
                if (((SettingList.Setting)nodeFound.Tag).Type == SettingTypes.MENU)
                {
                    //Found the relevant parent - so exit loop with nodeFound set correctly
                    locParentNode = nodeFound;
                    break;
                }
            }
            return locParentNode;
        }

        /// <summary>
        /// Tries to place Setting, a parent that a child needs, by searching the list from
        /// StartingIndex for entries with its identifier. It attaches the entry under its own
        /// parent when that parent is already a MENU node in the tree, and marks it processed. When
        /// that parent is not in the tree yet, the method calls itself with the start moved one
        /// place on. It returns the node it created, or null when none could be placed.
        /// </summary>
        private TreeNode CreateParentNodeBeforeAddingChildren(List<SettingList.Setting> SettingItemsList, int StartingIndex, SettingList.Setting Setting)
        {
            TreeNode ReturnNode = null;

            for (int idx = StartingIndex; idx < SettingItemsList.Count; idx++)
            {
                SettingList.Setting menuItem = SettingItemsList[idx];
                if (menuItem.Identifier == Setting.Identifier)
                {
                    TreeNode parentNode = GetParentNode(Setting.Parent);

                    if (parentNode == null)
                    {
                        if (idx < SettingItemsList.Count)
                        {
                            ReturnNode = CreateParentNodeBeforeAddingChildren(SettingItemsList, StartingIndex + 1, menuItem);
                        }
                        else
                        {
                            AddEntryToLog("Trying to add Setting " + Setting.SettingText + " failed as parent " + Setting.Parent + " could not be found");
                        }
                    }
                    else
                    {
                        AddNewNodeToSettingList(ref ReturnNode, parentNode, Setting);
                        Setting.SettingProcessed = true;
                        break;
                    }
                }
            }
            return ReturnNode;
        }

        /// <summary>
        /// Adds Setting under ParentNode, with its identifier as Name and the setting object as
        /// Tag, and adds each of its display-rule strings to the table flagged as a setting string.
        /// A MENU gets the closed/open folder images 0 and 1 and becomes the new PreviousMenu
        /// through the ref argument. Any other setting gets image 2 when it has no rule strings and
        /// image 3 when it has some.
        /// </summary>
        private void AddNewNodeToSettingList(ref TreeNode PreviousMenu, TreeNode ParentNode, SettingList.Setting Setting)
        {
            TreeNode CurrentNode = ParentNode.Nodes.Add(Setting.Identifier, Setting.SettingText);
            foreach (string Rule in Setting.DisplayRuleStrings)
            {
                AddEnglishStringToStringList(Rule, true, false);
            }
            CurrentNode.Tag = Setting;
            if (Setting.Type == SettingTypes.MENU)
            {
                CurrentNode.ImageIndex = 0;
                CurrentNode.SelectedImageIndex = 1;
                PreviousMenu = CurrentNode;
            }
            else
            {
                if (Setting.DisplayRuleStrings.Length == 0)
                {
                    CurrentNode.ImageIndex = 2;
                    CurrentNode.SelectedImageIndex = 2;
                }
                else
                {
                    CurrentNode.ImageIndex = 3;
                    CurrentNode.SelectedImageIndex = 3;
                }
            }
        }
        /// <summary>
        /// A MENU with no children adopts the non-menu siblings that follow it, up to the next
        /// MENU, by copying each one (name, text, images and tag) under itself and removing the
        /// original. With siblings [Menu A (empty), S1, S2, Menu B], A ends up holding S1 and S2
        /// and B is untouched. Only the node itself is copied, not its children. A menu that is
        /// still empty afterwards is removed, and errors are logged rather than raised.
        /// </summary>
        private void RecursivelyMoveSettingsIntoEmptyMenus(TreeNode ParentNode)
        {
            foreach (TreeNode ParentMenu in ParentNode.Nodes)
            {
                if (ParentMenu != null && ((SettingList.Setting)ParentMenu.Tag).Type == SettingTypes.MENU)
                {
                    if (ParentMenu.Nodes.Count == 0)
                    {
                        try
                        {
                            while (ParentMenu.NextNode != null)
                            {
                                //Stop at the next menu, as the next node changes while items are moved in this loop.
                                if (((SettingList.Setting)ParentMenu.NextNode.Tag).Type == SettingTypes.MENU)
                                break;

                                TreeNode locNextNode = ParentMenu.Nodes.Add(ParentMenu.NextNode.Name, ParentMenu.NextNode.Text);
                                locNextNode.ImageIndex = ParentMenu.NextNode.ImageIndex;
                                locNextNode.SelectedImageIndex = ParentMenu.NextNode.SelectedImageIndex;
                                locNextNode.Tag = ParentMenu.NextNode.Tag;
                                ParentMenu.NextNode.Remove();
                            }
                        }
                        catch(Exception e)
                        {
                            AddEntryToLog("Error ordering settings: " + e.Message);
                        }
                        //If all settings greyed out remove the empty direcory.
                        if (ParentMenu.Nodes.Count == 0)
                            ParentMenu.Remove();
                    }
                    RecursivelyMoveSettingsIntoEmptyMenus(ParentMenu);
                }
            }
        }

        /// <summary>
        /// Applies the adoption step beneath every root node; the root nodes themselves are never
        /// moved.
        /// </summary>
        private void MoveSettingItemsIntoEmptyMenus()
        {
            foreach (TreeNode RootMenu in englishSettingsTreeView.Nodes)
            {
                RecursivelyMoveSettingsIntoEmptyMenus(RootMenu);
            }
        }

        /// <summary>
        /// Hidden settings and menus are removed from the tree together with everything beneath
        /// them.
        /// </summary>
        private void RemoveHiddenSettingsAndMenus(TreeNodeCollection Nodes)
        {
            // Runs backwards so that removing a node does not shift the indexes still to be
            // visited. A node's children are searched only when the node itself stays.
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                if (((SettingList.Setting)Nodes[i].Tag).SettingIsHidden)
                {
                    Nodes[i].Remove();
                }
                else
                {
                    RemoveHiddenSettingsAndMenus(Nodes[i].Nodes);
                }
            }
        }

        /// <summary>
        /// Copies the original settings tree into the alternate tree node for node. Each copy gets
        /// the same Name, the same Tag object and the same images, but its text comes from
        /// GetAlternateText, so untranslated nodes show the original. Sharing the Tag object is
        /// what lets the pairing code find a node's partner by reference. The new tree starts
        /// collapsed.
        /// </summary>
        private void PopulateForeignSettingsTree()
        {
            foreignSettingsTreeView.Nodes.Clear();
            foreignSettingsTreeView.BeginUpdate();

            foreach (TreeNode englishNode in this.englishSettingsTreeView.Nodes)
            {
                string foreignLanguageText = this.GetAlternateText(englishNode.Text);
                TreeNode foreignLanguageNode = new TreeNode();
                foreignLanguageNode.Name = englishNode.Name;
                foreignLanguageNode.Text = foreignLanguageText;
                foreignLanguageNode.Tag = englishNode.Tag;
                foreignLanguageNode.ImageIndex = englishNode.ImageIndex;
                foreignLanguageNode.SelectedImageIndex = englishNode.SelectedImageIndex;
                // Add this node to the foreign language tree.
                this.foreignSettingsTreeView.Nodes.Add(foreignLanguageNode);
                // Call the iteration method to add subnodes to the foreign language tree for each node                
                IterateTreeNodes(englishNode, foreignLanguageNode);
            }
            foreignSettingsTreeView.CollapseAll();
            this.foreignSettingsTreeView.EndUpdate();
        }

        //This is a recursive method that searches each node within the english language tree and
        //    copies it to the foreign language tree. To do this it creates a new node within the
        //    foreign language tree at each iteration.
        private void IterateTreeNodes(TreeNode originalNode, TreeNode rootNode)
        {
            foreach (TreeNode current_node in originalNode.Nodes)
            {
                string foreignLanguageText = GetAlternateText(current_node.Text);
                TreeNode foreignLanguageNode = new TreeNode();
                foreignLanguageNode.Name = current_node.Name;
                foreignLanguageNode.Text = foreignLanguageText;
                foreignLanguageNode.Tag = current_node.Tag;
                foreignLanguageNode.ImageIndex = current_node.ImageIndex;
                foreignLanguageNode.SelectedImageIndex = current_node.SelectedImageIndex;
                //Add this node to the relevant child nodes of the foreign language tree.
                rootNode.Nodes.Add(foreignLanguageNode);
                IterateTreeNodes(current_node, foreignLanguageNode);
            }
        }

        private void RemoveEmptyNodesFromSettingsTree()
        {
            foreach (TreeNode ItemNode in englishSettingsTreeView.Nodes)
            {
                if (((SettingList.Setting)ItemNode.Tag).Type == SettingTypes.MENU && ItemNode.Nodes.Count == 0)
                {
                    ItemNode.Remove();
                }
            }
        }

        /// <summary>
        /// Only the tree that has focus drives its partner; the partner's own BeforeSelect, raised
        /// by the selection made here, fails this check and does nothing. The handler shows the
        /// setting's type, limits the value grid to the setting's display-rule strings, and selects
        /// the partner node.
        /// </summary>
        private void englishTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (this.ActiveControl == englishSettingsTreeView)
            {
                SettingList.Setting treeViewTag = (SettingList.Setting)e.Node.Tag;
                SetSettingTypeLabel(treeViewTag.Type);
                PopulateSettingDisplayRuleStringsBox(treeViewTag.DisplayRuleStrings);
                SetSelectedNodeInTreeView(e.Node, this.foreignSettingsTreeView);
            }
        }

        private void englishSettingsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //Keep the top node of both setting trees aligned.
            SelectTopNodeInTreeView(this.englishSettingsTreeView, this.foreignSettingsTreeView);
        }

        /// <summary>
        /// Same as the original tree's handler, in the other direction.
        /// </summary>
        private void foreignTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if (this.ActiveControl == foreignSettingsTreeView)
            {
                SettingList.Setting treeViewTag = (SettingList.Setting)e.Node.Tag;
                SetSettingTypeLabel(treeViewTag.Type);
                PopulateSettingDisplayRuleStringsBox(treeViewTag.DisplayRuleStrings);
                SetSelectedNodeInTreeView(e.Node, this.englishSettingsTreeView);
            }
        }

        /// <summary>
        /// F2 starts editing the selected alternate node's label. LabelEdit is enabled only on the
        /// alternate trees.
        /// </summary>
        private void foreignSettingsTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 &&
                this.foreignSettingsTreeView.SelectedNode != null)
            {
                this.foreignSettingsTreeView.SelectedNode.BeginEdit();
            }
        }

        private void foreignSettingsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectTopNodeInTreeView(this.foreignSettingsTreeView, this.englishSettingsTreeView);
        }

        /// <summary>
        /// Scrolls the partner tree so that its top visible node is the partner of this tree's top
        /// node, matched by Name and then by the shared Tag. Nothing changes when no partner is
        /// found.
        /// </summary>
        private void SelectTopNodeInTreeView(TreeView selectedTreeView, TreeView unselectedTreeView)
        {
            if (selectedTreeView.TopNode != unselectedTreeView.TopNode)
            {
                foreach (TreeNode nodeFound in unselectedTreeView.Nodes.Find(selectedTreeView.TopNode.Name, true))
                {
                    if (nodeFound.Tag == selectedTreeView.TopNode.Tag)
                    {
                        unselectedTreeView.TopNode = nodeFound;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Selects, in treeView, the node paired with selectedNode. Find searches every level by
        /// Name, and the first node with the same Tag object is chosen.
        /// </summary>
        private void SetSelectedNodeInTreeView(TreeNode selectedNode, TreeView treeView)
        {
            //See if there are any other nodes with the same name that are children of the root parent node
            foreach (TreeNode nodeFound in treeView.Nodes.Find(selectedNode.Name, true))
            {
                //Check that the tag (holding the setting itself) is the same as well as their identifier is the not unique enough
                //to exclude the possibility of two incorrect node pairs being highlighted in the opposite fields
                if (nodeFound.Tag == selectedNode.Tag)
                {
                    treeView.SelectedNode = nodeFound;
                    return;
                }
            }
        }
        /// <summary>
        /// Limits the value-string grid to the selected setting's display-rule strings by joining
        /// equality tests on EnglishString with OR, doubling single quotes as the filter syntax
        /// needs. Rules On and It's give EnglishString = 'On' OR EnglishString = 'It''s'. With no
        /// rules the filter NOT LIKE '*' is used, which matches no row because EnglishString is
        /// never null, so the grid is empty.
        /// </summary>
        private void PopulateSettingDisplayRuleStringsBox(string[] DisplayRuleStrings)
        {
            string Filter = "";
            if (DisplayRuleStrings != null)
            {
                foreach (string ruleString in DisplayRuleStrings)
                {
                    string escapedRuleString = ruleString.Replace("'", "''");
                    if (Filter == "")
                    {
                        Filter = "EnglishString = '" + escapedRuleString + "'";
                    }
                    else
                    {
                        Filter = Filter + " OR EnglishString = '" + escapedRuleString + "'";
                    }
                }
            }
            if (Filter == "")
            {
                Filter = "EnglishString NOT LIKE '*'";
            }
            settingsDataView.RowFilter = Filter;
        }

        /// <summary>
        /// Shows the setting type's name; a value outside the listed cases is shown through its
        /// ToString.
        /// </summary>
        private void SetSettingTypeLabel(SettingTypes SettingType)
        {
            switch (SettingType)
            {
                case SettingTypes.SIMPLE:
                    settingTypeLabel.Text = "Setting Type: SIMPLE";
                    break;
                case SettingTypes.BITFIELD:
                    settingTypeLabel.Text = "Setting Type: BITFIELD";
                    break;
                case SettingTypes.STRING:
                    settingTypeLabel.Text = "Setting Type: STRING";
                    break;
                case SettingTypes.DATE:
                    settingTypeLabel.Text = "Setting Type: DATE";
                    break;
                case SettingTypes.TIME:
                    settingTypeLabel.Text = "Setting Type: TIME";
                    break;
                case SettingTypes.MENU:
                    settingTypeLabel.Text = "Setting Type: MENU";
                    break;
                case SettingTypes.ACTION:
                    settingTypeLabel.Text = "Setting Type: ACTION";
                    break;
                case SettingTypes.RATIO:
                    settingTypeLabel.Text = "Setting Type: RATIO";
                    break;
                case SettingTypes.COPYGROUP:
                    settingTypeLabel.Text = "Setting Type: COPYGROUP";
                    break;
                case SettingTypes.PASSWORD:
                    settingTypeLabel.Text = "Setting Type: PASSWORD";
                    break;
                case SettingTypes.BIG_BITFIELD:
                    settingTypeLabel.Text = "Setting Type: BIG_BITFIELD";
                    break;
                case SettingTypes.SIZED_STRING:
                    settingTypeLabel.Text = "Setting Type: SIZED_STRING";
                    break;
                case SettingTypes.EQUATION_STRING:
                    settingTypeLabel.Text = "Setting Type: EQUATION_STRING";
                    break;
                default:
                    settingTypeLabel.Text = "Setting Type: Unknown, type " + SettingType.ToString();
                    break;
            }
        }

        /// <summary>
        /// Called from RowChanged with the unquoted original and its display text. It walks every
        /// alternate settings node, and each node whose setting text equals the original gets the
        /// new text and the over-length colour. Nothing happens until the original tree has nodes,
        /// which skips this work while the table is filled in the constructor before the settings
        /// are loaded.
        /// </summary>
        private void UpdateSettingsViewWhenForeignStringChanges(string EnglishString, string ForeignString)
        {
            if (englishSettingsTreeView.Nodes.Count > 0)
            {
                foreach (TreeNode FNode in foreignSettingsTreeView.Nodes)
                {
                    if (((SettingList.Setting)FNode.Tag).SettingText == EnglishString)
                    {
                        FNode.Text = ForeignString;
                        this.ChangeNodeTextColourIfLongerThanMaxChars(ForeignString, EnglishString, FNode);
                    }
                    IterateSettingNodesAndUpdateText(FNode, EnglishString, ForeignString);
                }
            }
        }
        /// <summary>
        /// Searches every level and updates all matching nodes, since the same text can appear
        /// under several menus.
        /// </summary>
        private void IterateSettingNodesAndUpdateText(TreeNode originalNode, string EnglishText, string ForeignText)
        {
            foreach (TreeNode current_node in originalNode.Nodes)
            {
                SettingList.Setting setting = (SettingList.Setting)current_node.Tag;
                if (setting.SettingText == EnglishText)
                {
                    current_node.Text = ForeignText;
                    this.ChangeNodeTextColourIfLongerThanMaxChars(ForeignText, setting.SettingText, current_node);
                }
                IterateSettingNodesAndUpdateText(current_node, EnglishText, ForeignText);
            }
        }

        /// <summary>
        /// Both trees are expanded together inside BeginUpdate and EndUpdate, so they redraw once
        /// and stay aligned.
        /// </summary>
        private void expandAllSettingsButton_Click(object sender, System.EventArgs e)
        {
            this.englishSettingsTreeView.BeginUpdate();
            this.foreignSettingsTreeView.BeginUpdate();
            englishSettingsTreeView.ExpandAll();
            foreignSettingsTreeView.ExpandAll();
            this.englishSettingsTreeView.EndUpdate();
            this.foreignSettingsTreeView.EndUpdate();
		}

		/// <summary>
		/// Collapses both trees together in the same way.
		/// </summary>
		private void collapseAllSettingsButton_Click(object sender, System.EventArgs e)
		{
            this.englishSettingsTreeView.BeginUpdate();
            this.foreignSettingsTreeView.BeginUpdate();
            englishSettingsTreeView.CollapseAll();
            foreignSettingsTreeView.CollapseAll();
            this.englishSettingsTreeView.EndUpdate();
            this.foreignSettingsTreeView.EndUpdate();
		}

        // Force the maximum number of characters based on the options.
        private void foreignSettingsTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // When the length limit is on, asks the tree for the handle of the label edit box it
            // has just opened and sets that box's text limit to the maximum, so typing stops at
            // the limit.
            if (m_OptionsForm.RestricInputToMaxCharacters)
            {
                IntPtr editBox = SendMessage(e.Node.TreeView.Handle, TVM_GETEDITCONTROL, 0, IntPtr.Zero);
                SendMessage(editBox, EM_LIMITTEXT, m_OptionsForm.MaxNumCharacters, IntPtr.Zero);
            }
        }

        // Validate the user's translations.
        private void foreignTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Cleans a finished label edit before it reaches the table. The text goes through
            // GetValidatedString, loses leading whitespace, and is cut to the maximum when the
            // limit is on. If cleaning changes the text, this edit is cancelled and the method
            // calls itself with the cleaned text, so only cleaned text is stored. For example, "
            // Bonjour" is cancelled, and the second call gets "Bonjour", finds nothing to change
            // and stores it.
            var setting = (SettingList.Setting)e.Node.Tag;

            // A null Label means the user abandoned the edit, so nothing is done.
            if (e.Label != null)
            {
                string displayString = m_LanguageMode.GetValidatedString(e.Label);

                // restrict leading whitespace

                displayString = displayString.TrimStart();

                // An edit box that took no EM_LIMITTEXT (Mono's tree has no native one) lets a
                // longer text through, so a restricted text is cut here as well.
                if (m_OptionsForm.RestricInputToMaxCharacters && displayString.Length > m_OptionsForm.MaxNumCharacters)
                {
                    displayString = displayString.Substring(0, m_OptionsForm.MaxNumCharacters);
                }

                // An empty result is never stored, and the node keeps its previous text.
                if (string.IsNullOrEmpty(displayString))
                {
                    e.CancelEdit = true;
                }

                if (displayString != e.Label)
                {
                    e.CancelEdit = true;
                    foreignTreeView_AfterLabelEdit(sender, new NodeLabelEditEventArgs(e.Node, displayString));
                }

                if (!e.CancelEdit)
                {
                    // Only the table row is written here; the RowChanged handler then sets the
                    // text and colour of every alternate node that has this original.
                    this.SetAlternateText(setting.SettingText, displayString);
                    this.AddEntryToLog("Setting text changed to \"" + displayString + "\" for setting \"" + setting.SettingText + "\"");
                }
            }
        }

        /// <summary>
        /// Mirrors a user expansion onto the partner nodes found by identifier and shared Tag. The
        /// focus check stops the partner's own BeforeExpand, raised by node1.Expand(), from
        /// mirroring back.
        /// </summary>
        private void englishTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Expand) && (this.ActiveControl == englishSettingsTreeView))
            {
                SettingList.Setting setting1 = (SettingList.Setting)e.Node.Tag;
                foreach (TreeNode node1 in foreignSettingsTreeView.Nodes.Find(setting1.Identifier, true))
                {
                    if (node1.Tag == e.Node.Tag)
                    {
                        node1.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors a user collapse onto the partner. Passing true to Collapse leaves the partner's
        /// child nodes in their own expanded state.
        /// </summary>
        private void englishTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Collapse) && (this.ActiveControl == englishSettingsTreeView))
            {
                SettingList.Setting setting1 = (SettingList.Setting)e.Node.Tag;
                foreach (TreeNode node1 in foreignSettingsTreeView.Nodes.Find(setting1.Identifier, true))
                {
                    if (node1.Tag == e.Node.Tag)
                    {
                        node1.Collapse(true);
                    }
                }
            }
        }

        /// <summary>
        /// The same expansion mirroring, from the alternate tree to the original.
        /// </summary>
        private void foreignTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Expand) && (this.ActiveControl == foreignSettingsTreeView))
            {
                SettingList.Setting setting1 = (SettingList.Setting)e.Node.Tag;
                foreach (TreeNode node1 in englishSettingsTreeView.Nodes.Find(setting1.Identifier, true))
                {
                    if (node1.Tag == e.Node.Tag)
                    {
                        node1.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// The same collapse mirroring, from the alternate tree to the original.
        /// </summary>
        private void foreignTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Collapse) && (this.ActiveControl == foreignSettingsTreeView))
            {
                SettingList.Setting setting1 = (SettingList.Setting)e.Node.Tag;
                foreach (TreeNode node1 in englishSettingsTreeView.Nodes.Find(setting1.Identifier, true))
                {
                    if (node1.Tag == e.Node.Tag)
                    {
                        node1.Collapse(true);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the meters tree the same way the settings tree is copied, except that each
        /// translated text has its trailing spaces trimmed before it is shown.
        /// </summary>
        private void PopulateForeignMetersTree()
        {
            foreignMetersTreeView.Nodes.Clear();
            foreignMetersTreeView.BeginUpdate();

            foreach (TreeNode englishNode in this.englishMetersTreeView.Nodes)
            {
                var foreignLanguageText = GetAlternateText(englishNode.Text).TrimEnd();
                var foreignLanguageNode = new TreeNode();
                foreignLanguageNode.Name = englishNode.Name;
                foreignLanguageNode.Text = foreignLanguageText;
                foreignLanguageNode.Tag = englishNode.Tag;
                foreignLanguageNode.ImageIndex = englishNode.ImageIndex;
                foreignLanguageNode.SelectedImageIndex = englishNode.SelectedImageIndex;
                // Add this node to the foreignLanguageTree.
                foreignMetersTreeView.Nodes.Add(foreignLanguageNode);
                // Call the iteration method to add subnodes to the foreign language tree for each node
                IterateMeterTreeNodes(englishNode, foreignLanguageNode);
            }
            foreignMetersTreeView.CollapseAll();
            this.foreignMetersTreeView.EndUpdate();
        }

        //This is a recursive method that searches each node within the english language tree and
        //    copies it to the foreign language tree. To do this it creates a new node within the
        //    foreign language tree at each iteration.
        private void IterateMeterTreeNodes(TreeNode originalNode, TreeNode rootNode)
        {
            foreach (TreeNode current_node in originalNode.Nodes)
            {
                //Create a foreign language version of this node.
                var foreignLanguageText = GetAlternateText(current_node.Text).TrimEnd();
                var foreignLanguageNode = new TreeNode();
                foreignLanguageNode.Name = current_node.Name;
                foreignLanguageNode.Text = foreignLanguageText;
                foreignLanguageNode.Tag = current_node.Tag;
                foreignLanguageNode.ImageIndex = current_node.ImageIndex;
                foreignLanguageNode.SelectedImageIndex = current_node.SelectedImageIndex;
                //Add this node to the relevant child nodes of the foreign language tree.
                rootNode.Nodes.Add(foreignLanguageNode);
                IterateMeterTreeNodes(current_node, foreignLanguageNode);
            }
        }

        /// <summary>
        /// Builds the original meters tree in three passes over MeterList. Pass one adds every
        /// non-empty meter string to the table, flagged as a meter string. Pass two adds each meter
        /// with an empty Parent as a root HMI-text node, with a comms-text child when CommsText is
        /// set. Pass three places every other meter under the first node whose Name equals its
        /// Parent. Nodes are named by Description, so a meter whose parent node is not yet in the
        /// tree when its turn comes is left out.
        /// </summary>
        private void LoadMeters(string[] MeterLines)
		{
            englishMetersTreeView.BeginUpdate();
            englishMetersTreeView.Nodes.Clear();
            foreignMetersTreeView.Nodes.Clear();
            

            MeterList meters = new MeterList(MeterLines);

	
            foreach (var meter in meters.Meters)
            {
                foreach (var meterString in meter.AllNonEmptyStrings)
                {
                    AddEnglishStringToStringList(meterString, false, true);
                }		
            }

            foreach (MeterEntry meter in meters.Meters)
            {
          		if (string.IsNullOrEmpty(meter.Parent))
                {
                    //Root meter so add it here
                    var locNode = CreateMeterHmiTextNode(meter);
                    locNode.Tag = meter;
					englishMetersTreeView.Nodes.Add(locNode);

                    //Meters can have 1 text and 1 comms text - always add the hmi text and optionally add the comms text
                    if (string.IsNullOrEmpty(meter.CommsText) == false)
                    {
                        TreeNode commsChildNode = CreateMeterCommsTextNode(meter);
                        locNode.Nodes.Add(commsChildNode);
					}
           
                }
            }

            foreach (MeterEntry meter in meters.Meters)
            {
                if (!string.IsNullOrEmpty(meter.Parent))
                {
                    var parentNodes = this.englishMetersTreeView.Nodes.Find(meter.Parent, true);

                    if (parentNodes.Length > 0)
                    {
                        //Child meter so add one or two child nodes
                        TreeNode hmiChildNode = null;

                        //Always add the HMI text
                        if (string.IsNullOrEmpty(meter.Text.Trim()) == false)
                        { 
                          hmiChildNode = CreateMeterHmiTextNode(meter);
                          hmiChildNode.Tag = meter;
                          parentNodes[0].Nodes.Add(hmiChildNode);
                        }

                        //Optionally add the comms text
                        if (string.IsNullOrEmpty(meter.CommsText) == false)
                        {
                            TreeNode commsChildNode = CreateMeterCommsTextNode(meter);                                         
							                        
                            if (hmiChildNode == null)
                            {
                                //No hmi text so add the Comms text to the very end node
                                parentNodes[0].Nodes.Add(commsChildNode);                                
                            }
                            else
                            {
                                //hmi text so add the Comms text to the hmi text node
                                hmiChildNode.Nodes.Add(commsChildNode);
							}                            
						}
					}
          		}
            }

            // The alternate tree is copied only after all three passes, so it mirrors the finished
            // original tree.
            PopulateForeignMetersTree();

            this.englishMetersTreeView.EndUpdate();
        }

        /// <summary>
        /// Name is the meter's Description, which is what a child meter's Parent and the pairing
        /// lookups search for. The HMI node and comms node of one meter share both Name and Tag.
        /// </summary>
        private TreeNode CreateMeterHmiTextNode(MeterEntry meter)
        {
            //Note: SelectedImageIndex is used to identify if a node is a HMI or Comms Text node
            //       This is very sketchy but it's a shame there's nowhere else to store the
            //       type of node without adding a new inheritable control just to add this function

            TreeNode locNode = new TreeNode();
            locNode.ImageIndex = (int)MetersForm.MetersViewImages.HMI;
            locNode.SelectedImageIndex = (int)MetersForm.MetersViewImages.HMI;
            locNode.Text = meter.Text;
            locNode.Name = meter.Description;
            locNode.Tag = meter;
            return locNode;
        }

        /// <summary>
        /// Same as the HMI node, but it shows CommsText and uses the communications image.
        /// </summary>
        private TreeNode CreateMeterCommsTextNode(MeterEntry meter)
        {

            //Note: SelectedImageIndex is used to identify if a node is a HMI or Comms Text node
            //       This is very sketchy but it's a shame there's nowhere else to store the
            //       type of node without adding a new inheritable control just to add this function

            TreeNode locNode = new TreeNode();
            locNode.ImageIndex = (int)MetersForm.MetersViewImages.Communications;
            locNode.SelectedImageIndex = (int)MetersForm.MetersViewImages.Communications;
            locNode.Text = meter.CommsText;
            locNode.Name = meter.Description;
            locNode.Tag = meter;
            return locNode;
        }

        /// <summary>
        /// Expands both meter trees together inside BeginUpdate and EndUpdate so they redraw once.
        /// </summary>
        private void expandMetersTreeViewButton_Click(object sender, System.EventArgs e)
        {
            this.englishMetersTreeView.BeginUpdate();
            this.foreignMetersTreeView.BeginUpdate();
            englishMetersTreeView.ExpandAll();
            foreignMetersTreeView.ExpandAll();
            this.englishMetersTreeView.EndUpdate();
            this.foreignMetersTreeView.EndUpdate();
        }

        /// <summary>
        /// Collapses both meter trees together in the same way.
        /// </summary>
        private void collapseMetersTreeViewButton_Click(object sender, System.EventArgs e)
        {
            this.englishMetersTreeView.BeginUpdate();
            this.foreignMetersTreeView.BeginUpdate();
            englishMetersTreeView.CollapseAll();
            foreignMetersTreeView.CollapseAll();
            this.englishMetersTreeView.EndUpdate();
            this.foreignMetersTreeView.EndUpdate();
        }

        /// <summary>
        /// The meter trees sit inside splitContainerMeters, a container that keeps its own active
        /// control, so the form's ActiveControl is the container and the focused tree is read from
        /// it. Only that tree mirrors its collapse to nodes with the same Description and Tag in
        /// the other tree; for one meter these can be both its HMI node and its comms node.
        /// </summary>
        private void englishMetersTreeView_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Collapse) && (this.ActiveControl == splitContainerMeters) && (splitContainerMeters.ActiveControl == englishMetersTreeView))
            {
                MeterEntry me = (MeterEntry)e.Node.Tag;
                foreach (TreeNode node1 in foreignMetersTreeView.Nodes.Find(me.Description, true))
                {
                    if (node1.Tag == e.Node.Tag) { node1.Collapse(true); }
                }
            }
        }

        /// <summary>
        /// Mirrors an expansion under the same focus rule as the collapse handler.
        /// </summary>
        private void englishMetersTreeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Expand) && (this.ActiveControl == splitContainerMeters) && (splitContainerMeters.ActiveControl == englishMetersTreeView))
            {
                MeterEntry me = (MeterEntry)e.Node.Tag;
                foreach (TreeNode node1 in foreignMetersTreeView.Nodes.Find(me.Description, true))
                {
                    if (node1.Tag == e.Node.Tag) { node1.Expand(); }
                }
            }
        }

        /// <summary>
        /// Mirrors a collapse from the alternate meters tree to the original one.
        /// </summary>
        private void foreignMetersTreeView_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Collapse) && (this.ActiveControl == splitContainerMeters) && (splitContainerMeters.ActiveControl == foreignMetersTreeView))
            {
                MeterEntry me = (MeterEntry)e.Node.Tag;
                foreach (TreeNode node1 in englishMetersTreeView.Nodes.Find(me.Description, true))
                {
                    if (node1.Tag == e.Node.Tag) { node1.Collapse(true); }
                }
            }
        }

        /// <summary>
        /// Mirrors an expansion from the alternate meters tree to the original one.
        /// </summary>
        private void foreignMetersTreeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((e.Action == TreeViewAction.Expand) && (this.ActiveControl == splitContainerMeters) && (splitContainerMeters.ActiveControl == foreignMetersTreeView))
            {
                MeterEntry me = (MeterEntry)e.Node.Tag;
                foreach (TreeNode node1 in englishMetersTreeView.Nodes.Find(me.Description, true))
                {
                    if (node1.Tag == e.Node.Tag) { node1.Expand(); }
                }
            }
        }

        // Force the maximum number of characters based on the options.
        private void foreignMetersTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Sets the same native length cap on the label edit box as for the settings tree.
            if (m_OptionsForm.RestricInputToMaxCharacters)
            {
                IntPtr editBox = SendMessage(e.Node.TreeView.Handle, TVM_GETEDITCONTROL, 0, IntPtr.Zero);
                SendMessage(editBox, EM_LIMITTEXT, m_OptionsForm.MaxNumCharacters, IntPtr.Zero);
            }
        }

        // Validate the user's translations.
        private void foreignMetersTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Applies the same cleaning and self-call as the settings label edit. Which key is
            // stored depends on the node kind, read from SelectedImageIndex: a comms node stores
            // the translation of the meter's CommsText, and an HMI node stores the translation of
            // its Text.
            var nodeTag = (MeterEntry)e.Node.Tag;
                       
            if (e.Label != null)
            {
                string displayString = m_LanguageMode.GetValidatedString(e.Label);

                // restrict leading whitespace
                displayString = displayString.TrimStart();

                if (m_OptionsForm.RestricInputToMaxCharacters && displayString.Length > m_OptionsForm.MaxNumCharacters)
                {
                    displayString = displayString.Substring(0, m_OptionsForm.MaxNumCharacters);
                }

                if (string.IsNullOrEmpty(displayString))
                {
                    e.CancelEdit = true;
                }

                if (displayString != e.Label)
                {
                    e.CancelEdit = true;
                    foreignMetersTreeView_AfterLabelEdit(sender, new NodeLabelEditEventArgs(e.Node, displayString));
                }

                if (!e.CancelEdit)
                {
                    if (e.Node.SelectedImageIndex == (int)MetersForm.MetersViewImages.Communications)
                    {
                        this.SetAlternateText(nodeTag.CommsText, displayString);
                    }
                    else if (e.Node.SelectedImageIndex == (int)MetersForm.MetersViewImages.HMI)
                    {
                        this.SetAlternateText(nodeTag.Text, displayString);
                    }
                    this.AddEntryToLog("Meter text changed to \"" + displayString + "\" for meter \"" + nodeTag.Description + "\"");
                }
            }
        }

        /// <summary>
        /// F2 starts editing the selected alternate meter node's label.
        /// </summary>
        private void foreignMetersTreeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 &&
                this.foreignMetersTreeView.SelectedNode != null)
            {
                this.foreignMetersTreeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Updates the alternate meter nodes whose own kind of text equals the original: HMI nodes
        /// are matched on Text and comms nodes on CommsText. When a meter's two texts differ, only
        /// the matching node changes.
        /// </summary>
        private void UpdateMetersViewWhenForeignStringChanges(string EnglishString, string ForeignString)
        {
            if (englishMetersTreeView.Nodes.Count > 0)
            {
                foreach (TreeNode foreignNode in foreignMetersTreeView.Nodes)
                {
                    MeterEntry me = (MeterEntry)foreignNode.Tag;
					if ((foreignNode.SelectedImageIndex == (int)MetersForm.MetersViewImages.HMI && me.Text == EnglishString)
						|| (foreignNode.SelectedImageIndex == (int)MetersForm.MetersViewImages.Communications && me.CommsText == EnglishString))
                    {
                        foreignNode.Text = ForeignString;
                        this.ChangeNodeTextColourIfLongerThanMaxChars(ForeignString, EnglishString, foreignNode);
                    }
                    IterateMeterNodesAndUpdateText(foreignNode, EnglishString, ForeignString);
                }
            }
        }
		
        /// <summary>
        /// Walks every level, since matching texts can sit anywhere in the tree.
        /// </summary>
        private void IterateMeterNodesAndUpdateText(TreeNode originalNode, string EnglishString, string ForeignString)
        {
            foreach (TreeNode current_node in originalNode.Nodes)
            {
                MeterEntry me = (MeterEntry)current_node.Tag;
				if ((current_node.SelectedImageIndex == (int)MetersForm.MetersViewImages.HMI && me.Text == EnglishString)
					|| (current_node.SelectedImageIndex == (int)MetersForm.MetersViewImages.Communications && me.CommsText == EnglishString))
                {
                    current_node.Text = ForeignString;
                    this.ChangeNodeTextColourIfLongerThanMaxChars(ForeignString, me.Description, current_node);
                }
                IterateMeterNodesAndUpdateText(current_node, EnglishString, ForeignString);
            }
        }

        /// <summary>
        /// Mirrors selection for meters, gated on the split container's active control like the
        /// expand and collapse handlers.
        /// </summary>
        private void englishMetersTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((this.ActiveControl == splitContainerMeters) &&
                (splitContainerMeters.ActiveControl == englishMetersTreeView))
            {
                SetSelectedNodeInTreeView(e.Node, this.foreignMetersTreeView);
            }
        }

        /// <summary>
        /// Keeps the alternate meters tree scrolled level with the original one.
        /// </summary>
        private void englishMetersTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectTopNodeInTreeView(this.englishMetersTreeView, this.foreignMetersTreeView);
        }

        /// <summary>
        /// Mirrors selection from the alternate meters tree to the original one.
        /// </summary>
        private void foreignMetersTreeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if ((this.ActiveControl == splitContainerMeters) &&
                (splitContainerMeters.ActiveControl == foreignMetersTreeView))
            {
                SetSelectedNodeInTreeView(e.Node, this.englishMetersTreeView);
            }
        }
        

        /// <summary>
        /// Keeps the original meters tree scrolled level with the alternate one.
        /// </summary>
        private void foreignMetersTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectTopNodeInTreeView(this.foreignMetersTreeView, this.englishMetersTreeView);
        }

        /// <summary>
        /// Adds an original string to the table, or updates the flags of an existing row. A text
        /// that ends in a space is first wrapped in double quotes, the same key form that
        /// LoadTranslation and the lookups use. The flags only ever turn on: when a setting and a
        /// meter both use Speed, its row ends up with both IsSettingString and IsMeterString true.
        /// A new row starts with an empty translation.
        /// </summary>
        private void AddEnglishStringToStringList(string EnglishString, bool IsSettingString, bool IsMeterString)
        {
            DataRow row;

            if (EnglishString.EndsWith(" "))
                EnglishString = "\"" + EnglishString + "\"";
 
            // Find searches the primary key EnglishString, which is case sensitive in this table,
            // so Off and OFF are separate rows.
            row = dataSet1.Tables["StringList"].Rows.Find(EnglishString);

            if (row == null)
            {
                row = dataSet1.Tables["StringList"].NewRow();
                row[0] = EnglishString;
                row[1] = string.Empty;
                row[2] = IsSettingString;
                row[3] = IsMeterString;
                dataSet1.Tables["StringList"].Rows.Add(row);
            }
            else
            {
                if (row[2] == System.DBNull.Value)
                    row[2] = IsSettingString;
                else if ((bool)row[2] == false)
                    if (IsSettingString)
                        row[2] = true;
                if (row[3] == System.DBNull.Value)
                    row[3] = IsMeterString;
                else if ((bool)row[3] == false)
                    if (IsMeterString)
                        row[3] = true;
            }
        }

        /// <summary>
        /// log is true only for imports, so loading the project itself leaves the Log tab quiet.
        /// </summary>
        private void LoadTranslations(Dictionary<string, string> translations, bool log)
        {
            foreach (var de in translations)
            {
                this.LoadTranslation(de.Key, de.Value, log);
            }
        }
        /// <summary>
        /// Brings a stored pair into the table's form. Surrounding double quotes are trimmed from
        /// both texts, tabs become the two characters backslash and t, and an original that ends in
        /// a space is quoted again as the key, so "Off " stays "Off ". An existing row only has its
        /// translation replaced and its flags kept. A new row gets both flags false, which places
        /// it among the misc strings unless a setting or meter later claims it.
        /// </summary>
        private void LoadTranslation(string original, string translation, bool log)
        {
            char[] charsToTrim = { '"' };
            original = original.Trim(charsToTrim).Replace("\t", "\\t");
            translation = translation.Trim(charsToTrim);
            translation = translation.Replace("\t", "\\t");
            
            DataRow row = dataSet1.Tables["StringList"].NewRow();

            if (original.EndsWith(" "))
                original = "\"" + original + "\"";

            row[0] = original;
            row[1] = translation;
            if (row[2] == System.DBNull.Value)
                row[2] = false;
            if (row[3] == System.DBNull.Value)
                row[3] = false;

            DataRow foundRow = dataSet1.Tables["StringList"].Rows.Find(original);
            if (foundRow == null)
            {
                dataSet1.Tables["StringList"].Rows.Add(row);
                // Logging happens only when the text actually changes: a new row with a non-empty
                // translation, or an existing row whose translation differs.
                if (log && (translation != String.Empty))
                {
                    this.AddEntryToLog(String.Format("Text changed to \"{0}\" for original text \"{1}\".", translation, original));
                }
            }
            else
            {
                if (log && foundRow[1].ToString() != translation)
                {
                    this.AddEntryToLog(String.Format("Text changed to \"{0}\" for original text \"{1}\".", translation, original));
                }
                foundRow[1] = translation;
            }
        }

        /// <summary>
        /// Returns the stored translation for originalText. The original itself is returned when
        /// the row is missing or its translation is null or empty. Texts that end in a space are
        /// looked up under their quoted key.
        /// </summary>
        private string GetAlternateText(string originalText)
        {
            string translation = originalText;

            if (originalText.EndsWith(" "))
                originalText = "\"" + originalText + "\"";
 
            DataRow row = dataSet1.Tables["StringList"].Rows.Find(originalText);

            if (row != null && row[1] != System.DBNull.Value && (string)row[1] != string.Empty)
            {
                translation = (string)row[1];
            }

            return translation;
        }

        /// <summary>
        /// Stores alternateText as the translation of originalText. Setting a text back to its
        /// original stores an empty string instead, so the row counts as untranslated and is left
        /// out of saves. An original that has no row is ignored.
        /// </summary>
        private void SetAlternateText(string originalText, string alternateText)
        {
            if (originalText.EndsWith(" "))
                originalText = "\"" + originalText + "\"";

            DataRow row = dataSet1.Tables["StringList"].Rows.Find(originalText);
            if (row != null)
            {
                if (originalText == alternateText)
                {
                    row[1] = string.Empty;
                }
                else
                {
                    row[1] = alternateText;
                }
            }
        }

        /// <summary>
        /// Shows how many rows pass the All Text view's current filter, refreshed on every change
        /// to the view.
        /// </summary>
        private void dataView1_ListChanged(object sender, ListChangedEventArgs e)
        {
            numRowsLabel.Text = "Number of Rows: " + this.allStringsDataView.Count.ToString();
        }

        /// <summary>
        /// Turns a changed row into display texts for the trees. The key loses its surrounding
        /// quotes, and a null or empty translation falls back to the original, so clearing a
        /// translation shows the original again. Settings nodes receive the texts unchanged.
        /// </summary>
        private void LangFileEditor_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            string origninalText = (string)e.Row[0];
            if (origninalText.StartsWith("\""))
                origninalText = origninalText.Substring(1, origninalText.Length - 2);

            string alternateText = origninalText;
            if (e.Row[1] != System.DBNull.Value)
            {
                alternateText = (string)e.Row[1];
                if (alternateText == "")
                    alternateText = origninalText;
            }
			else
			{
                alternateText = origninalText;
			}
			

            UpdateSettingsViewWhenForeignStringChanges(origninalText, alternateText);
			//meters view can contain trailing spaces but we only want to use a string with trailing spaces so seek that first, then only trim if the seek above fails
			UpdateMetersViewWhenForeignStringChanges(origninalText, alternateText.TrimEnd());
        }
		

        private void filterFullStopCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateAllStringsFilter();
        }

        /// <summary>
        /// Builds the All Text row filter from the option filters plus an optional contains-match
        /// on EnglishString. Characters that have meaning in a LIKE pattern are escaped: [ becomes
        /// [[], * becomes [*], % becomes [%], and ' is doubled. Typing 50% gives EnglishString LIKE
        /// '*50[%]*'. An empty result clears the filter.
        /// </summary>
        private void UpdateAllStringsFilter()
        {		
			string filterText = GetOptionsFilterText();
            if (allStringsIncludeFilterTextBox.Text != "")
            {
                if (filterText != "")
                {
                    filterText += " AND ";
                }
                // this text is parsed as a row filter expression so it needs to escape ', *, %, [.
                string filterString = allStringsIncludeFilterTextBox.Text.Replace("[", "[[]");
                filterString = filterString.Replace("*", "[*]");
                filterString = filterString.Replace("%", "[%]");
                filterString = filterString.Replace("'", "''");
                filterText = filterText + "EnglishString LIKE '*" + filterString + "*'";
            }
            
			allStringsDataView.RowFilter = filterText;
        }

        private void filterUnderscoresCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {   
            UpdateAllStringsFilter();
        }

        private void filterDashCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateAllStringsFilter();
        }

        /// <summary>
        /// Chooses which columns to search from the radio buttons; the alternate-text button takes
        /// the final branch.
        /// </summary>
        private void allStringsFindButton_Click(object sender, System.EventArgs e)
        {
            if (this.allStringsEitherStringRadioButton.Checked == true)
            {
                SearchAllStringsGridViewForMatches(true, true, this.allStringsCaseSensitiveCheckBox.Checked, this.allStringsGridView, this.allStringsFindTextBox.Text);
            }
            else if (this.allStringsEnglishStringRadioButton.Checked == true)
            {
                SearchAllStringsGridViewForMatches(true, false, this.allStringsCaseSensitiveCheckBox.Checked, this.allStringsGridView, this.allStringsFindTextBox.Text);
            }
            else
            {
                SearchAllStringsGridViewForMatches(false, true, this.allStringsCaseSensitiveCheckBox.Checked, this.allStringsGridView, this.allStringsFindTextBox.Text);
            }
        }

        /// <summary>
        /// Find-next. The search starts on the row after the first selected cell, or on row 0 when
        /// nothing is selected, and stops at the first row with a match, which
        /// SearchRowForMatchingCells makes the current cell. With row 3 selected, the search begins
        /// at row 4. If nothing is found by the end, a message says so and the search restarts from
        /// row 0; with no match anywhere, the selection stays where it was.
        /// </summary>
        private void SearchAllStringsGridViewForMatches(bool SearchEnglish, bool SearchForeign, bool CaseSensitive, DataGridView Grid, string SearchText)
        {
            bool fStringFound = false;
            int searchRowIndex = 0;
            if (Grid.SelectedCells.Count > 0)
            {
                searchRowIndex = Grid.SelectedCells[0].RowIndex + 1;
            }
            for (; searchRowIndex < Grid.Rows.Count; searchRowIndex++)
            {
                if (this.SearchRowForMatchingCells(SearchEnglish, SearchForeign, CaseSensitive, Grid, searchRowIndex, SearchText))
                {
                    fStringFound = true;
                    break;
                }
            }
            if (!fStringFound)
            {
                MessageBox.Show("No more matches. Searching from beginning");
                for (searchRowIndex = 0; searchRowIndex < Grid.Rows.Count; searchRowIndex++)
                {
                    if (this.SearchRowForMatchingCells(SearchEnglish, SearchForeign, CaseSensitive, Grid, searchRowIndex, SearchText))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// In either-column mode the original column is tested first and wins when both columns
        /// match. The matching cell becomes CurrentCell, which also scrolls it into view.
        /// </summary>
        private bool SearchRowForMatchingCells(bool SearchEnglish, bool SearchForeign, bool CaseSensitive, DataGridView Grid, int RowIndex, string SearchText)
        {
            bool fMatch = false;
            
            // Search both cells.
            if (SearchEnglish == true && SearchForeign == true)
            {
                // If one of these is true stop everything.
                fMatch = this.DoesCellTextMatchQuery(SearchText, Grid.Rows[RowIndex].Cells[0], CaseSensitive);
                if (fMatch)
                {
                    Grid.CurrentCell = Grid.Rows[RowIndex].Cells[0];
                }
                else
                {
                    fMatch = this.DoesCellTextMatchQuery(SearchText, Grid.Rows[RowIndex].Cells[1], CaseSensitive);
                    if (fMatch)
                    {
                        Grid.CurrentCell = Grid.Rows[RowIndex].Cells[1];
                    }
                }
            }
            else if (SearchEnglish == true && SearchForeign == false) // Only search the first cell.
            {
                fMatch = this.DoesCellTextMatchQuery(SearchText, Grid.Rows[RowIndex].Cells[0], CaseSensitive);
                if (fMatch)
                {
                    Grid.CurrentCell = Grid.Rows[RowIndex].Cells[0];
                }
            }
            else if (SearchEnglish == false)
            {
                if (SearchForeign == true) // Only search the second cell.
                {
                    fMatch = this.DoesCellTextMatchQuery(SearchText, Grid.Rows[RowIndex].Cells[1], CaseSensitive);
                    if (fMatch)
                    {
                        Grid.CurrentCell = Grid.Rows[RowIndex].Cells[1];
                    }
                }
            }
            return fMatch;
        }

        /// <summary>
        /// A null cell counts as empty text. A case-insensitive search uses invariant-culture
        /// comparison, while a case-sensitive one uses Contains. An empty search text matches every
        /// cell.
        /// </summary>
        private bool DoesCellTextMatchQuery(string SearchText, DataGridViewCell Cell, bool CaseSensitive)
        {
            bool fMatch = false;
            string dataCell = "";
            if (Cell.Value != DBNull.Value)
            {
                dataCell = (string)Cell.Value;
            }
            
            if (CaseSensitive == false)
            {
                if (dataCell.IndexOf(SearchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    fMatch = true;
                }
            }
            else
            {
                if (dataCell.Contains(SearchText))
                {
                    fMatch = true;
                }
            }
            return fMatch;
        }

        private void miscTextFullStopCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateMiscTextFilter();
        }

        private void miscTextUnderscoreCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateMiscTextFilter();
        }

        private void miscTextHyphenCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateMiscTextFilter();
        }

        private void miscTextNumberCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateMiscTextFilter();
        }

        /// <summary>
        /// Works like the All Text filter, but always keeps only rows with both flags false, so
        /// this tab lists strings that belong to no setting and no meter.
        /// </summary>
        private void UpdateMiscTextFilter()
        {
            string filterText = GetOptionsFilterText();
            if (filterText != "")
            {
                filterText += " AND ";
            }
            filterText += "IsSettingString = false AND IsMeterString = false";
            if (miscStringFilterTextBox.Text != "")
            {
                if (filterText != "")
                {
                    filterText += " AND ";
                }
                // this text is parsed as a row filter expression so it needs to escape ', *, %, [.
                string filterString = miscStringFilterTextBox.Text.Replace("[", "[[]");
                filterString = filterString.Replace("*", "[*]");
                filterString = filterString.Replace("%", "[%]");
                filterString = filterString.Replace("'", "''");
                filterText = filterText + "EnglishString LIKE '*" + filterString + "*'";
            }
            this.miscTextDataView.RowFilter = filterText;
        }

        /// <summary>
        /// Joins one NOT LIKE clause per active option with AND; with full stops and hyphens on,
        /// the result is EnglishString NOT LIKE '*.*' AND EnglishString NOT LIKE '*-*'. It returns
        /// an empty string when no option is on, which callers test before adding AND.
        /// </summary>
        private string GetOptionsFilterText()
        {
            string filterText = "";

            if (m_OptionsForm.FilterFullStops)
            {
                filterText += "EnglishString NOT LIKE '*.*'";
            }

            if (m_OptionsForm.FilterUnderscores)
            {
                if (filterText != "")
                {
                    filterText += " AND ";
                }
                filterText += "EnglishString NOT LIKE '*_*'";
            }

            if (m_OptionsForm.FilterHyphens)
            {
                if (filterText != "")
                {
                    filterText += " AND ";
                }
                filterText += "EnglishString NOT LIKE '*-*'";
            }

            if (m_OptionsForm.FilterAtSigns)
            {
                if (filterText != "")
                {
                    filterText += " AND ";
                }
                filterText += "EnglishString NOT LIKE '*@*'";
            }

            return filterText;
        }

        /// <summary>
        /// Shows how many rows pass the Misc Text view's current filter.
        /// </summary>
        private void miscTextDataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            numMiscTextRowsLabel.Text = "Number of Rows: " + this.miscTextDataView.Count.ToString();
        }

        /// <summary>
        /// Uses the same column choice as the All Text find, applied to the misc grid.
        /// </summary>
        private void miscTextFindButton_Click(object sender, System.EventArgs e)
        {
            if (this.miscTextEitherLanguageRadioButton.Checked == true)
            {
                SearchAllStringsGridViewForMatches(true, true, this.miscTextCaseSensitiveCheckBox.Checked, this.miscTextGridView, this.miscTextFindTextBox.Text);
            }
            else if (this.miscTextEnglishStringRadioButton.Checked == true)
            {
                SearchAllStringsGridViewForMatches(true, false, this.miscTextCaseSensitiveCheckBox.Checked, this.miscTextGridView, this.miscTextFindTextBox.Text);
            }
            else
            {
                SearchAllStringsGridViewForMatches(false, true, this.miscTextCaseSensitiveCheckBox.Checked, this.miscTextGridView, this.miscTextFindTextBox.Text);
            }
        }

        /// <summary>
        /// Logs each edit made in the misc grid.
        /// </summary>
        private void miscTextGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (miscTextGridView.Rows.Count > 0)
            {
                this.AddEntryToLogOnCellChanged(miscTextGridView.Rows[e.RowIndex].Cells[0].Value.ToString(),
                miscTextGridView.Rows[e.RowIndex].Cells[1].Value.ToString());
            }
        }

        /// <summary>
        /// F3 repeats the last find. Ctrl+C on a single original-text cell that holds a quoted key
        /// copies the text without its quotes and marks the key handled, so the clipboard gets the
        /// real string with its trailing space. Any other copy is left to the grid.
        /// </summary>
        private void miscTextGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F3)
            {
                this.miscTextFindButton_Click(sender, e);
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C && miscTextGridView.SelectedCells.Count == 1 && miscTextGridView.SelectedCells[0].Value != DBNull.Value)
            {
                if (miscTextGridView.SelectedCells[0].ColumnIndex == 0)
                {
                    var cellText = (string)miscTextGridView.SelectedCells[0].Value;
                    if (cellText.StartsWith("\""))
                    {
                        // remove the quotes surrounding whitespace-containing combination
                        cellText = cellText.Substring(1, cellText.Length - 2);
                        Clipboard.SetText(cellText);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Any key pressed while the Find button has focus runs a search.
        /// </summary>
        private void miscTextFindButton_KeyDown(object sender, KeyEventArgs e)
        {
            this.miscTextFindButton_Click(sender, e);
        }

        /// <summary>
        /// Enter in the find box runs a search and moves focus to the Find button, so further key
        /// presses there search again.
        /// </summary>
        private void miscTextFindTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                miscTextFindButton_Click(sender, e);
                // Moving focus here also takes the cursor out of the find box.
                this.ActiveControl = this.miscTextFindButton;
            }
        }

        private void miscStringFilterTextBox_TextChanged(object sender, EventArgs e)
        {
            // The filter is rebuilt on every keystroke in the filter box.
            UpdateMiscTextFilter();
        }

        /// <summary>
        /// Logs each edit made in the All Text grid.
        /// </summary>
        private void allStringsGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (allStringsGridView.Rows.Count > 0)
            {
                this.AddEntryToLogOnCellChanged(allStringsGridView.Rows[e.RowIndex].Cells[0].Value.ToString(),
                allStringsGridView.Rows[e.RowIndex].Cells[1].Value.ToString());
            }
        }

        /// <summary>
        /// Any key pressed while the Find button has focus runs a search.
        /// </summary>
        private void allStringsFindButton_KeyDown(object sender, KeyEventArgs e)
        {
            this.allStringsFindButton_Click(sender, e);
        }

        /// <summary>
        /// Handles F3 and Ctrl+C the same way as the misc grid.
        /// </summary>
        private void allStringsGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F3)
            {
                this.allStringsFindButton_Click(sender, e);
            }
            else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C && allStringsGridView.SelectedCells.Count == 1 && allStringsGridView.SelectedCells[0].Value != DBNull.Value)
            {
                if (allStringsGridView.SelectedCells[0].ColumnIndex == 0)
                {
                    var cellText = (string)allStringsGridView.SelectedCells[0].Value;
                    if (cellText.StartsWith("\""))
                    {
                        // remove the quotes surrounding whitespace-containg combination
                        cellText = cellText.Substring(1, cellText.Length - 2);
                        Clipboard.SetText(cellText);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Here focus moves before the search, the reverse of the misc tab; the search itself is
        /// the same.
        /// </summary>
        private void allStringsFindTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ActiveControl = this.allStringsFindButton;

                this.allStringsFindButton_Click(sender, e);
            }
        }

        private void allStringsIncludeFilterTextBox_TextChanged(object sender, EventArgs e)
        {
            // The filter is rebuilt on every keystroke in the filter box.
            UpdateAllStringsFilter();
        }
        
        /// <summary>
        /// The options form is modal, and its values are applied after it closes, whichever button
        /// closed it.
        /// </summary>
        private void optionsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            m_OptionsForm.ShowDialog();

            this.ApplyLanguageEditorOptions();
        }

        /// <summary>
        /// Re-applies everything that depends on the options: both row filters, the
        /// alternate-column length limit in the three grids (the option's maximum when the limit is
        /// on, 32767 otherwise), and the red over-length marking in both alternate trees.
        /// GridViewEditingControlShowing copies the column limit onto each new edit box.
        /// </summary>
        private void ApplyLanguageEditorOptions()
        {
            UpdateMiscTextFilter();
            UpdateAllStringsFilter();

            // Restrict the user's input by the maximum number of characters.
            if (m_OptionsForm.RestricInputToMaxCharacters)
            {
                ((DataGridViewTextBoxColumn)allStringsGridView.Columns[1]).MaxInputLength = m_OptionsForm.MaxNumCharacters;
                ((DataGridViewTextBoxColumn)miscTextGridView.Columns[1]).MaxInputLength = m_OptionsForm.MaxNumCharacters;
                ((DataGridViewTextBoxColumn)settingValueStringsGridView.Columns[1]).MaxInputLength = m_OptionsForm.MaxNumCharacters;
            }
            else
            {
                // just use an arbitrarily high value
                const int unlimited = 32767;
                ((DataGridViewTextBoxColumn)allStringsGridView.Columns[1]).MaxInputLength = unlimited;
                ((DataGridViewTextBoxColumn)miscTextGridView.Columns[1]).MaxInputLength = unlimited;
                ((DataGridViewTextBoxColumn)settingValueStringsGridView.Columns[1]).MaxInputLength = unlimited;
            }
            UpdateSettingItemsColoursOnOptionsChange();
            UpdateMeterItemsColoursOnOptionsChange();
        }

        /// <summary>
        /// Walks every alternate settings node, at every level, and re-checks its colour against
        /// the current maximum.
        /// </summary>
        private void UpdateSettingItemsColoursOnOptionsChange()
        {
            foreach(TreeNode node1 in foreignSettingsTreeView.Nodes)
            {
                UpdateForeignSettingItemColourIfNeeded(node1);
                this.RecursivelyUpdateSettingItemsColoursOnOptionsChange(node1);
            }
        }

        private void RecursivelyUpdateSettingItemsColoursOnOptionsChange(TreeNode ParentNode)
        {
            foreach (TreeNode node1 in ParentNode.Nodes)
            { 
                UpdateForeignSettingItemColourIfNeeded(node1);
				this.RecursivelyUpdateSettingItemsColoursOnOptionsChange(node1);
            }
        }

        /// <summary>
        /// Follows the same red rule as ChangeNodeTextColourIfLongerThanMaxChars, with the node's
        /// setting text as the original.
        /// </summary>
        private void UpdateForeignSettingItemColourIfNeeded(TreeNode Node)
        {
            if (((SettingList.Setting)Node.Tag).SettingText != Node.Text
                && Node.Text.Length > m_OptionsForm.MaxNumCharacters)
            {
                Node.ForeColor = Color.Red;
            }
            else
            {
                Node.ForeColor = Node.TreeView.ForeColor;
            }
        }

        /// <summary>
        /// Walks every alternate meter node, at every level, and re-checks its colour.
        /// </summary>
        private void UpdateMeterItemsColoursOnOptionsChange()
        {
            foreach (TreeNode node1 in foreignMetersTreeView.Nodes)
            {
                UpdateForeignMeterItemColourIfNeeded(node1);
                this.RecursivelyUpdateMeterItemsColoursOnOptionsChange(node1);
            }
        }

        /// <summary>
        /// Here the node text is compared with the meter's Description, and a node whose text
        /// differs from it and exceeds the maximum turns red.
        /// </summary>
        private void UpdateForeignMeterItemColourIfNeeded(TreeNode Node)
        {
            if (((MeterEntry)Node.Tag).Description != Node.Text
                && Node.Text.Length > m_OptionsForm.MaxNumCharacters)
            {
                Node.ForeColor = Color.Red;
            }
            else
            {
                Node.ForeColor = Node.TreeView.ForeColor;
            }
        }

        private void RecursivelyUpdateMeterItemsColoursOnOptionsChange(TreeNode ParentNode)
        {
			foreach (TreeNode node1 in ParentNode.Nodes)
            {
                UpdateForeignMeterItemColourIfNeeded(node1);
                this.RecursivelyUpdateMeterItemsColoursOnOptionsChange(node1);
            }
        }

        

        /// <summary>
        /// Takes a snapshot of the rows visible in the All Text view, so that view's filter applies
        /// to the printout, and keeps only rows with a non-empty translation that differs from the
        /// original. If nothing is left, the job is cancelled after a message, which goes through
        /// Invoke when the event arrives off the UI thread. The remaining rows are split into
        /// settings, meters and the rest; a row flagged as both a setting and a meter string
        /// appears in both sections.
        /// </summary>
        private void PrintDocumentLanguage_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            LanguagePrintState = new PrintState();
            //Filter the printed text to only text that a difference in between the tranlated and English for the user
            //to consider and to the user printable settings or meter texts.
            var querableStringTable = allStringsDataView.ToTable().Rows.OfType<DataRow>();
            var LanguageRows = querableStringTable.Where(x => !string.Equals(x["EnglishString"].ToString(),x["ForeignString"].ToString())
                                         && !string.IsNullOrEmpty(x["ForeignString"].ToString())).ToList();

            if (LanguageRows.Count == 0)
            {
                if (this.InvokeRequired)
                {
                    // Executing on the wrong thread, handle cross thread call
                    Invoke(new NothingToPrintError(NothingToPrintErrorMesssage));
                }
                else
                {
                    NothingToPrintErrorMesssage();
                }
                e.Cancel = true;
                return;
            }

            LanguagePrintState.Settings = LanguageRows.Where(x => (bool)x["IsSettingString"] == true).ToList();
            LanguagePrintState.Meters = LanguageRows.Where(x => (bool)x["IsMeterString"] == true).ToList();

            LanguagePrintState.Misc = LanguageRows.Where(x => ((bool)x["IsMeterString"] == false && (bool)x["IsSettingString"] == false)).ToList();
        }
        private void NothingToPrintErrorMesssage()
        {
            MessageBox.Show(this, "There are no language configurations to print.", "No Language Configurations", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Draws one page. The legend box goes at the bottom right first, then the settings, meters
        /// and misc sections are drawn from the top margin within the height left above the legend.
        /// Each section draws what fits and removes the rows it drew, so the next page resumes
        /// where this one stopped; PrintRows sets HasMorePages when something does not fit.
        /// </summary>
        private void PrintDocumentLanguage_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Padding scales with the printer's horizontal resolution: at 600 dpi it is 600 / 64 =
            // 9 with integer division.
            var padding = e.PageSettings.PrinterResolution.X / 64;//Padding amount is arbitrary. But 64 looks good in micosoft printer emulation.

            //Defaults font size 10, plain, but DPI requires translation to point sizes.
            Font Font = new Font(FontFamily.GenericMonospace, 10.0f, FontStyle.Regular);
            Font HeadingFont = new Font(this.Font.FontFamily, 14.0f, FontStyle.Bold);
            //Brush used for font colour
            Brush Brush = new SolidBrush(Color.Black);

            //Point to draw at, starting of the left margin and top of it as well.
            PointF drawPointF = new PointF(e.MarginBounds.Left , e.MarginBounds.Top);
            bool DidDraw = false;
            bool lastRunDrew = false;

            // The count of rows left before drawing; together with lastRunDrew it detects a page
            // on which nothing fitted.
            int countLeft = LanguagePrintState.Count;
            if (LanguagePrintState.FirstRun)
            {
                LanguagePrintState.FirstRun = false;
            }
            //Draw Legend first and store in a bounding box that the rows cannot overwrite
            SizeF legendSizeF = DrawLegend(e, padding);
            // The content box keeps the margins' top, left and width, but its height is reduced by
            // the legend height rounded up, so it ends above the legend.
            Rectangle contentBoundingBox = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y ,    e.MarginBounds.Width,
                e.MarginBounds.Height - (int)Math.Ceiling(legendSizeF.Height));

            //Draws each type of language configuration item to a limit of the step 1 boxed defined above
            drawPointF = PrintRows(e, contentBoundingBox, Font, HeadingFont, Brush, drawPointF, LanguagePrintState.Settings, "Settings", out DidDraw);            
            lastRunDrew |= DidDraw;

            drawPointF = PrintRows(e, contentBoundingBox, Font, HeadingFont, Brush, drawPointF, LanguagePrintState.Meters, "Meters", out DidDraw);
            lastRunDrew |= DidDraw;

            drawPointF = PrintRows(e, contentBoundingBox, Font, HeadingFont, Brush, drawPointF, LanguagePrintState.Misc, "Miscellaneous", out DidDraw);

            lastRunDrew |= DidDraw;


            //If a page could not be printed because the height was insufficient there will be an infinte loop
            //so this check looks if nothing has been drawn and whether we are at the first page still, which indicates
            //a poor page size or margin configuration (usually) on the printer driver and warns the user.
            if (!lastRunDrew && e.HasMorePages && countLeft > 0)
            {
                MessageBox.Show("Failed to fit language configuration onto the page.", "Printing Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Removes surrounding double quotes from the stored key. When the text has a leading or
        /// trailing space, or two spaces in a row, every space is replaced by a combining character
        /// so the spaces show on paper. "Off " therefore prints with a visible mark after Off,
        /// while On Off prints unchanged.
        /// </summary>
        private string TrimStringForPrinting(string Input)
        {
            string Temp = Input.Trim('\"');
            //Whitespace is most times not seen in printing, so replace it with a visible character
            if (Temp.Contains("  ") || Temp.StartsWith(" ") || Temp.EndsWith(" "))
            {
                //Uses a combining character so that the spaces remain visible on the printout.
                Temp = Temp.Replace(" ", "\u032A");
            }
            return Temp;
        }

        /// <summary>
        /// Writes the device title, when the mode has one, and the print date and time in a 9-point
        /// monospace font, centred in a box at the bottom-right corner of the margins. It returns
        /// the box size, which is the text size plus Padding on each side; PrintPage reserves that
        /// height so rows are not drawn over the legend.
        /// </summary>
        private SizeF DrawLegend(System.Drawing.Printing.PrintPageEventArgs e, int Padding)
        {
            //Legend font size. This is in points. There's no option to work in pizel sizes in drawstring.
            Font LegendFont = new Font(FontFamily.GenericMonospace, 9.0f);

            string DeviceTitle = this.m_LanguageMode.Title;

            StringBuilder DetailsBuilder = new StringBuilder();

            if (!String.IsNullOrEmpty(DeviceTitle))
            {
                DetailsBuilder.AppendLine(String.Format("Device: {0}", DeviceTitle));
            }
            DetailsBuilder.AppendLine(String.Format("Print Date: {0}", DateTime.Now));

            String Details = DetailsBuilder.ToString().TrimEnd();
            //Find the size of the string to print
            SizeF TextSizeF = e.Graphics.MeasureString(Details,LegendFont);
            SizeF BoxSize = TextSizeF;//box drawing isn't being used as 9 font is close enough to a lowercase p that we don't need it.
            BoxSize.Width += Padding * 2;
            BoxSize.Height += Padding * 2;
            //rectangle at the bottom of the page for teh box drawing
            Rectangle LegendBox = new Rectangle((int)(e.MarginBounds.Right - BoxSize.Width), (int)(e.MarginBounds.Bottom - BoxSize.Height),
                (int)BoxSize.Width, (int)BoxSize.Height);

            //draws the text such that it is centered in the bounding box generated above
            e.Graphics.DrawString(Details,LegendFont,
                new SolidBrush(Color.Black),e.MarginBounds.Right - BoxSize.Width/2 - TextSizeF.Width/2,
                (e.MarginBounds.Bottom - BoxSize.Height/2-TextSizeF.Height/2));//needs traingular division as padding is both side

            return BoxSize;
        }
        /// <summary>
        /// Draws the rows of one section from DrawPoint downwards and returns the point after the
        /// last row drawn. Each drawn row is removed from Rows. DidDraw reports whether anything at
        /// all was drawn on this call.
        /// </summary>
        private PointF PrintRows(System.Drawing.Printing.PrintPageEventArgs e,Rectangle MarginBounds, Font Font, Font HeadingFont, Brush Brush, PointF DrawPoint, List<DataRow> Rows,string HeaderString,out bool DidDraw)
        {            
            bool NoHeaderDrawnForSection = true;
            DidDraw = false;
            if(Rows.Count>0)
            {
                int CurrentCount = 0;
                // A section that has already started on an earlier page gets "(continued)" after
                // its header.
                if(LanguagePrintState.PrintedHeaders.Contains(HeaderString))
                {
                    HeaderString = String.Format("{0} (continued)", HeaderString);
                }
                SizeF SizeHeader = e.Graphics.MeasureString(HeaderString, HeadingFont);
                // A gap of one header height is added above a section unless it starts at the top
                // of the content box.
                if(DrawPoint.Y != MarginBounds.Top)//don't add extra space at top of page
                {
                    DrawPoint.Y += SizeHeader.Height;
                }

                float HeaderHeight = SizeHeader.Height * 2;
                
                while (Rows.Count > 0)
                {
                    DataRow CurrentRow = Rows[0];
                    
                    //get text
                    string EnglishString = TrimStringForPrinting(CurrentRow["EnglishString"].ToString());//Trim removed quotes atop and below
                    string ForeignString = TrimStringForPrinting(CurrentRow["ForeignString"].ToString());

                    // The original is padded to 30 characters so the arrows line up in the
                    // monospace font. A line wider than the box is split in two, with the
                    // translation on its own line after an arrow.
                    string OutputString = String.Format("{0,-30}→  {1}",EnglishString, ForeignString);
                    //calculate how much space the row we're about to do will take
                    SizeF StringSize = e.Graphics.MeasureString(OutputString, Font);

                    if (StringSize.Width > MarginBounds.Width)
                    {
                        //reformat string if we would overrun into the printer supplied margin
                        OutputString = String.Format("{0}\n → {1}", EnglishString, ForeignString);
                        StringSize = e.Graphics.MeasureString(OutputString, Font);
                    }
                    //If we would run off the page draw and then exit this method and reenter for next page
                    if ((DrawPoint.Y + StringSize.Height + (NoHeaderDrawnForSection? HeaderHeight : 0))>= MarginBounds.Bottom)
                    {
                        e.HasMorePages = true;
                        break;
                    }
                    
                    Rows.RemoveAt(0);//Removes from the query list.

                    //Draws the header - should be the first for each section if enough room for header text area and at least one row
                    if(NoHeaderDrawnForSection)
                    {
                        e.Graphics.DrawString(HeaderString, HeadingFont, Brush, DrawPoint);
                        //Logic for heights is if we've made it to this point we know there we are going to draw
                        //there as at least enough space for the header and 1 more line.
                        DrawPoint.Y += HeaderHeight;
                        LanguagePrintState.PrintedHeaders.Add(HeaderString);
                        NoHeaderDrawnForSection = false;
                        DidDraw = true;
                    }
                     
                    //Draws the rows
                    e.Graphics.DrawString(OutputString, Font, Brush, DrawPoint);
                    DidDraw = true;
                    DrawPoint.Y += StringSize.Height;//end of row, so increment drawing location.

                    CurrentCount++;
                }
            }
            return DrawPoint;
        }
        //This is used in the control winforms Print basic command
        private void PrintDocumentLanguage_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Drops the print state so that the next job starts fresh in BeginPrint.
            LanguagePrintState = null;
        }

        /// <summary>
        /// Win32 Base method to see users settings to printing and then print this document if OK is pressed.
        /// </summary>
        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            // The print dialog is bound to PrintDocumentLanguage, so OK prints with the printer
            // and settings the user chose.
            if (PrintDialogLanguage.ShowDialog() == DialogResult.OK)
                this.PrintDocumentLanguage.Print();
        }

        //Used as interim stat between per page/printer-hardware-command objects
        private class PrintState
        {
            //count of settings,meters aand misc translation options
            public int Count { get { return Settings.Count + Meters.Count + Misc.Count; } }
            //Actual rows of those types
            public List<DataRow> Settings = new List<DataRow>();
            public List<DataRow> Meters = new List<DataRow>();
            public List<DataRow> Misc = new List<DataRow>();
            //used to check if a header has been printed before for the "x (continued)" format.
            public List<string> PrintedHeaders = new List<string>();
            public bool FirstRun = true;
        }

        /// <summary>
        /// Lets BeginPrint show the no-rows message on the UI thread through Invoke.
        /// </summary>
        private delegate void NothingToPrintError();

        private delegate void addToLog(string s);

        /// <summary>
        /// Frees the components container, which owns the image lists; base.Dispose then releases
        /// the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the window's controls and data objects. The StringList table has the
		/// case-sensitive primary key EnglishString, a ForeignString column and the two bool flags
		/// IsSettingString and IsMeterString. Three views over it feed the grids: All Text sorted
		/// by original text, Misc Text limited to rows with both flags false, and the settings
		/// value grid, which starts with a filter that matches nothing. It also wires the event
		/// handlers in this file and loads icons and images from resources.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LangFileEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.allStringsDataView = new System.Data.DataView();
            this.stringListTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.settingsDataView = new System.Data.DataView();
            this.metersImageList = new System.Windows.Forms.ImageList(this.components);
            this.miscTextDataView = new System.Data.DataView();
            this.dataSet1 = new System.Data.DataSet();
            this.settingsImageList = new System.Windows.Forms.ImageList(this.components);
            this.logTabPage = new System.Windows.Forms.TabPage();
            this.logListBox = new System.Windows.Forms.ListBox();
            this.miscTabPage = new System.Windows.Forms.TabPage();
            this.numMiscTextRowsLabel = new System.Windows.Forms.Label();
            this.miscTextGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.miscTextFindGroupBox = new System.Windows.Forms.GroupBox();
            this.miscTextCaseSensitiveCheckBox = new System.Windows.Forms.CheckBox();
            this.miscTextEitherLanguageRadioButton = new System.Windows.Forms.RadioButton();
            this.miscTextForeignStringRadioButton = new System.Windows.Forms.RadioButton();
            this.miscTextEnglishStringRadioButton = new System.Windows.Forms.RadioButton();
            this.miscTextFindTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.miscTextFindButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.miscStringFilterTextBox = new System.Windows.Forms.TextBox();
            this.metersTabPage = new System.Windows.Forms.TabPage();
            this.labelMeterLegend = new System.Windows.Forms.Label();
            this.splitContainerMeters = new System.Windows.Forms.SplitContainer();
            this.englishMetersTreeView = new Fenlelio.Settings.SynchronizedTreeView();
            this.label2 = new System.Windows.Forms.Label();
            this.foreignMetersTextLabel = new System.Windows.Forms.Label();
            this.foreignMetersTreeView = new Fenlelio.Settings.SynchronizedTreeView();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.collapseMetersTreeViewButton = new System.Windows.Forms.Button();
            this.expandMetersTreeViewButton = new System.Windows.Forms.Button();
            this.settingsTabPage = new System.Windows.Forms.TabPage();
            this.settingLegendGroupBox = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.foreignSettingsTextLabel = new System.Windows.Forms.Label();
            this.englishSettingsTextLabel = new System.Windows.Forms.Label();
            this.settingValueStringsGridView = new System.Windows.Forms.DataGridView();
            this.englishStringDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foreignStringDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.settingTypeLabel = new System.Windows.Forms.Label();
            this.settingValueTextLabel = new System.Windows.Forms.Label();
            this.englishSettingsTreeView = new Fenlelio.Settings.SynchronizedTreeView();
            this.collapseAllSettingsButton = new System.Windows.Forms.Button();
            this.expandAllSettingsButton = new System.Windows.Forms.Button();
            this.foreignSettingsTreeView = new Fenlelio.Settings.SynchronizedTreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.languageFileNameTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importExistingLanguageFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendLanguageFileToRelayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.revisionHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPanel1 = new System.Windows.Forms.ToolStripPanel();
            this.allTextTabPage = new System.Windows.Forms.TabPage();
            this.numRowsLabel = new System.Windows.Forms.Label();
            this.allStringsGridView = new System.Windows.Forms.DataGridView();
            this.englishStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.foreignStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.filterGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.allStringsIncludeFilterTextBox = new System.Windows.Forms.TextBox();
            this.findGroupBox = new System.Windows.Forms.GroupBox();
            this.allStringsCaseSensitiveCheckBox = new System.Windows.Forms.CheckBox();
            this.allStringsEitherStringRadioButton = new System.Windows.Forms.RadioButton();
            this.allStringsForeignStringRadioButton = new System.Windows.Forms.RadioButton();
            this.allStringsEnglishStringRadioButton = new System.Windows.Forms.RadioButton();
            this.allStringsFindTextBox = new System.Windows.Forms.TextBox();
            this.FindTextLabel = new System.Windows.Forms.Label();
            this.allStringsFindButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.PrintDialogLanguage = new System.Windows.Forms.PrintDialog();
            this.PrintDocumentLanguage = new System.Drawing.Printing.PrintDocument();
            ((System.ComponentModel.ISupportInitialize)(this.allStringsDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringListTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscTextDataView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            this.logTabPage.SuspendLayout();
            this.miscTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.miscTextGridView)).BeginInit();
            this.miscTextFindGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.metersTabPage.SuspendLayout();
            this.splitContainerMeters.Panel1.SuspendLayout();
            this.splitContainerMeters.Panel2.SuspendLayout();
            this.splitContainerMeters.SuspendLayout();
            this.settingsTabPage.SuspendLayout();
            this.settingLegendGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingValueStringsGridView)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.allTextTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.allStringsGridView)).BeginInit();
            this.filterGroupBox.SuspendLayout();
            this.findGroupBox.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // allStringsDataView
            // 
            this.allStringsDataView.Sort = "EnglishString ASC";
            this.allStringsDataView.Table = this.stringListTable;
            this.allStringsDataView.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.dataView1_ListChanged);
            // 
            // stringListTable
            // 
            this.stringListTable.CaseSensitive = true;
            this.stringListTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4});
            this.stringListTable.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "EnglishString"}, true)});
            this.stringListTable.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumn1};
            this.stringListTable.TableName = "StringList";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.ColumnName = "EnglishString";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "ForeignString";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "IsSettingString";
            this.dataColumn3.DataType = typeof(bool);
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "IsMeterString";
            this.dataColumn4.DataType = typeof(bool);
            // 
            // settingsDataView
            // 
            this.settingsDataView.AllowDelete = false;
            this.settingsDataView.AllowNew = false;
            this.settingsDataView.RowFilter = "EnglishString NOT LIKE '*'";
            this.settingsDataView.Table = this.stringListTable;
            // 
            // metersImageList
            // 
            this.metersImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("metersImageList.ImageStream")));
            this.metersImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.metersImageList.Images.SetKeyName(0, "HmiIcon.png");
            this.metersImageList.Images.SetKeyName(1, "CommsIcon.png");
            // 
            // miscTextDataView
            // 
            this.miscTextDataView.AllowDelete = false;
            this.miscTextDataView.AllowNew = false;
            this.miscTextDataView.RowFilter = "IsSettingString = false AND IsMeterString = false";
            this.miscTextDataView.Sort = "EnglishString ASC";
            this.miscTextDataView.Table = this.stringListTable;
            this.miscTextDataView.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.miscTextDataView_ListChanged);
            // 
            // dataSet1
            // 
            this.dataSet1.CaseSensitive = true;
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
            this.stringListTable});
            // 
            // settingsImageList
            // 
            this.settingsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("settingsImageList.ImageStream")));
            this.settingsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.settingsImageList.Images.SetKeyName(0, "FM_FolderClosed.png");
            this.settingsImageList.Images.SetKeyName(1, "FM_Folder.png");
            this.settingsImageList.Images.SetKeyName(2, "FM_Unknown.png");
            this.settingsImageList.Images.SetKeyName(3, "ListSettings.png");
            // 
            // logTabPage
            // 
            this.logTabPage.Controls.Add(this.logListBox);
            this.logTabPage.Location = new System.Drawing.Point(4, 22);
            this.logTabPage.Name = "logTabPage";
            this.logTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.logTabPage.Size = new System.Drawing.Size(824, 489);
            this.logTabPage.TabIndex = 4;
            this.logTabPage.Text = "Log";
            this.logTabPage.UseVisualStyleBackColor = true;
            // 
            // logListBox
            // 
            this.logListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logListBox.FormattingEnabled = true;
            this.logListBox.HorizontalScrollbar = true;
            this.logListBox.Location = new System.Drawing.Point(3, 3);
            this.logListBox.Name = "logListBox";
            this.logListBox.Size = new System.Drawing.Size(818, 483);
            this.logListBox.TabIndex = 0;
            // 
            // miscTabPage
            // 
            this.miscTabPage.Controls.Add(this.numMiscTextRowsLabel);
            this.miscTabPage.Controls.Add(this.miscTextGridView);
            this.miscTabPage.Controls.Add(this.miscTextFindGroupBox);
            this.miscTabPage.Controls.Add(this.groupBox2);
            this.miscTabPage.Location = new System.Drawing.Point(4, 22);
            this.miscTabPage.Name = "miscTabPage";
            this.miscTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.miscTabPage.Size = new System.Drawing.Size(824, 489);
            this.miscTabPage.TabIndex = 3;
            this.miscTabPage.Text = "Misc Text";
            this.miscTabPage.UseVisualStyleBackColor = true;
            // 
            // numMiscTextRowsLabel
            // 
            this.numMiscTextRowsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.numMiscTextRowsLabel.AutoSize = true;
            this.numMiscTextRowsLabel.Location = new System.Drawing.Point(581, 468);
            this.numMiscTextRowsLabel.Name = "numMiscTextRowsLabel";
            this.numMiscTextRowsLabel.Size = new System.Drawing.Size(117, 13);
            this.numMiscTextRowsLabel.TabIndex = 3;
            this.numMiscTextRowsLabel.Text = "Number of Rows: 0";
            // 
            // miscTextGridView
            // 
            this.miscTextGridView.AllowUserToAddRows = false;
            this.miscTextGridView.AllowUserToDeleteRows = false;
            this.miscTextGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.miscTextGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.miscTextGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.miscTextGridView.AutoGenerateColumns = false;
            this.miscTextGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.miscTextGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.miscTextGridView.DataSource = this.miscTextDataView;
            this.miscTextGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.miscTextGridView.Location = new System.Drawing.Point(8, 6);
            this.miscTextGridView.MultiSelect = false;
            this.miscTextGridView.Name = "miscTextGridView";
            this.miscTextGridView.RowHeadersVisible = false;
            this.miscTextGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.miscTextGridView.Size = new System.Drawing.Size(570, 475);
            this.miscTextGridView.TabIndex = 0;
            this.miscTextGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.miscTextGridView_CellValueChanged);
            this.miscTextGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.GridViewEditingControlShowing);
            this.miscTextGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.miscTextGridView_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "EnglishString";
            this.dataGridViewTextBoxColumn1.HeaderText = "Original Text";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 250;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "ForeignString";
            this.dataGridViewTextBoxColumn2.HeaderText = "Alternate Text";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 150;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // miscTextFindGroupBox
            // 
            this.miscTextFindGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.miscTextFindGroupBox.Controls.Add(this.miscTextCaseSensitiveCheckBox);
            this.miscTextFindGroupBox.Controls.Add(this.miscTextEitherLanguageRadioButton);
            this.miscTextFindGroupBox.Controls.Add(this.miscTextForeignStringRadioButton);
            this.miscTextFindGroupBox.Controls.Add(this.miscTextEnglishStringRadioButton);
            this.miscTextFindGroupBox.Controls.Add(this.miscTextFindTextBox);
            this.miscTextFindGroupBox.Controls.Add(this.label8);
            this.miscTextFindGroupBox.Controls.Add(this.miscTextFindButton);
            this.miscTextFindGroupBox.Location = new System.Drawing.Point(584, 78);
            this.miscTextFindGroupBox.Name = "miscTextFindGroupBox";
            this.miscTextFindGroupBox.Size = new System.Drawing.Size(228, 168);
            this.miscTextFindGroupBox.TabIndex = 2;
            this.miscTextFindGroupBox.TabStop = false;
            this.miscTextFindGroupBox.Text = "Find";
            // 
            // miscTextCaseSensitiveCheckBox
            // 
            this.miscTextCaseSensitiveCheckBox.AutoSize = true;
            this.miscTextCaseSensitiveCheckBox.Location = new System.Drawing.Point(9, 88);
            this.miscTextCaseSensitiveCheckBox.Name = "miscTextCaseSensitiveCheckBox";
            this.miscTextCaseSensitiveCheckBox.Size = new System.Drawing.Size(111, 17);
            this.miscTextCaseSensitiveCheckBox.TabIndex = 3;
            this.miscTextCaseSensitiveCheckBox.Text = "Case Sensitive";
            this.miscTextCaseSensitiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // miscTextEitherLanguageRadioButton
            // 
            this.miscTextEitherLanguageRadioButton.AutoSize = true;
            this.miscTextEitherLanguageRadioButton.Location = new System.Drawing.Point(9, 65);
            this.miscTextEitherLanguageRadioButton.Name = "miscTextEitherLanguageRadioButton";
            this.miscTextEitherLanguageRadioButton.Size = new System.Drawing.Size(58, 17);
            this.miscTextEitherLanguageRadioButton.TabIndex = 2;
            this.miscTextEitherLanguageRadioButton.Text = "Either";
            this.miscTextEitherLanguageRadioButton.UseVisualStyleBackColor = true;
            // 
            // miscTextForeignStringRadioButton
            // 
            this.miscTextForeignStringRadioButton.AutoSize = true;
            this.miscTextForeignStringRadioButton.Location = new System.Drawing.Point(9, 42);
            this.miscTextForeignStringRadioButton.Name = "miscTextForeignStringRadioButton";
            this.miscTextForeignStringRadioButton.Size = new System.Drawing.Size(106, 17);
            this.miscTextForeignStringRadioButton.TabIndex = 1;
            this.miscTextForeignStringRadioButton.Text = "Alternate Text";
            this.miscTextForeignStringRadioButton.UseVisualStyleBackColor = true;
            // 
            // miscTextEnglishStringRadioButton
            // 
            this.miscTextEnglishStringRadioButton.AutoSize = true;
            this.miscTextEnglishStringRadioButton.Checked = true;
            this.miscTextEnglishStringRadioButton.Location = new System.Drawing.Point(9, 19);
            this.miscTextEnglishStringRadioButton.Name = "miscTextEnglishStringRadioButton";
            this.miscTextEnglishStringRadioButton.Size = new System.Drawing.Size(98, 17);
            this.miscTextEnglishStringRadioButton.TabIndex = 0;
            this.miscTextEnglishStringRadioButton.TabStop = true;
            this.miscTextEnglishStringRadioButton.Text = "Original Text";
            this.miscTextEnglishStringRadioButton.UseVisualStyleBackColor = true;
            // 
            // miscTextFindTextBox
            // 
            this.miscTextFindTextBox.Location = new System.Drawing.Point(37, 113);
            this.miscTextFindTextBox.Name = "miscTextFindTextBox";
            this.miscTextFindTextBox.Size = new System.Drawing.Size(185, 21);
            this.miscTextFindTextBox.TabIndex = 5;
            this.miscTextFindTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.miscTextFindTextBox_KeyDown);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 116);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Find:";
            // 
            // miscTextFindButton
            // 
            this.miscTextFindButton.Location = new System.Drawing.Point(147, 139);
            this.miscTextFindButton.Name = "miscTextFindButton";
            this.miscTextFindButton.Size = new System.Drawing.Size(75, 23);
            this.miscTextFindButton.TabIndex = 6;
            this.miscTextFindButton.Text = "Find";
            this.miscTextFindButton.UseVisualStyleBackColor = true;
            this.miscTextFindButton.Click += new System.EventHandler(this.miscTextFindButton_Click);
            this.miscTextFindButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.miscTextFindButton_KeyDown);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.miscStringFilterTextBox);
            this.groupBox2.Location = new System.Drawing.Point(584, 6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(228, 66);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filter";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 17);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(168, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Filter Text (Case Sensitive):";
            // 
            // miscStringFilterTextBox
            // 
            this.miscStringFilterTextBox.Location = new System.Drawing.Point(9, 33);
            this.miscStringFilterTextBox.Name = "miscStringFilterTextBox";
            this.miscStringFilterTextBox.Size = new System.Drawing.Size(213, 21);
            this.miscStringFilterTextBox.TabIndex = 5;
            this.miscStringFilterTextBox.TextChanged += new System.EventHandler(this.miscStringFilterTextBox_TextChanged);
            // 
            // metersTabPage
            // 
            this.metersTabPage.Controls.Add(this.labelMeterLegend);
            this.metersTabPage.Controls.Add(this.splitContainerMeters);
            this.metersTabPage.Controls.Add(this.label6);
            this.metersTabPage.Controls.Add(this.label5);
            this.metersTabPage.Controls.Add(this.collapseMetersTreeViewButton);
            this.metersTabPage.Controls.Add(this.expandMetersTreeViewButton);
            this.metersTabPage.Location = new System.Drawing.Point(4, 22);
            this.metersTabPage.Name = "metersTabPage";
            this.metersTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.metersTabPage.Size = new System.Drawing.Size(824, 489);
            this.metersTabPage.TabIndex = 2;
            this.metersTabPage.Text = "Meters Text";
            this.metersTabPage.UseVisualStyleBackColor = true;
            // 
            // labelMeterLegend
            // 
            this.labelMeterLegend.AutoSize = true;
            this.labelMeterLegend.Location = new System.Drawing.Point(187, 11);
            this.labelMeterLegend.Name = "labelMeterLegend";
            this.labelMeterLegend.Size = new System.Drawing.Size(82, 13);
            this.labelMeterLegend.TabIndex = 23;
            this.labelMeterLegend.Text = "Icon Legend:";
            // 
            // splitContainerMeters
            // 
            this.splitContainerMeters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerMeters.Location = new System.Drawing.Point(11, 35);
            this.splitContainerMeters.Name = "splitContainerMeters";
            // 
            // splitContainerMeters.Panel1
            // 
            this.splitContainerMeters.Panel1.Controls.Add(this.englishMetersTreeView);
            this.splitContainerMeters.Panel1.Controls.Add(this.label2);
            // 
            // splitContainerMeters.Panel2
            // 
            this.splitContainerMeters.Panel2.Controls.Add(this.foreignMetersTextLabel);
            this.splitContainerMeters.Panel2.Controls.Add(this.foreignMetersTreeView);
            this.splitContainerMeters.Size = new System.Drawing.Size(805, 446);
            this.splitContainerMeters.SplitterDistance = 402;
            this.splitContainerMeters.TabIndex = 22;
            // 
            // englishMetersTreeView
            // 
            this.englishMetersTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.englishMetersTreeView.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.englishMetersTreeView.HideSelection = false;
            this.englishMetersTreeView.HotTracking = true;
            this.englishMetersTreeView.ImageIndex = 0;
            this.englishMetersTreeView.ImageList = this.metersImageList;
            this.englishMetersTreeView.Location = new System.Drawing.Point(0, 23);
            this.englishMetersTreeView.Name = "englishMetersTreeView";
            this.englishMetersTreeView.SelectedImageIndex = 0;
            this.englishMetersTreeView.Size = new System.Drawing.Size(399, 423);
            this.englishMetersTreeView.TabIndex = 3;
            this.englishMetersTreeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishMetersTreeView_BeforeCollapse);
            this.englishMetersTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishMetersTreeView_BeforeExpand);
            this.englishMetersTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishMetersTreeView_BeforeSelect);
            this.englishMetersTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.englishMetersTreeView_AfterSelect);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(146, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "Original Meter Text";
            // 
            // foreignMetersTextLabel
            // 
            this.foreignMetersTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.foreignMetersTextLabel.AutoSize = true;
            this.foreignMetersTextLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.foreignMetersTextLabel.Location = new System.Drawing.Point(3, 4);
            this.foreignMetersTextLabel.Name = "foreignMetersTextLabel";
            this.foreignMetersTextLabel.Size = new System.Drawing.Size(158, 16);
            this.foreignMetersTextLabel.TabIndex = 19;
            this.foreignMetersTextLabel.Text = "Alternate Meter Text";
            // 
            // foreignMetersTreeView
            // 
            this.foreignMetersTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.foreignMetersTreeView.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.foreignMetersTreeView.HideSelection = false;
            this.foreignMetersTreeView.HotTracking = true;
            this.foreignMetersTreeView.ImageIndex = 0;
            this.foreignMetersTreeView.ImageList = this.metersImageList;
            this.foreignMetersTreeView.LabelEdit = true;
            this.foreignMetersTreeView.Location = new System.Drawing.Point(0, 23);
            this.foreignMetersTreeView.Name = "foreignMetersTreeView";
            this.foreignMetersTreeView.SelectedImageIndex = 0;
            this.foreignMetersTreeView.Size = new System.Drawing.Size(399, 423);
            this.foreignMetersTreeView.TabIndex = 4;
            this.foreignMetersTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.foreignMetersTreeView_BeforeLabelEdit);
            this.foreignMetersTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.foreignMetersTreeView_AfterLabelEdit);
            this.foreignMetersTreeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignMetersTreeView_BeforeCollapse);
            this.foreignMetersTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignMetersTreeView_BeforeExpand);
            this.foreignMetersTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignMetersTreeView_BeforeSelect);
            this.foreignMetersTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.foreignMetersTreeView_AfterSelect);
            this.foreignMetersTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.foreignMetersTreeView_KeyUp);
            // 
            // label6
            // 
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.ImageIndex = 1;
            this.label6.ImageList = this.metersImageList;
            this.label6.Location = new System.Drawing.Point(365, 9);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(107, 17);
            this.label6.TabIndex = 21;
            this.label6.Text = "Cyteno Text";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label5.ImageIndex = 0;
            this.label5.ImageList = this.metersImageList;
            this.label5.Location = new System.Drawing.Point(275, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 17);
            this.label5.TabIndex = 21;
            this.label5.Text = "HMI Text";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // collapseMetersTreeViewButton
            // 
            this.collapseMetersTreeViewButton.Location = new System.Drawing.Point(98, 6);
            this.collapseMetersTreeViewButton.Name = "collapseMetersTreeViewButton";
            this.collapseMetersTreeViewButton.Size = new System.Drawing.Size(83, 23);
            this.collapseMetersTreeViewButton.TabIndex = 2;
            this.collapseMetersTreeViewButton.Text = "Collapse All";
            this.collapseMetersTreeViewButton.UseVisualStyleBackColor = true;
            this.collapseMetersTreeViewButton.Click += new System.EventHandler(this.collapseMetersTreeViewButton_Click);
            // 
            // expandMetersTreeViewButton
            // 
            this.expandMetersTreeViewButton.Location = new System.Drawing.Point(11, 6);
            this.expandMetersTreeViewButton.Name = "expandMetersTreeViewButton";
            this.expandMetersTreeViewButton.Size = new System.Drawing.Size(81, 23);
            this.expandMetersTreeViewButton.TabIndex = 1;
            this.expandMetersTreeViewButton.Text = "Expand All";
            this.expandMetersTreeViewButton.UseVisualStyleBackColor = true;
            this.expandMetersTreeViewButton.Click += new System.EventHandler(this.expandMetersTreeViewButton_Click);
            // 
            // settingsTabPage
            // 
            this.settingsTabPage.Controls.Add(this.settingLegendGroupBox);
            this.settingsTabPage.Controls.Add(this.foreignSettingsTextLabel);
            this.settingsTabPage.Controls.Add(this.englishSettingsTextLabel);
            this.settingsTabPage.Controls.Add(this.settingValueStringsGridView);
            this.settingsTabPage.Controls.Add(this.settingTypeLabel);
            this.settingsTabPage.Controls.Add(this.settingValueTextLabel);
            this.settingsTabPage.Controls.Add(this.englishSettingsTreeView);
            this.settingsTabPage.Controls.Add(this.collapseAllSettingsButton);
            this.settingsTabPage.Controls.Add(this.expandAllSettingsButton);
            this.settingsTabPage.Controls.Add(this.foreignSettingsTreeView);
            this.settingsTabPage.Location = new System.Drawing.Point(4, 22);
            this.settingsTabPage.Name = "settingsTabPage";
            this.settingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.settingsTabPage.Size = new System.Drawing.Size(824, 489);
            this.settingsTabPage.TabIndex = 1;
            this.settingsTabPage.Text = "Settings Text";
            this.settingsTabPage.UseVisualStyleBackColor = true;
            this.settingsTabPage.Resize += new System.EventHandler(this.settingsTabPage_Resize);
            // 
            // settingLegendGroupBox
            // 
            this.settingLegendGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.settingLegendGroupBox.Controls.Add(this.label7);
            this.settingLegendGroupBox.Controls.Add(this.label9);
            this.settingLegendGroupBox.Controls.Add(this.label10);
            this.settingLegendGroupBox.Location = new System.Drawing.Point(571, 3);
            this.settingLegendGroupBox.Name = "settingLegendGroupBox";
            this.settingLegendGroupBox.Size = new System.Drawing.Size(245, 84);
            this.settingLegendGroupBox.TabIndex = 21;
            this.settingLegendGroupBox.TabStop = false;
            this.settingLegendGroupBox.Text = "Icon Legend";
            // 
            // label7
            // 
            this.label7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label7.ImageIndex = 2;
            this.label7.ImageList = this.settingsImageList;
            this.label7.Location = new System.Drawing.Point(6, 55);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(194, 20);
            this.label7.TabIndex = 21;
            this.label7.Text = "Setting With Fixed Options";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label9.ImageIndex = 3;
            this.label9.ImageList = this.settingsImageList;
            this.label9.Location = new System.Drawing.Point(6, 33);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(218, 23);
            this.label9.TabIndex = 21;
            this.label9.Text = "Setting With Definable Options";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            this.label10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.ImageIndex = 0;
            this.label10.ImageList = this.settingsImageList;
            this.label10.Location = new System.Drawing.Point(6, 17);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(115, 16);
            this.label10.TabIndex = 21;
            this.label10.Text = "Menu Folder";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // foreignSettingsTextLabel
            // 
            this.foreignSettingsTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.foreignSettingsTextLabel.AutoSize = true;
            this.foreignSettingsTextLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.foreignSettingsTextLabel.Location = new System.Drawing.Point(284, 3);
            this.foreignSettingsTextLabel.Name = "foreignSettingsTextLabel";
            this.foreignSettingsTextLabel.Size = new System.Drawing.Size(168, 16);
            this.foreignSettingsTextLabel.TabIndex = 12;
            this.foreignSettingsTextLabel.Text = "Alternate Setting Text";
            // 
            // englishSettingsTextLabel
            // 
            this.englishSettingsTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.englishSettingsTextLabel.AutoSize = true;
            this.englishSettingsTextLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.englishSettingsTextLabel.Location = new System.Drawing.Point(8, 3);
            this.englishSettingsTextLabel.Name = "englishSettingsTextLabel";
            this.englishSettingsTextLabel.Size = new System.Drawing.Size(156, 16);
            this.englishSettingsTextLabel.TabIndex = 11;
            this.englishSettingsTextLabel.Text = "Original Setting Text";
            // 
            // settingValueStringsGridView
            // 
            this.settingValueStringsGridView.AllowUserToAddRows = false;
            this.settingValueStringsGridView.AllowUserToDeleteRows = false;
            this.settingValueStringsGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.settingValueStringsGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.settingValueStringsGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.settingValueStringsGridView.AutoGenerateColumns = false;
            this.settingValueStringsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.settingValueStringsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.englishStringDataGridViewTextBoxColumn1,
            this.foreignStringDataGridViewTextBoxColumn1});
            this.settingValueStringsGridView.DataSource = this.settingsDataView;
            this.settingValueStringsGridView.Location = new System.Drawing.Point(568, 163);
            this.settingValueStringsGridView.MinimumSize = new System.Drawing.Size(253, 100);
            this.settingValueStringsGridView.MultiSelect = false;
            this.settingValueStringsGridView.Name = "settingValueStringsGridView";
            this.settingValueStringsGridView.RowHeadersVisible = false;
            this.settingValueStringsGridView.Size = new System.Drawing.Size(253, 318);
            this.settingValueStringsGridView.TabIndex = 5;
            this.settingValueStringsGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.settingValueStringsGridView_CellValueChanged);
            // 
            // englishStringDataGridViewTextBoxColumn1
            // 
            this.englishStringDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.englishStringDataGridViewTextBoxColumn1.DataPropertyName = "EnglishString";
            this.englishStringDataGridViewTextBoxColumn1.HeaderText = "Original";
            this.englishStringDataGridViewTextBoxColumn1.Name = "englishStringDataGridViewTextBoxColumn1";
            this.englishStringDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // foreignStringDataGridViewTextBoxColumn1
            // 
            this.foreignStringDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.foreignStringDataGridViewTextBoxColumn1.DataPropertyName = "ForeignString";
            this.foreignStringDataGridViewTextBoxColumn1.HeaderText = "Alternate";
            this.foreignStringDataGridViewTextBoxColumn1.Name = "foreignStringDataGridViewTextBoxColumn1";
            // 
            // settingTypeLabel
            // 
            this.settingTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.settingTypeLabel.AutoSize = true;
            this.settingTypeLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.settingTypeLabel.Location = new System.Drawing.Point(565, 123);
            this.settingTypeLabel.Name = "settingTypeLabel";
            this.settingTypeLabel.Size = new System.Drawing.Size(93, 13);
            this.settingTypeLabel.TabIndex = 8;
            this.settingTypeLabel.Text = "Setting Type:";
            // 
            // settingValueTextLabel
            // 
            this.settingValueTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.settingValueTextLabel.AutoSize = true;
            this.settingValueTextLabel.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.settingValueTextLabel.Location = new System.Drawing.Point(565, 142);
            this.settingValueTextLabel.Name = "settingValueTextLabel";
            this.settingValueTextLabel.Size = new System.Drawing.Size(146, 16);
            this.settingValueTextLabel.TabIndex = 7;
            this.settingValueTextLabel.Text = "Setting Value Text:";
            // 
            // englishSettingsTreeView
            // 
            this.englishSettingsTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.englishSettingsTreeView.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.englishSettingsTreeView.HideSelection = false;
            this.englishSettingsTreeView.HotTracking = true;
            this.englishSettingsTreeView.ImageIndex = 0;
            this.englishSettingsTreeView.ImageList = this.settingsImageList;
            this.englishSettingsTreeView.Location = new System.Drawing.Point(8, 22);
            this.englishSettingsTreeView.Name = "englishSettingsTreeView";
            this.englishSettingsTreeView.SelectedImageIndex = 0;
            this.englishSettingsTreeView.Size = new System.Drawing.Size(270, 459);
            this.englishSettingsTreeView.TabIndex = 3;
            this.englishSettingsTreeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishTreeView_BeforeCollapse);
            this.englishSettingsTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishTreeView_BeforeExpand);
            this.englishSettingsTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.englishTreeView_BeforeSelect);
            this.englishSettingsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.englishSettingsTreeView_AfterSelect);
            // 
            // collapseAllSettingsButton
            // 
            this.collapseAllSettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.collapseAllSettingsButton.Location = new System.Drawing.Point(733, 93);
            this.collapseAllSettingsButton.Name = "collapseAllSettingsButton";
            this.collapseAllSettingsButton.Size = new System.Drawing.Size(83, 23);
            this.collapseAllSettingsButton.TabIndex = 2;
            this.collapseAllSettingsButton.Text = "Collapse All";
            this.collapseAllSettingsButton.UseVisualStyleBackColor = true;
            this.collapseAllSettingsButton.Click += new System.EventHandler(this.collapseAllSettingsButton_Click);
            // 
            // expandAllSettingsButton
            // 
            this.expandAllSettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.expandAllSettingsButton.Location = new System.Drawing.Point(644, 93);
            this.expandAllSettingsButton.Name = "expandAllSettingsButton";
            this.expandAllSettingsButton.Size = new System.Drawing.Size(83, 23);
            this.expandAllSettingsButton.TabIndex = 1;
            this.expandAllSettingsButton.Text = "Expand All";
            this.expandAllSettingsButton.UseVisualStyleBackColor = true;
            this.expandAllSettingsButton.Click += new System.EventHandler(this.expandAllSettingsButton_Click);
            // 
            // foreignSettingsTreeView
            // 
            this.foreignSettingsTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.foreignSettingsTreeView.BackColor = System.Drawing.SystemColors.Window;
            this.foreignSettingsTreeView.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.foreignSettingsTreeView.HideSelection = false;
            this.foreignSettingsTreeView.HotTracking = true;
            this.foreignSettingsTreeView.ImageIndex = 0;
            this.foreignSettingsTreeView.ImageList = this.settingsImageList;
            this.foreignSettingsTreeView.LabelEdit = true;
            this.foreignSettingsTreeView.Location = new System.Drawing.Point(284, 22);
            this.foreignSettingsTreeView.Name = "foreignSettingsTreeView";
            this.foreignSettingsTreeView.SelectedImageIndex = 0;
            this.foreignSettingsTreeView.Size = new System.Drawing.Size(278, 459);
            this.foreignSettingsTreeView.TabIndex = 4;
            this.foreignSettingsTreeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.foreignSettingsTreeView_BeforeLabelEdit);
            this.foreignSettingsTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.foreignTreeView_AfterLabelEdit);
            this.foreignSettingsTreeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignTreeView_BeforeCollapse);
            this.foreignSettingsTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignTreeView_BeforeExpand);
            this.foreignSettingsTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.foreignTreeView_BeforeSelect);
            this.foreignSettingsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.foreignSettingsTreeView_AfterSelect);
            this.foreignSettingsTreeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.foreignSettingsTreeView_KeyUp);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.languageFileNameTextBox});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(832, 25);
            this.toolStrip1.TabIndex = 24;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(145, 22);
            this.toolStripLabel1.Text = "Language Name on Relay:";
            this.toolStripLabel1.ToolTipText = "Unique text that is readable on the device Soft Keys to identify the language file" +
    ".";
            // 
            // languageFileNameTextBox
            // 
            this.languageFileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.languageFileNameTextBox.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
            this.languageFileNameTextBox.MaxLength = 20;
            this.languageFileNameTextBox.Name = "languageFileNameTextBox";
            this.languageFileNameTextBox.Size = new System.Drawing.Size(130, 25);
            this.languageFileNameTextBox.TextChanged += new System.EventHandler(this.languageFileNameTextBox_TextChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(832, 24);
            this.menuStrip1.Stretch = false;
            this.menuStrip1.TabIndex = 8;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importExistingLanguageFileToolStripMenuItem,
            this.sendLanguageFileToRelayToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator5,
            this.PrintMenuItem,
            this.revisionHistoryToolStripMenuItem,
            this.toolStripSeparator4,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // importExistingLanguageFileToolStripMenuItem
            // 
            this.importExistingLanguageFileToolStripMenuItem.Name = "importExistingLanguageFileToolStripMenuItem";
            this.importExistingLanguageFileToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.importExistingLanguageFileToolStripMenuItem.Text = "Import Existing Language File";
            this.importExistingLanguageFileToolStripMenuItem.Click += new System.EventHandler(this.importExistingLanguageFileToolStripMenuItem_Click);
            // 
            // sendLanguageFileToRelayToolStripMenuItem
            // 
            this.sendLanguageFileToRelayToolStripMenuItem.Image = global::LanguageEditor.Properties.Resources.SendFileSmall;
            this.sendLanguageFileToRelayToolStripMenuItem.Name = "sendLanguageFileToRelayToolStripMenuItem";
            this.sendLanguageFileToRelayToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.sendLanguageFileToRelayToolStripMenuItem.Text = "Send Language File to Relay";
            this.sendLanguageFileToRelayToolStripMenuItem.Click += new System.EventHandler(this.sendLanguageFileToRelayToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(226, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::LanguageEditor.Properties.Resources.saveHS;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(226, 6);
            // 
            // revisionHistoryToolStripMenuItem
            // 
            this.revisionHistoryToolStripMenuItem.Name = "revisionHistoryToolStripMenuItem";
            this.revisionHistoryToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.revisionHistoryToolStripMenuItem.Text = "Notes";
            this.revisionHistoryToolStripMenuItem.ToolTipText = "Editable notes about this language file project.";
            this.revisionHistoryToolStripMenuItem.Click += new System.EventHandler(this.revisionHistoryToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(226, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::LanguageEditor.Properties.Resources.close;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // PrintMenuItem
            // 
            this.PrintMenuItem.Image = global::LanguageEditor.Properties.Resources.Print_Menu;
            this.PrintMenuItem.Name = "PrintMenuItem";
            this.PrintMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.PrintMenuItem.Size = new System.Drawing.Size(229, 22);
            this.PrintMenuItem.Text = "&Print";
            this.PrintMenuItem.Click += new System.EventHandler(this.PrintMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem1});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // optionsToolStripMenuItem1
            // 
            this.optionsToolStripMenuItem1.Image = global::LanguageEditor.Properties.Resources.ListSettings16x16;
            this.optionsToolStripMenuItem1.Name = "optionsToolStripMenuItem1";
            this.optionsToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.optionsToolStripMenuItem1.Text = "Options";
            this.optionsToolStripMenuItem1.Click += new System.EventHandler(this.optionsToolStripMenuItem1_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userGuideToolStripMenuItem,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // userGuideToolStripMenuItem
            // 
            this.userGuideToolStripMenuItem.Image = global::LanguageEditor.Properties.Resources.Help;
            this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
            this.userGuideToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.userGuideToolStripMenuItem.Text = "User Guide";
            this.userGuideToolStripMenuItem.Click += new System.EventHandler(this.userGuideToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Image = global::LanguageEditor.Properties.Resources.Properties;
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(131, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // toolStripPanel1
            // 
            this.toolStripPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStripPanel1.Location = new System.Drawing.Point(0, 0);
            this.toolStripPanel1.Name = "toolStripPanel1";
            this.toolStripPanel1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.toolStripPanel1.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.toolStripPanel1.Size = new System.Drawing.Size(832, 0);
            // 
            // allTextTabPage
            // 
            this.allTextTabPage.Controls.Add(this.numRowsLabel);
            this.allTextTabPage.Controls.Add(this.allStringsGridView);
            this.allTextTabPage.Controls.Add(this.filterGroupBox);
            this.allTextTabPage.Controls.Add(this.findGroupBox);
            this.allTextTabPage.Location = new System.Drawing.Point(4, 22);
            this.allTextTabPage.Name = "allTextTabPage";
            this.allTextTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allTextTabPage.Size = new System.Drawing.Size(824, 489);
            this.allTextTabPage.TabIndex = 0;
            this.allTextTabPage.Text = "All Text";
            this.allTextTabPage.UseVisualStyleBackColor = true;
            // 
            // numRowsLabel
            // 
            this.numRowsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.numRowsLabel.AutoSize = true;
            this.numRowsLabel.Location = new System.Drawing.Point(581, 468);
            this.numRowsLabel.Name = "numRowsLabel";
            this.numRowsLabel.Size = new System.Drawing.Size(117, 13);
            this.numRowsLabel.TabIndex = 6;
            this.numRowsLabel.Text = "Number of Rows: 0";
            // 
            // allStringsGridView
            // 
            this.allStringsGridView.AllowUserToAddRows = false;
            this.allStringsGridView.AllowUserToDeleteRows = false;
            this.allStringsGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.allStringsGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.allStringsGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.allStringsGridView.AutoGenerateColumns = false;
            this.allStringsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.allStringsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.englishStringDataGridViewTextBoxColumn,
            this.foreignStringDataGridViewTextBoxColumn});
            this.allStringsGridView.DataSource = this.allStringsDataView;
            this.allStringsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.allStringsGridView.Location = new System.Drawing.Point(8, 6);
            this.allStringsGridView.MultiSelect = false;
            this.allStringsGridView.Name = "allStringsGridView";
            this.allStringsGridView.RowHeadersVisible = false;
            this.allStringsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.allStringsGridView.Size = new System.Drawing.Size(570, 475);
            this.allStringsGridView.TabIndex = 0;
            this.allStringsGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.allStringsGridView_CellValueChanged);
            this.allStringsGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.GridViewEditingControlShowing);
            this.allStringsGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.allStringsGridView_KeyDown);
            // 
            // englishStringDataGridViewTextBoxColumn
            // 
            this.englishStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.englishStringDataGridViewTextBoxColumn.DataPropertyName = "EnglishString";
            this.englishStringDataGridViewTextBoxColumn.HeaderText = "Original Text";
            this.englishStringDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.englishStringDataGridViewTextBoxColumn.Name = "englishStringDataGridViewTextBoxColumn";
            this.englishStringDataGridViewTextBoxColumn.ReadOnly = true;
            this.englishStringDataGridViewTextBoxColumn.Width = 250;
            // 
            // foreignStringDataGridViewTextBoxColumn
            // 
            this.foreignStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.foreignStringDataGridViewTextBoxColumn.DataPropertyName = "ForeignString";
            this.foreignStringDataGridViewTextBoxColumn.HeaderText = "Alternate Text";
            this.foreignStringDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.foreignStringDataGridViewTextBoxColumn.Name = "foreignStringDataGridViewTextBoxColumn";
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.filterGroupBox.Controls.Add(this.label1);
            this.filterGroupBox.Controls.Add(this.allStringsIncludeFilterTextBox);
            this.filterGroupBox.Location = new System.Drawing.Point(584, 6);
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Size = new System.Drawing.Size(228, 66);
            this.filterGroupBox.TabIndex = 4;
            this.filterGroupBox.TabStop = false;
            this.filterGroupBox.Text = "Filter";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Filter Text (Case Sensitive):";
            // 
            // allStringsIncludeFilterTextBox
            // 
            this.allStringsIncludeFilterTextBox.Location = new System.Drawing.Point(9, 33);
            this.allStringsIncludeFilterTextBox.Name = "allStringsIncludeFilterTextBox";
            this.allStringsIncludeFilterTextBox.Size = new System.Drawing.Size(213, 21);
            this.allStringsIncludeFilterTextBox.TabIndex = 3;
            this.allStringsIncludeFilterTextBox.TextChanged += new System.EventHandler(this.allStringsIncludeFilterTextBox_TextChanged);
            // 
            // findGroupBox
            // 
            this.findGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.findGroupBox.Controls.Add(this.allStringsCaseSensitiveCheckBox);
            this.findGroupBox.Controls.Add(this.allStringsEitherStringRadioButton);
            this.findGroupBox.Controls.Add(this.allStringsForeignStringRadioButton);
            this.findGroupBox.Controls.Add(this.allStringsEnglishStringRadioButton);
            this.findGroupBox.Controls.Add(this.allStringsFindTextBox);
            this.findGroupBox.Controls.Add(this.FindTextLabel);
            this.findGroupBox.Controls.Add(this.allStringsFindButton);
            this.findGroupBox.Location = new System.Drawing.Point(584, 78);
            this.findGroupBox.Name = "findGroupBox";
            this.findGroupBox.Size = new System.Drawing.Size(228, 168);
            this.findGroupBox.TabIndex = 5;
            this.findGroupBox.TabStop = false;
            this.findGroupBox.Text = "Find";
            // 
            // allStringsCaseSensitiveCheckBox
            // 
            this.allStringsCaseSensitiveCheckBox.AutoSize = true;
            this.allStringsCaseSensitiveCheckBox.Location = new System.Drawing.Point(9, 88);
            this.allStringsCaseSensitiveCheckBox.Name = "allStringsCaseSensitiveCheckBox";
            this.allStringsCaseSensitiveCheckBox.Size = new System.Drawing.Size(111, 17);
            this.allStringsCaseSensitiveCheckBox.TabIndex = 3;
            this.allStringsCaseSensitiveCheckBox.Text = "Case Sensitive";
            this.allStringsCaseSensitiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // allStringsEitherStringRadioButton
            // 
            this.allStringsEitherStringRadioButton.AutoSize = true;
            this.allStringsEitherStringRadioButton.Location = new System.Drawing.Point(9, 65);
            this.allStringsEitherStringRadioButton.Name = "allStringsEitherStringRadioButton";
            this.allStringsEitherStringRadioButton.Size = new System.Drawing.Size(58, 17);
            this.allStringsEitherStringRadioButton.TabIndex = 2;
            this.allStringsEitherStringRadioButton.Text = "Either";
            this.allStringsEitherStringRadioButton.UseVisualStyleBackColor = true;
            // 
            // allStringsForeignStringRadioButton
            // 
            this.allStringsForeignStringRadioButton.AutoSize = true;
            this.allStringsForeignStringRadioButton.Location = new System.Drawing.Point(9, 42);
            this.allStringsForeignStringRadioButton.Name = "allStringsForeignStringRadioButton";
            this.allStringsForeignStringRadioButton.Size = new System.Drawing.Size(106, 17);
            this.allStringsForeignStringRadioButton.TabIndex = 1;
            this.allStringsForeignStringRadioButton.Text = "Alternate Text";
            this.allStringsForeignStringRadioButton.UseVisualStyleBackColor = true;
            // 
            // allStringsEnglishStringRadioButton
            // 
            this.allStringsEnglishStringRadioButton.AutoSize = true;
            this.allStringsEnglishStringRadioButton.Checked = true;
            this.allStringsEnglishStringRadioButton.Location = new System.Drawing.Point(9, 19);
            this.allStringsEnglishStringRadioButton.Name = "allStringsEnglishStringRadioButton";
            this.allStringsEnglishStringRadioButton.Size = new System.Drawing.Size(98, 17);
            this.allStringsEnglishStringRadioButton.TabIndex = 0;
            this.allStringsEnglishStringRadioButton.TabStop = true;
            this.allStringsEnglishStringRadioButton.Text = "Original Text";
            this.allStringsEnglishStringRadioButton.UseVisualStyleBackColor = true;
            // 
            // allStringsFindTextBox
            // 
            this.allStringsFindTextBox.Location = new System.Drawing.Point(37, 113);
            this.allStringsFindTextBox.Name = "allStringsFindTextBox";
            this.allStringsFindTextBox.Size = new System.Drawing.Size(185, 21);
            this.allStringsFindTextBox.TabIndex = 5;
            this.allStringsFindTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.allStringsFindTextBox_KeyDown);
            // 
            // FindTextLabel
            // 
            this.FindTextLabel.AutoSize = true;
            this.FindTextLabel.Location = new System.Drawing.Point(6, 116);
            this.FindTextLabel.Name = "FindTextLabel";
            this.FindTextLabel.Size = new System.Drawing.Size(35, 13);
            this.FindTextLabel.TabIndex = 4;
            this.FindTextLabel.Text = "Find:";
            // 
            // allStringsFindButton
            // 
            this.allStringsFindButton.Location = new System.Drawing.Point(147, 139);
            this.allStringsFindButton.Name = "allStringsFindButton";
            this.allStringsFindButton.Size = new System.Drawing.Size(75, 23);
            this.allStringsFindButton.TabIndex = 6;
            this.allStringsFindButton.Text = "Find";
            this.allStringsFindButton.UseVisualStyleBackColor = true;
            this.allStringsFindButton.Click += new System.EventHandler(this.allStringsFindButton_Click);
            this.allStringsFindButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.allStringsFindButton_KeyDown);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.settingsTabPage);
            this.tabControl1.Controls.Add(this.metersTabPage);
            this.tabControl1.Controls.Add(this.miscTabPage);
            this.tabControl1.Controls.Add(this.allTextTabPage);
            this.tabControl1.Controls.Add(this.logTabPage);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.tabControl1.Location = new System.Drawing.Point(0, 49);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(832, 515);
            this.tabControl1.TabIndex = 5;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Size = new System.Drawing.Size(150, 151);
            // 
            // PrintDialogLanguage
            // 
            this.PrintDialogLanguage.Document = this.PrintDocumentLanguage;
            this.PrintDialogLanguage.UseEXDialog = true;
            // 
            // PrintDocumentLanguage
            // 
            this.PrintDocumentLanguage.DocumentName = "Language Configuration";
            this.PrintDocumentLanguage.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.PrintDocumentLanguage_BeginPrint);
            this.PrintDocumentLanguage.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.PrintDocumentLanguage_EndPrint);
            this.PrintDocumentLanguage.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocumentLanguage_PrintPage);
            // 
            // LangFileEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(832, 564);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.toolStripPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 350);
            this.Name = "LangFileEditor";
            this.Text = "Fenlelio Language Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LangFileEditor_FormClosing);
            this.Load += new System.EventHandler(this.LangFileEditor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.allStringsDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stringListTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.miscTextDataView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.logTabPage.ResumeLayout(false);
            this.miscTabPage.ResumeLayout(false);
            this.miscTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.miscTextGridView)).EndInit();
            this.miscTextFindGroupBox.ResumeLayout(false);
            this.miscTextFindGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.metersTabPage.ResumeLayout(false);
            this.metersTabPage.PerformLayout();
            this.splitContainerMeters.Panel1.ResumeLayout(false);
            this.splitContainerMeters.Panel1.PerformLayout();
            this.splitContainerMeters.Panel2.ResumeLayout(false);
            this.splitContainerMeters.Panel2.PerformLayout();
            this.splitContainerMeters.ResumeLayout(false);
            this.settingsTabPage.ResumeLayout(false);
            this.settingsTabPage.PerformLayout();
            this.settingLegendGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.settingValueStringsGridView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.allTextTabPage.ResumeLayout(false);
            this.allTextTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.allStringsGridView)).EndInit();
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            this.findGroupBox.ResumeLayout(false);
            this.findGroupBox.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
    }
}
