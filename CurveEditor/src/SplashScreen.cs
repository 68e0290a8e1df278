/*
 * Start menu form. It links the designer's "New Curve" buttons to the known editor modes and opens
 * existing curve files through the modes' file handlers. If no mode comes from the handler or the
 * file's hint, it asks the user to pick one. It also launches the relay file manager and an editor
 * opened from a file given at startup. The known mode list is shared by all these paths. While a
 * child form is shown, this form hides itself, and it shows itself again when the child closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Fenlelio.FileManager;

namespace CurveEditor
{
    public partial class SplashScreen : Form
    {
        /// <summary>
        /// Set only by the constructor that takes a file and read in SplashScreen_Load.
        /// </summary>
        private String m_OpenFileOnLoad;
        /// <summary>
        /// Drives the button tagging, the file handler lookup and the mode choice offered when a
        /// loaded curve has no mode.
        /// </summary>
        private List<ICurveEditorMode> m_KnownModes;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen"/> class.
        /// </summary>
        public SplashScreen() 
        {
            // With an empty list no button gets a mode Tag, so the New Curve buttons keep their
            // designer text and ButtonNewCurve ignores their clicks.
            m_KnownModes = new List<ICurveEditorMode>();
            InitialiseSplashScreen();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen"/> class.
        /// </summary>
        /// <param name="KnownModes">The known modes.</param>
        public SplashScreen(List<ICurveEditorMode> KnownModes)
        {
            m_KnownModes = KnownModes;
            InitialiseSplashScreen();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen"/> class.
        /// Opens curve file from specified file passed as a parameter and opens the curve editor with the loaded curve.
        /// </summary>
        /// <param name="KnownModes"></param>
        /// <param name="OpenFileOnLoad"></param>
        public SplashScreen(List<ICurveEditorMode> KnownModes, String OpenFileOnLoad)
            :this(KnownModes)
        {
            // Assigned after the chained constructor has built the form. It is still in time,
            // because the Load event runs only when the form is first shown.
            m_OpenFileOnLoad = OpenFileOnLoad;
        }

        private void InitialiseSplashScreen()
        {
            // Must run before the loop, since GroupBoxNew and its buttons are created here.
            InitializeComponent();

            // Find all buttons in group box that correspond to modes and set their tag to the ICurveEditorMode;
            foreach (ICurveEditorMode Mode in m_KnownModes)
            {
                bool foundButton = false;
                // A mode is matched to the button whose current Text equals its ModeName, so each
                // ModeName must match one of the designer texts. Once matched, the Text becomes
                // the display name. A second mode with the same ModeName then finds no button,
                // unless the display name equals the name.
                foreach (Control control in GroupBoxNew.Controls)
                {
                    if (control is Button)
                    {
                        Button button = control as Button;
                        if (button.Text == Mode.ModeName)
                        {
                            button.Tag = Mode;
                            button.Text = Mode.ModeDisplayName;
                            foundButton = true;
                            break;
                        }
                    }
                }
                if (!foundButton)
                {
                    // Any unmatched mode makes the constructor throw, so the form is never shown.
                    throw new NotSupportedException("Mode not supported!");
                }
            }
        }

        /// <summary>
        /// Launches the curve manager form. If required will launch an open file dialog to allow the user to select a file.
        /// </summary>
        /// <param name="AskForFile"></param>
        private void OpenRelayCurveManager(Boolean AskForFile)
        {
            // Each mode adds its export extension to the manager's file types and its handlers to
            // the collection used to build the dialog filters.
            List<FileManagerForm.FileTypeInfo> files = new List<FileManagerForm.FileTypeInfo>();
            CurveFileHandlerCollection filehandler = new CurveFileHandlerCollection();
            foreach (ICurveEditorMode Mode in m_KnownModes)
            {
                files.Add(new FileManagerForm.FileTypeInfo(Mode.ExportExtension, Mode.ModeName, 10));
                filehandler.AddHandler(Mode.FileHandlers);

               
            }
            // Adds the .M_CRV type with an empty mode name.
            files.Add(new FileManagerForm.FileTypeInfo(".M_CRV", "", 10));// Allows the default curve file type.

            using (var Form = new FileManagerForm(files.ToArray()))
            {
                Form.Icon = this.Icon;
                // True for the send button: the user picks a file first, and cancelling returns
                // without opening the manager. False for the manage button, which opens the
                // manager at once.
                if (AskForFile)
                {
                    var o = new OpenFileDialog();
                    o.Title = "Select Curve File";
                    // The handler filter and the appended m_crv entry are joined with "|", the
                    // separator between entries in an OpenFileDialog filter.
                    o.Filter = AddCurve.CreateFileDialogFilterString(filehandler, true);
                    o.Filter +="|Curve File (*.m_crv)|*.m_crv";
                    o.CheckFileExists = true;
                    o.AddExtension = true;
                    if (o.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Form.FileName = o.FileName;
                    }
                    else
                    {
                        return;
                    }
                }

                Form.Title = "Curve Files";
                Form.OpenDialogFilterText = AddCurve.CreateFileDialogFilterString(filehandler, false);
                Form.OpenDialogFilterText += "|Curve File (*.m_crv)|*.m_crv";
                Form.OpenDialogTitleText = "Select Curve File";
                Form.ShowDialog();
                
            }
        }

        private void LaunchCurveEditorWithLoadedCurve(CurveFromFile LoadedCurve, ICurveEditorMode LoadedMode)
        {
            // A null curve returns without any message.
            if (LoadedCurve == null) return;
            DialogResult result;
            // Cancelling or closing the mode picker abandons the open, and no editor is created.
            if (LoadedMode == null) // no mode found to open the curve with. Get the user to select a mode to open the curve in.
            {
                MessageBox.Show("Unable to determine the type of curve. Please select the desired operating mode.", "No Curve Type", MessageBoxButtons.OK, MessageBoxIcon.Information);
                var ModeSelect = new CurveEditorModeSelect(m_KnownModes);
                ModeSelect.StartPosition = FormStartPosition.CenterParent;
                result = ModeSelect.ShowDialog();
                if (result == DialogResult.OK)
                {
                    LoadedMode = ModeSelect.SelectedMode;
                }
                else
                {
                    return;
                }
            }

            var CurveEditorForm = new CurveEditorForm(LoadedMode, LoadedCurve);
            ShowChildForm(CurveEditorForm);
        }

        /// <summary>
        /// Both out values start null and stay null unless the user confirms a file. A cancelled
        /// dialog's result is returned as it is, so callers treat any result other than OK as
        /// "nothing opened".
        /// </summary>
        private static DialogResult OpenExistingCurve(List<ICurveEditorMode> KnownModes, out CurveFromFile OpenedCurve, out ICurveEditorMode Mode)
        {
            OpenedCurve = null;
            Mode = null;
            var Dialog = new OpenFileDialog();
            CurveFileHandlerCollection curvetypes = AddCurve.GetActiveFileHandlersCollection(KnownModes);
            string filetypes = AddCurve.CreateFileDialogFilterString(curvetypes, true);
            Dialog.Filter = filetypes;
            // FilterIndex is one-based, so this preselects the second entry of the generated
            // filter string.
            Dialog.FilterIndex = 2;
            Dialog.Multiselect = false;

            DialogResult result = Dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                result = OpenExistingCurve(KnownModes, Dialog.FileName, out OpenedCurve, out Mode);
            }
            return result;
        }

        /// <summary>
        /// Tries to open the specified file as a curve file.
        /// </summary>
        /// <param name="KnownModes"></param>
        /// <param name="Filename"></param>
        /// <param name="OpenedCurve"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        private static DialogResult OpenExistingCurve(List<ICurveEditorMode> KnownModes,
                                                    String Filename,
                                                    out CurveFromFile OpenedCurve,
                                                    out ICurveEditorMode Mode)
        {
            OpenedCurve = null;
            Mode = null;

            var curvetypes = AddCurve.GetActiveFileHandlersCollection(KnownModes);
            // The handler is chosen from the file name. With no handler the open fails with Abort
            // before any read is tried.
            CurveFileHandler handler = curvetypes.GetHandlerForFile(Filename);
            if (handler == null)
            {
                return DialogResult.Abort;
            }
            // Any exception from reading the file gives Abort, and OpenedCurve stays null when
            // ReadCurve throws.
            try
            {
                OpenedCurve = handler.ReadCurve(Filename);
                Mode = handler.Mode;

                // A handler without its own mode may still yield a points file that names a mode.
                // The first known mode whose ModeName equals that hint is used. If none matches,
                // Mode stays null.
                if (Mode == null && OpenedCurve is CurveFromPointsFile)
                {
                    var PointsFile = OpenedCurve as CurveFromPointsFile;
                    if (!String.IsNullOrEmpty(PointsFile.ModeNameHint))
                    {
                        foreach (ICurveEditorMode mode in KnownModes)
                        {
                            if (mode.ModeName == PointsFile.ModeNameHint)
                            {
                                Mode = mode;
                                break;
                            }
                        }
                    }
                }

                // OK is returned even when Mode is still null. LaunchCurveEditorWithLoadedCurve
                // then asks the user for the mode.
                return DialogResult.OK;
            }
            catch
            {
                return DialogResult.Abort;
            }
        }

        private void ButtonNewCurve(object sender, EventArgs e)
        {
            // Buttons that InitialiseSplashScreen did not match keep a null Tag, so clicking them
            // does nothing.
            if (!(sender is Button)) return;
            var button = sender as Button;
            if (!(button.Tag is ICurveEditorMode)) return;
            var mode = button.Tag as ICurveEditorMode;

            var CurveEditorForm = new CurveEditorForm(mode);
            ShowChildForm(CurveEditorForm);
        }

        private void ShowChildForm(Form Form)
        {
            // Shown hides this form and FormClosed shows it again, so only one of the two forms is
            // visible at a time.
            Form.Shown += new EventHandler(ChildFormShown);
            Form.FormClosed += new FormClosedEventHandler(ChildFormClosed);
            // Editors opened from here are marked StandAlone before they are shown.
            if (Form is CurveEditorForm)
            {
                (Form as CurveEditorForm).InstanceMode = CurveEditorForm.eCurveEditorInstanceMode.StandAlone;
            }
            // ShowDialog blocks until the child closes, so the calling click or Load handler
            // resumes only after that.
            Form.ShowDialog();
        }

        private void openProjectButton_Click(object sender, EventArgs e)
        {
            CurveFromFile OpenedCurve;
            ICurveEditorMode Mode;
            DialogResult result = OpenExistingCurve(m_KnownModes, out OpenedCurve, out Mode);
            if (result != DialogResult.OK) return;
            LaunchCurveEditorWithLoadedCurve(OpenedCurve, Mode);
        }

        private void viewCurveFilesButton_Click(object sender, EventArgs e)
        {
            OpenRelayCurveManager(false);
        }

        private void sendCurveFileButton_Click(object sender, EventArgs e)
        {
            OpenRelayCurveManager(true);
        }

        /// <summary>
        /// Updates the description box as the mouse enters a button. A Tag of any other type leaves
        /// the previous text in place.
        /// </summary>
        private void SplashButton_MouseEnter(object sender, EventArgs e)
        {
            if (!(sender is Button)) return;
            var button = sender as Button;
            if (button.Tag is string)
            {
                // The designer Tags hold a literal backslash-r-backslash-n sequence, not line
                // breaks. It is replaced here with real line breaks for the multiline box.
                textBox1.Text = (button.Tag as string).Replace(@"\r\n", "\r\n");
            }
            else if (button.Tag is ICurveEditorMode)
            {
                var Mode = button.Tag as ICurveEditorMode;
                // Mode buttons show the mode's own description for creating a new curve.
                textBox1.Text = Mode.ModeCreateNewDescription;
            }
        }

        #region Form Launching.
        private void ChildFormClosed(object sender, FormClosedEventArgs e)
        {
            this.Show();
        }

        private void ChildFormShown(object sender, EventArgs e)
        {
            this.Hide();
        }
        #endregion

        /// <summary>
        /// Runs once, when the form is first shown. On a missing file or a failed open it shows an
        /// error and leaves the splash screen open for normal use.
        /// </summary>
        private void SplashScreen_Load(object sender, EventArgs e)
        {
            //if the SplashScreen was created passing a filename argument, open it on load.
            if (!String.IsNullOrEmpty(m_OpenFileOnLoad))
            {
                // check file exists.
                if (!File.Exists(m_OpenFileOnLoad))
                {
                    MessageBox.Show(String.Format("Curve file does not exist: '{0}'", m_OpenFileOnLoad), "Curve File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // try and open the file as a file.
                CurveFromFile OpenedCurve;
                ICurveEditorMode Mode;
                // A result other than OK covers both a file with no matching handler and a read
                // that threw.
                DialogResult result = OpenExistingCurve(m_KnownModes, m_OpenFileOnLoad, out OpenedCurve, out Mode);
                if (result != DialogResult.OK)
                {
                    MessageBox.Show(String.Format("Failed to open file as a curve: '{0}'", m_OpenFileOnLoad), "Can't Open File as Curve", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                LaunchCurveEditorWithLoadedCurve(OpenedCurve, Mode);
            }
        }
    }
}
