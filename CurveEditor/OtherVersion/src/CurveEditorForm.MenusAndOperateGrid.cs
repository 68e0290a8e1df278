/*
 * Handles the editor form's menus, toolbar buttons, context menus and the operate-curve grid,
 * keeping three stores of the same points in step: the DataSet tables behind the grids (table 0
 * for operate points, table 1 for reset points), the PlottedCurve point lists drawn on Graph, and
 * the unsaved-change flags. The grids hold graded times, which include the front-panel grading
 * margin and time multiplier. The PlottedCurve lists hold the ungraded times derived from them, so
 * every add, paste, edit and delete writes both stores and then refreshes the graph. The New, Open
 * and close paths all ask to save first through a shared prompt, and the export items write the
 * operate points sorted by multiple of setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using GraphControl;
using System.IO;


namespace CurveEditor
{
    public partial class CurveEditorForm : Form
    {
        #region Menu Strip Events


        #region File Menu

        private void curvePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts from the current curve limits; they are copied back only when the
            // user presses OK.
            CurveProperties curveProperties = new CurveProperties(MaxLevel, StepSize, InstOpTime, MaxMultiplier);
            if (curveProperties.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                StepSize = curveProperties.StepSize;
                MaxLevel = curveProperties.MaxOperateLevel;
                InstOpTime = curveProperties.InstOpTime;
                MaxMultiplier = curveProperties.MaxTimeMultiplier;

                // A change to the limits makes both the points file and the curve file out of
                // date.
                PointsFileChangedSinceLastSave = true;
                CurveFileChangedSinceLastSave = true;
            }
            // The dialog is disposed on both the OK and the cancel paths, because it is created
            // anew on each click.
            curveProperties.Dispose();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CurveEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt appears whenever points changed since the last save; without a file
            // name the save dialog is shown.
            if (PointsFileChangedSinceLastSave)
            {
                DialogResult result = MessageBox.Show("Save Plotted Points to file " + PointsFileTextBox.Text + " before closing?", "Save Points Before Exit?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // A failed or abandoned save cancels the close so the points are not lost;
                    // answering No lets the form close without saving.
                    e.Cancel = !SavePointsAndSpecifyPointsFileIfRequired();
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        private void opreateCurveDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is ignored while a cell is being edited, so Delete then acts on the cell
            // text and not on whole rows.
            if (e.KeyCode == Keys.Delete && operateCurveDataGridView.SelectedRows.Count > 0 && !operateCurveDataGridView.IsCurrentCellInEditMode)
            {
                // Handled is true only after the user confirms and the rows are removed.
                e.Handled = DeleteSelectedRowsFromOperateGrid();
            }
        }

        /// <summary>
        /// Deletes the selected operate rows after a Yes/No confirmation, removing each one from
        /// table 0 and also the matching point from PlottedCurve.OperateCurvePoints. It returns
        /// true only when the user confirmed, so callers know whether anything was removed.
        /// </summary>
        private bool DeleteSelectedRowsFromOperateGrid()
        {
            bool result = false;
            string msg;
            if (operateCurveDataGridView.SelectedRows.Count > 1)
            {
                msg = "Delete these rows?";
            }
            else
            {
                msg = "Delete this row?";
            }

            if (MessageBox.Show(msg, "Confirm Row Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // BeginLoadData and the EndLoadData call below wrap the row removals into one
                // batch on the table.
                dataSet1.Tables[0].BeginLoadData();
                DataGridViewSelectedRowCollection rows = operateCurveDataGridView.SelectedRows;
                DataRow row;
                float X;
                foreach (DataGridViewRow gridRow in rows)
                {
                    row = dataSet1.Tables[0].Rows.Find(gridRow.Cells[0].Value); //Finding the dataGridViewRow in the corresponding dataset (table) Find use first column as owned key
                    if (row == null)
                    {
                        // A grid row with no matching table row is reported to the console and
                        // skipped, so the rest of the selection is still deleted.
                        Console.WriteLine("Error deleting row with xSetting of " + gridRow.Cells[0].Value.ToString() + ", row does not exist in dataset");
                    }
                    else
                    {
                        // The x value is matched as a float against the plotted points, because
                        // the plotted X is cast to float for the comparison below.
                        X = Convert.ToSingle(gridRow.Cells[0].Value);
                        foreach (GraphPoint point in PlottedCurve.OperateCurvePoints)
                        {
                            if ((float)point.X == X)
                            {
                                PlottedCurve.OperateCurvePoints.Remove(point);
                                // Only the first point with this x is removed, and the loop stops
                                // at once, so the list is not enumerated again after it has been
                                // changed.
                                break;
                            }
                        }
                        dataSet1.Tables[0].Rows.Remove(row);
                    }
                }
                Graph.Invalidate(); //just refresh to show changes (points being deleted)
                // The label uses the grid's own row count, which is read after the table rows have
                // been removed.
                NumPointsLabel.Text = "Operate Points: " + operateCurveDataGridView.Rows.Count.ToString();
                dataSet1.Tables[0].EndLoadData();
                // The remaining points are checked again, because removing a row can change
                // whether the operate curve is still valid.
                CheckGridPointsAreValid();
                result = true;
            }
            return result;
        }

        private void operateCurveDataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change to the operate view, including adds, edits and deletes, marks the points
            // file as unsaved.
            PointsFileChangedSinceLastSave = true;
        }

        private void configureRefernceCurvesToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // The dialog receives the form's own ReferenceCurves list and the Graph, so curves it
            // adds or removes appear in this form directly.
            ReferenceCurves ReferenceCurvesDialog = new ReferenceCurves(this.ReferenceCurves, Graph, InstOpTime, StepSize, MaxLevel);
            if (ReferenceCurvesDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chart is resized only on OK, to fit whatever reference curves are now
                // plotted.
                Graph.AutoSizeChartToFitData();
            }
            ReferenceCurvesDialog.Dispose();
        }

        #endregion File Menu

        #region Tool Menu

        private void SendToRelayButton_Click(object sender, EventArgs e)
        {
            ShowSendCurveFileForm();
        }


        #endregion Tool Menu

        #region File Menu New
        /// <summary>
        /// Resets the editor to an empty curve once any unsaved points are saved or discarded; on
        /// Cancel nothing changes except a graph repaint.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SaveIfRequiredAndContinuePrompt())
            {
                dataSet1.Clear();

                PointsFileTextBox.Text = "";
                SavePointsFileDialog.FileName = "";
                CurveFileTextBox.Text = "";
                SaveCurveFileDialog.FileName = "";
                AddPointLabel.Text = "";
                addResetPointLabel.Text = "";

                // The plotted line takes back its default name after a loaded curve may have
                // renamed it.
                PlottedCurveLine.Name = "Operate Curve";

                xSettingTextbox.Clear();
                TimeTextbox.Clear();
                resetxSettingTextBox.Clear();
                resetTimeTextBox.Clear();
                addOperatePointErrorProvider.Clear();
                addResetPointErrorProvider.Clear();

                NumPointsLabel.Text = "Operate Points: " + operateCurveDataGridView.Rows.Count.ToString();
                numResetPointsLabel.Text = "Reset Points:" + resetCurveDataGridView.Rows.Count.ToString();
                // The flags are reset after dataSet1.Clear, so change events raised while clearing
                // cannot leave the new, empty curve marked as unsaved.
                PointsFileChangedSinceLastSave = false;
                CurveFileChangedSinceLastSave = false;
                PlottedCurve.FileProperties.Clear();
                // These defaults (margin 0, multiplier 1, reset margin 0) make graded and ungraded
                // times equal. Setting the grading margin can raise its ValueChanged handler,
                // which is at the end of this file.
                gradingMarginNumericUpDown.Value = 0; //front panel time grading
                timeMultiplierNumericUpDown.Value = 1; //additional time grading
                resetGradingNumericUpDown.Value = 0; //reset time grading

                PlottedCurve.Clear();
                PlottedCurve.OperateCurvePoints.Clear();
                PlottedCurve.ResetCurvePoints.Clear();


                EnableDisableGenerateCurveButton();

                // Each reference curve's operate and reset lines are removed from the graph before
                // the list is cleared, because the list holds the only references needed to find
                // those lines.
                for (int i = 0; i < this.ReferenceCurves.Count; i++)
                {
                    ReferenceCurveClass RefCurveClass = (ReferenceCurveClass)this.ReferenceCurves[i];
                    Graph.Lines.Remove(RefCurveClass.OperateCurve);
                    Graph.Lines.Remove(RefCurveClass.ResetCurve);
                }
                this.ReferenceCurves.Clear();
            }
            Graph.Invalidate();
        }

        /// <summary>
        /// Returns whether the caller may discard the current points. Unchanged points give true at
        /// once. When points have changed, Yes gives the result of the save, No gives true, and
        /// Cancel leaves the result false.
        /// </summary>
        private bool SaveIfRequiredAndContinuePrompt()
        {
            bool OkToContinue = false;
            DialogResult result = DialogResult.None;

            if (PointsFileChangedSinceLastSave)
            {
                result = MessageBox.Show("Save changes to points file?", "Save Points File", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    OkToContinue = SavePointsAndSpecifyPointsFileIfRequired();
                }
                else if (result == DialogResult.No)
                {
                    OkToContinue = true;
                }
            }
            else
            {
                OkToContinue = true;
            }

            return OkToContinue;
        }

        #endregion File Menu New

        #region File Menu Open
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SaveIfRequiredAndContinuePrompt())
            {
                double ResetTime;
                double OperateTime;
                double MaxTime;
                // The AddCurve form is used here only to load a curve file. It fills in the reset,
                // operate and maximum times, which LoadCurveIntoCurveEditor then applies to this
                // form.
                AddCurve CurveForm = new AddCurve(PlottedCurve, InstOpTime, StepSize, MaxLevel);
                if (CurveForm.LoadCurve(out ResetTime, out OperateTime, out MaxTime))
                {
                    LoadCurveIntoCurveEditor(ResetTime, OperateTime, MaxTime);
                }
                CurveForm.Dispose();
            }
        }

        #endregion File Menu Open

        #region File Menu Save

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save always shows the file dialog, the same as Save As, and writes the grid only
            // when the user picks a file.
            if (ShowSavePointsFileDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SaveGridToFile(SavePointsFileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves the operate grid, asking for a file name first if none has been chosen. Returns
        /// whether the caller may go on.
        /// </summary>
        private bool SavePointsAndSpecifyPointsFileIfRequired()
        {
            bool OkToContinue = false;
            // A grid with one row or fewer is treated as having no points to save, since the
            // grid's count can include its blank new-entry row, as the IsNewRow check in the copy
            // handler shows.
            if (operateCurveDataGridView.Rows.Count <= 1)
            {
                OkToContinue = true;
            }
            else
            {
                // The dialog's result is not checked here: the save uses whatever FileName holds
                // afterwards, and the return value of SaveGridToFile decides whether to continue.
                if (SavePointsFileDialog.FileName == "")
                {
                    ShowSavePointsFileDialog();
                }
                OkToContinue = SaveGridToFile(SavePointsFileDialog.FileName);
            }
            return OkToContinue;
        }
        #endregion File Menu Save

        #region File Menu Save As


        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ShowSavePointsFileDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SaveGridToFile(SavePointsFileDialog.FileName);
            }
        }
        #endregion File Menu Save As

        #region File Menu Exit
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion File Menu Exit

        #region Help Menu Contents

        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both help items check that the help file exists first and show an error box if it
            // does not.
            if (System.IO.File.Exists(HelpFilePath))
            {
                Help.ShowHelp(this, HelpFilePath, HelpNavigator.TableOfContents);
            }
            else
            {
                MessageBox.Show("Cannot find help file.", "Help file not found", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion Help Menu Contents

        #region Help Menu About
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AboutBox about = new AboutBox();
            about.ShowDialog();
        }

        #endregion Help Menu About

        #region Help Menu Index

        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(HelpFilePath))
            {
                Help.ShowHelp(this, HelpFilePath, HelpNavigator.Index);
            }
            else
            {
                MessageBox.Show("Cannot find help file.", "Help file not found", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        #endregion Help Menu Index

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Focus can sit inside nested split containers, so the loop follows ActiveControl down
            // through them to the focused control itself.
            Control activeControl = this.ActiveControl;
            while (activeControl is SplitContainer && this.ActiveControl is SplitContainer)
            {
                activeControl = (activeControl as SplitContainer).ActiveControl;
            }

            if (activeControl is TextBox)
            {
                TextBox activeTextBox = (TextBox)activeControl;
                activeTextBox.Copy();
            }
            else if(activeControl is GraphControl.GraphControl)
            {
                // When the graph has focus, the copy is handed to the Graph control's own Copy
                // method.
                Graph.Copy();
            }
            else if (activeControl is DataGridView)
            {
                string CopyString = "";
                // Each selected grid row becomes a line of x, a tab and the time, for example
                // "2\t0.5\n". The blank new-entry row is skipped, since its cells hold no values.
                foreach (DataGridViewRow row in ActiveGrid.SelectedRows)
                {
                    if (row.IsNewRow)
                    {
                        continue;
                    }
                    CopyString += row.Cells[0].Value.ToString() + "\t" + row.Cells[1].Value.ToString() + "\n";
                }
                // The clipboard is set only when text was built, because Clipboard.SetText rejects
                // an empty string.
                if (CopyString != "")
                {
                    Clipboard.SetText(CopyString);
                }
            }
        }

        /// <summary>
        /// Cut from the Edit menu acts only on text boxes; grid rows are cut through the grid's
        /// context menu.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Control activeControl = this.ActiveControl;
            while (activeControl is SplitContainer && this.ActiveControl is SplitContainer)
            {
                activeControl = (activeControl as SplitContainer).ActiveControl;
            }

            if (activeControl is TextBox)
            {
                TextBox activeTextBox = (TextBox)activeControl;
                activeTextBox.Cut();
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Control activeControl = this.ActiveControl;
            while (activeControl is SplitContainer && this.ActiveControl is SplitContainer)
            {
                activeControl = (activeControl as SplitContainer).ActiveControl;
            }

            if (activeControl is TextBox)
            {
                TextBox activeTextBox = (TextBox)activeControl;
                activeTextBox.Paste();
            }
            else if (activeControl is DataGridView)
            {
                // Pasting into either grid goes through PasteCellsFromClipboard, which chooses the
                // table from ActiveGrid.
                PasteCellsFromClipboard();
            }
        }

        /// <summary>
        /// Parses clipboard text into point pairs and adds them to whichever grid is active,
        /// updating the plotted points to match. Every number on a line is kept in order and taken
        /// two at a time as (x, time). Words and other tokens that are not numbers are dropped.
        /// </summary>
        private void PasteCellsFromClipboard()
        {
            if (Clipboard.ContainsText()) //paste from Clipboard
            {
                string AllLines = Clipboard.GetText();
                char[] Splitter = { '\r', '\n' };
                char[] NumberSplitter = { ',', '\t', ' ' };
                // Splitting on '\r' and '\n' separately turns a "\r\n" line end into an empty
                // entry; an empty entry yields no numbers, so it adds nothing.
                string[] Lines = AllLines.Split(Splitter);
                float lineValue;
                string[] lineSplits;
                ArrayList columnTypes;
                if (Lines.Length > 0)
                {
                    foreach (string line in Lines)
                    {
                        columnTypes = new ArrayList();
                        // Comma, tab and space all separate numbers, so text copied from these
                        // grids (tab-separated) and comma-separated lines both paste. For example,
                        // "3, 1.2, 4, 0.9" gives the pairs (3, 1.2) and (4, 0.9).
                        lineSplits = line.Split(NumberSplitter);
                        if (lineSplits.Length > 0)
                        {
                            foreach (string str in lineSplits)
                            {
                                if (float.TryParse(str,out lineValue)) //check if each part of the line is a float value
                                {
                                    columnTypes.Add(lineValue); //if it is a float value add it to the list
                                }
                            }
                        }
                        if (ActiveGrid == operateCurveDataGridView)
                        {
                            while (columnTypes.Count > 0)
                            {
                                DataRow row = dataSet1.Tables[0].NewRow();
                                row[0] = columnTypes[0];
                                columnTypes.RemoveAt(0);
                                // An odd number left at the end of a line leaves the time cell as
                                // DBNull, so that row fails the check below and is dropped.
                                if (columnTypes.Count > 0)
                                {
                                    row[1] = columnTypes[0];
                                    columnTypes.RemoveAt(0);
                                }
                                
                                // An operate row is added only when both values are present, x is
                                // above 1 and x is not already a key in table 0.
                                if (row[0] != DBNull.Value && row[1] != DBNull.Value && (float)row[0] > 1 && dataSet1.Tables[0].Rows.Find(row[0]) == null)
                                {
                                    dataSet1.Tables[0].Rows.Add(row);

                                    // The plotted point stores the ungraded time. For example, a
                                    // graded 0.5 s with a 100 ms margin and multiplier 2 gives
                                    // (0.5 - 0.1) / 2 = 0.2 s.
                                    double Y = ((float)row[1] - ((double)gradingMarginNumericUpDown.Value / 1000)) / ((double)timeMultiplierNumericUpDown.Value);
                                    PlottedCurve.OperateCurvePoints.Add((float)row[0], Y);
                                }
                            }
                        }
                        else
                        {
                            while (columnTypes.Count > 0)
                            {
                                DataRow row = dataSet1.Tables[1].NewRow();
                                row[0] = columnTypes[0];
                                columnTypes.RemoveAt(0);
                                if (columnTypes.Count > 0)
                                {
                                    row[1] = columnTypes[0];
                                    columnTypes.RemoveAt(0);
                                }

                                // A reset row needs x below 1, the opposite of the operate rule,
                                // and an x not already in table 1.
                                if (row[0] != DBNull.Value && row[1] != DBNull.Value && (float)row[0] < 1 && dataSet1.Tables[1].Rows.Find(row[0]) == null)
                                {
                                    dataSet1.Tables[1].Rows.Add(row);

                                    // Reset times subtract only the reset grading margin and are
                                    // not divided by a multiplier. For example, 0.3 s with 50 ms
                                    // gives 0.25 s.
                                    double Y = ((float)row[1] - ((double)resetGradingNumericUpDown.Value / 1000));
                                    PlottedCurve.ResetCurvePoints.Add((float)row[0], Y);
                                }
                            }
                        }
                    }
                    // The chart is resized once, after all the lines have been pasted.
                    Graph.AutoSizeChartToFitData();
                }
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Control activeControl = this.ActiveControl;
            // The focused control is unwrapped from at most two levels of split container before
            // the text box or grid test.
            if (activeControl is SplitContainer)
            {
                SplitContainer activeSplitContainer = (SplitContainer)activeControl;
                activeControl = activeSplitContainer.ActiveControl;
            }
            
            if (activeControl is SplitContainer)
            {
                SplitContainer activeSplitContainer = (SplitContainer)activeControl;
                activeControl = activeSplitContainer.ActiveControl;
            }

            if (activeControl is TextBox)
            {

                TextBox activeTextBox = (TextBox)activeControl;
                activeTextBox.SelectAll();
            }
            else if (activeControl is DataGridView)
            {
                ((DataGridView)activeControl).SelectAll();
            }
        }

        private void GridContextMenuPasteButton_Click(object sender, EventArgs e)
        {
            PasteCellsFromClipboard();
        }

        private void GridContextMenuCopyButton_Click(object sender, EventArgs e)
        {
            string CopyString = "";
            foreach (DataGridViewRow row in ActiveGrid.SelectedRows)
            {
                // Builds the same tab-separated x and time text as the Edit menu copy, from the
                // rows selected in ActiveGrid.
                CopyString += row.Cells[0].Value.ToString() + "\t" + row.Cells[1].Value.ToString() + "\n";
            }
            if (CopyString != "")
            {
                Clipboard.SetText(CopyString);
            }
        }

        private void GridContextMenuCutButton_Click(object sender, EventArgs e)
        {
            string CopyString = "";
            foreach (DataGridViewRow row in ActiveGrid.SelectedRows)
            {
                CopyString += row.Cells[0].Value.ToString() + "\t" + row.Cells[1].Value.ToString() + "\n";
            }
            // The rows are put on the clipboard before the delete prompt, so they stay copied even
            // if the user then declines the delete.
            if (CopyString != "")
            {
                Clipboard.SetText(CopyString);
            }
            // Any grid other than the operate grid is treated as the reset grid here.
            if (ActiveGrid == operateCurveDataGridView)
            {
                DeleteSelectedRowsFromOperateGrid();
            }
            else
            {
                DeleteSelectedRowsFromResetGrid();
            }
        }

        private void GridContextMenuSelectAllButton_Click(object sender, EventArgs e)
        {
            ActiveGrid.SelectAll();
        }

        private void GridContextMenuDeleteButton_Click(object sender, EventArgs e)
        {
            if (ActiveGrid == operateCurveDataGridView)
            {
                DeleteSelectedRowsFromOperateGrid();
            }
            else if (ActiveGrid == resetCurveDataGridView)
            {
                DeleteSelectedRowsFromResetGrid();
            }
        }


        private void omicronDCCFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes the operate points as a DCC table file: a CURR-DEVICE block holding one
            // TABLE, whose NAME is the chosen file name without its extension.
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Omicron DCC File (*.dcc)|*.dcc";
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (StreamWriter writer = new StreamWriter(saveDialog.FileName))
                {
                    try
                    {
                        writer.WriteLine("BEGIN CURR-DEVICE");
                        writer.WriteLine("  BEGIN TABLE");
                        writer.WriteLine("    NAME " + Path.GetFileNameWithoutExtension(saveDialog.FileName));
                        writer.WriteLine("    REM  I/Ip, t");
                        // Pending edits are committed to the table first, so the Select call below
                        // reads the current values.
                        operateCurveDataView.Table.AcceptChanges();
                        // An empty filter selects every row, and sorting on MultipleOfSetting puts
                        // the points in ascending x whatever order they were entered in.
                        DataRow[] rows = operateCurveDataView.Table.Select("", "MultipleOfSetting ASC"); //Sorts the Operate points from lowest curent setting to highest (points may be entered in any order)
                        foreach (DataRow row in rows)
                        {
                            // Each point is written with six decimals using the form's GB_Culture
                            // format provider. For example, x 2 and time 0.5 give "2.000000,
                            // 0.500000" under a culture whose decimal separator is a point.
                            writer.WriteLine(string.Format(GB_Culture, "      {0:F6}, {1:F6}", row[0], row[1])); //6 point accuracy, I/Ip, t
                        }
                        writer.WriteLine("  END TABLE");
                        writer.WriteLine("END CURR-DEVICE");
                        MessageBox.Show("Successfully exported to DCC File " + saveDialog.FileName, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error creating DCC file " + saveDialog.FileName + ".", "Error exporting file.", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                        Console.WriteLine("The DCC file could not be written to:");
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        writer.Close();
                    }
                }
            }
        }

        private void cSVFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "Comma Separated Value File (*.csv)|*.csv";
            // The suggested name is the current points file name without its extension.
            saveDialog.FileName = Path.GetFileNameWithoutExtension(SavePointsFileDialog.FileName);
            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                using (StreamWriter writer = new StreamWriter(saveDialog.FileName))
                {
                    try
                    {
                        operateCurveDataView.Table.AcceptChanges();
                        DataRow[] rows = operateCurveDataView.Table.Select("", "MultipleOfSetting ASC"); // sort operate points from lowest curent setting to highest
                        foreach (DataRow row in rows)
                        {
                            // Both values are converted to float and then rendered with
                            // GB_Culture, giving one "x, time" line per point in ascending x.
                            float X = Convert.ToSingle(row[0]);
                            float Y = Convert.ToSingle(row[1]);
                            writer.WriteLine("{0:F6}, {1:F6}", X.ToString(GB_Culture), Y.ToString(GB_Culture)); //I/Ip, t
                        }
                        MessageBox.Show("Successfully exported to CSV File " + saveDialog.FileName, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error creating CSV file " + saveDialog.FileName + ".", "Error exporting file.", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                        Console.WriteLine("The DCC file could not be written to:");
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        writer.Close();
                    }
                }
            }
        }

        #endregion Menu Strip Events

        #region Form Events

        /// <summary>
        /// Adds one graded point to dataTable and its ungraded form to OriginalPointsList. Returns
        /// false when XPoint is already a key in the table, when YPoint is below
        /// MIN_TIME_IN_SECONDS, or when adding the row throws; in the last case the exception
        /// message is shown.
        /// </summary>
        private bool AddPointToCurve(DataTable dataTable, double XPoint, double YPoint, PointList OriginalPointsList, double TimeMultiplier, double GradingMarginInMs)
        {
            bool result = false;
            if (dataTable.Rows.Find(XPoint) == null && YPoint >= MIN_TIME_IN_SECONDS)
            {
                try
                {
                    DataRow row = dataTable.NewRow();
                    row[0] = XPoint;
                    row[1] = YPoint;
                    // The table keeps the graded values the user typed; only the copy in the
                    // plotted list is ungraded.
                    dataTable.Rows.Add(row);

                    // The margin in milliseconds is removed before dividing by the multiplier. For
                    // example, 1.0 s with a 200 ms margin and multiplier 4 gives (1.0 - 0.2) / 4 =
                    // 0.2 s.
                    YPoint -= GradingMarginInMs / 1000;
                    YPoint /= TimeMultiplier;
                    OriginalPointsList.Add(XPoint, YPoint);

                    EnableDisableGenerateCurveButton();
                    // The curve button state and the point validity are updated after the new
                    // point is in both the table and the list, so both checks see it.
                    CheckGridPointsAreValid();// check operate curve point

                    Graph.Refresh();
                    result = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            return result;
        }


        private void doubleClickToAddPointsToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // The menu item and the toolbar button mirror each other's checked state. Setting a
            // value it already has raises no further change, so the two handlers do not call each
            // other without end.
            EditPointsButton.Checked = EditPointsModeToolStripMenuItem.Checked;
        }

        private void EditPointsModeButton_Click(object sender, EventArgs e)
        {
            EditPointsModeToolStripMenuItem.Checked = EditPointsButton.Checked;
        }

        private void AddPointButton_Click(object sender, EventArgs e)
        {
            // The error icon sits to the left of the label, which is why the label is moved to
            // Left 20 on errors and back to 2 on success.
            addOperatePointErrorProvider.SetIconAlignment(AddPointLabel, ErrorIconAlignment.MiddleLeft);

            double xSetting, time;
            // Both boxes must parse as numbers before any other check is made.
            if (!double.TryParse(xSettingTextbox.Text, out xSetting) || !double.TryParse(TimeTextbox.Text, out time))
            {
                AddPointLabel.Text = "Both boxes must contain positive numbers.";
                addOperatePointErrorProvider.SetError(AddPointLabel, "Both xSetting and Time boxes must contain positive numbers.");
                AddPointLabel.Left = 20;
                return;
            }
            // Operate points need x above 1, so 1 itself is rejected, matching the rule used when
            // cells are edited in the grid.
            if (xSetting <=1)
            {
                AddPointLabel.Text = "x Multiple of Setting value must be greater than " + 1d.ToString();
                addOperatePointErrorProvider.SetError(AddPointLabel, "x Multiple of Setting Value is invalid.\nIt must be > " + 1d.ToString());
                AddPointLabel.Left = 20;
                return;
            }

            try
            {
                
                // A time below the minimum is raised to MIN_TIME_IN_SECONDS instead of being
                // rejected. So when AddPointToCurve fails for this caller, the cause is a
                // duplicate x, which is what the message below reports.
                if (time < MIN_TIME_IN_SECONDS)
                {
                    time = MIN_TIME_IN_SECONDS;
                }
                

                if (AddPointToCurve(dataSet1.Tables[0], xSetting, time, PlottedCurve.OperateCurvePoints, (double)timeMultiplierNumericUpDown.Value, (double)gradingMarginNumericUpDown.Value))
                {
                    addOperatePointErrorProvider.Clear();
                    AddPointLabel.Left = 2;
                    AddPointLabel.Text = "Added Point " + xSetting.ToString() + ", " + time.ToString();

                    xSettingTextbox.Text = "";
                    TimeTextbox.Text = "";
                    // On success both boxes are cleared and focus returns to the x box, ready for
                    // the next point.
                    this.ActiveControl = xSettingTextbox;
                }
                else
                {
                    AddPointLabel.Text = "A value of " + xSetting.ToString() + " is already present in the grid.";
                    addOperatePointErrorProvider.SetError(AddPointLabel, "A time already exists for " + xSetting.ToString() + " in the grid.\nEither enter a different value or edit the value in the grid.");
                    AddPointLabel.Left = 20;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                AddPointLabel.Text = ex.Message;
            }
        }

        private void xSettingTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in either box moves focus to the Add button and runs the add at once.
            if (e.KeyChar == '\r')
            {
                this.ActiveControl = AddPointButton;
                AddPointButton_Click(sender, e);
            }

            // RestrictCharToNumericInput decides whether the key is swallowed; a true result
            // blocks the character from reaching the box.
            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }

        private void opreateCurveDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            NumPointsLabel.Text = "Operate Points: " + operateCurveDataGridView.Rows.Count.ToString();
        }

        private void TimeTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.ActiveControl = AddPointButton;
                AddPointButton_Click(sender, e);
            }

            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }

        private void GridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Cut, Copy and Delete are enabled only when rows are selected. The Delete caption
            // changes for one row or several, and stays as it was when no row is selected.
            if (ActiveGrid.SelectedRows.Count == 0)
            {
                GridContextMenuCutButton.Enabled = false;
                GridContextMenuCopyButton.Enabled = false;
                GridContextMenuDeleteButton.Enabled = false;
            }
            else
            {
                GridContextMenuCutButton.Enabled = true;
                GridContextMenuCopyButton.Enabled = true;
                GridContextMenuDeleteButton.Enabled = true;
            }
            if (ActiveGrid.SelectedRows.Count == 1)
            {
                GridContextMenuDeleteButton.Text = "Delete Row";
            }
            else if (ActiveGrid.SelectedRows.Count > 1)
            {
                GridContextMenuDeleteButton.Text = "Delete Rows";
            }

        }

        private void opreateCurveDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right click on a cell selects its row, so the context menu that opens acts on that
            // row. Header clicks have a negative index and are ignored.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
            {
                DataGridViewRow row = ActiveGrid.Rows[e.RowIndex];
                row.Selected = true;
            }
        }

        /// <summary>
        /// Keeps the plotted operate point in step with an edited grid cell. The point is found by
        /// SelectedOperateX, the x of the row being edited, which must already be set when this
        /// runs.
        /// </summary>
        private void opreateCurveDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (operateCurveDataGridView.Rows.Count > 1)
            {
                CheckGridPointsAreValid(); //Operate points validation
                
                bool result = false;
                foreach (GraphPoint point in PlottedCurve.OperateCurvePoints)
                {
                    if(SelectedOperateX == (float)point.X)
                    {
                        float gridValue = (float)operateCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        // An edit to x moves both the point and SelectedOperateX to the new value,
                        // so a later edit of the same row still finds the point.
                        if (e.ColumnIndex == 0)
                        {
                            SelectedOperateX = gridValue;
                            point.X = gridValue;
                            result = true;
                        }
                        else
                        {
                            // An edited time is graded, so it is ungraded with the same margin and
                            // multiplier formula that AddPointToCurve uses.
                            gridValue -= ((float)gradingMarginNumericUpDown.Value / 1000);
                            gridValue /= ((float)timeMultiplierNumericUpDown.Value);
                            point.Y = gridValue;
                            result = true;
                        }
                        break;
                    }
                }

                // No matching point means the grid and the plotted list disagree, and a message
                // box reports the x being looked for.
                if (!result)
                {
                    if (e.ColumnIndex == 0)
                    {
                        MessageBox.Show("Could not find ungraded xSetting in original operate points list.\n Trying to find xSetting of " + operateCurveDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString());
                    }
                    else
                    {
                        MessageBox.Show("Could not find ungraded xSetting in original operate points list\nGraded time is " + operateCurveDataGridView.Rows[e.RowIndex].Cells[1].Value.ToString() + " for xSetting of " + operateCurveDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString());
                    }
                }
                

                PointsFileChangedSinceLastSave = true;
                EnableDisableGenerateCurveButton();
            }
        }

        private void filePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FilePropertiesForm filePropertiesForm = new FilePropertiesForm(PlottedCurve.FileProperties);
            filePropertiesForm.ShowDialog();
        }

        private void opreateCurveDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string ErrorMessage;
            double number;
            // The message depends on whether the rejected value parses as a number. Either way the
            // row shows the error and the change is cancelled.
            if (double.TryParse(operateCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out number)) //if it is a number
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorMessage = "xSetting value must be a unique positive numeric value > " + 1d;
                }
                else
                    ErrorMessage = "Time value must be a positive numeric value. ESC to cancel change.";
            }
            else
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorMessage = "xSetting value is must be unique. ESC to cancel change.";
                }
                else
                {
                    ErrorMessage = e.Exception.Message;
                }
            }
            operateCurveDataGridView.Rows[e.RowIndex].ErrorText = ErrorMessage;
            e.Cancel = true;
        }

        private void opreateCurveDataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Once a cell passes validation, the row's error text is cleared.
            operateCurveDataGridView.Rows[e.RowIndex].ErrorText = String.Empty;
        }

        private void opreateCurveDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            operateCurveDataGridView.Rows[e.RowIndex].ErrorText = String.Empty;
            // The graph is repainted after each finished edit so it shows the changed point.
            Graph.Invalidate();
        }

        private void opreateCurveDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double number;
            //validation for editing operate points (the case when existing operate grid rows values are changing)
            if (double.TryParse(e.FormattedValue.ToString(), out number)) //if it is a number
            {
                if (number <= 1d && e.ColumnIndex == 0)
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "xSetting value must be > " + 1d + "\nPress ESC to cancel.";

                    e.Cancel = true;
                }
                else if (number < MIN_TIME_IN_SECONDS && e.ColumnIndex == 1)
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be at least " + MIN_TIME_IN_SECONDS + " seconds.\nPress ESC to cancel.";

                    e.Cancel = true;
                }
            }
            else //if it is not a number then show corresponded error message
            {
                if (e.ColumnIndex == 0)
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "x Multiple of Setting must be a number.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
                else
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be a number.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
            }

            

        }

        private void gradingMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // A new grading margin changes how every graded time maps to an ungraded one, so the
            // whole operate curve is recalculated.
            UpdateOperateCurveWhenGradingOrMultiplierChanged();
        }
        #endregion Form Events


    }
}
