using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using GraphControl;

namespace CurveEditor
{
    public partial class AddCurve : Form
    {
        #region Public API

        /// <summary>
        /// The Curve selected by the user.
        /// </summary>
        public Curve SelectedCurve { get { return m_SelectedCurve; } }

        public enum NewCurveMethod
        {
            File,
            Template,
            StandardEquation
        }

        public AddCurve(ICurveEditorMode Mode, NewCurveMethod Method) : this(Mode, null, Method) { }
        public AddCurve(ICurveEditorMode Mode, Curve Curve) : this(Mode, Curve, NewCurveMethod.File) { }
        #endregion

        #region Private Members

        private Curve m_SelectedCurve;
        private ICurveEditorMode m_Mode;
        private GraphControl.GraphControl Graph = new GraphControl.GraphControl();
        private string ActiveFileName = "";
        private double MaxLevel = 20.0;
        private double StepSize = 0.02;
        private DateTime ProjectModifiedTime = DateTime.MinValue;
        /// <summary>
        /// Every CheckedChanged and ValueChanged raised by InitializeComponent and by the
        /// constructor's radio and Load* calls reaches UpdateUIBasedOnSelection while this is true,
        /// so no curve is built until AddCurve_Shown clears it.
        /// </summary>
        private bool Loading = true;
        private static CultureInfo s_GB_Culture = new CultureInfo("en-GB");
        #endregion

        #region Constructors
        /// <summary>
        /// NewMethod is used only when Curve is null; an existing curve picks its own radio button.
        /// </summary>
        public AddCurve(ICurveEditorMode Mode, Curve Curve, NewCurveMethod NewMethod)
        {
            //For Performance reasons we clone the mode that's passed in (which should default to the current mode)
            //and then when a curve is selected, add it to the this cloned mode, which means that everytime the
            //graph is redrawn it doesn't setup this dialog's mode first which switches the software mode.

            m_Mode = Mode.CloneMode(false);

            InitializeComponent();
            // The combo has to be filled before LoadTemplateCurve runs, because that method
            // searches the combo's Items.
            BuildUpComboBoxTemplateFileList();

            // orignal editor would jump from one method to another if the operate or reset curves were input manually
            // so should retain what user has entered as default
            if (Curve == null)
            {
                //set either the curve from equation, or curve from file radio button depending on the intial
                //method requested.
                switch (NewMethod)
                {
                    case NewCurveMethod.StandardEquation:
                        equationRadioButton.Checked = true;
                        break;

                    case NewCurveMethod.Template:
                        TemplateRadioButton.Checked = true;
                        break;

                    case NewCurveMethod.File:
                    default:
                        PointsFileRadioButton.Checked = true;
                        break;
                }
            }
            else
            {
                // Any other curve type matches no branch, so the designer's default of the
                // points-file button with an empty filename remains.
                if (Curve is CurveFromStandardEquation)
                {
                    CurveFromStandardEquation Equation = Curve as CurveFromStandardEquation;
                    LoadStandardEquationCurve(Equation);
                }
                else if (Curve is CurveFromTemplate)
                {
                    CurveFromTemplate Template = Curve as CurveFromTemplate;
                    LoadTemplateCurve(Template);
                }
                else if (Curve is CurveFromFile)
                {
                    LoadCurveFromFile(Curve as CurveFromFile);
                }
            }
        }
        #endregion

        #region File-Type Handler Code
        /// <summary>
        /// This function is just a shortcut to calling GetActiveFileHandlerCollection with a single
        /// member list.
        /// </summary>        
        public static CurveFileHandlerCollection GetActiveFileHandlersCollection(ICurveEditorMode Mode)
        {
            List<ICurveEditorMode> Modes = new List<ICurveEditorMode>();
            Modes.Add(Mode);
            return GetActiveFileHandlersCollection(Modes);
        }

