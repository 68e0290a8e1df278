/*
 * A fixed options dialog whose read-only properties read straight from its controls and keep no
 * copies, so they give whatever the user left set. The character limit starts at 20, and every
 * filter box starts unchecked. The caller can hide the create template button, which opens a
 * separate download dialog.
 */
using System;
using System.Windows.Forms;

namespace LanguageEditor
{
    /// <summary>
    /// Editor options: the character limit for alternate texts, and the text filters of the Misc
    /// Text and All Text tabs. The editor reads the values after the dialog closes.
    /// </summary>
    public class OptionsForm : Form
    {
        private Label maxCharactersLabel;
        private NumericUpDown maxCharactersUpDown;
        private CheckBox restrictInputCheckBox;
        private GroupBox filterGroupBox;
        private CheckBox filterFullStopsCheckBox;
        private CheckBox filterUnderscoresCheckBox;
        private CheckBox filterHyphensCheckBox;
        private CheckBox filterAtSignsCheckBox;
        private Button createTemplateButton;
        private Button okButton;

        /// <summary>
        /// Cast from the up-down's decimal value; the control's range keeps it within 1 to 255.
        /// </summary>
        public int MaxNumCharacters
        {
            get { return (int)maxCharactersUpDown.Value; }
        }

        public bool RestricInputToMaxCharacters
        {
            get { return restrictInputCheckBox.Checked; }
        }

        public bool FilterFullStops
        {
            get { return filterFullStopsCheckBox.Checked; }
        }

        public bool FilterUnderscores
        {
            get { return filterUnderscoresCheckBox.Checked; }
        }

        public bool FilterHyphens
        {
            get { return filterHyphensCheckBox.Checked; }
        }

        public bool FilterAtSigns
        {
            get { return filterAtSignsCheckBox.Checked; }
        }

        /// <summary>
        /// The only property the caller can set; it toggles whether the create template button is
        /// shown.
        /// </summary>
        public bool ShowCreateTemplateButton
        {
            get { return createTemplateButton.Visible; }
            set { createTemplateButton.Visible = value; }
        }

        public OptionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A template is read from a relay and saved as a project file (.rlp).
        /// </summary>
        private void createTemplateButton_Click(object sender, EventArgs e)
        {
            // The download dialog is shown modally over this one and disposed when it closes; its
            // result is not used here.
            using (DownloadTemplateForm downloadTemplateForm = new DownloadTemplateForm())
            {
                downloadTemplateForm.ShowDialog(this);
            }
        }

        private void InitializeComponent()
        {
            this.maxCharactersLabel = new Label();
            this.maxCharactersUpDown = new NumericUpDown();
            this.restrictInputCheckBox = new CheckBox();
            this.filterGroupBox = new GroupBox();
            this.filterFullStopsCheckBox = new CheckBox();
            this.filterUnderscoresCheckBox = new CheckBox();
            this.filterHyphensCheckBox = new CheckBox();
            this.filterAtSignsCheckBox = new CheckBox();
            this.createTemplateButton = new Button();
            this.okButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.maxCharactersUpDown)).BeginInit();
            this.filterGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // maxCharactersLabel
            // 
            this.maxCharactersLabel.AutoSize = true;
            this.maxCharactersLabel.Location = new System.Drawing.Point(12, 14);
            this.maxCharactersLabel.Name = "maxCharactersLabel";
            this.maxCharactersLabel.Text = "Maximum number of characters:";
            // 
            // maxCharactersUpDown
            // 
            this.maxCharactersUpDown.Location = new System.Drawing.Point(200, 12);
            this.maxCharactersUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.maxCharactersUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.maxCharactersUpDown.Name = "maxCharactersUpDown";
            this.maxCharactersUpDown.Size = new System.Drawing.Size(60, 20);
            this.maxCharactersUpDown.TabIndex = 0;
            this.maxCharactersUpDown.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // restrictInputCheckBox
            // 
            this.restrictInputCheckBox.AutoSize = true;
            this.restrictInputCheckBox.Location = new System.Drawing.Point(15, 40);
            this.restrictInputCheckBox.Name = "restrictInputCheckBox";
            this.restrictInputCheckBox.TabIndex = 1;
            this.restrictInputCheckBox.Text = "Restrict input to this maximum";
            // 
            // filterGroupBox
            // 
            this.filterGroupBox.Controls.Add(this.filterFullStopsCheckBox);
            this.filterGroupBox.Controls.Add(this.filterUnderscoresCheckBox);
            this.filterGroupBox.Controls.Add(this.filterHyphensCheckBox);
            this.filterGroupBox.Controls.Add(this.filterAtSignsCheckBox);
            this.filterGroupBox.Location = new System.Drawing.Point(12, 68);
            this.filterGroupBox.Name = "filterGroupBox";
            this.filterGroupBox.Size = new System.Drawing.Size(300, 116);
            this.filterGroupBox.TabIndex = 2;
            this.filterGroupBox.Text = "Hide original texts containing";
            // 
            // filterFullStopsCheckBox
            // 
            this.filterFullStopsCheckBox.AutoSize = true;
            this.filterFullStopsCheckBox.Location = new System.Drawing.Point(9, 20);
            this.filterFullStopsCheckBox.Name = "filterFullStopsCheckBox";
            this.filterFullStopsCheckBox.TabIndex = 0;
            this.filterFullStopsCheckBox.Text = "Full stops (.)";
            // 
            // filterUnderscoresCheckBox
            // 
            this.filterUnderscoresCheckBox.AutoSize = true;
            this.filterUnderscoresCheckBox.Location = new System.Drawing.Point(9, 43);
            this.filterUnderscoresCheckBox.Name = "filterUnderscoresCheckBox";
            this.filterUnderscoresCheckBox.TabIndex = 1;
            this.filterUnderscoresCheckBox.Text = "Underscores (_)";
            // 
            // filterHyphensCheckBox
            // 
            this.filterHyphensCheckBox.AutoSize = true;
            this.filterHyphensCheckBox.Location = new System.Drawing.Point(9, 66);
            this.filterHyphensCheckBox.Name = "filterHyphensCheckBox";
            this.filterHyphensCheckBox.TabIndex = 2;
            this.filterHyphensCheckBox.Text = "Hyphens (-)";
            // 
            // filterAtSignsCheckBox
            // 
            this.filterAtSignsCheckBox.AutoSize = true;
            this.filterAtSignsCheckBox.Location = new System.Drawing.Point(9, 89);
            this.filterAtSignsCheckBox.Name = "filterAtSignsCheckBox";
            this.filterAtSignsCheckBox.TabIndex = 3;
            this.filterAtSignsCheckBox.Text = "At signs (@)";
            // 
            // createTemplateButton
            // 
            this.createTemplateButton.Location = new System.Drawing.Point(12, 196);
            this.createTemplateButton.Name = "createTemplateButton";
            this.createTemplateButton.Size = new System.Drawing.Size(120, 23);
            this.createTemplateButton.TabIndex = 3;
            this.createTemplateButton.Text = "Create Template...";
            this.createTemplateButton.Click += new EventHandler(this.createTemplateButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(237, 196);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(324, 231);
            this.Controls.Add(this.maxCharactersLabel);
            this.Controls.Add(this.maxCharactersUpDown);
            this.Controls.Add(this.restrictInputCheckBox);
            this.Controls.Add(this.filterGroupBox);
            this.Controls.Add(this.createTemplateButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.maxCharactersUpDown)).EndInit();
            this.filterGroupBox.ResumeLayout(false);
            this.filterGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
