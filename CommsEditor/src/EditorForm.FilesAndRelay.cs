/*
 * Drives the editor's file handling and its exchange of files with a relay reached over USB. Menu
 * and toolbar handlers open or save .RPDC files, switch between the DNP3, EVT and Modbus views,
 * and start relay transfers once CheckThreadRunning and the compatibility checks allow it. Each
 * transfer starts a worker on a thread-pool thread and then blocks the UI thread in a modal
 * SplashForm. The worker hands back its result through the shared FoundFile or Success fields,
 * reads the progress-bar handle from ThisHandle and signals the splash form through TimeToClose.
 * RelayCommunications.FileExtension and TempFileName carry the current file type and path between
 * these steps, so each must be set before its worker starts. USB volume messages and the load
 * check update the connection state shown on the form.
 */
using System;
using SplashScreen;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ConnectionStatus;

namespace CommsEditor
{
    public partial class EditorForm : Form
    {
        private void DisableAllMenuItem_Click(object sender, EventArgs e)
        {
            EnableDisableAll(false);
        }

        /// <summary>
        /// Fetching is refused while the compatibility thread is running or when the editor mode is
        /// NotCompatible.
        /// </summary>
        private void GetDataMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckThreadRunning() && CompatibilityNonCompatibleCheck() && EditorType.EditorMode != EditorType.EditorCompatibility.NotCompatible)
            {
                // The flag is cleared explicitly, so a normal fetch reads the relay's current
                // files rather than the defaults requested by GetDefaultFiles_Click.
                RelayCommunications.GetDefaultFiles = false;
                GetDataClicked();
            }
        }

        private void SendEditedMenuItem_Click(object sender, EventArgs e)
        {
            SendClick(true);
        }

        private void SendAllMenuItem_Click(object sender, EventArgs e)
        {
            SendClick(false);
        }

        /// <summary>
        /// SendEdited is passed to SendAllFiles. True sends only the file types whose undo lists
        /// hold changes, false sends everything.
        /// </summary>
        private void SendClick(bool SendEdited)
        {
            // This runs before the thread and compatibility checks, so duplicate DNP3 points block
            // a send even when the relay is reachable.
            if (CheckDuplicateDNP("Send Failed"))
            {
                //Found duplicate points, do not allow files to be sent
                return;
            }
            if (!CheckThreadRunning() && CompatibilityNonCompatibleCheck() && EditorType.EditorMode != EditorType.EditorCompatibility.NotCompatible)
            {
                //Check that the relay is connected and files are not duplicate DNP3 Objects
                bool Sent = SendAllFiles(SendEdited);
                // SendAllFiles returns false only when a transfer started and a step failed. A
                // cancelled confirmation or an unopened file returns true and shows no warning
                // here.
                if (!Sent)
                {
                    MessageBox.Show("As the send failed, the file on the relay may now be corrupt, please re-send all the files to prevent any problems", "Send Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Unlike the send and fetch handlers, this one does not test EditorType.EditorMode, so a
        /// restart is allowed in NotCompatible mode.
        /// </summary>
        private void RestartRelayMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckThreadRunning() && CompatibilityNonCompatibleCheck())
            {
                RestartRelay();
            }
        }

        /// <summary>
        /// GetDefaultFiles is true only for the length of this fetch. It is reset afterwards so
        /// that later fetches get the normal files.
        /// </summary>
        private void GetDefaultFiles_Click(object sender, EventArgs e)
        {
            if (!CheckThreadRunning() && CompatibilityNonCompatibleCheck())
            {
                RelayCommunications.GetDefaultFiles = true;
                GetDataClicked();
                RelayCommunications.GetDefaultFiles = false;
            }
        }

        /// <summary>
        /// Returns true, after telling the user, when the CompatibilityCheck thread is in the
        /// Running state. Callers go ahead only on false.
        /// </summary>
        private bool CheckThreadRunning()
        {
            bool CheckingCompatibility = false;

            if (CompatibilityCheck.ThreadState == System.Threading.ThreadState.Running)
            {
                MessageBox.Show("Currently checking compatibility, as soon as this process has complete, please try again.", "Message 001: Checking compatibility with relay.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                CheckingCompatibility = true;
            }

            return CheckingCompatibility;
        }

        private void CheckRelayOnLoadMenuItem_Click(object sender, EventArgs e)
        {
            // Only the in-memory setting changes here. It persists once SaveOptionsMenuItem_Click
            // calls Settings.Default.Save.
            Properties.Settings.Default.CheckRelay = checkRelayOnLoadToolStripMenuItem.Checked;
        }

        private void FontMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the dialog returns OK.
            DialogResult result = FontDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                Properties.Settings.Default.DefaultFont = FontDialog.Font;
                SetDefaultCellStyle();
                // Bitmaps are redrawn for the three DNP3 grids only. The EVT and Modbus grids get
                // just the new cell style.
                ReDrawBitmaps(binoutDataGrid);
                ReDrawBitmaps(bininpDataGrid);
                ReDrawBitmaps(anainpDataGrid);
            }
        }

        private void SaveOptionsMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The dialog writes new colours to the settings and keeps the previous ones in its Old*
        /// properties. Each old colour is then replaced by its new one in every grid. A colour the
        /// user left unchanged is swapped for itself.
        /// </summary>
        private void PropertiesMenuItem_Click(object sender, EventArgs e)
        {
            ColourProperties ColourDialog = new ColourProperties();
            ColourDialog.ShowDialog();

            //Change all the cell background colours where the property has been changed
            ChangeBGColourForAll(ColourDialog.OldDefaultColour, Properties.Settings.Default.DefaultCellBGround);
            ChangeBGColourForAll(ColourDialog.OldDisabledColour, Properties.Settings.Default.DisabledCellBGround);
            ChangeBGColourForAll(ColourDialog.OldEditedColour, Properties.Settings.Default.EditedCellBGround);
            ChangeBGColourForAll(ColourDialog.OldReadOnlyColour, Properties.Settings.Default.ReadOnlyColour);

            //Refresh the datagrids with the new colours
            binoutDataGrid.Refresh();
            bininpDataGrid.Refresh();
            anainpDataGrid.Refresh();
            EVTDataGridView.Refresh();
            CoilsDataGrid.Refresh();
            InputsDataGrid.Refresh();
            InputRegDataGrid.Refresh();
            HoldingRegDataGrid.Refresh();

            // Read-only columns are recoloured after the per-cell swaps and grid refreshes, so
            // they take the current ReadOnlyColour.
            ColourAllReadOnlyColumns();

            RePaintGrids();
        }

        /// <summary>
        /// ChangeColour does the swap for one grid at a time across all eight grids: the three DNP3
        /// grids, the EVT grid and the four Modbus grids.
        /// </summary>
        private void ChangeBGColourForAll(Color OldColour, Color NewColour)
        {
            //Change the cell background colour from the old colour to the new colour
            ChangeColour(OldColour, NewColour, binoutDataGrid);
            ChangeColour(OldColour, NewColour, bininpDataGrid);
            ChangeColour(OldColour, NewColour, anainpDataGrid);
            ChangeColour(OldColour, NewColour, EVTDataGridView);
            ChangeColour(OldColour, NewColour, CoilsDataGrid);
            ChangeColour(OldColour, NewColour, InputsDataGrid);
            ChangeColour(OldColour, NewColour, InputRegDataGrid);
            ChangeColour(OldColour, NewColour, HoldingRegDataGrid);
        }

        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox AboutForm = new AboutBox();
            AboutForm.ShowDialog();
        }

        private void ContentMenuItem_Click(object sender, EventArgs e)
        {
            // HelpFile is the help file opened against this form.
            Help.ShowHelp(this, HelpFile);
        }

        private void DNP3StripButton_Click(object sender, EventArgs e)
        {
            DNP3Clicked();
        }

        private void EVTStripButton_Click(object sender, EventArgs e)
        {
            EVTClicked();
        }

        private void ModbusStripButton_Click(object sender, EventArgs e)
        {
            ModbusClicked();
        }

        /// <summary>
        /// The new-file dialog reports its result through XMLFileName, and an empty name skips
        /// opening. The grids are cleared first, and StartOpen runs only if ClearAllGrids returns
        /// true.
        /// </summary>
        private void CreateNewComFile()
        {
            NewCommsFile NewCommsForm = new NewCommsFile();
            NewCommsForm.ShowDialog();
            try
            {
                if (NewCommsForm.XMLFileName != "")
                {
                    if (ClearAllGrids())
                    {
                        StartOpen(NewCommsForm.XMLFileName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure during clearing or opening is reported with the exception's source,
                // and the grids are cleared again so that no half-loaded file stays on screen.
                MessageBox.Show(ex.Message + "\r\n Please contact DRARODEX", "Message 002: " + ex.Source);
                ClearAllGrids();
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves everything unchanged. Otherwise the save buttons are
        /// disabled and the command file list is emptied before the new file is opened, but only
        /// when ClearAllGrids returns true.
        /// </summary>
        private void OpenFile()
        {
            DialogResult result = OpenFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }
            saveToolStrip.Enabled = saveToolStripMenuItem.Enabled = false;
            if (ClearAllGrids())
            {
                ListCommandFiles.ClearList();
                StartOpen(OpenFileDialog.FileName, true);
            }
        }

        /// <summary>
        /// Only names ending in .RPDC, in any letter case, are handled. Any other name does nothing
        /// at all.
        /// </summary>
        public void StartOpen(string FileName, bool CheckCompatibility)
        {
            if (FileName.ToUpper().EndsWith(".RPDC"))
            {
                XMLFileStream.ReadXMLFile(FileName);
                // An empty DNP3 buffer after reading is treated as a corrupt file. No grid is
                // loaded and the title is reset.
                if (XMLFileStream.DNP3Buffer == "")
                {
                    MessageBox.Show(FileName + " is corrupt, please check the file is the correct format.", "Message 003: " + FileName + " is corrupt.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Text = "Comms Editor";
                }
                else
                {
                    // An empty EVT buffer means a DNP3-only file. Only the DNP3 grids are loaded
                    // and the EVT and Modbus features are disabled. Otherwise all three sections
                    // load and the title names the full editor.
                    if (XMLFileStream.EVTBuffer == "")
                    {
                        EnableDisableDNP3Features(false);
                        this.Text = "DNP3 Editor :- [" + FileName + "]";
                        DNP3Open(XMLFileStream.DNP3Buffer);
                    }
                    else
                    {
                        EnableDisableDNP3Features(true);
                        this.Text = "Comms Editor :- [" + FileName + "]";
                        DNP3Open(XMLFileStream.DNP3Buffer);
                        EVTOpen(XMLFileStream.EVTBuffer);
                        ModbusOpen(XMLFileStream.ModbusBuffer);
                    }
                }
                // The compatibility check and the Save As enabling happen even when the file was
                // reported as corrupt.
                if (CheckCompatibility)
                {
                    CheckCompatibilityOnThread();
                }
                saveAsToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Loads one file fetched from the relay into the matching grid, chosen by how the name
        /// ends, in any case: .2.DNP3, .2.EVT or .MODBUS. The name and contents are also stored in
        /// XMLFileStream so that a later save includes them. A file whose name ends otherwise is
        /// read but loaded into no grid.
        /// </summary>
        public void OpenRelayFiles(string FileName)
        {
            try
            {
                // The whole file is read into memory before any grid is touched, and the reader is
                // closed right away.
                StreamReader Reader = new StreamReader(FileName);
                string CurrentFile = Reader.ReadToEnd();
                Reader.Close();
                StatusLabel.Image = CommsEditor.Properties.Resources.folder;
                if (FileName.ToUpper().EndsWith(".2.DNP3"))
                {
                    XMLFileStream.DNP3FileName = Path.GetFileName(FileName);
                    XMLFileStream.DNP3Buffer = CurrentFile;
                    StatusLabel.Text = "Opening DNP3";
                    StatusStrip.Refresh();
                    DNP3Open(CurrentFile);
                }
                else if (FileName.ToUpper().EndsWith(".2.EVT"))
                {
                    XMLFileStream.EVTFileName = Path.GetFileName(FileName);
                    XMLFileStream.EVTBuffer = CurrentFile;
                    StatusLabel.Text = "Opening EVT";
                    StatusStrip.Refresh();
                    EVTOpen(CurrentFile);
                }
                else if (FileName.ToUpper().EndsWith(".MODBUS"))
                {
                    XMLFileStream.ModbusFileName = Path.GetFileName(FileName);
                    XMLFileStream.ModbusBuffer = CurrentFile;
                    StatusLabel.Text = "Opening MODBUS";
                    StatusStrip.Refresh();
                    ModbusOpen(CurrentFile);
                }
            }
            catch (Exception e)
            {
                //If any of the files are corrupt, show this error message
                string ErrorMessage = "File Open failed, file is corrupt. " + e.Message;
                string ErrorPosition = e.StackTrace;
                string DisplayError = "Exception caused in open file, please contact DRARODEX. Caused in:\n";
                MessageBox.Show(DisplayError + ErrorPosition , "Message 004: " + ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearAllGrids();
                StatusStrip.Text = "File Opening Failed";
                StatusLabel.Image = null;
                StatusStrip.Refresh();
                this.XMLFile = XMLFileStream.ModbusFileName = XMLFileStream.EVTFileName = XMLFileStream.DNP3FileName = "";
                this.Text = "Comms Editor";
                // Before the exception is rethrown, the grids, file names and title are reset.
                // GetDataFromRelay catches the rethrow and reports failure, which stops its chain
                // of fetches.
                throw;
            }
            // These lines run only when no exception was thrown.
            StatusLabel.Image = null;
            StatusLabel.Text = "Ready";
        }

        /// <summary>
        /// After a successful save, the window title becomes the full path chosen in the dialog.
        /// </summary>
        private void SaveAsClick()
        {
            //Check if the save dialog is ok to be saved
            DialogResult result = SaveFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }
            SaveFile(SaveFileDialog.FileName);
            this.Text = SaveFileDialog.FileName;
        }

        /// <summary>
        /// The chosen path is stored both in XMLFileStream and in the form's XMLFile before saving,
        /// so that SaveOpenFile writes to it.
        /// </summary>
        private void SaveFile(string FileName)
        {
            XMLFileStream.XMLFileName = XMLFile = FileName;
            SaveOpenFile();
        }

        /// <summary>
        /// The buffers decide what is saved. A non-empty EVT buffer means a full file: the DNP3,
        /// EVT, Modbus and command files are all written before the XML file. A DNP3 buffer alone
        /// saves only DNP3. With both empty nothing is written, but the save buttons are still
        /// disabled.
        /// </summary>
        private void SaveOpenFile()
        {
            //Check the which type of file is open DNP3 or full DNP3, EVT and MODBUS
            if (XMLFileStream.EVTBuffer != "")
            {
                DNP3Save();
                EVTSave();
                ModbusSave();
                ListCommandFiles.SaveCommandFiles(RelayCommunications.TempFolder);
                Boolean saved = XMLFileStream.SaveXMLFile(XMLFile);
                // When SaveXMLFile reports failure, the user is sent to Save As. That path calls
                // SaveFile and comes back here, which repeats until a save succeeds or the dialog
                // is cancelled.
                if (!saved)
                {
                    SaveAsClick();
                }
            }
            else if (XMLFileStream.DNP3Buffer != "")
            {
                DNP3Save();
                Boolean saved = XMLFileStream.SaveXMLFile(XMLFile);
                if (!saved)
                {
                    SaveAsClick();
                }
            }
            saveToolStrip.Enabled = saveToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Save As is enabled only when the given file name is non-empty, so the view being shown
        /// decides it through its own file name.
        /// </summary>
        private void SaveAsEnabled(string FileName)
        {
            //Check to see if there is a file to save as
            if (FileName != "")
            {
                saveAsToolStripMenuItem.Enabled = true;
            }
            else
            {
                saveAsToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Undo is enabled only when the list passed in has at least one recorded position.
        /// </summary>
        private void UndoToolStripEnable(ChangedList UndoList)
        {
            //Check to see if there is any data in the undo list
            if (UndoList.PositionList.Count>0)
            {
                undoToolStripMenuItem.Enabled = true;
            }
            else
            {
                undoToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// EndEdit runs before the early return so that any cell edit is committed even when this
        /// view is already selected.
        /// </summary>
        private void DNP3Clicked()
        {
            //If the user is in edit mode, exit it so that the enter key doesn't move to the next
            //cell if the user wishes to change file formats.
            EndEdit();

            if (DNP3StripButton.Checked==true)
            {
                //If the DNP3 tab is aready selected, return 
                return;
            }

            //Change the button image to 'on'
            DNP3StripButton.Checked = true;
            //Change the other buttons to 'off'
            EVTStripButton.Checked = false;
            ModbusStripButton.Checked = false;
            //Show and hide the correct panels
            EVTPanel.Visible = false;
            ModbusPanel.Visible = false;
            DNP3TabControl.Visible = true;
            // The Undo item follows BinOutUndoList only. Undo records in the other two DNP3 grids
            // do not enable it here.
            UndoToolStripEnable(BinOutUndoList);
            SaveAsEnabled(XMLFileStream.DNP3FileName);
        }

        private void EVTClicked()
        {
            EndEdit();
            if (EVTStripButton.Checked == true)
            {
                return;
            }
            EVTStripButton.Checked = true;
            DNP3StripButton.Checked = false;
            ModbusStripButton.Checked = false;
            EVTPanel.Visible = true;
            DNP3TabControl.Visible = false;
            ModbusPanel.Visible = false;
            // The Undo item follows the EVT grid's undo list, and Save As depends on whether an
            // EVT file name is known.
            UndoToolStripEnable(EVTUndoList);
            SaveAsEnabled(XMLFileStream.EVTFileName);

        }

        private void ModbusClicked()
        {
            EndEdit();
            if (ModbusStripButton.Checked == true)
            {
                return;
            }
            ModbusStripButton.Checked = true;
            EVTStripButton.Checked = false;
            DNP3StripButton.Checked = false;
            ModbusPanel.Visible = true;
            DNP3TabControl.Visible = false;
            EVTPanel.Visible = false;
            // In the Modbus view, Undo follows the coils list only, not the inputs or register
            // lists.
            UndoToolStripEnable(CoilsUndoList);
            SaveAsEnabled(XMLFileStream.ModbusFileName);
        }

        /// <summary>
        /// Fetches the relay's files one at a time in a fixed order, and each fetch runs only if
        /// the one before succeeded. CommsEditor mode fetches .2.DNP3, .2.EVT, .MODBUS, .cmd and
        /// .IDR. DNP3Editor mode fetches only .2.DNP3.
        /// </summary>
        private void GetDataClicked()
        {
            // Despite its name, this flag stays true only when the fetch chain did not finish. It
            // is cleared on full success or when ClearAllGrids declined, so the grids are cleared
            // at the end only after a partial fetch. Any other editor mode leaves it true and also
            // clears the grids.
            bool FilesRetrieved = true;

            if (EditorType.EditorMode == EditorType.EditorCompatibility.CommsEditor)
            {
                //Compatible with DNP3, EVT and Modbus
                if (ClearAllGrids())
                {
                    saveToolStripMenuItem.Enabled = saveToolStrip.Enabled = false;
                    XMLFile = "";
                    ListCommandFiles.ClearList();
                    // The second argument is only the file's position in the progress text, for
                    // example "Getting file 3/5" for .MODBUS.
                    if (GetDataFromRelay(".2.DNP3", 1))
                    {
                        if (GetDataFromRelay(".2.EVT", 2))
                        {
                            if (GetDataFromRelay(".MODBUS", 3))
                            {
                                if (GetDataFromRelay(".cmd", 4))
                                {
                                    if (GetDataFromRelay(".IDR", 5))
                                    {
                                        // Reached only when all five files were fetched and
                                        // opened. The title then marks the data as coming from the
                                        // relay, and Save As becomes available.
                                        FilesRetrieved = false;
                                        this.Text = "Comms Editor - Relay Files";
                                        saveAsToolStripMenuItem.Enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    FilesRetrieved = false;
                }
            }
            else if (EditorType.EditorMode == EditorType.EditorCompatibility.DNP3Editor)
            {
                //Compatible with DNP3 only
                if (ClearAllGrids())
                {
                    saveToolStripMenuItem.Enabled = saveToolStrip.Enabled = false;
                    if (GetDataFromRelay(".2.DNP3", 1))
                    {
                        FilesRetrieved = false;
                        this.Text = "DNP3 Editor - Relay Files";
                        saveAsToolStripMenuItem.Enabled = true;
                    }
                }
                else
                {
                    FilesRetrieved = false;
                }
            }
            if (FilesRetrieved)
            {
                ClearAllGrids();
            }
        }

        /// <summary>
        /// Fetches the file with the given extension and opens it through OpenRelayFiles. Returns
        /// true only when the file was found and opened without an exception.
        /// </summary>
        private bool GetDataFromRelay(string Extension, int FileNum)
        {
            // The total is used only for the status text. It is 1 in DNP3-only situations, so the
            // text reads "1/1" instead of "1/5".
            int TotalFiles = 5;
            if (EditorType.EditorMode == EditorType.EditorCompatibility.DNP3Editor || (EditorType.EditorMode == EditorType.EditorCompatibility.NotCompatible && EVTStripButton.Enabled == false))
            {
                TotalFiles = 1;
            }
            bool Success = false;
            // FoundFile and FileExtension must be set before the worker starts, because
            // NewThreadGetData reads the extension and writes FoundFile.
            FoundFile = false;
            RelayCommunications.FileExtension = Extension;
            ShowSplashForm = new SplashForm();
            System.Windows.Forms.MethodInvoker MakeComsCall = new System.Windows.Forms.MethodInvoker(NewThreadGetData);
            // The worker runs on a thread-pool thread while ShowDialog below blocks the UI thread
            // until the splash form closes. That keeps FoundFile stable when it is read
            // afterwards.
            MakeComsCall.BeginInvoke(null, null);
            StatusLabel.Text = "Getting " + Extension + " Data from Relay (Getting file " + FileNum + "/" + TotalFiles + ")";
            StatusLabel.Image = CommsEditor.Properties.Resources.Backup;
            StatusStrip.Refresh();
            this.Cursor = Cursors.WaitCursor;
            ShowSplashForm.ShowDialog();
            this.Cursor = Cursors.Default;
            if (!FoundFile)
            {
                MessageBox.Show("Error finding the file with extenstion " + Extension + " on the relay connected.", "Message 005 : File not present on relay.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // OpenRelayFiles rethrows after showing its own message, so here the failure only
                // turns into a false result.
                try
                {
                    OpenRelayFiles(RelayCommunications.TempFileName);
                    Success = true;
                }
                catch
                {
                    Success = false;
                }
            }
            StatusLabel.Text = "Ready";
            StatusLabel.Image = null;
            return Success;
        }

        /// <summary>
        /// Runs off the UI thread. .cmd and .IDR files are compared case-insensitively and fetched
        /// through GetCommandFiles. Every other extension goes through GetData, which uses the
        /// extension already stored in RelayCommunications.
        /// </summary>
        private void NewThreadGetData()
        {
            //Check the file extension the user wishes to receive, BatchCommands (.cmd) and Idrs (.IDR) have a 
            //different folder type than the other files and therefore must be queryed differently
            if (RelayCommunications.FileExtension.ToLower() == ".cmd")
            {
                FoundFile = RelayCommunications.GetCommandFiles(".cmd");
            }
            else if (RelayCommunications.FileExtension.ToLower() == ".IDR".ToLower())
            {
                FoundFile = RelayCommunications.GetCommandFiles(".IDR");
            }
            else
            {
                FoundFile = RelayCommunications.GetData();
            }
            // TimeToClose is set last, after FoundFile has its value, so the waiting UI thread
            // reads a result that is already final.
            ShowSplashForm.TimeToClose = true;
        }

        /// <summary>
        /// First works out which files to send and writes them to the temp folder, totalling their
        /// sizes for the progress bar. Then it sends them in order: DNP3, EVT plus the command
        /// files, then Modbus. Each step after the first runs only if everything before it
        /// succeeded. Returns true when nothing was sent because there was nothing open or the user
        /// declined.
        /// </summary>
        private bool SendAllFiles(bool EditedOnly)
        {
            bool Success = true;
            FileInfo Info;
            float TotalBytes = 0.0F;
            float SentBytes = 0.0F;
            float DNP3Bytes = 0.0F, EVTBytes = 0.0F, CommandBytes = 0.0F, ModbusBytes = 0.0F;
            int TotalFiles = 0;
            int CurrentFile = 1;
            bool SendDNP3 = false;
            bool SendModbus = false;
            bool SendEVTCMD = false;

            // The bare title "Comms Editor" is what StartOpen and OpenRelayFiles set when no file
            // is loaded, so it is used here to mean nothing has been opened.
            if (this.Text == "Comms Editor")
            {
                MessageBox.Show("There are no files to send to the relay.", "Message 006 : No Files to send");
                return true;
            }
            DialogResult result;

            result = MessageBox.Show("Are you sure you wish to send the files to the relay? This process may take several minutes.", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {

                // The DNP3-only case covers DNP3Editor mode, and also NotCompatible mode when the
                // EVT button is disabled. Only the DNP3 file is sent, whether or not it was
                // edited.
                if (EditorType.EditorMode == EditorType.EditorCompatibility.DNP3Editor | (EditorType.EditorMode == EditorType.EditorCompatibility.NotCompatible && EVTStripButton.Enabled == false))
                {
                    DNP3Save(RelayCommunications.TempFolder + TempDNP3);
                    SendDNP3 = true;
                    TotalFiles++;
                    Info = new FileInfo(RelayCommunications.TempFolder + TempDNP3);
                    TotalBytes = TotalBytes + Info.Length;
                    DNP3Bytes = Info.Length;
                }
                else
                {
                    // Any EVT edit, or a request to send everything, sends every file type.
                    // EditedOnly is set false to match.
                    if (EVTUndoList.RowList.Count > 0 || EditedOnly == false)
                    {
                        SendModbus = SendEVTCMD = SendDNP3 = true;
                        EditedOnly = false;
                        // Three main files plus each command file count towards the total. With 2
                        // command files the total is 5: DNP3 is file 1, EVT is file 2, the command
                        // files start at 3 and Modbus is file 5.
                        TotalFiles = 3 + ListCommandFiles.CommandFileCount;

                        DNP3Save(RelayCommunications.TempFolder + TempDNP3);
                        Info = new FileInfo(RelayCommunications.TempFolder + TempDNP3);
                        TotalBytes = TotalBytes + Info.Length;
                        DNP3Bytes = Info.Length;

                        EVTSave(RelayCommunications.TempFolder + TempEVT);
                        Info = new FileInfo(RelayCommunications.TempFolder + TempEVT);
                        TotalBytes = TotalBytes + Info.Length;
                        // The .cmd and .IDR sizes are added to the total so that the progress bar
                        // covers the command-file batch too.
                        CommandBytes = ListCommandFiles.GetFileSizes(".cmd");
                        CommandBytes += ListCommandFiles.GetFileSizes(".IDR");
                        TotalBytes += CommandBytes;
                        EVTBytes = Info.Length;

                        ModbusSave(RelayCommunications.TempFolder + TempMODBUS);
                        Info = new FileInfo(RelayCommunications.TempFolder + TempMODBUS);
                        TotalBytes = TotalBytes + Info.Length;
                        ModbusBytes = Info.Length;
                    }
                    else
                    {
                        // When only edited files are sent, DNP3 goes if any of its three grids has
                        // undo rows and Modbus goes if any of its four grids has. If no list has
                        // rows, nothing is sent, but Success stays true and the relay is still
                        // warm-started below.
                        if (BinOutUndoList.RowList.Count > 0 || BinInpUndoList.RowList.Count > 0 || AnaInpUndoList.RowList.Count > 0)
                        {
                            DNP3Save(RelayCommunications.TempFolder + TempDNP3);
                            SendDNP3 = true;
                            TotalFiles++;
                            Info = new FileInfo(RelayCommunications.TempFolder + TempDNP3);
                            TotalBytes = TotalBytes + Info.Length;
                            DNP3Bytes = Info.Length;
                        }
                        if (CoilsUndoList.RowList.Count > 0 || InputsUndoList.RowList.Count > 0 || InputRegUndoList.RowList.Count > 0 || HoldingUndoList.RowList.Count > 0)
                        {
                            ModbusSave(RelayCommunications.TempFolder + TempMODBUS);
                            SendModbus = true;
                            TotalFiles++;
                            Info = new FileInfo(RelayCommunications.TempFolder + TempMODBUS);
                            TotalBytes = TotalBytes + Info.Length;
                            ModbusBytes = Info.Length;
                        }
                    }
                }
                // SendDataToRelay starts a transfer only while this flag is set, so it must be
                // true before the first send and is cleared again on the way out.
                SendingAllFiles = true;
                List<string> FileList = new List<string>();
                if (SendDNP3)
                {
                    FileList.Add(XMLFileStream.DNP3FileName);
                    // The running byte count is passed before this file's own size is added, so
                    // each progress bar starts where the last one ended.
                    Success &= SendSingleFile(RelayCommunications.TempFolder + TempDNP3, ".2.DNP3", CurrentFile, TotalFiles, TotalBytes, SentBytes, DNP3Bytes);
                    CurrentFile++;
                    SentBytes += DNP3Bytes;
                }
                if (SendEVTCMD)
                {
                    // Once a step fails, the later steps are skipped. Their file names are also
                    // not added, so no .inf file is written for them.
                    if (Success)
                    {
                        FileList.Add(XMLFileStream.EVTFileName);
                        Success &= SendSingleFile(RelayCommunications.TempFolder + TempEVT, ".2.EVT", CurrentFile, TotalFiles, TotalBytes, SentBytes, EVTBytes);
                        CurrentFile++;
                        SentBytes += EVTBytes;
                        Success &= SendCommandFiles(".cmd", CurrentFile, TotalFiles, TotalBytes, SentBytes, CommandBytes);
                        // The command files advance the file counter by their number, not by one,
                        // which matches how TotalFiles was worked out.
                        CurrentFile += ListCommandFiles.CommandFileCount;
                        SentBytes += CommandBytes;
                    }
                }
                if (SendModbus)
                {
                    if (Success)
                    {
                        FileList.Add(XMLFileStream.ModbusFileName);
                        Success &= SendSingleFile(RelayCommunications.TempFolder + TempMODBUS, ".MODBUS", CurrentFile, TotalFiles, TotalBytes, SentBytes, ModbusBytes);
                        SentBytes += ModbusBytes;
                    }
                }
                // The .inf files are sent even when a transfer failed, but only for the files
                // whose send was attempted.
                SendInfFiles(FileList);
                if (Success)
                {
                    // The relay is restarted only when every attempted send succeeded.
                    RelayCommunications.RelayWarmstart();
                }
            }
            SendingAllFiles = false;
            return Success;
        }

        /// <summary>
        /// Puts a fresh TIME_STAMP line with the current time, in dd/MM/yyyy HH:mm:ss form, at the
        /// top of the buffer and records the same text in the comments list. The buffer must have
        /// at least one line, because the first line is tested with StartsWith.
        /// </summary>
        private string ChangeTimeStamp(string Buffer, ListComments CommentsList)
        {
            StringReader Reader = new StringReader(Buffer);
            StringBuilder Builder = new StringBuilder();
            StringWriter Writer = new StringWriter(Builder);
            string FileTimeStamp = Reader.ReadLine();
            DateTime currentDateTime = DateTime.Now;

            // An existing time-stamp line is replaced by the new one.
            if (FileTimeStamp.StartsWith(TIME_STAMP))
            {
                Writer.WriteLine(TIME_STAMP + currentDateTime.ToString("dd/MM/yyyy HH:mm:ss"));
                CommentsList.ChangeTimeStamp(TIME_STAMP + currentDateTime.ToString("dd/MM/yyyy HH:mm:ss"), TIME_STAMP);
            }
            else
            {
                // If the first line is not a time stamp, it is kept below the new stamp line, so
                // the file grows by one line.
                Writer.WriteLine(TIME_STAMP + currentDateTime.ToString("dd/MM/yyyy HH:mm:ss"));
                Writer.WriteLine(FileTimeStamp);
                CommentsList.ChangeTimeStamp(TIME_STAMP + currentDateTime.ToString("dd/MM/yyyy HH:mm:ss"), TIME_STAMP);
            }
            // Everything after the first line is copied unchanged.
            Writer.Write(Reader.ReadToEnd());
            return Writer.ToString();
        }

        /// <summary>
        /// Updates the status text with the file's position, for example "(Sending file 2/5)". It
        /// then sets the shared FileExtension before SendDataToRelay starts the worker that reads
        /// it.
        /// </summary>
        private bool SendSingleFile(string CurrentFile, string CurrentExt, int CurrentNum, int TotalNum, float TotalBytes, float CurrentBytes, float SingleBytes)
        {
            string CurrentFileString = "(Sending file " + CurrentNum + "/" + TotalNum + ")";
            StatusLabel.Text = "Sending " + CurrentExt + " to the Relay " + CurrentFileString;
            StatusLabel.Image = CommsEditor.Properties.Resources.AnswerCall;
            StatusStrip.Refresh();
            RelayCommunications.FileExtension = CurrentExt;
            return SendDataToRelay(CurrentFile, TotalBytes, CurrentBytes, SingleBytes);
        }

        /// <summary>
        /// Sends all command files in one batch through SendCommand on a worker thread. ShowDialog
        /// blocks the UI thread until the worker has stored Success and signalled the splash form,
        /// and the result comes from that shared field.
        /// </summary>
        private bool SendCommandFiles(string Extension, int CurrentFile, int TotalFiles, float TotalBytes, float CurrentBytes, float FileBytes)
        {
            string CurrentFileString = "(Sending file " + CurrentFile + "/" + TotalFiles + ")";
            StatusLabel.Text = "Sending " + ListCommandFiles.CommandFileCount + " .cmd and .idr files to the Relay " + CurrentFileString;
            StatusLabel.Image = CommsEditor.Properties.Resources.AnswerCall;
            StatusStrip.Refresh();
            ShowSplashForm = new SplashForm();
            ShowSplashForm.CustomPBar.PercentageCount = true;
            System.Windows.Forms.MethodInvoker MakeComsCall = new System.Windows.Forms.MethodInvoker(SendCommand);
            // The progress bar's handle is read on the UI thread before the worker starts, because
            // the worker receives it only through ThisHandle.
            ThisHandle = ShowSplashForm.CustomPBar.Handle;
            MakeComsCall.BeginInvoke(null, null);

            // The count of command files is passed with the byte figures so that the bar can show
            // progress across the whole batch.
            ShowSplashForm.CustomPBar.ShowFileSizes(CurrentBytes, TotalBytes, FileBytes, ListCommandFiles.CommandFileCount);
            ShowSplashForm.ShowDialog();
            StatusLabel.Text = "Ready";
            StatusLabel.Image = null;
            return Success;
        }

        /// <summary>
        /// For each sent file name, writes a small .inf file in the temp folder holding the file's
        /// own time stamp, then sends it as a command file. For a name such as relay.2.DNP3, the
        /// .inf file is relay_2_DNP3.inf, and its line starts with ".2.DNP3 latest file.=".
        /// </summary>
        private void SendInfFiles(List<string> InfFiles)
        {
            foreach (string SendFile in InfFiles)
            {
                // Every dot in the name becomes an underscore before .inf is added, so the .inf
                // name holds no extension of its own.
                string InfFile = SendFile.Replace(".", "_") + ".inf";

                //Get the file extension for the inf file 
                string FileExtension = Path.GetExtension(SendFile);
                System.Globalization.CultureInfo UkCulture = new System.Globalization.CultureInfo("en-GB");
                DateTime InfDateTime = GetDateTime(FileExtension);
                // Path.GetExtension returns only the last segment, such as .DNP3 or .EVT. The ".2"
                // is put back so that the written key matches the relay's extension. A .MODBUS
                // extension is kept as it is.
                if (FileExtension.ToLower() == ".dnp3" | FileExtension.ToLower() == ".evt")
                {
                    FileExtension = ".2" + FileExtension;
                }
                StreamWriter Writer = new StreamWriter(RelayCommunications.TempFolder + InfFile);
                // The date here uses the dd MMM yyyy HH:mm:ss form, with a month abbreviation,
                // while the stamps inside the data files use dd/MM/yyyy.
                Writer.WriteLine(FileExtension + " latest file.=" + InfDateTime.ToString("dd MMM yyyy HH:mm:ss"));
                Writer.Close();

                // An empty IntPtr is passed where the other sends pass a progress-bar handle.
                RelayCommunications.SendCmdFileToRelay(new IntPtr(), InfFile, RelayCommunications.TempFolder + InfFile);
            }
        }

        /// <summary>
        /// Chooses which loaded buffer to take the time stamp from, comparing the extension
        /// case-insensitively. An unknown extension gets the current time.
        /// </summary>
        private DateTime GetDateTime(string FileExtension)
        {
            switch (FileExtension.ToLower())
            {
                case ".dnp3":
                    return GetDateTimeFromBuffer(XMLFileStream.DNP3Buffer);
                case ".evt":
                    return GetDateTimeFromBuffer(XMLFileStream.EVTBuffer);
                case ".modbus":
                    return GetDateTimeFromBuffer(XMLFileStream.ModbusBuffer);
                default:
                    return DateTime.Now;
            }
        }

        /// <summary>
        /// Reads only the first line of the buffer, strips TIME_STAMP from it and parses the rest
        /// as dd/MM/yyyy HH:mm:ss with en-GB culture. The buffer needs at least one line, since
        /// ReadLine returns null on an empty string.
        /// </summary>
        private DateTime GetDateTimeFromBuffer(string Buffer)
        {
            StringReader textreader = new StringReader(Buffer);
            string TimeAndDate = textreader.ReadLine();
            System.Globalization.CultureInfo UkCulture = new System.Globalization.CultureInfo("en-GB");
            DateTime ActualDateTime;
            // The TryParseExact result is not checked, so a line that does not parse gives
            // DateTime.MinValue.
            DateTime.TryParseExact(TimeAndDate.Replace(TIME_STAMP, ""), "dd/MM/yyyy HH:mm:ss", UkCulture, System.Globalization.DateTimeStyles.None, out ActualDateTime);
            return ActualDateTime;
        }

        /// <summary>
        /// Sends one temp file through CallSend on a worker thread while the splash form blocks the
        /// UI thread. Returns the shared Success value the worker stored.
        /// </summary>
        private bool SendDataToRelay(string FileName, float TotalBytes, float CurrentBytes, float FileBytes)
        {
            DialogResult result = DialogResult.No;
            ShowSplashForm = new SplashForm();
            Success = false;
            ShowSplashForm.CustomPBar.PercentageCount = true;

            // The result starts as No and is not reassigned, so the transfer runs only while
            // SendingAllFiles is set. Otherwise Success stays false.
            if (result == DialogResult.Yes || SendingAllFiles)
            {
                RelayCommunications.TempFileName = FileName;
                System.Windows.Forms.MethodInvoker MakeComsCall = new System.Windows.Forms.MethodInvoker(CallSend);
                ThisHandle = ShowSplashForm.CustomPBar.Handle;
                MakeComsCall.BeginInvoke(null, null);

                // The byte figures let the progress bar continue from the bytes already sent
                // instead of restarting at zero.
                ShowSplashForm.CustomPBar.ShowFileSizes(CurrentBytes, TotalBytes, FileBytes);
                ShowSplashForm.ShowDialog();
            }
            else
            {
                Success = false;
            }
            StatusLabel.Text = "Ready";
            StatusLabel.Image = null;
            return Success;
        }

        /// <summary>
        /// Runs on the worker thread. Success is written before TimeToClose, so the UI thread sees
        /// the final value once the splash form closes.
        /// </summary>
        private void CallSend()
        {
            Success = RelayCommunications.CallSend(ThisHandle);
            ShowSplashForm.TimeToClose = true;
        }

        /// <summary>
        /// Same order as CallSend: the batch result is stored first, then the splash form is told
        /// to close.
        /// </summary>
        private void SendCommand()
        {
            Success = ListCommandFiles.SendCommandFilesToRelay(ThisHandle, TIME_STAMP);
            ShowSplashForm.TimeToClose = true;
        }

        /// <summary>
        /// The warm start runs on the UI thread, with a wait cursor until it returns.
        /// </summary>
        private void RestartRelay()
        {
            this.Cursor = Cursors.WaitCursor;
            RelayCommunications.RelayWarmstart();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// CheckEditorType runs on a worker while the loading screen blocks. Features are enabled
        /// only after ShowDialog returns, so they follow the editor type that was found.
        /// </summary>
        public void LoadCheck()
        {
            ShowScreen = new LoadingScreen();
            System.Windows.Forms.MethodInvoker MakeComsCall = new System.Windows.Forms.MethodInvoker(RelayPowerCheck);
            MakeComsCall.BeginInvoke(null, null);
            ShowScreen.Display(CommsEditor.Properties.Resources.FM_RPDC, "Comms Editor");
            ShowScreen.Opacity = 100;
            ShowScreen.loadingBar1.Visible = true;
            ShowScreen.ShowDialog();
            CheckTypeEnableFeatures();
        }

        /// <summary>
        /// CloseForm is set only after CheckEditorType returns, so the loading screen stays up for
        /// the whole check.
        /// </summary>
        private void RelayPowerCheck()
        {
            CheckEditorType();
            ShowScreen.CloseForm = true;
        }

        /// <summary>
        /// The connection state is updated only when a USB device is found. Otherwise the indicator
        /// keeps its previous state.
        /// </summary>
        private void CheckForRelay()
        {
            //Print out the current relay connection.
            if (RelayCommunications.CheckRelayConnection()) // Check there is a USB device connected
            {
                //Check the relay is switched on and the .rpdc folder exists
                ChangeRelayConnection(RelayCommunications.CheckRelayPower());
            }
        }

        /// <summary>
        /// The enabled state of the Relay menu serves as the remembered connection state. When it
        /// already matches, nothing is updated or shown, so repeated notices of the same state do
        /// not show the screen again.
        /// </summary>
        private void ChangeRelayConnection(bool Connection)
        {
            //Only update the form if there is a difference in the connection 
            if (relayToolStripMenuItem.Enabled != Connection)
            {
                ShowScreen = new LoadingScreen();

                // Get, Send and the Relay menu follow the connection state, and Connect takes the
                // opposite state.
                relayToolStripMenuItem.Enabled = GetDataButton.Enabled = SendDataButton.Enabled = Connection;
                connectToolStripMenuItem.Enabled = !Connection;

                if (Connection)
                {
                    ConnectionLabel.Text = "Connection Status : Connected";
                    ConnectionLabel.Image = CommsEditor.Properties.Resources.GreenLight;
                    ShowScreen.Display(CommsEditor.Properties.Resources.GreenLight, "Relay Connected");
                }
                else
                {
                    ConnectionLabel.Text = "Connection Status : Not Connected";
                    ConnectionLabel.Image = CommsEditor.Properties.Resources.RedLight;
                    ShowScreen.Display(CommsEditor.Properties.Resources.RedLight, "Relay Disconnected");
                }
                ShowScreen.Owner = this;
                // The screen is shown modally with this form as its owner, starting at zero
                // opacity with OpaqueStyle set.
                ShowScreen.Opacity = 0;
                ShowScreen.OpaqueStyle = true;
                ShowScreen.ShowDialog();
            }
        }

        /// <summary>
        /// WParam carries the device event code. Only the insert and remove codes are acted on, and
        /// every other device message is ignored.
        /// </summary>
        private void USBDeviceActivity(System.Windows.Forms.Message m)
        {
            if (m.WParam.ToInt32() == USB_INSERT || m.WParam.ToInt32() == USB_REMOVE)
            {
                USBInsert(m);
            }
        }

        /// <summary>
        /// Events are ignored while the compatibility thread is running. A matching insert or
        /// remove during that time does not change the connection indicator.
        /// </summary>
        private void USBInsert(System.Windows.Forms.Message m)
        {
            // Check whether the thread to check compatibility is running
            if (CompatibilityCheck.ThreadState != System.Threading.ThreadState.Running)
            {
                USB_DEVICE_VOLUME DeviceVolume;
                // The 32-bit value at byte offset 4 of the message data is read as the device
                // type. The structure is marshalled as a volume only when that type matches
                // DEVICE_VOLUME.
                int DeviceType = Marshal.ReadInt32(m.LParam, 4);
                //Confirm the device connection is a volume
                if (DeviceType == DEVICE_VOLUME)
                {
                    DeviceVolume = (USB_DEVICE_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(USB_DEVICE_VOLUME));
                    //Confirm the device is the relay
                    if (DeviceVolume.Device_UnitMask == RELAY_CONNECTION_UNIT)
                    {
                        // Only a volume whose unit mask equals RELAY_CONNECTION_UNIT is treated as
                        // the relay. An insert sets the state from CheckRelayPower, a removal sets
                        // it to disconnected, and both restart the compatibility check.
                        if (m.WParam.ToInt32() == USB_INSERT)
                        {
                            //Check that a device has been inserted
                            ChangeRelayConnection(RelayCommunications.CheckRelayPower());
                        }
                        else if (m.WParam.ToInt32() == USB_REMOVE)
                        {
                            //Check that a device has been removed
                            ChangeRelayConnection(false);
                        }
                        CheckCompatibilityOnThread();
                    }
                }
            }
        }

        /// <summary>
        /// Styles are applied to all eight grids first. The "d" format is then set on the first
        /// column of the three DNP3 grids only.
        /// </summary>
        private void SetDefaultCellStyle()
        {
            //Set the default cell style layout for all datagrids
            SetGridStyles(ref binoutDataGrid);
            SetGridStyles(ref bininpDataGrid);
            SetGridStyles(ref anainpDataGrid);
            SetGridStyles(ref EVTDataGridView);
            SetGridStyles(ref CoilsDataGrid);
            SetGridStyles(ref InputsDataGrid);
            SetGridStyles(ref InputRegDataGrid);
            SetGridStyles(ref HoldingRegDataGrid);
            binoutDataGrid.Columns[0].DefaultCellStyle.Format = "d";
            bininpDataGrid.Columns[0].DefaultCellStyle.Format = "d";
            anainpDataGrid.Columns[0].DefaultCellStyle.Format = "d"; 
        }
    }
}