        /// <summary>
        /// This function compiles a CurveFileHandlerCollection that contains all defined
        /// Points, CSV and Project files that are specified by the file type handlers defined
        /// in the passed in list of Modes.
        /// </summary>        
        public static CurveFileHandlerCollection GetActiveFileHandlersCollection(List<ICurveEditorMode> Modes)
        {
            CurveFileHandlerCollection Handlers = new CurveFileHandlerCollection();

            //Add the built in Points, Project and CSV handlers.
            Handlers.AddHandler(new CurveFileHandler(".pts", "Curve Editor Project", new CurveFileHandler.ReadCurveHandler(FileFormat_PointsFile.ReadPointsFileToCurve), null));
            Handlers.AddHandler(new CurveFileHandler(".csv", "Comma Seperated Values File", new CurveFileHandler.ReadCurveHandler(FileFormat_CSV.ReadCsvFile), null));

            //add any handlers that the mode has defined
            foreach (ICurveEditorMode Mode in Modes)
            {
                // Null modes and modes without handlers are skipped, so the list can hold nulls.
                if (Mode != null && Mode.FileHandlers != null)
                {
                    Handlers.AddHandler(Mode.FileHandlers);
                }
            }

            return Handlers;
        }

        /// <summary>
        /// This function generates a UI Dialog Box Filter based on the extensions contained
        /// in the CurveFileHandlerCollection.  To ease locating the file the user intended to
        /// open, there is an option of whether to add an additional filter which searches over
        /// all valid extensions combined.
        /// </summary>        
        public static string CreateFileDialogFilterString(CurveFileHandlerCollection Collection, bool AddAllCurves)
        {
            //Build up As Curve Template, Import Curve and Export Project Dialog Box filter strings
            //filter strings should be in the following form: "Displayed Name (*.dcc;*.csv;*.txt)|*.dcc;*.csv;*.txt"
            //Multiple file types are seperated by a single | character.
            string FilterString = string.Empty;
            List<string> AllCurvesList = new List<string>();
            string SpecificCurvesList = string.Empty;
            foreach (CurveFileHandler Handler in Collection)
            {
                //Add all curves handler entry
                AllCurvesList.Add(String.Format("*{0}", Handler.Extension.ToLower()));

                //specific handler entry
                SpecificCurvesList += String.Format("|{0} (*{1})|*{1}", Handler.Description, Handler.Extension.ToLower());
            }

            if (AddAllCurves)
            {
                // With only the two built-in handlers this gives "All Curve Files (*.pts,
                // *.csv)|*.pts;*.csv|Curve Editor Project (*.pts)|*.pts|Comma Seperated Values
                // File (*.csv)|*.csv". SpecificCurvesList starts with '|', which joins it to the
                // combined entry.
                FilterString = String.Format("All Curve Files ({0})|{1}{2}", String.Join(", ", AllCurvesList.ToArray()), String.Join(";", AllCurvesList.ToArray()), SpecificCurvesList);
            }
            else
            {
                // Without the combined entry, the leading '|' has to go, or the filter would begin
                // with an empty pair.
                FilterString = SpecificCurvesList.TrimStart('|');
            }

            return FilterString;
        }
        #endregion
        #region Methods for loading different types of Curve Objects into the Controls
        private void LoadCurveFromFile(CurveFromFile Curve)
        {
            this.CurveFilenameTextbox.Text = Curve.FilePath;
            this.PointsFileRadioButton.Checked = true;
        }

        private void LoadTemplateCurve(CurveFromTemplate Template)
        {
            foreach (ICurveTemplate ListTemplate in this.TemplateComboBox.Items)
            {
                // A match by ToString lets a template from another provider instance, such as the
                // cloned mode's, still select its entry. If nothing matches, index 0 from
                // BuildUpComboBoxTemplateFileList stays selected.
                if (ListTemplate == Template.Template || ListTemplate.ToString() == Template.Template.ToString())
                {
                    this.TemplateComboBox.SelectedItem = ListTemplate;
                    break;
                }
            }
            this.TemplateRadioButton.Checked = true;
        }

