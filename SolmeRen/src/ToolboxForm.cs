/*
 * Main MDI parent window that opens project files as ProjectManager child windows and keeps its
 * own window layout between runs. Projects arrive from the Open dialog, the recent-files menu,
 * drag and drop, the New and Import commands, the list restored from the last session and the
 * command line, and all of these go through OpenProject. OpenProject focuses an existing child for
 * an already open file instead of opening a second one. Window state, position and size are read
 * from application settings on load and written back on closing. The remaining handlers arrange
 * child windows, show help, and export a device's ICD file.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Fenlelio;
using Fenlelio.SolmeRen.Templates;
using SolmeRen.ImportExport;
using SolmeRen.StoreState;

namespace SolmeRen
{
    public partial class ToolboxForm : Form
    {
        /// <summary>
        /// Command-line arguments are only stored here; they are processed at the end of
        /// ToolboxForm_Load, after the window is shown and previous projects are restored. All four
        /// strips share one renderer instance.
        /// </summary>
        public ToolboxForm(string[] args)
        {
            InitializeComponent();
            ToolStripSilverRenderer renderer = new ToolStripSilverRenderer();
            toolStrip1.Renderer = renderer;
            menuStrip1.Renderer = renderer;
            mdiToolStrip.Renderer = renderer;
            statusStrip1.Renderer = renderer;

            // The help path is resolved once; the Contents and Index handlers check that the file
            // exists on each click and do nothing if it is missing.
            _helpFilePath = Path.Combine(SolmeRenPaths.ApplicationDirectory, "SolmeRenUserManual.chm");
            CommandLineArguments = args;
            SingleInstanceBackgroundTaskForm.Initialise();
        }

        /// <summary>
        /// The ProjectManager returned by OpenProject is discarded here, so callers cannot tell
        /// whether a new window was opened.
        /// </summary>
        public void LoadSolmeRenProject(string fileName)
        {
            OpenProject(fileName);
        }

        /// <summary>
        /// The toolbar Cascade and Tile buttons are wired to these same handlers in the designer,
        /// so menu and toolbar always behave alike.
        /// </summary>
        private void cascadeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tileVerticallyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void tileHorizontallyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void arrangeIconsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        /// <summary>
        /// With no child windows these loops simply do nothing.
        /// </summary>
        private void minimizeAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            foreach (Form childForm in MdiChildren)
            {
                childForm.WindowState = FormWindowState.Minimized;
            }
        }

        private void maximizeAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            foreach (Form childForm in MdiChildren)
            {
                childForm.WindowState = FormWindowState.Maximized;
            }
        }

        private void restoreAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            foreach (Form childForm in MdiChildren)
            {
                childForm.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Position and size are applied while the form is hidden, so it becomes visible at the
        /// restored bounds. The recent-files items are built before Show.
        /// </summary>
        private void ToolboxForm_Load(object sender, EventArgs e)
        {
            Hide();

            RestoreToolboxWindowPosition();
            MruList.CreateInitialMruMenuItems(openRecentToolStripMenuItem, mruMenuItem_Click);

            Show();

            UpgradeSettingsConfigIfVersionChanged();
            // Command-line files are opened after the restored projects; a file that was already
            // restored only gets focus, because OpenProject skips files that are already open.
            RestoreOpenProjects.RestorePreviouslyOpenProjects(OpenProject);

            LoadProjectFilesSpecifiedByCommandLineArguments();
        }

        /// <summary>
        /// Upgrade runs once per new assembly version because the current version is stored
        /// straight afterwards. The settings are written to disk only by the Save call in
        /// ToolboxForm_FormClosing.
        /// </summary>
        private static void UpgradeSettingsConfigIfVersionChanged()
        {
            string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (Properties.Settings.Default.ApplicationVersion != currentVersion)
            {
                // If application has been version upgraded, Settings.Default.Upgrade() will import settings from the previous version of the application
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.ApplicationVersion = currentVersion;
            }
        }

        /// <summary>
        /// Point.Empty and Size.Empty mean nothing was saved, so the designer's default location
        /// and size stay in effect.
        /// </summary>
        private void RestoreToolboxWindowPosition()
        {
            if (Properties.Settings.Default.StoreWindowPositions)
            {
                if (Properties.Settings.Default.WindowPosition != Point.Empty)
                {
                    Location = Properties.Settings.Default.WindowPosition;
                }

                if (Properties.Settings.Default.WindowSize != Size.Empty)
                {
                    Size = Properties.Settings.Default.WindowSize;
                }

                // If the saved location is not visible on any screen (checked by WindowsUtils with
                // the value 20), the window falls back to 600x600 centred on the screen.
                if (!WindowsUtils.IsItemVisibleOnScreen(Location, 20))
                {
                    Size = new Size(600, 600);
                    CenterToScreen();
                }

                // A window closed while minimized is reopened as Normal, so the application never
                // starts minimized.
                if (Properties.Settings.Default.WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                }
                else
                {
                    WindowState = Properties.Settings.Default.WindowState;
                }
            }
        }

        /// <summary>
        /// Only arguments ending in ".rpf" (any case) are opened; other arguments are ignored. Each
        /// file has its own try block, so a failure shows an error and the loop moves on to the
        /// next argument.
        /// </summary>
        private void LoadProjectFilesSpecifiedByCommandLineArguments()
        {
            foreach (string arg in CommandLineArguments)
            {
                try
                {
                    if (arg.EndsWith(".rpf", StringComparison.InvariantCultureIgnoreCase))
                    {
                        OpenProject(arg);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error Opening Cyteno Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                OpenProject(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// The recent-file item's Name holds the full file path. A missing file is reported, but
        /// its entry stays in the list.
        /// </summary>
        private void mruMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem menuItem = (ToolStripItem)sender;
            if (File.Exists(menuItem.Name))
            {
                OpenProject(menuItem.Name);
            }
            else
            {
                string message = string.Format("File \"{0}\" not found.", menuItem.Name);
                MessageBox.Show(message, "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the new child window, or null when the file was already open (the existing
        /// window is focused) or when the new form comes back already disposed. Matching uses exact
        /// string equality of ProjectFileName, so the same file given with different casing or as a
        /// relative path opens a second window.
        /// </summary>
        private ProjectManager OpenProject(string fileName)
        {
            bool projectOpen = false;
            ProjectManager previewForm = null;

            foreach (Form child in MdiChildren)
            {
                if (child is ProjectManager && ((ProjectManager)child).ProjectFileName == fileName)
                {
                    projectOpen = true;
                    child.Focus();
                    break;
                }
            }

            if (!projectOpen)
            {
                previewForm = new ProjectManager(fileName);
                if (!previewForm.IsDisposed)
                {
                    // Only projects whose window survives construction are added to the
                    // recent-files list.
                    MruList.AddEntry(fileName);
                    previewForm.MdiParent = this;
                    previewForm.Show();
                }
            }

            return previewForm;
        }

        /// <summary>
        /// Any exception from creating the file or opening it is shown in a plain message box, and
        /// no window is opened.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewProjectForm newProject = new NewProjectForm();
            if (newProject.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ProjectFileUtilities.CreateProjectFile(newProject.ProjectFileName);
                    OpenProject(newProject.ProjectFileName);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }
        }

        /// <summary>
        /// WindowState is saved as it is, but position and size come from the window's normal
        /// bounds, so a maximized window still records the bounds it restores to. Save also
        /// persists the ApplicationVersion set during the settings upgrade.
        /// </summary>
        private void ToolboxForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.WindowState = WindowState;

            Rectangle normalBounds = WindowsUtils.GetNormalWindowSize(Handle);
            Properties.Settings.Default.WindowPosition = normalBounds.Location;
            Properties.Settings.Default.WindowSize = normalBounds.Size;

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Every dropped ".rpf" file is opened; other dropped files are skipped. This check uses
        /// the current culture, while the command-line check uses the invariant culture.
        /// </summary>
        private void ToolboxForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string file in fileNames)
                {
                    if (file.EndsWith(".rpf", true, CultureInfo.CurrentCulture))
                    {
                        OpenProject(file);
                    }
                }
            }
        }

        /// <summary>
        /// The Copy effect is offered for any dragged data; filtering happens only in
        /// ToolboxForm_DragDrop.
        /// </summary>
        private void ToolboxForm_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox box = new AboutBox();
            box.ShowDialog();
        }

        private void ToolboxForm_MdiChildActivate(object sender, EventArgs e)
        {
            // Mono raises MdiChildActivate again from Activate, even for the active child, so the
            // handler does not re-enter itself.
            if (ActiveMdiChild != null && !_activatingMdiChild)
            {
                // The flag stays set only for the duration of the nested Activate call, so the
                // next real child switch is handled again.
                _activatingMdiChild = true;
                Form activeForm = ActiveMdiChild;
                activeForm.Activate();
                _activatingMdiChild = false;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OptionsForm frmOptions = new OptionsForm();
            frmOptions.ShowDialog();
        }

        /// <summary>
        /// The import result is opened only when ImportProjectFromArchive reports success.
        /// </summary>
        private void importProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportProject import = new ImportProject();

            if (import.ImportProjectFromArchive())
            {
                OpenProject(import.ProjectFileName);
            }
        }

        private void backgroundTasksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SingleInstanceBackgroundTaskForm.Show();
        }

        /// <summary>
        /// The user picks a device template, which must have the "IEC 61850" capability. The first
        /// .icd file in the device's folder is then copied, overwriting any existing file, to the
        /// path chosen in the save dialog, and the template's full name is written into the copy.
        /// If the folder has no .icd file, nothing is exported and no message is shown.
        /// </summary>
        private void iEC61850ICDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NodeType deviceNodeType = NodeTypes.GetNodeTypeConfiguration("FenlelioDevice");
            FormDeviceTemplateSelect fileSelect = new FormDeviceTemplateSelect(SolmeRenPaths.TemplateDirectory, deviceNodeType.Features, SolmeRenPaths.CapabilitiesDirectory);
            fileSelect.StartPosition = FormStartPosition.CenterParent;
            if (fileSelect.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (!fileSelect.SelectedDevice.HasCapabilityByName("IEC 61850"))
                    {
                        MessageBox.Show("The selected device does not support IEC 61850.", "Invalid Device Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        SaveFileDialog icdExport = new SaveFileDialog();
                        // The suggested file name is the template variant, and the dialog starts
                        // in the default project path.
                        icdExport.FileName = fileSelect.SelectedDevice.TemplateName.Variant;
                        icdExport.Filter = "ICD File (*.icd)|*.icd";
                        icdExport.Title = "Export ICD File";
                        icdExport.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                        icdExport.RestoreDirectory = true;
                        icdExport.OverwritePrompt = true;

                        if (icdExport.ShowDialog() == DialogResult.OK)
                        {
                            // Find the ICD file in Device Directory
                            string icdFile = String.Empty;
                            foreach (string file in Directory.GetFiles(fileSelect.SelectedDevice.DevicePath, "*.icd"))
                            {
                                // Directory.GetFiles with a three-letter extension pattern also
                                // matches longer extensions such as ".icdx", so the suffix is
                                // checked again here.
                                if (file.EndsWith(".icd", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    icdFile = file;
                                    break;
                                }
                            }
                            if (icdFile != String.Empty)
                            {
                                File.Copy(icdFile, icdExport.FileName, true);
                                SclFileUtilities.SetTemplateName(icdExport.FileName, fileSelect.SelectedDevice.TemplateName.FullName);
                                string message = string.Format("Successfully exported file to '{0}'.", icdExport.FileName);
                                MessageBox.Show(message, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        icdExport.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error Exporting Device ICD", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            fileSelect.Dispose();
        }

        /// <summary>
        /// The toolbar Help button uses this handler too. Without the help file, both help commands
        /// do nothing.
        /// </summary>
        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (File.Exists(_helpFilePath))
            {
                Help.ShowHelp(this, _helpFilePath, HelpNavigator.TableOfContents);
            }
        }

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (File.Exists(_helpFilePath))
            {
                Help.ShowHelp(this, _helpFilePath, HelpNavigator.Index);
            }
        }
    }
}
