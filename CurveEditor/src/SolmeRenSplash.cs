namespace CurveEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Lists the curves stored as points files in the inactive directory and decides which go onto
    /// the device. A curve counts as active when its export file sits in the active directory. Both
    /// directories are relative paths, so they resolve against the current working directory.
    /// </summary>
    public class SolmeRenSplash : Form
    {
        private IContainer components;
        private ListView ListViewCurves;
        private Button ButtonExit;
        private Button ButtonNewCurve;
        private Button ButtonDeleteCurve;
        private Button ButtonEditCurve;
        private ColumnHeader ColumnName;
        private ColumnHeader ColumnCompany;
        private ColumnHeader ColumnAuthor;
        private ColumnHeader ColumnVersion;
        private ColumnHeader ColumnLastModified;
        private Label LabelNumberActiveCurves;

        /// <summary>
        /// Stays null until the first PopulateCurveList call, which uses the null to trigger a
        /// one-time seeding from export files already in the active directory. Names are stored
        /// lower-cased.
        /// </summary>
        private List<string> m_ActiveList;
        /// <summary>
        /// Load reads ModeName and PopulateCurveList reads ExportExtension, so this must be set
        /// before the form is shown.
        /// </summary>
        private ICurveEditorMode m_Mode;

        /// <summary>
        /// Holds the points files and their inactive export copies. Load creates it if it is
        /// absent.
        /// </summary>
        private string m_InactiveDirectory = @".\Curve Editor";
        private string m_ActiveDirectory = @".\";
        private string m_ItemHierarchy = string.Empty;

        /// <summary>
        /// The item hierarchy displayed in the form title.
        /// </summary>
        public string ItemHierarchy
        {
            get
            {
                return m_ItemHierarchy;
            }
            set
            {
                m_ItemHierarchy = value;
            }
        }

        /// <summary>
        /// Default constructor. 
        /// Initialises the form and all lists and values for use later on.
        /// </summary>
        public SolmeRenSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor designed for when SolmeRen launches the form to pass settings
        /// immediately to the form.
        /// </summary>
        /// <param name="InitialiseMode">The curve editor mode to use.</param>
        public SolmeRenSplash(ICurveEditorMode InitialiseMode)
            :this()
        {
            m_Mode = InitialiseMode;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SolmeRenSplash));
            this.ListViewCurves = new ListView();
            this.ColumnName = new ColumnHeader();
            this.ColumnLastModified = new ColumnHeader();
            this.ColumnCompany = new ColumnHeader();
            this.ColumnAuthor = new ColumnHeader();
            this.ColumnVersion = new ColumnHeader();
            this.ButtonExit = new Button();
            this.ButtonNewCurve = new Button();
            this.ButtonDeleteCurve = new Button();
            this.ButtonEditCurve = new Button();
            this.LabelNumberActiveCurves = new Label();
            this.SuspendLayout();
            // 
            // ListViewCurves
            // 
            this.ListViewCurves.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ListViewCurves.CheckBoxes = true;
            this.ListViewCurves.Columns.AddRange(new ColumnHeader[] {
                this.ColumnName,
                this.ColumnLastModified,
                this.ColumnCompany,
                this.ColumnAuthor,
                this.ColumnVersion});
            this.ListViewCurves.FullRowSelect = true;
            this.ListViewCurves.HideSelection = false;
            this.ListViewCurves.Location = new Point(12, 12);
            this.ListViewCurves.Name = "ListViewCurves";
            this.ListViewCurves.Size = new Size(503, 181);
            this.ListViewCurves.TabIndex = 0;
            this.ListViewCurves.UseCompatibleStateImageBehavior = false;
            this.ListViewCurves.View = View.Details;
            this.ListViewCurves.ItemChecked += new ItemCheckedEventHandler(this.ListViewCurves_ItemChecked);
            this.ListViewCurves.SelectedIndexChanged += new EventHandler(this.ListViewCurves_SelectedIndexChanged);
            // 
            // ColumnName
            // 
            this.ColumnName.Text = "Curve Name";
            // 
            // ColumnLastModified
            // 
            this.ColumnLastModified.Text = "Last Modified";
            // 
            // ColumnCompany
            // 
            this.ColumnCompany.Text = "Company";
            // 
            // ColumnAuthor
            // 
            this.ColumnAuthor.Text = "Author";
            // 
            // ColumnVersion
            // 
            this.ColumnVersion.Text = "Version";
            this.ColumnVersion.Width = 95;
            // 
            // ButtonExit
            // 
            this.ButtonExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.ButtonExit.DialogResult = DialogResult.OK;
            this.ButtonExit.Location = new Point(440, 212);
            this.ButtonExit.Name = "ButtonExit";
            this.ButtonExit.Size = new Size(75, 23);
            this.ButtonExit.TabIndex = 2;
            this.ButtonExit.Text = "Exit";
            this.ButtonExit.UseVisualStyleBackColor = true;
            this.ButtonExit.Click += new EventHandler(this.ButtonExit_Click);
            // 
            // ButtonNewCurve
            // 
            this.ButtonNewCurve.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ButtonNewCurve.Location = new Point(12, 212);
            this.ButtonNewCurve.Name = "ButtonNewCurve";
            this.ButtonNewCurve.Size = new Size(100, 23);
            this.ButtonNewCurve.TabIndex = 3;
            this.ButtonNewCurve.Text = "New Curve";
            this.ButtonNewCurve.UseVisualStyleBackColor = true;
            this.ButtonNewCurve.Click += new EventHandler(this.ButtonNewCurve_Click);
            // 
            // ButtonDeleteCurve
            // 
            this.ButtonDeleteCurve.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ButtonDeleteCurve.Enabled = false;
            this.ButtonDeleteCurve.Location = new Point(118, 212);
            this.ButtonDeleteCurve.Name = "ButtonDeleteCurve";
            this.ButtonDeleteCurve.Size = new Size(100, 23);
            this.ButtonDeleteCurve.TabIndex = 4;
            this.ButtonDeleteCurve.Text = "Delete Curve";
            this.ButtonDeleteCurve.UseVisualStyleBackColor = true;
            this.ButtonDeleteCurve.Click += new EventHandler(this.ButtonDeleteCurve_Click);
            // 
            // ButtonEditCurve
            // 
            this.ButtonEditCurve.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ButtonEditCurve.Enabled = false;
            this.ButtonEditCurve.Location = new Point(224, 212);
            this.ButtonEditCurve.Name = "ButtonEditCurve";
            this.ButtonEditCurve.Size = new Size(100, 23);
            this.ButtonEditCurve.TabIndex = 5;
            this.ButtonEditCurve.Text = "Edit Curve";
            this.ButtonEditCurve.UseVisualStyleBackColor = true;
            this.ButtonEditCurve.Click += new EventHandler(this.ButtonEditCurve_Click);
            // 
            // LabelNumberActiveCurves
            // 
            this.LabelNumberActiveCurves.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LabelNumberActiveCurves.AutoSize = true;
            this.LabelNumberActiveCurves.Location = new Point(12, 196);
            this.LabelNumberActiveCurves.Name = "LabelNumberActiveCurves";
            this.LabelNumberActiveCurves.Size = new Size(0, 13);
            this.LabelNumberActiveCurves.TabIndex = 6;
            // 
            // SolmeRenSplash
            // 
            this.AcceptButton = this.ButtonExit;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(527, 247);
            this.Controls.Add(this.LabelNumberActiveCurves);
            this.Controls.Add(this.ButtonEditCurve);
            this.Controls.Add(this.ButtonDeleteCurve);
            this.Controls.Add(this.ButtonNewCurve);
            this.Controls.Add(this.ButtonExit);
            this.Controls.Add(this.ListViewCurves);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(543, 285);
            this.Name = "SolmeRenSplash";
            this.Text = "Fenlelio Curve Editor";
            this.Load += new EventHandler(this.SolmeRenSplash_Load);
            this.FormClosing += new FormClosingEventHandler(this.SolmeRenSplash_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Control the form load behaviour and populate the list of existing curves.
        /// </summary>
        private void SolmeRenSplash_Load(object sender, EventArgs e)
        {
            // For example, hierarchy "Feeder 1" and mode name "Thermal" give the title "Feeder 1 -
            // Fenlelio Curve Editor (Thermal)".
            this.Text = string.Format("{0} - {1} ({2})",
                m_ItemHierarchy, 
                this.Text,
                m_Mode.ModeName);

            // Check if directory exists.
            if (!Directory.Exists(m_InactiveDirectory))
            {
                // Attempt to create directory.
                try
                {
                    Directory.CreateDirectory(m_InactiveDirectory);
                }
                catch
                {
                    MessageBox.Show(string.Format(@"{0}", m_InactiveDirectory),
                        @"Failed to Create Directory",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    // The list is not populated, so it stays empty, Edit and Delete stay disabled
                    // and the counter label keeps its initial blank text.
                    return;
                }
            }

            PopulateCurveList();
        }

        /// <summary>
        /// Updates the active curve status.
        /// </summary>
        private void UpdateCounterLabel()
        {
            // Update the label to display the number of curves that meets the
            // criteria.
            int CheckedCurves = 0;
            foreach (ListViewItem CurveItem in this.ListViewCurves.Items)
            {
                if (CurveItem.Checked)
                {
                    CheckedCurves++;
                }
            }
            int TotalCurves = this.ListViewCurves.Items.Count;
            // The plural follows the total, not the checked count. This gives "1 of 1 curve" and
            // "0 of 3 curves".
            if (TotalCurves > 0)
            {
                LabelNumberActiveCurves.Text = 
                    string.Format(@"{0} of {1} curve{2} will be available on the device.",
                    CheckedCurves,
                    TotalCurves,
                    (TotalCurves == 1) ? string.Empty : @"s");
            }
            else
            {
                LabelNumberActiveCurves.Text = @"No curves available.";
            }
        }

        /// <summary>
        /// Launches a child form, register the correct event handlers and pass
        /// required settings to the launched form.
        /// </summary>
        /// <param name="Form">The form to display.</param>
        private void ShowChildForm(Form Form)
        {
            // These handlers hide this form while the child is visible and show it again when the
            // child closes.
            Form.Shown += new EventHandler(ChildFormShown);
            Form.FormClosed += new FormClosedEventHandler(ChildFormClosed);
            
            // Check for CurveEditorForm and inform we are controlling it.
            if(Form is CurveEditorForm)
            {
                CurveEditorForm Instance = (CurveEditorForm)Form;
                Instance.InstanceMode = CurveEditorForm.eCurveEditorInstanceMode.SolmeRen;
            }

            // Save the current directory so we can reset this.
            string CurrentDirectory = Environment.CurrentDirectory; 

            // Display the Curve Editor form
            Form.ShowDialog();

            // Reset the directory.
            Environment.CurrentDirectory = CurrentDirectory;
        }

        /// <summary>
        /// Event handler for when a child form closes.
        /// </summary>
        private void ChildFormClosed(object sender, FormClosedEventArgs e)
        {
            this.Show();
        }

        /// <summary>
        /// Event handler for when the child form is first shown.
        /// </summary>
        private void ChildFormShown(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Populate the list of curves.
        /// </summary>
        private void PopulateCurveList()
        {
            // If this is the first time we have ever updated the list
            // we need to change any position in the case that the curve states are out
            // of date or out of sync. This should only occur occasionally. We should also
            // synchronise any active curve that is not in the inactive list to be in there.

            bool bSynchroniseAllActiveAndInactiveCurves = false;

            // A null list marks the first population since the form opened.
            if (m_ActiveList == null)
            {
                bSynchroniseAllActiveAndInactiveCurves = true;
                m_ActiveList = new List<string>();
            }

            // Get the previously selected item by name.
            string SelectedItemText = string.Empty;
            // Items are rebuilt from disk below, so the selection is remembered by text. Only a
            // single selection is kept.
            if (this.ListViewCurves.SelectedItems.Count == 1)
            {
                SelectedItemText = this.ListViewCurves.SelectedItems[0].Text;
            }

            // Clear existing list.
            ListViewCurves.Items.Clear();

            // Process .prinoro files and create inactive .pts file for each .prinoro file.

            // Get a list of all curve files that we can import from.
            string CurveWildcard = string.Format(@"*{0}",this.m_Mode.ExportExtension);
            List<string> FailedConversionFiles = new List<string>();
            // An export file is imported only when no points file of the same name exists, so an
            // existing points file is never overwritten by an import.
            foreach (string CurveFile in Directory.GetFiles(m_ActiveDirectory,CurveWildcard))
            {
                try
                {
                    // Create a corresponding point file.
                    string PointsFile = Path.Combine(m_InactiveDirectory, Path.ChangeExtension(Path.GetFileName(CurveFile),@".pts"));

                    // Check if this points file does not exist.
                    if (!File.Exists(PointsFile))
                    {
                        // Import the curve file as a points file.
                        CurveFromCurveFile ImportedCurve = new CurveFromCurveFile(CurveFile);
                        // The current mode name is stored as the hint, so the new points file
                        // passes the mode filter in the loop below.
                        CurveFromPointsFile PointsCurve = new CurveFromPointsFile(ImportedCurve, PointsFile, m_Mode.ModeName);
                        
                        // Save this in the inactive folder.
                        FileFormat_PointsFile.WritePointsFile(PointsCurve);
                    }
                }
                catch
                {
                    // Conversion failed or failed to save file, should display error at end of 
                    // parsing loop.
                    FailedConversionFiles.Add(CurveFile);
                }
            }

            // Only display one message.
            if (FailedConversionFiles.Count > 0)
            {
                // One message lists every failed file, one path per line. The title is pluralised
                // when more than one failed.
                MessageBox.Show(string.Join("\n", FailedConversionFiles.ToArray()),
                    string.Format(@"Failed to Import Curve File{0}", (FailedConversionFiles.Count > 1) ? @"s" : string.Empty),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Get a list of all point files.
            foreach (string PointsFile in Directory.GetFiles(m_InactiveDirectory, @"*.pts"))
            {
                // A points file that fails to load or convert is left out of the list without any
                // message.
                try
                {
                    // Load into a curve.
                    CurveFromPointsFile PointsFileAsCurve = new CurveFromPointsFile(PointsFile);

                    // Only display points files that match the same hint as the current mode name.
                    if (PointsFileAsCurve.ModeNameHint != m_Mode.ModeName)
                    {
                        // Skip this points file.
                        continue;
                    }

                    // The curve name is the points file name without its extension.
                    string CurveName = Path.GetFileNameWithoutExtension(PointsFile);

                    // The item text is the curve name used for every active-list lookup.
                    ListViewItem ListViewEntry = new ListViewItem(CurveName);

                    // Compare the time stamps on both the Points and Prinoro file.
                    // To see if any settings need exporting to the .prinoro file.
                    // Could be time consuming!
                    string InactiveCurveFile;
                    string ActiveCurveFile;

                    // The inactive export sits beside the points file. The active export has the
                    // same file name in the active directory.
                    GetActiveAndInactiveFileName(PointsFile,
                        out InactiveCurveFile,
                        out ActiveCurveFile);
                        
                    // Clone ourselves so we are not messing up the visible curve.
                    ICurveEditorMode InternalMode = this.m_Mode.CloneMode(false);
                    // A clone is used so that applying this curve's settings leaves m_Mode
                    // unchanged for the other curves and the editor.
                    InternalMode.ApplySettingsToMode(PointsFileAsCurve);

                    // Check if export required.
                    if(InternalMode.ExportIsRequired(PointsFileAsCurve,InactiveCurveFile))
                    {
                        // Draw the items with a colour.
                        ListViewEntry.BackColor = Color.MistyRose;
                    }

                    // Check if this curve name exists in the active curve.
                    // This should happen when we first start this form.
                    if (bSynchroniseAllActiveAndInactiveCurves &&
                        File.Exists(ActiveCurveFile))
                    {
                        // We should record this as a known curve.
                        this.ActivateCurveByName(CurveName);
                    }

                    // Update active state from our list.
                    ListViewEntry.Checked = CurveIsActive(CurveName);

                    // Sub-items must be added in column order: Last Modified, Company, Author,
                    // Version.
                    ListViewEntry.SubItems.Add(new ListViewItem.ListViewSubItem(ListViewEntry,
                        PointsFileAsCurve.CurveFileProperties.ProjectModifiedDate.ToString()));

                    ListViewEntry.SubItems.Add(new ListViewItem.ListViewSubItem(ListViewEntry,
                        PointsFileAsCurve.CurveFileProperties.Company));

                    ListViewEntry.SubItems.Add(new ListViewItem.ListViewSubItem(ListViewEntry,
                        PointsFileAsCurve.CurveFileProperties.Author));
                    
                    ListViewEntry.SubItems.Add(new ListViewItem.ListViewSubItem(ListViewEntry,
                        PointsFileAsCurve.CurveFileProperties.Version));

                    // Save the hidden version in the tag for deleting later on.
                    ListViewEntry.Tag = PointsFileAsCurve;

                    // Add items.
                    ListViewCurves.Items.Add(ListViewEntry);
                }
                catch { }
            }

            // Reset the item selection with the previous item.
            if (!string.IsNullOrEmpty(SelectedItemText))
            {
                foreach (ListViewItem Item in ListViewCurves.Items)
                {
                    if (SelectedItemText == Item.Text)
                    {
                        Item.Selected = true;
                        break;
                    }
                }
            }

            // Resize columns very quickly.
            ListViewCurves.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

            // Update the buttons states manually.
            ListViewCurves_SelectedIndexChanged(this.ListViewCurves, new EventArgs());

            // Update the label to display the number of curves that meets the
            // criteria.
            this.UpdateCounterLabel();
        }


        /// <summary>
        /// Fetches the curve name from a curve file name.
        /// </summary>
        /// <param name="CurveFile">Curve file name.</param>
        /// <returns>Curve name.</returns>
        private string GetCurveName(string CurveFile)
        {
            // For example, ".\Curve Editor\Feeder.pts" gives "Feeder".
            return Path.GetFileNameWithoutExtension(CurveFile);
        }

        /// <summary>
        /// Gets the full paths of the associated inactive Prinoro file and active Prinoro file 
        /// based on the specification file.
        /// </summary>
        private void GetActiveAndInactiveFileName(string PointsFile,
            out string InactiveCurveFile, out string ActiveCurveFile)
        {
            // Construct curve file name.
            InactiveCurveFile = Path.ChangeExtension(PointsFile, m_Mode.ExportExtension);
            // Copy over to the specified active folder.
            ActiveCurveFile = Path.Combine(m_ActiveDirectory, Path.GetFileName(InactiveCurveFile));
        }

        /// <summary>
        /// Records a curve as active.
        /// </summary>
        private void ActivateCurveByCurveFile(string CurveFile)
        {
            this.ActivateCurveByName(this.GetCurveName(CurveFile));
        }

        /// <summary>
        /// Records the name of the curve as active.
        /// </summary>
        private void ActivateCurveByName(string Name)
        {
            // Names are compared lower-cased, so "Feeder" and "feeder" are one entry, and no
            // duplicate is added.
            if (!this.CurveIsActive(Name))
            {
                m_ActiveList.Add(Name.ToLower());
            }
        }

        /// <summary>
        /// Removes the name of the curve from the active list.
        /// </summary>
        private void DeactiveCurveByName(string Name)
        {
            // Loops until no copy remains, so any duplicates are removed too.
            while (this.CurveIsActive(Name))
            {
                this.m_ActiveList.Remove(Name.ToLower());
            }
        }

        /// <summary>
        /// Determines if the name of the curve is recorded as active.
        /// </summary>
        private bool CurveIsActive(string CurveName)
        {
            // Check in our list to determine if we are really active.
            return this.m_ActiveList.Contains(CurveName.ToLower());
        }
        /// <summary>
        /// Event handler for when a new curve should be created. This will launch the
        /// Curve Editor with the current settings.
        /// </summary>
        private void ButtonNewCurve_Click(object sender, EventArgs e)
        {
            // Ask for a curve name.
            FormCurveNameInput Form = new FormCurveNameInput();
            Form.StartPosition = FormStartPosition.CenterParent;

            // PointsFile starts null, so the name dialog is shown at least once. Cancel returns
            // without creating anything.
            string PointsFile = null;
            bool bFileExists = false;
            // Keep asking until a unique curve name supplied.
            while (string.IsNullOrEmpty(PointsFile) || bFileExists)
            {
                // User cancel operation.
                if (Form.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    return;

                // Set the correct curve name to apply.
                PointsFile = Path.Combine(m_InactiveDirectory,
                    Form.EnteredName + @".pts");

                // Check if the curve already exists and if so prevent user from doing this.
                bFileExists = File.Exists(PointsFile);
                // Show a message box only if the user has entered an identical curve name.
                if (bFileExists)
                {
                    MessageBox.Show(@"A curve with this name already exists.",
                        @"Curve Already Exists",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }

            // Create a curve.
            CurveFromPointsFile CreatedCurve = new CurveFromPointsFile(new Curve(), PointsFile, this.m_Mode.ModeName);

            // Create a new curve editor form with the correct settings.
            CurveEditorForm CurveForm = new CurveEditorForm(m_Mode, CreatedCurve);
            CurveForm.ItemHierarchy = this.ItemHierarchy;

            // Show!
            ShowChildForm(CurveForm);

            // Manually activate the curve from it's file name.
            this.ActivateCurveByCurveFile(PointsFile);

            // Refresh the curve list.
            PopulateCurveList();
        }

        /// <summary>
        /// Handler to deal with edit curve button activation.
        /// </summary>
        private void ButtonEditCurve_Click(object sender, EventArgs e)
        {
            // There is a curve to edit so lets pass the correct paramters to the
            // curve editor form.
            if (ListViewCurves.SelectedItems.Count == 1)
            {
                ListViewItem Item = ListViewCurves.SelectedItems[0];

                // Find out the curve before calling the form.
                CurveFromPointsFile CurveCopyOnWrite = (CurveFromPointsFile)Item.Tag;

                // Create a new curve editor form with the correct settings.
                CurveEditorForm Form = new CurveEditorForm(this.m_Mode, CurveCopyOnWrite);
                Form.ItemHierarchy = this.ItemHierarchy;

                // Show!
                ShowChildForm(Form);

                // Refresh the curve list.
                PopulateCurveList();
            }
        }

        /// <summary>
        /// Event handler for when an item is selected or de-selected in the manager form.
        /// </summary>
        private void ListViewCurves_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit and Delete both require exactly one selected item.
            bool ButtonsEnabled = false;
            if (ListViewCurves.SelectedItems.Count == 1)
            {
                ButtonsEnabled = true;
            }
            this.ButtonDeleteCurve.Enabled = ButtonsEnabled;
            this.ButtonEditCurve.Enabled = ButtonsEnabled;
        }

        /// <summary>
        /// Event handler for when the delete curve button is pressed.
        /// This will remove the curve file from the list view and in the file system.
        /// </summary>
        private void ButtonDeleteCurve_Click(object sender, EventArgs e)
        {
            if (ListViewCurves.SelectedItems.Count != 1)
                return;

            if (MessageBox.Show(string.Format(@"Really delete '{0}'?", ListViewCurves.SelectedItems[0].Text),
                @"Confirm Delete Curve",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            string ErrorMessageTitle = @"Failed to Delete Curve File";

            // Find out the configuration file.
            CurveFromPointsFile Configuration = ListViewCurves.SelectedItems[0].Tag as CurveFromPointsFile;

            // We need to remove the active curve if it exists.
            string CurveFileName = Path.ChangeExtension(Path.GetFileName(Configuration.FilePath), m_Mode.ExportExtension);
            string ActiveCurveFile = Path.Combine(m_ActiveDirectory, CurveFileName);

            // Remove the inactive curve if it exists.
            string InactiveCurveFile = Path.Combine(this.m_InactiveDirectory, CurveFileName);

            string FileToDelete = string.Empty;
            // The active export is deleted first and the points file last. The first failure stops
            // the sequence and reports that path. If an export cannot be removed, the points file
            // remains and the curve stays listed.
            try
            {
                // Try to delete each file.
                FileToDelete = ActiveCurveFile;
                if (File.Exists(FileToDelete))
                    File.Delete(FileToDelete);

                FileToDelete = InactiveCurveFile;
                if (File.Exists(FileToDelete))
                    File.Delete(FileToDelete);

                FileToDelete = Configuration.FilePath;     
                if (File.Exists(FileToDelete))
                    File.Delete(FileToDelete);
            }
            catch
            {
                MessageBox.Show(FileToDelete,
                    ErrorMessageTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Repopulate the curve list.
            this.PopulateCurveList();
        }

        /// <summary>
        /// Event handler for when the form is closing.
        /// Forces all curves to be written to disk and keep a check for all
        /// writing exceptions should a forced exit be required.
        /// </summary>
        private void SolmeRenSplash_FormClosing(object sender, FormClosingEventArgs e)
        {
            // About the most we can cope with before the indicator is too restricted in terms
            // of colour and usefulness.
            int iMaximumActiveCurves = 20;
            int iCountActiveCurves = 0;
            foreach (ListViewItem item in ListViewCurves.Items)
            {
                if (item.Checked)
                {
                    iCountActiveCurves++;
                }
            }

            // Check number of active curves.
            if (iCountActiveCurves > iMaximumActiveCurves)
            {
                MessageBox.Show(
                    string.Format(@"The maximum number of active curves is {0}.", iMaximumActiveCurves),
                    @"Too Many Active Curves",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // Stop the form from closing.
                e.Cancel = true;
            }

            // Process any changes that have been made in the list view.
            // Write the exported curve file for each updated curve in the list.

            // This will loop through each curve file listed.
            bool AbnormalFormExit = false;
            // For every listed curve, the inactive export is rewritten when ExportIsRequired says
            // so. A checked curve also gets an active export. An unchecked curve has its active
            // export removed, so the active directory follows the checkboxes.
            foreach (ListViewItem Item in ListViewCurves.Items)
            {
                // Get the curve name.
                CurveFromPointsFile Configuration = Item.Tag as CurveFromPointsFile;

                // Clone this mode in inactive state.
                ICurveEditorMode LocalMode = this.m_Mode.CloneMode(false);
                // This uses a per-curve clone so that m_Mode keeps its own settings.
                LocalMode.ApplySettingsToMode(Configuration);

                // First export to the inactive location which will be always required.
                // Work out the possible export locations for each directory.
                string PointsFile = Configuration.FilePath;

                // Export file is same as points file with different extension.
                string CurveFile = Path.GetFileName(Path.ChangeExtension(PointsFile, LocalMode.ExportExtension));

                // Active file location.
                string ActiveCurveFile = Path.Combine(this.m_ActiveDirectory, CurveFile);

                // Inactive file location.
                string InactiveCurveFile = Path.Combine(this.m_InactiveDirectory, CurveFile);
                try
                {
                    // Write the files always.
                    if (LocalMode.ExportIsRequired(Configuration, InactiveCurveFile))
                    {
                        // StreamWriter creates or truncates the file, so an existing export is
                        // fully replaced.
                        using (StreamWriter Output = new StreamWriter(InactiveCurveFile))
                        {
                            // This will write the actual curve file.
                            LocalMode.ExportCurve(Configuration, Output, CurveFile);
                            // Close the stream.
                            Output.Close();
                        }
                    }
                }
                catch
                {
                    // Failed to write the curve file.
                    AbnormalFormExit = true;

                    // Report we failed to write the export file.
                    MessageBox.Show(InactiveCurveFile,
                        @"Failed to Write Curve File",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }

                // Check if is selected and copy to active curve list.
                if (Item.Checked)
                {
                    try
                    {
                        // Write the active file if required.
                        if (LocalMode.ExportIsRequired(Configuration, ActiveCurveFile))
                        {
                            using (StreamWriter Output = new StreamWriter(ActiveCurveFile))
                            {
                                // Write the curve file to the active file.
                                LocalMode.ExportCurve(Configuration, Output, CurveFile);
                                // Close the stream to actually write the file.
                                Output.Close();
                            }
                        }
                    }
                    catch
                    {
                        // Failed to write the curve file.
                        AbnormalFormExit = true;

                        // Report we failed to write the export file.
                        MessageBox.Show(ActiveCurveFile,
                            @"Failed to Write Curve File",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
                else
                {
                    try
                    {
                        // Ensure that the active curve file does not exist.
                        if (File.Exists(ActiveCurveFile))
                            File.Delete(ActiveCurveFile);
                    }
                    catch
                    {
                        // Failed to delete the active curve file.
                        AbnormalFormExit = true;

                        // Report we failed to delete the active curve file.
                        MessageBox.Show(ActiveCurveFile,
                            "Failed to Delete Curve File",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }

            // If we have had abnormal errors while trying to save the curve files, ask the
            // user if they want to exit or not.
            if (AbnormalFormExit)
            {
                // OK lets the form close despite the errors. Cancel keeps it open and reloads the
                // list from disk.
                DialogResult CurveEditorResult = MessageBox.Show(
                    @"There were errors while writing curve configuration, do you really want to exit?",
                    @"Really Exit?",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question);
                if (CurveEditorResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    // Stop the form from closing.
                    e.Cancel = true;

                    // Reset the state of the form.
                    this.PopulateCurveList();
                }
            }
        }

        /// <summary>
        /// Event handler for when the form should exit.
        /// </summary>
        private void ButtonExit_Click(object sender, EventArgs e)
        {
            // Trigger the close function.
            this.Close();
        }

        /// <summary>
        /// Event handler for when an item in the list view is checked or unchecked.
        /// </summary>
        private void ListViewCurves_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Match the state of the list view to our internal representation.
            if (e.Item.Checked)
            {
                // Keeps m_ActiveList in step with the checkboxes. FormClosing reads the checkboxes
                // when it writes or removes active exports.
                ActivateCurveByName(e.Item.Text);
            }
            else
            {
                DeactiveCurveByName(e.Item.Text);
            }

            // Update the label.
            this.UpdateCounterLabel();
        }
    }
}
