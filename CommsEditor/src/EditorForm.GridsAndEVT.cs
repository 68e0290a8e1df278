/*
 * Styles and colours the editor's data grids, picks an editor mode from the relay files that
 * exist, and loads, edits and saves the EVT event table. EVT text is read line by line: comment
 * lines go to EVTCommentList with their line number, and data lines become grid rows tagged with
 * that number in EVT_FileLine. EVTSave sorts on that column and interleaves both back into
 * XMLFileStream.EVTBuffer in the original order. FUN/INF edits are tracked in PreEdit/PostEdit
 * fields shared by the begin-edit, end-edit, validation and undo paths, and a changed pair is
 * passed on to the other protocol checks. The compatibility check runs on a background thread and
 * sends its UI updates back through BeginInvoke or Invoke.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SplashScreen;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using System.Security.Permissions;
using ConnectionStatus;


namespace CommsEditor
{
    public partial class EditorForm : Form
    {
        #region Delegates for Cross Thread interaction

        private delegate string FUNC(int Num);
        /// <summary>
        /// Parameterless delegate used to wrap lambdas so that methods called from the
        /// compatibility thread can re-queue themselves onto the form's UI thread.
        /// </summary>
        public delegate void MyFunctionCaller();
        private delegate int RevertFUNC(string Name);

        #endregion

        #region Controls Colour Methods

        /// <summary>
        /// Applies the settings font to cells and headers, auto-sizes, then overrides fixed columns
        /// with widths scaled by the font size. The size is cast to int before multiplying, so an
        /// 8.25pt font gives 8, column 1 becomes 112 pixels and columns 3 and 4 become 80. The grid
        /// is compared by reference, so only binoutDataGrid also gets column 8 sized from
        /// INST_NAME_CHAR.
        /// </summary>
        private void SetGridStyles(ref DataGridView CurrentGrid)
        {
            Font CurrentFont = Properties.Settings.Default.DefaultFont;
            CurrentGrid.DefaultCellStyle.Font = CurrentGrid.ColumnHeadersDefaultCellStyle.Font = CurrentFont;
            CurrentGrid.AutoResizeRows();
            // Explicit widths are set after AutoResizeColumns so they replace the automatic widths
            // instead of being overwritten by them.
            CurrentGrid.AutoResizeColumns();

            CurrentGrid.Columns[1].Width = (int)CurrentFont.Size * 14;
            CurrentGrid.Columns[3].Width = (int)CurrentFont.Size * 10;
            CurrentGrid.Columns[4].Width = (int)CurrentFont.Size * 10;
            if (CurrentGrid == binoutDataGrid)
            {
                CurrentGrid.Columns[8].Width = (int)CurrentFont.Size * INST_NAME_CHAR;
            }
        }

        /// <summary>
        /// Paints columns marked ReadOnly with the read-only colour at column level, so cells with
        /// their own style colour keep it. The loop bound stops before the last column.
        /// </summary>
        private void colourReadOnlyColumns(DataGridView DataGrid)
        {
            for (int i = 0; i < DataGrid.ColumnCount - 1; i++)
            {
                if (DataGrid.Columns[i].ReadOnly)
                {
                    DataGrid.Columns[i].DefaultCellStyle.BackColor = Properties.Settings.Default.ReadOnlyColour;
                }
            }
        }

        /// <summary>
        /// Recolours each row from its enabled flag, found by counting back from the last column:
        /// ColumnCount-3, or ColumnCount-4 for the EVT grid. A flag of "False" or one that parses
        /// to 0 paints the row's editable cells in the disabled colour, "True" paints them in the
        /// default colour, and any other value, such as "1", leaves the row as it is.
        /// </summary>
        private void ColourDisabled(DataGridView DataGrid, bool Enabled)
        {
            try
            {
                int Number = 0;
                int ColumntoVerify = 3;
                if (DataGrid == EVTDataGridView)
                {
                    ColumntoVerify = 4;
                }
                for (int i = 0; i < DataGrid.RowCount; i++)
                {
                    // Example: a value of false gives "False" and matches the first test. A stored
                    // int 0 matches through TryParse. Both lead to the disabled colour.
                    if ((DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value != null && DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value.ToString() == false.ToString()) || (int.TryParse(DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value.ToString(), out Number) && Number == 0))
                    {
                        foreach (DataGridViewCell temp in DataGrid.Rows[i].Cells)
                        {
                            if (!temp.ReadOnly)
                            {
                                // Cells already showing the edited colour are skipped, so the
                                // highlight on unsaved edits survives a recolour.
                                if (temp.Style.BackColor != Properties.Settings.Default.EditedCellBGround)
                                {
                                    temp.Style.BackColor = Properties.Settings.Default.DisabledCellBGround;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value != null)
                        {
                            if (DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value.ToString() == true.ToString())
                            {
                                foreach (DataGridViewCell temp in DataGrid.Rows[i].Cells)
                                {
                                    if (!temp.ReadOnly)
                                    {
                                        if (temp.Style.BackColor != Properties.Settings.Default.EditedCellBGround)
                                        {
                                            temp.Style.BackColor = Properties.Settings.Default.DefaultCellBGround;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                DataGrid.ForeColor = Properties.Settings.Default.TextColour;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Swaps every cell whose own style back colour equals OldColour to NewColour. Column-level
        /// default colours set by colourReadOnlyColumns are not in Cell.Style and are not touched.
        /// </summary>
        private void ChangeColour(Color OldColour, Color NewColour, DataGridView DataGrid)
        {
            for (int i = 0; i < DataGrid.RowCount; i++)
            {
                foreach (DataGridViewCell Cell in DataGrid.Rows[i].Cells)
                {
                    if (Cell.Style.BackColor == OldColour)
                    {
                        Cell.Style.BackColor = NewColour;
                    }
                }
            }
        }

        /// <summary>
        /// Commits any in-progress cell edit in all eight grids, so later reads of Cell.Value see
        /// the typed text and not the value from before the edit.
        /// </summary>
        private void EndEdit()
        {
            binoutDataGrid.EndEdit();
            bininpDataGrid.EndEdit();
            anainpDataGrid.EndEdit();
            EVTDataGridView.EndEdit();
            CoilsDataGrid.EndEdit();
            InputsDataGrid.EndEdit();
            InputRegDataGrid.EndEdit();
            HoldingRegDataGrid.EndEdit();
        }

        private void ColourAllReadOnlyColumns()
        {
            colourReadOnlyColumns(bininpDataGrid);
            colourReadOnlyColumns(binoutDataGrid);
            colourReadOnlyColumns(anainpDataGrid);
            colourReadOnlyColumns(EVTDataGridView);
            colourReadOnlyColumns(CoilsDataGrid);
            colourReadOnlyColumns(InputsDataGrid);
            colourReadOnlyColumns(InputRegDataGrid);
            colourReadOnlyColumns(HoldingRegDataGrid);
        }

        /// <summary>
        /// Sets the enabled flag of every row in the grid that GetDataGrid supplies. The column is
        /// found from the end, as in ColourDisabled. No undo entries are recorded, which is why the
        /// prompt warns that the change cannot be undone. The coil, input and register grids are
        /// refused with an error.
        /// </summary>
        private void EnableDisableAll(bool Enabled)
        {
            DataGridView DataGrid = new DataGridView();
            ChangedList Changes = new ChangedList();
            GetDataGrid(ref DataGrid, ref Changes);
            if (DataGrid != CoilsDataGrid && DataGrid != InputsDataGrid && DataGrid != InputRegDataGrid && DataGrid != HoldingRegDataGrid)
            {
                DialogResult Result = MessageBox.Show("Are you sure you wish to do this, this procedure cannot be un-done.", "Message 007 : Enable / Disable All", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                int ColumntoVerify = 3;
                if (DataGrid == EVTDataGridView)
                {
                    ColumntoVerify = 4;
                }
                if (Result == DialogResult.Yes)
                {
                    for (int i = 0; i < DataGrid.RowCount; i++)
                    {
                        DataGrid[DataGrid.ColumnCount - ColumntoVerify, i].Value = Enabled;
                        // Any confirmed change marks the document as needing a save by enabling
                        // both save controls.
                        saveToolStripMenuItem.Enabled = saveToolStrip.Enabled = true;
                    }
                    ColourDisabled(DataGrid, Enabled);
                }
            }
            else
            {
                MessageBox.Show("The Enable/Disable All feature is not available for the current Data Grid", "Enable / Disable All", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Maps EditorType.EditorMode to features, status text and icon, then calls
        /// ChangeRelayConnection with true for both compatible modes and false otherwise. When
        /// called off the UI thread it queues itself with BeginInvoke and returns at once.
        /// </summary>
        private void CheckTypeEnableFeatures()
        {
            if (this.InvokeRequired)
            {
                MyFunctionCaller CrossThreadDeleg = () => CheckTypeEnableFeatures();
                this.BeginInvoke(CrossThreadDeleg);
            }
            else
            {
                bool Connect = false;
                if (EditorType.EditorMode == EditorType.EditorCompatibility.CommsEditor)
                {
                    EnableDisableDNP3Features(true);
                    UpdateStatusStrip("Compatibility : Full Comms", CommsEditor.Properties.Resources.FM_RPDC);
                    Connect = true;
                }
                else
                    if (EditorType.EditorMode == EditorType.EditorCompatibility.DNP3Editor)
                    {
                        EnableDisableDNP3Features(false);
                        UpdateStatusStrip("Compatibility : DNP3 Editor", CommsEditor.Properties.Resources.FM_DNP31);
                        Connect = true;
                    }
                    else
                    {
                        // In the not-compatible case the DNP3 feature switches are left as they
                        // are; only the status and connection flag change.
                        UpdateStatusStrip("Compatibility : Not Compatible with Relay", CommsEditor.Properties.Resources.close);
                    }

                ChangeRelayConnection(Connect);
            }
        }

        /// <summary>
        /// Enables or disables the EVT and Modbus pages, New and Send. When disabling, PerformClick
        /// raises the DNP3 button's Click as if the user pressed it, so the DNP3 view is selected
        /// while the other pages are unavailable.
        /// </summary>
        private void EnableDisableDNP3Features(bool Value)
        {
            EVTStripButton.Enabled = Value;
            ModbusStripButton.Enabled = Value;
            newToolStripMenuItem.Enabled = Value;
            SendDataButton.Enabled = Value;

            if (!Value)
            {
                DNP3StripButton.PerformClick();
            }
        }

        #endregion

        #region Relay Compatibility Check Methods

        /// <summary>
        /// Decides the mode from which relay files exist. No ".2.DNP3" gives NotCompatible.
        /// ".2.DNP3" without ".2.EVT" gives DNP3Editor. Both files give CommsEditor, unless a DNP3
        /// buffer is loaded with no EVT buffer, in which case the mode stays DNP3Editor and the
        /// user is told. This version runs on the calling thread and does not update features.
        /// </summary>
        public void CheckEditorType()
        {
            if (RelayCommunications.CheckFileExistance(".2.DNP3"))
            {
                EditorType.EditorMode = EditorType.EditorCompatibility.DNP3Editor;
                if (RelayCommunications.CheckFileExistance(".2.EVT"))
                {
                    if (XMLFileStream.DNP3Buffer != "" && XMLFileStream.EVTBuffer == "")
                    {
                        EditorType.EditorMode = EditorType.EditorCompatibility.DNP3Editor;
                        DisplayMessage("The relay compatibility is fully compatible, although the file open is just DNP3 so compatibility will be set to DNP3", "Message 016 : Compatibility of relay is all comms, but the file open is only DNP3");
                    }
                    else
                    {
                        EditorType.EditorMode = EditorType.EditorCompatibility.CommsEditor;
                    }
                }
            }
            else
            {
                EditorType.EditorMode = EditorType.EditorCompatibility.NotCompatible;
            }
        }

        /// <summary>
        /// Background-thread twin of CheckEditorType. It shows a checking status, applies the same
        /// file rules, then queues CheckTypeEnableFeatures on the UI thread so the UI reflects the
        /// new mode.
        /// </summary>
        private void ThreadCheckEditorType()
        {
            UpdateStatusStrip("Checking Compatibility", CommsEditor.Properties.Resources.AnswerCall);
            if (RelayCommunications.CheckFileExistance(".2.DNP3"))
            {
                EditorType.EditorMode = EditorType.EditorCompatibility.DNP3Editor;
                if (RelayCommunications.CheckFileExistance(".2.EVT"))
                {
                    if (XMLFileStream.DNP3Buffer != "" && XMLFileStream.EVTBuffer == "")
                    {
                        EditorType.EditorMode = EditorType.EditorCompatibility.DNP3Editor;
                        // DisplayMessage uses Invoke, so this thread waits until the user closes
                        // the dialog before it queues the feature update.
                        DisplayMessage("The relay compatibility is fully compatible, although the file open is just DNP3 so compatibility will be set to DNP3", "Message 016 : Compatibility of relay is all comms, but the file open is only DNP3");
                    }
                    else
                    {
                        EditorType.EditorMode = EditorType.EditorCompatibility.CommsEditor;
                    }
                }
            }
            else
            {
                EditorType.EditorMode = EditorType.EditorCompatibility.NotCompatible;
            }

            MyFunctionCaller CrossThreadDeleg = () => CheckTypeEnableFeatures();
            this.BeginInvoke(CrossThreadDeleg);
        }

        private void CompatibilityEditLabel_Click(object sender, EventArgs e)
        {
            CheckCompatibilityOnThread();
        }

        /// <summary>
        /// Starts a new check only when none exists or the previous thread is no longer Running,
        /// which keeps repeated clicks from running overlapping checks.
        /// </summary>
        private void CheckCompatibilityOnThread()
        {
            if (CompatibilityCheck == null || CompatibilityCheck.ThreadState != System.Threading.ThreadState.Running)
            {
                CompatibilityCheck = new Thread(new ThreadStart(ThreadCheckEditorType));
                CompatibilityCheck.Start();
            }
        }

        /// <summary>
        /// Returns false whenever the mode is NotCompatible, even if the user accepts the offer to
        /// check. The check runs on its own thread, so the current action does not wait for its
        /// result.
        /// </summary>
        private bool CompatibilityNonCompatibleCheck()
        {
            bool OK = true;
            if (EditorType.EditorMode == EditorType.EditorCompatibility.NotCompatible)
            {
                DialogResult Result = MessageBox.Show("The relay hasn't been recognised as compatible, would you like to check compatibility now?", "Message 009 : Relay compatibility not checked/recognised", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (Result == DialogResult.Yes)
                {
                    CheckCompatibilityOnThread();
                }
                OK = false;
            }
            return OK;
        }


        #endregion

        #region File Browser Methods

        /// <summary>
        /// The existence test means a missing file is simply ignored.
        /// </summary>
        private void DeleteFile(string FileName)
        {
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
        }

        #endregion

        #region General methods

        /// <summary>
        /// Resets every file, buffer, comment list, undo list and grid to an empty document. The
        /// save prompt appears only if any undo list has entries; otherwise Result stays No and
        /// clearing goes ahead. Yes saves through SaveAsClick and then clears, No clears without
        /// saving, and Cancel returns false with nothing cleared, so callers can abandon their
        /// action.
        /// </summary>
        private bool ClearAllGrids()
        {
            DialogResult Result = DialogResult.No;
            if (BinOutUndoList.RowList.Count + BinInpUndoList.RowList.Count + AnaInpUndoList.RowList.Count + EVTUndoList.RowList.Count + CoilsUndoList.RowList.Count + InputsUndoList.RowList.Count + InputRegUndoList.RowList.Count + HoldingUndoList.RowList.Count > 0)
            {
                Result = MessageBox.Show("Would you like to save the edited files first?", "Save before closing the current files?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
            if (Result == DialogResult.Yes)
            {
                SaveAsClick();
            }
            else
                if (Result == DialogResult.Cancel)
                {
                    return false;
                }
            this.Text = "Comms Editor";
            XMLFileStream.EVTFileName = XMLFileStream.EVTBuffer = XMLFileStream.DNP3FileName = XMLFileStream.DNP3Buffer = XMLFile = "";
            ListCommandFiles.ClearList();
            DNP3CommentsList.Clear();
            EVTCommentList.Clear();
            ModbusCommentsList.Clear();
            XMLFileStream.ModbusFileName = XMLFileStream.ModbusBuffer = "";
            // Fresh ChangedList instances replace the old ones, so the undo history of the
            // previous files cannot be applied to the new grids.
            BinOutUndoList = new ChangedList();
            BinInpUndoList = new ChangedList();
            AnaInpUndoList = new ChangedList();
            EVTUndoList = new ChangedList();
            CoilsUndoList = new ChangedList();
            InputsUndoList = new ChangedList();
            InputRegUndoList = new ChangedList();
            HoldingUndoList = new ChangedList();
            binoutDataGrid.Rows.Clear();
            bininpDataGrid.Rows.Clear();
            anainpDataGrid.Rows.Clear();
            EVTDataGridView.Rows.Clear();
            CoilsDataGrid.Rows.Clear();
            InputsDataGrid.Rows.Clear();
            InputRegDataGrid.Rows.Clear();
            HoldingRegDataGrid.Rows.Clear();
            saveAsToolStripMenuItem.Enabled = false;
            return true;
        }

        #endregion

        #region Error checking Methods

        /// <summary>
        /// Validates a whole number using en-GB rules, whatever the current culture.
        /// NumberStyles.Number accepts thousands separators and a decimal point, so "1,000" passes
        /// as 1000 and "12.00" passes as 12, while "12.5" and "abc" fail. On failure the user sees
        /// the rejected text and the current culture name.
        /// </summary>
        private bool CheckIntParse(string ToParse)
        {
            bool cont = true;
            int Num = 0;
            NumberStyles Any = NumberStyles.Number;
            CultureInfo Provider = CultureInfo.CreateSpecificCulture("en-GB");
            if (!int.TryParse(ToParse, Any, Provider, out Num))
            {
                string info = "<" + ToParse + ">\r\n<" + CultureInfo.CurrentCulture.Name + ">\r\nCell entry was not the correct format, this cell must be a whole number.";
                MessageBox.Show(info, "Message 008 : Incorrect Format, Number check failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cont = false;
            }
            return cont;
        }

        private bool CheckDoubleParse(string ToParse)
        {
            bool cont = true;
            double Num = 0;
            // Allows white space, a sign at either end, a decimal point, thousands separators and
            // an exponent. With en-GB, "1,234.5" passes as 1234.5 and "-2.5e3" as -2500, while
            // "1.234,5" fails.
            NumberStyles Any = (NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent);
            CultureInfo Provider = CultureInfo.CreateSpecificCulture("en-GB");
            if (!double.TryParse(ToParse, Any, Provider, out Num))
            {
                string info = "<" + ToParse + ">\r\n<" + CultureInfo.CurrentCulture.Name + ">\r\nCell entry was not the correct format, this cell must be a double precision number.";
                MessageBox.Show(info, "Message 008 : Incorrect format, Double Parse failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cont = false;
            }
            return cont;
        }

        #endregion

        #region General Methods

        /// <summary>
        /// Reapplies the enabled and disabled colours to all eight grids, then redraws the bitmap
        /// cells of the three grids that have them.
        /// </summary>
        private void RePaintGrids()
        {
            ColourDisabled(binoutDataGrid, false);
            ColourDisabled(bininpDataGrid, false);
            ColourDisabled(anainpDataGrid, false);
            ColourDisabled(EVTDataGridView, false);
            ColourDisabled(CoilsDataGrid, false);
            ColourDisabled(InputsDataGrid, false);
            ColourDisabled(InputRegDataGrid, false);
            ColourDisabled(HoldingRegDataGrid, false);

            ReDrawBitmaps(binoutDataGrid);
            ReDrawBitmaps(bininpDataGrid);
            ReDrawBitmaps(anainpDataGrid);
        }

        /// <summary>
        /// Non-blocking status update. Off the UI thread it queues itself with BeginInvoke, so the
        /// compatibility thread goes on without waiting.
        /// </summary>
        private void UpdateStatusStrip(string statusText, Bitmap statusImage)
        {

            if (this.InvokeRequired)
            {
                MyFunctionCaller CrossThreadDeleg = () => UpdateStatusStrip(statusText, statusImage);
                this.BeginInvoke(CrossThreadDeleg);
            }
            else
            {
                CompatibilityEditLabel.Text = statusText;
                CompatibilityEditLabel.Image = statusImage;
            }            

        }

        /// <summary>
        /// Unlike UpdateStatusStrip this uses Invoke, so a background caller waits until the
        /// message box is dismissed.
        /// </summary>
        private void DisplayMessage(string MessageMain, string MessageTitle)
        {
            if (this.InvokeRequired)
            {
                MyFunctionCaller CrossThreadDeleg = () => DisplayMessage(MessageMain, MessageTitle);
                this.Invoke(CrossThreadDeleg);
            }
            else
            {
                MessageBox.Show(MessageMain, MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region EVT data grid methods

        /// <summary>
        /// Records the row's state for undo before any edit. For the FUN and INF columns it also
        /// saves the current pair, which IECCellEdit restores if the new value fails to parse and
        /// CheckIECChange compares against.
        /// </summary>
        private void EVTDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            AddUndo((DataGridView)sender, e.RowIndex, e.ColumnIndex, EVTUndoList);
            if (e.ColumnIndex == EVT_FUN.Index || e.ColumnIndex == EVT_INF.Index)
            {
                PreEditFUN = Convert.ToInt32(EVTDataGridView.Rows[e.RowIndex].Cells[EVT_FUN.Index].Value);
                PreEditINF = Convert.ToInt32(EVTDataGridView.Rows[e.RowIndex].Cells[EVT_INF.Index].Value);
            }
        }

        /// <summary>
        /// If IECCellEdit rejects the edit it has already reverted the cell and handled the undo
        /// entry, so UndoCellEnd is skipped for that edit. Edits to the enabled column recolour the
        /// grid at once.
        /// </summary>
        private void EVTDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool Undo = false;
            if (e.ColumnIndex == EVT_FUN.Index || e.ColumnIndex == EVT_INF.Index)
            {
                Undo = !IECCellEdit(e.RowIndex, e.ColumnIndex);
            }
            else
                if (e.ColumnIndex == EVT_Enabled.Index)
                {
                    ColourDisabled(EVTDataGridView, true);
                }
            if (!Undo)
            {
                UndoCellEnd((DataGridView)sender, e);
            }
        }

        #region IEC Checking Methods

        /// <summary>
        /// Validates a FUN or INF edit in this order: whole-number format, range 0-255, then
        /// uniqueness of the FUN/INF pair across other rows. Only if all pass is the pair written
        /// back and propagated. Example: typing "300" parses but exceeds 255, so the user is warned
        /// and the edit is undone. Typing "12" where another row already holds the same pair with
        /// FUN 12 is rejected as taken.
        /// </summary>
        private bool IECCellEdit(int RowIndex, int ColumnIndex)
        {
            bool OK = true;
            try
            {
                string NewValue = EVTDataGridView[ColumnIndex, RowIndex].Value.ToString();
                int ParsedValue;
                // ParsedValue is taken with the same culture and style that CheckIntParse tests,
                // so it is the number the validation accepted.
                int.TryParse(NewValue, NumberStyles.Number, CultureInfo.CreateSpecificCulture("en-GB"), out ParsedValue);
                if (!CheckIntParse(NewValue))
                {
                    EVTDataGridView[EVT_FUN.Index, RowIndex].Value = PreEditFUN;
                    EVTDataGridView[EVT_INF.Index, RowIndex].Value = PreEditINF;
                    // The entry pushed by AddUndo at begin-edit is popped from both parallel
                    // lists, keeping RowList and PositionList aligned and leaving no undo step for
                    // an edit that never took effect.
                    EVTUndoList.RowList.RemoveAt(EVTUndoList.RowList.Count - 1);
                    EVTUndoList.PositionList.RemoveAt(EVTUndoList.PositionList.Count - 1);
                    OK = false;
                }
                else
                    if (ParsedValue > 255 || ParsedValue < 0)
                    {
                        MessageBox.Show("The value of this cell must be in the range 0-255. The value " + NewValue + " does not fulfill this range", "Out of range value.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Undo();
                        OK = false;
                    }
                    else
                    {
                        // Writes the parsed int back, so the cell holds a number and not the typed
                        // string.
                        EVTDataGridView[ColumnIndex, RowIndex].Value = ParsedValue;
                        PostEditFUN = Convert.ToInt32(EVTDataGridView.Rows[RowIndex].Cells[EVT_FUN.Index].Value);
                        PostEditINF = Convert.ToInt32(EVTDataGridView.Rows[RowIndex].Cells[EVT_INF.Index].Value);
                        if (CheckIECExists(RowIndex))
                        {
                            MessageBox.Show("The IEC pair is already occupied.", "IEC pair taken");
                            Undo();
                            OK = false;
                        }
                        else
                        {
                            EVTDataGridView.Rows[RowIndex].Cells[EVT_FUN.Index].Value = PostEditFUN;
                            EVTDataGridView.Rows[RowIndex].Cells[EVT_INF.Index].Value = PostEditINF;
                            CheckIECChange();
                        }
                    }
            }
            catch (NullReferenceException)
            {
                MessageBox.Show("Value entered is invalid", "Null value entered");
                Undo();
                OK = false;
            }
            return OK;
        }

        /// <summary>
        /// Linear scan of every row except the one being edited, comparing against
        /// PostEditFUN/PostEditINF. Convert.ToInt32 turns a null cell into 0, so empty cells are
        /// treated as 0. Example: editing row 3 to 160/5 returns true if row 7 already holds 160/5.
        /// </summary>
        private bool CheckIECExists(int RowIndex)
        {
            DataGridViewRow EVTRow = new DataGridViewRow();
            bool exists = false;
            for (int i = 0; i < EVTDataGridView.RowCount; i++)
            {
                if (i != RowIndex)
                {
                    EVTRow = EVTDataGridView.Rows[i];
                    if (Convert.ToInt32(EVTRow.Cells[EVT_FUN.Index].Value) == PostEditFUN && Convert.ToInt32(EVTRow.Cells[EVT_INF.Index].Value) == PostEditINF)
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Only a real change of the pair is passed on. The Modbus and DNP3 checks run, then the
        /// command-file list gets the old and new pair, with INF before FUN in each pair.
        /// </summary>
        private void CheckIECChange()
        {
            if (PreEditFUN != PostEditFUN || PreEditINF != PostEditINF)
            {
                ModbusCheckIEC();
                DNP3CheckIEC();
                ListCommandFiles.IECValueChanged(PreEditINF, PreEditFUN, PostEditINF, PostEditFUN);
            }
        }

        #endregion

        #region EVT file methods

        /// <summary>
        /// Parses an EVT text buffer into the grid, replacing any current contents. Lines starting
        /// with ";" or "#", and blank lines, are kept as comments. Every other line becomes a row.
        /// LineCount counts every line so both kinds keep their position for EVTSave. Reading stops
        /// at a line equal to "END". If the buffer has no such line, ReadLine's null makes the loop
        /// throw, and the outer catch shows the exception.
        /// </summary>
        private void EVTOpen(string FileBuffer)
        {
            ClearEVT();
            StringReader CurrentFile = new StringReader(FileBuffer);
            try
            {
                try
                {
                    string Line = CurrentFile.ReadLine();
                    int LineCount = 0;
                    while (Line != "END")
                    {
                        if (Line.StartsWith(";") || Line.StartsWith("#") || Line.Trim() == "")
                        {
                            AddComment(ref EVTCommentList, Line, LineCount);
                        }
                        else
                        {
                            EVTDataLine(Line, LineCount);
                        }
                        LineCount++;
                        Line = CurrentFile.ReadLine();
                    }
                    colourReadOnlyColumns(EVTDataGridView);
                    ColourDisabled(EVTDataGridView, false);
                    SetDefaultCellStyle();
                }
                finally
                {
                    CurrentFile.Close();
                    EnableDisableDNP3Features(true);
                }
            }
            catch (Exception Excp)
            {
                MessageBox.Show(Excp.ToString(), "EVTOpen");
            }
        }

        private void AddComment(ref ListComments CommentList, string Line, int Count)
        {
            Comments Comment = new Comments();
            Comment.Comment = Line;
            Comment.LineNum = Count;
            CommentList.Add(Comment);
        }

        /// <summary>
        /// Adds one grid row from a data line. Text after the first ";" is the row comment and the
        /// rest is split on commas, with field i going to column i. Field 0 is kept untrimmed and
        /// later fields are trimmed. FUN, INF and COT become ints, and the enabled field goes
        /// through int to bool, so "0" is false and any other number is true. The display text
        /// takes the rest of the line, so parsing stops there.
        /// </summary>
        private void EVTDataLine(string Line, int Count)
        {
            int i = 0;
            EVTDataGridView.Rows.Add();
            int Row = EVTDataGridView.Rows.Count - 1;
            string[] GridCommentSplit = Regex.Split(Line, ";");
            string[] GridValueSplit = Regex.Split(GridCommentSplit[0], ",");
            for (i = 0; i < GridValueSplit.Length; i++)
            {
                string value = GridValueSplit[i];
                if (i != 0)
                {
                    value = value.Trim();
                }
                if (i == EVT_FUN.Index || i == EVT_INF.Index || i == EVT_COT.Index)
                {
                    EVTDataGridView.Rows[Row].Cells[i].Value = Convert.ToInt32(value);
                }
                else
                    if (i == EVT_Enabled.Index)
                    {
                        EVTDataGridView.Rows[Row].Cells[i].Value = Convert.ToBoolean(Convert.ToInt32(value));
                    }
                    else
                        if (i == EVT_DisplayText.Index)
                        {
                            // Display text may contain commas, so all remaining fields are handed
                            // over to be rejoined and not only field i.
                            EVTDataGridView.Rows[Row].Cells[i].Value = GetDisplayTextWithoutQuotes(GridValueSplit, i);
                            break;
                        }
                        else
                        {
                            EVTDataGridView.Rows[Row].Cells[i].Value = value;
                        }
            }
            if (GridCommentSplit.Length > 1)
            {
                // Only the text between the first and second ";" is kept as the comment.
                EVTDataGridView.Rows[Row].Cells[EVT_Comments.Index].Value = GridCommentSplit[1];
            }
            // Stores the source line index so EVTSave can restore the row's original position
            // among the comments.
            EVTDataGridView.Rows[Row].Cells[EVT_FileLine.Index].Value = Count;
        }

        /// <summary>
        /// Rejoins the split fields from Index onward with commas and returns the text between the
        /// first pair of double quotes. Example: [" \"Trip", " stage 1\""] joins to " \"Trip, stage
        /// 1\"" and returns "Trip, stage 1". With no quote the split has one element, index 1
        /// throws, and the joined text is returned as it is.
        /// </summary>
        private string GetDisplayTextWithoutQuotes(string[] LineSplit, int Index)
        {
            string OutLine = "", outParam = "";
            for (int i = Index; i < LineSplit.Length; i++)
            {
                OutLine += LineSplit[i];
                if (i != LineSplit.Length - 1)
                {
                    OutLine += ",";
                }
            }
            try
            {
                outParam = Regex.Split(OutLine, '"'.ToString())[1];
            }
            catch
            {
                return OutLine;
            }
            return outParam;
        }

        /// <summary>
        /// Rebuilds EVTBuffer from the grid, passes it through ChangeTimeStamp with the comment
        /// list, and writes it to FileLocation. StreamWriter's default mode overwrites an existing
        /// file.
        /// </summary>
        private void EVTSave(string FileLocation)
        {
            EVTSave();
            XMLFileStream.EVTBuffer = ChangeTimeStamp(XMLFileStream.EVTBuffer, EVTCommentList);
            StreamWriter EVTFile = new StreamWriter(FileLocation);
            EVTFile.Write(XMLFileStream.EVTBuffer);
            EVTFile.Close();
        }

        /// <summary>
        /// Serialises the grid and comments into XMLFileStream.EVTBuffer. Rows are sorted by file
        /// line, then output line i is the next comment if its LineNum equals i, otherwise the next
        /// grid row. This keeps the loaded order as long as comments stay in ascending LineNum
        /// order, because CommentIndex only moves forward. The buffer ends with "END", which
        /// EVTOpen needs as its terminator.
        /// </summary>
        private void EVTSave()
        {
            EndEdit();
            EVTDataGridView.Sort(EVT_FileLine, ListSortDirection.Ascending);
            // Output has one line per comment plus one per row, so GridIndex reaches exactly
            // RowCount when every comment has been matched to its LineNum.
            int TotalLines = EVTCommentList.Count + EVTDataGridView.Rows.Count;
            int CommentIndex = 0, GridIndex = 0, i = 0, StrLen = 0, j = 0;
            StringBuilder Sb = new StringBuilder();
            StringWriter EVTFile = new StringWriter(Sb);
            for (i = 0; i < TotalLines; i++)
            {
                if (CommentIndex < EVTCommentList.Count && EVTCommentList[CommentIndex].LineNum == i)
                {
                    EVTFile.WriteLine(EVTCommentList[CommentIndex].Comment);
                    CommentIndex++;
                }
                else
                {
                    foreach (DataGridViewCell Cell in EVTDataGridView.Rows[GridIndex].Cells)
                    {
                        if (Cell.OwningColumn != EVT_FileLine)
                        {
                            if (Cell.OwningColumn == EVT_Enabled)
                            {
                                DataGridViewCheckBoxCell Chk = (DataGridViewCheckBoxCell)Cell;
                                // The checkbox value is written as 1 or 0, the form EVTOpen reads
                                // back through Convert.ToInt32.
                                EVTFile.Write(Convert.ToInt32(Chk.Value));
                            }
                            else
                                if (Cell.OwningColumn == EVT_DisplayText)
                                {
                                    string tmp = Cell.Value == null ? "" : Cell.Value.ToString();
                                    // Display text is always quoted, even when empty, so
                                    // GetDisplayTextWithoutQuotes can recover it with embedded
                                    // commas on reload.
                                    EVTFile.Write('"' + tmp + '"');
                                }
                                else
                                    if (Cell.OwningColumn == EVT_Comments)
                                    {
                                        if (Cell.Value != null)
                                        {
                                            // The ";" is written only when a comment exists, so
                                            // rows without comments end at the display text.
                                            EVTFile.Write(";");
                                            EVTFile.Write(Cell.Value);
                                        }
                                    }
                                    else
                                    {
                                        string tmp = Cell.Value == null ? "" : Cell.Value.ToString();
                                        EVTFile.Write(tmp);
                                    }
                            // Display text and comment columns get no separator. Column 0 with a
                            // value is padded after its comma to DEFAULT_NAME_LENGTH, so a
                            // 4-character name with a length of 10 gets six spaces, and a longer
                            // name gets none. Every other column, including an empty column 0, is
                            // followed by ",   ".
                            if (Cell.OwningColumn != EVT_DisplayText && Cell.OwningColumn != EVT_Comments)
                                if (Cell.OwningColumn.Index == 0 && Cell.Value != null)
                                {
                                    StrLen = DEFAULT_NAME_LENGTH - Cell.Value.ToString().Length;
                                    EVTFile.Write(",");
                                    for (j = 0; j < StrLen; j++)
                                        EVTFile.Write(" ");
                                }
                                else
                                {
                                    EVTFile.Write(",   ");
                                }
                        }
                    }
                    EVTFile.Write(EVTFile.NewLine);
                    GridIndex++;
                }
            }
            EVTFile.WriteLine("END");
            XMLFileStream.EVTBuffer = Sb.ToString();
            EVTFile.Close();
        }

        #endregion

        #region Undo/Redo Event Manager methods

        /// <summary>
        /// Re-runs the IEC propagation for the undo step at the top of the lists without removing
        /// it. CellLocation.X holds a file line number, so the row is located by matching the last
        /// cell of each row, and not by grid index, which sorting can change. The current cell
        /// values become the Pre pair and the stored row's values become the Post pair being
        /// restored.
        /// </summary>
        private void EVTUndo()
        {
            Point CellLocation = EVTUndoList.PositionList[EVTUndoList.PositionList.Count - 1];
            DataGridViewRow EVTRow = EVTUndoList.RowList[EVTUndoList.RowList.Count - 1];
            int Row = 0;
            for (int i = 0; i < EVTDataGridView.RowCount; i++)
            {
                DataGridViewRow temp = EVTDataGridView.Rows[i];
                if (temp.Cells[temp.Cells.Count - 1].Value.ToString() == CellLocation.X.ToString())
                {
                    Row = EVTDataGridView.Rows.IndexOf(temp);
                    break;
                }
            }
            if (EVTDataGridView[CellLocation.Y, Row].Value == null)
            {
                // A null cell forces -1 into the Pre pair, which no 0-255 value can equal, so
                // CheckIECChange always treats the undo as a change.
                PreEditFUN = -1;
                PreEditINF = -1;
            }
            else
            {
                PreEditFUN = Convert.ToInt32(EVTDataGridView[EVT_FUN.Index, Row].Value.ToString());
                PreEditINF = Convert.ToInt32(EVTDataGridView[EVT_INF.Index, Row].Value.ToString());
            }
            PostEditFUN = Convert.ToInt32(EVTRow.Cells[EVT_FUN.Index].Value.ToString());
            PostEditINF = Convert.ToInt32(EVTRow.Cells[EVT_INF.Index].Value.ToString());
            if (CellLocation.Y == EVT_FUN.Index || CellLocation.Y == EVT_INF.Index)
            {
                CheckIECChange();
            }
        }

        #endregion

        /// <summary>
        /// Empties the rows and comments together so line numbers from a previous file cannot mix
        /// with a new one.
        /// </summary>
        private void ClearEVT()
        {
            EVTDataGridView.Rows.Clear();
            EVTCommentList.Clear();
        }

        #endregion

        /// <summary>
        /// Four sequential 32-bit integers. C# structs default to sequential layout, so the field
        /// order here is also their order in memory when the struct is marshalled.
        /// </summary>
        public struct USB_DEVICE_VOLUME
        {
            public int Device_Size;
            public int Device_Type;
            public int Device_Reserved;
            public int Device_UnitMask;
        }
    }
}