        private void LoadStandardEquationCurve(CurveFromStandardEquation Equation)
        {
            //load up editbox values
            if (Equation.OperateEnabled)
            {
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum,
                // which the designer sets to 0..100000, so constants outside that range make the
                // constructor throw.
                eqANumericUpDown.Value = Convert.ToDecimal(Equation.A);
                eqBNumericUpDown.Value = Convert.ToDecimal(Equation.B);
                eqPNumericUpDown.Value = Convert.ToDecimal(Equation.P);
            }

            if (Equation.ResetEnabled)
            {
                eqRNumericUpDown.Value = Convert.ToDecimal(Equation.R);
                eqTNumericUpDown.Value = Convert.ToDecimal(Equation.T);
            }

            // A disabled part keeps its designer default values in the numeric boxes. Only the
            // checkbox state records that it is off.
            this.useOperateCurveCheckBox.Checked = Equation.OperateEnabled;
            useResetCurveCheckBox.Checked = Equation.ResetEnabled;

            equationRadioButton.Checked = true;
        }
        #endregion

        #region Private Functions
        private void BuildUpComboBoxTemplateFileList()
        {
            List<ICurveTemplateProvider> Templates = new List<ICurveTemplateProvider>();

            if (m_Mode.TemplateProvider != null) Templates.Add(m_Mode.TemplateProvider);

            // Create a list of templates
            List<ICurveTemplate> TemplateList = new List<ICurveTemplate>();
            foreach (ICurveTemplateProvider Provider in Templates)
            {
                foreach (ICurveTemplate Template in Provider.CurveTemplates)
                {
                    TemplateList.Add(Template);
                }
            }

            // Sort the list, and add them to the box.
            TemplateList.Sort(delegate(ICurveTemplate a, ICurveTemplate b) { return a.ToString().CompareTo(b.ToString()); });
            foreach (ICurveTemplate Template in TemplateList)
            {
                this.TemplateComboBox.Items.Add(Template);
            }

            // Select the first item in the list
            if (TemplateList.Count != 0) this.TemplateComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// This uses the filename in the textbox for the source of the curve.
        /// </summary>
        private void LoadFileAsSelectedCurve()
        {
            LoadFileAsSelectedCurve(CurveFilenameTextbox.Text);
        }

        /// <summary>
        /// This takes a filename just to test out the curve... so we don't have to save it down first.
        /// </summary>
        /// <param name="Filename"></param>
        private void LoadFileAsSelectedCurve(string Filename)
        {
            CurveFromFile Curve = null;

            //create a file handler list to have the openfiledialog filter off of
            CurveFileHandlerCollection Handlers = GetActiveFileHandlersCollection(m_Mode);
            CurveFileHandler ActiveHandler = Handlers.GetHandlerForFile(Filename);

            // Any exception from a handler's ReadCurve is swallowed, and the file is treated as
            // having no valid curve.
            try
            {
                // An empty name, a missing file or an extension with no handler leaves Curve null,
                // which disables OK.
                if ((Filename != string.Empty) && File.Exists(Filename) && (ActiveHandler != null))
                {
                    Curve = ActiveHandler.ReadCurve(Filename);
                }
            }
            catch
            {
            }

            m_SelectedCurve = Curve;
        }
        #endregion
        #region Load As Selected Curve functions
        private void LoadTemplateAsSelectedCurve()
        {
            m_SelectedCurve = null;

            try
            {
                if ((TemplateComboBox.SelectedItem != null) && (TemplateComboBox.SelectedItem is ICurveTemplate))
                {
                    CurveFromTemplate Curve = new CurveFromTemplate(TemplateComboBox.SelectedItem as ICurveTemplate);
                    m_SelectedCurve = Curve;
                }
            }
            catch
            {
                m_SelectedCurve = null;
            }
        }

        private void LoadEquationAsSelectedCurve()
        {
            m_SelectedCurve = null;

            // orignal editor would jump from one method to another if the operate or reset curves were input manually
            // not good if they're actually building a standard equation curve which would make it quite useless...
            if (!useOperateCurveCheckBox.Checked && !useResetCurveCheckBox.Checked)
                return;

            try
            {
                // The operate curve spans 1.0 to MaxLevel (20). The reset curve spans 0.0 to 1.0 -
                // StepSize, which is 0.98, in steps of StepSize (0.02).
                CurveFromStandardEquation Curve = new CurveFromStandardEquation(
                        useOperateCurveCheckBox.Checked, useResetCurveCheckBox.Checked,
                        (double)eqANumericUpDown.Value, (double)eqBNumericUpDown.Value, (double)eqPNumericUpDown.Value,
                        (double)eqRNumericUpDown.Value, (double)eqTNumericUpDown.Value,
                        new CurveRange(1.0, MaxLevel),
                        new CurveRange(0.0, 1.0 - StepSize), StepSize);

                // create a new curve temporarily from the edit box values
                StatusLabel.ForeColor = SystemColors.ControlText;
                m_SelectedCurve = Curve;
            }
            catch (Exception ex)
            {
                m_SelectedCurve = null;

                // A rejected set of constants only disables OK. The exception is written to
                // standard error and is not shown to the user.
                Console.Error.WriteLine("CalculateEquationCurves() generated {0}, probably due to CurveFromStandardEquation constructor!", ex);
            }
        }
        #endregion
        #region Update User Interface Based on Selection

        private void UpdateUIBasedOnSelection()
        {
            // This is cleared before the Loading check, so SelectedCurve stays null until the form
            // has been shown.
            m_SelectedCurve = null;

            // Don't update the UI during loading
            if (this.Loading == true) return;

            // Load the selected curve.
            if (TemplateRadioButton.Checked) { LoadTemplateAsSelectedCurve(); }
            else if (PointsFileRadioButton.Checked) { LoadFileAsSelectedCurve(); }
            else if (equationRadioButton.Checked) { LoadEquationAsSelectedCurve(); }


            //Update UI to make sure
            this.FileButton.Enabled = this.PointsFileRadioButton.Checked;
            this.TemplateComboBox.Enabled = this.TemplateRadioButton.Checked;

            operateCurveEquationGroupBox.Enabled = equationRadioButton.Checked;
            resetCurveEquationGroupBox.Enabled = equationRadioButton.Checked;

            // enable/disable edit controls depending on the possibly just altered useOperate/ResetCurveChecked status
            eqANumericUpDown.Enabled = equationRadioButton.Checked && useOperateCurveCheckBox.Checked;
            eqBNumericUpDown.Enabled = equationRadioButton.Checked && useOperateCurveCheckBox.Checked;
            eqPNumericUpDown.Enabled = equationRadioButton.Checked && useOperateCurveCheckBox.Checked;
            eqRNumericUpDown.Enabled = equationRadioButton.Checked && useResetCurveCheckBox.Checked;
            eqTNumericUpDown.Enabled = equationRadioButton.Checked && useResetCurveCheckBox.Checked;

            //Load the selected curve into the graph
            UpdateGraphControlAndOKButton(m_SelectedCurve);
        }
        #endregion

        #region Update Graph and OK Button state functions
        private bool GetTextBoxValue(TextBox equationTextBox, out double Number)
        {
            bool Result = double.TryParse(equationTextBox.Text, out Number);

            return Result;
        }

        private void UpdateGraphControlAndOKButton(Curve SelectedCurve)
        {
            // Clear the graph.
            this.Graph.Lines.Clear();

            if (SelectedCurve != null)
            {
                if (SelectedCurve.OperateCurvePoints != null)
                {
                    //plot up the operate curve points
                    LineItem Line = new LineItem("Operate", Color.Red, SelectedCurve.OperateCurvePoints);
                    this.Graph.Lines.Add(Line);
                }

                if (SelectedCurve.ResetCurvePoints != null)
                {
                    //plot up the reset curve points
                    LineItem Line = new LineItem("Reset", Color.Red, SelectedCurve.ResetCurvePoints);
                    this.Graph.Lines.Add(Line);
                }

                //Ensure on successfully updated curve the ok button is enabled
                //and the status is set to show the curve has successfully loaded.
                this.Graph.AutoSizeChartToFitData();
                StatusLabel.ForeColor = SystemColors.ControlText;
                StatusLabel.Text = "Curve loaded successfully.";
                // This is the only place OK is enabled, and the designer starts it disabled, so OK
                // is available only while a non-null curve is plotted.
                this.okButton.Enabled = true;
            }
            else
            {
                //Ensure on unsuccesfully loaded curve the ok button is disabled
                //and the status is set to show the curve failed to load.
                StatusLabel.ForeColor = Color.Red;
                StatusLabel.Text = "No valid curve loaded.";
                this.okButton.Enabled = false;
            }

            this.Graph.AutoSizeChartToFitData();
            this.Graph.Invalidate();
        }
        #endregion

        #region Event Handlers
        private void AddCurve_Load(object sender, EventArgs e)
        {
            // The graph is created in a field initializer, not by the designer, so it is attached
            // here and disposed in FormClosed. At the designer size, Left is 9 + 236 + 5 = 250 and
            // Width is 653 - 250 = 403.
            this.Controls.Add(this.Graph);
            this.Graph.Dock = DockStyle.None;
            this.Graph.Left = this.operateCurveEquationGroupBox.Right + 5;
            this.Graph.Width = this.ClientSize.Width - this.Graph.Left;
            this.Graph.Top = 0;
            this.Graph.Height = this.ClientSize.Height;
            this.Graph.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.Graph.AxisTitleFont = new Font("Arial", 14);
            this.Graph.XAxisType = GraphControl.GraphControl.AxisType.Log;
            this.Graph.YAxisType = GraphControl.GraphControl.AxisType.Log;
            this.Graph.XAxisTitle = "x Multiple of Setting";
            this.Graph.YAxisTitle = "Time (s)";
            // These axis limits apply before the first AutoSizeChartToFitData call. With zoom and
            // pan disabled, the view changes only when the curve changes.
            this.Graph.StartXAxis = 0.01;
            this.Graph.EndXAxis = 100.00;
            this.Graph.StartYAxis = 0.001;
            this.Graph.EndYAxis = 100000;
            this.Graph.EnableMouseWheelZooming = false;
            this.Graph.EnablePanning = false;
            this.Graph.EnableDragToZoom = false;
            this.Graph.IsLegendVisible = false;
        }

        private void AddCurve_Shown(object sender, System.EventArgs e)
        {
            // Loading is cleared in Shown rather than Load, so the first curve is built only after
            // AddCurve_Load has attached and configured the graph.
            this.Loading = false;
            UpdateUIBasedOnSelection();
        }

        private void AddCurve_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Make sure to dispose of the graph control, otherwise
            //because it's not attached to the form until the form is shown, it's never
            //set to be disposed of and remains in the background with it's event handlers
            //attached drawing the old curves when the mode is affected instead.
            this.Graph.Dispose();
        }

        private void FileButton_Click(object sender, EventArgs e)
        {
            //setup for opening existing project file (using file handlers)
            string Filter = CreateFileDialogFilterString(GetActiveFileHandlersCollection(m_Mode), true);
            openFileDialog1.Filter = Filter;

            //show the dialog to choose the curve
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The textbox is read-only and has no TextChanged handler, so the UI has to be
                // refreshed explicitly after a file is picked.
                CurveFilenameTextbox.Text = openFileDialog1.FileName;
                ActiveFileName = openFileDialog1.FileName;
                UpdateUIBasedOnSelection();
            }
        }

        /// <summary>
        /// CheckedChanged fires for both the button losing the check and the one gaining it, so a
        /// switch rebuilds twice. Each rebuild starts from scratch, so the second call decides the
        /// result.
        /// </summary>
        private void TemplateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        private void PointsFileRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        private void TemplateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        private void equationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        /// <summary>
        /// All five NumericUpDowns share this handler, so every increment rebuilds and replots the
        /// equation curve.
        /// </summary>
        private void equationNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        private void useResetCurveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }

        private void useOperateCurveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIBasedOnSelection();
        }
        #endregion
    }
}
