using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Globalization;

namespace CommsEditor
{
    /// <summary>
    /// Editor Form Class - all for the main page functionality
    /// </summary>
    public partial class EditorForm : Form
    {
        #region Variables
        //Object used in MODBUSXMLStream Class containing list objects of Comments and the Inputs, Input Registers, Coils and Holding Registers
        private ListComments ModbusCommentsList = new ListComments();
        //Undo List for Coils Grid
        private ChangedList CoilsUndoList = new ChangedList();
        //Undo List for Inputs Grid
        private ChangedList InputsUndoList = new ChangedList();
        //Undo List for Input Registers Grid
        private ChangedList InputRegUndoList = new ChangedList();
        //Undo List for Holding Registers Grid
        private ChangedList HoldingUndoList = new ChangedList();
        //Non Editable default List for Coils and Inputs Grids
        private List<string> NonEditables = new List<string>();
        //Undo List for Binary Output DataGrid
        private ChangedList BinOutUndoList = new ChangedList();
        //Undo List for Binary Input Datagrid
        private ChangedList BinInpUndoList = new ChangedList();
        //Undo List for Analog Input DataGrid
        private ChangedList AnaInpUndoList = new ChangedList();
        //List of Comments DNP3 File
        private ListComments DNP3CommentsList = new ListComments();
        //Checking for double clicks on a cell using Point X = Column, Y = Row
        private Point PreviousClickedCell = new Point(0,0);
        //Creating A list of CROB Classes
        private List<string> ClassList = new List<string>();
        //Setting up a DataSource for the Class DataGridViewCell
        private List<string> ClassChoice = new List<string>();
        //Help File Location File Path
        private string HelpFile = "";
        //XML File Stream for Posting up Data to HMI
        private string XMLFile = "";
        //List of Comments EVT File
        private ListComments EVTCommentList = new ListComments();
        //Undo List for EVT Grid
        private ChangedList EVTUndoList = new ChangedList();
        #endregion

        #region Constructor (Editor Form)
        /// <summary>
        /// Main Constructor for EditorForm
        /// </summary>
        public EditorForm()
        {
            // The temp folder must exist before anything writes Temp files. FormClosed deletes
            // them from there.
            if (!Directory.Exists(RelayCommunications.TempFolder))
            {
                Directory.CreateDirectory(RelayCommunications.TempFolder);
            }

            // These lists are filled before InitializeComponent, because grid setup and click
            // handlers read ClassList and ClassChoice.
            SetModbusExpand();
            SetClassList();
            SetClassChoice();

            InitializeComponent();
            SetDefaultCellStyle();
            
            if (EditorType.EditorMode == EditorType.EditorCompatibility.DNP3Editor)
            {
                EnableDisableDNP3Features(false);
            }
        }
        #endregion

        #region WndProc
        /// <summary>
        /// Intercepts windows messages before being passed onto the form
        /// </summary>
        /// <param name="m"><paramref name="m"/>Windows Notification Message</param>
        protected override void WndProc(ref Message m)
        {
            //Trapping for windows messages

            //If its a device change, i.e. USB disconnected, then commence checks on if it was a device change of the type USB_Disconnection
            if (m.Msg == WM_DEVICECHANGE)
            {
                USBDeviceActivity(m);
            }

            //If not a windows USB message, then pass up the Windows message to base class
            base.WndProc(ref m);
        }
        #endregion

        #region Form Methods (EditorForm.cs - EditorForm_Load, EditorForm_FormClosed, EditorForm_FormClosing, newMenuItem_Click, openMenuItem_Click, importDNP3MenuItem_Click)
        #region EditorForm_Load
        /// <summary>
        /// Wires the Party when the Form loads
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>EditorForm object</param>
        /// <param name="e"><paramref name="e"/>Event Arguements</param>
        private void EditorForm_Load(object sender, EventArgs e)
        {
            //Setting up help provider
            HelpFile = Application.StartupPath + "\\User Guide\\User Guide.chm";
            HelpProvider.HelpNamespace = HelpFile;

            //Setting up check connecting on load according to the properties Setting
            checkRelayOnLoadToolStripMenuItem.Checked = Properties.Settings.Default.CheckRelay;

            //execute the compatibility check on a new thread.
            CheckCompatibilityOnThread();

        }
        #endregion

        private void EditorForm_Shown(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.CheckRelay && RelayConnectOnLoad)
            {
                ConnectionLabel.Text = "Connection Status : Connected";
                ConnectionLabel.Image = CommsEditor.Properties.Resources.GreenLight;
                relayToolStripMenuItem.Enabled = GetDataButton.Enabled = SendDataButton.Enabled = RelayConnectOnLoad;
                connectToolStripMenuItem.Enabled = !RelayConnectOnLoad;
            }

        }
        #region EditorForm_FormClosed
        /// <summary>
        /// Deletes the temporary files for the Modbus and DNP3 files.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>EditorForm object</param>
        /// <param name="e"><paramref name="e"/>FormClosedEventArgs</param>
        private void EditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeleteFile(RelayCommunications.TempFolder + "\\Temp.2.DNP3");
            DeleteFile(RelayCommunications.TempFolder + "\\Temp.2.EVT");
            DeleteFile(RelayCommunications.TempFolder + "\\Temp.MODBUS");
            // The compatibility thread is aborted so it cannot touch the form after it closes.
            CompatibilityCheck.Abort();
        }

        #endregion

        #region EditorForm_FormClosing
        /// <summary>
        /// Clears all the Grids on Closing of the Editor Form
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>EditorForm object</param>
        /// <param name="e"><paramref name="e"/>FormClosing Event Arguments</param>
        private void EditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ClearAllGrids returning false (for example when the user cancels the unsaved-changes
            // prompt) keeps the form open.
            if (!ClearAllGrids())
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region newMenuItem_Click
        /// <summary>
        /// When new menu item has been clicked, either a Modbus or DNP3 file can be opened for creation upon the grids
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object to parse</param>
        /// <param name="e"><paramref name="e"/></param>
        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewComFile();
        }
        #endregion

        #region openMenuItem_Click
        /// <summary>
        /// If you open an existing file, it will pop up a file dialog, picking
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            OpenFile();
        }
        #endregion

        #region connectMenuItem_Click
        /// <summary>
        /// Create thread for checking with Relay for a connection and settings. This method is only accessable when the compatibility
        /// check has been found to return with a non-compatible with the HMI.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object reference</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void ConnectMenuItem_Click(object sender, EventArgs e)
        {
            // Only one compatibility check may run at a time.
            if (CompatibilityCheck.ThreadState == System.Threading.ThreadState.Running)
            {
                MessageBox.Show("Message 001: Currently checking compatibility, as soon as this process has complete, please try again.", "Checking compatibility with relay.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (CompatibilityNonCompatibleCheck() && EditorType.EditorMode != EditorType.EditorCompatibility.NotCompatible)
            {
                CheckForRelay();
            }
        }
        #endregion

        #region importDNP3MenuItem_Click
        /// <summary>
        /// After selecting the File, it will clear all the previous grids and load in the newly opened file.
        /// Once loaded it will pop up a messgae telling you what has been loaded, the Relay Settings and how
        /// many instances of each has been loaded. DNP3 files must be 2.DNP3 extension in order to be opened.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void importDNP3MenuItem_Click(object sender, EventArgs e)
        {
            FileDialog ofd = new OpenFileDialog();
            ofd.Filter = ".2.DNP3 Files | *.2.DNP3";

            DialogResult result = ofd.ShowDialog();

            if (result == DialogResult.OK)//open file
            {
                // Loading stops if clearing the current grids is refused, so existing edits are
                // not replaced.
                if (!ClearAllGrids())
                {
                    return;
                }

                StreamReader readFile = new StreamReader(ofd.FileName);

                XMLFileStream.DNP3FileName = System.IO.Path.GetFileName(ofd.FileName);
                // The raw text is kept in DNP3Buffer, and DNP3Save later overwrites it with the
                // grid contents.
                XMLFileStream.DNP3Buffer = readFile.ReadToEnd();

                DNP3Open(XMLFileStream.DNP3Buffer);

                readFile.Close();

                EnableDisableDNP3Features(false);

                this.Text = "DNP3 Editor :- [" + ofd.FileName + "]";

                CheckCompatibilityOnThread();

                saveAsToolStripMenuItem.Enabled = true;
            }
        }
        #endregion
        #endregion

        #region File Menu Methods (EditorForm.cs - saveMenuItem_Click, saveAsMenuItem_Click, exitMenuItem_Click)
        #region saveMenuItem_Click
        /// <summary>
        /// Saves current DNP3 instances to the file specified or to a new file opened is specified
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void SaveMenuItem_Click(object sender, EventArgs e)
        {

            // An empty XMLFile means no target path yet, so the save goes through Save As.
            if (XMLFile != "")
            {
                SaveOpenFile();
            }
            else
            {

                SaveAsClick();

            }
        }
        #endregion

        #region saveAsMenuItem_Click
        /// <summary>
        /// Prompts Save As Dialog has been selected and saves the file according to what type of file is currently open
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            SaveAsClick();
        }
        #endregion

        #region exitMenuItem_Click
        /// <summary>
        /// Closes the Editor Form if clicked on, will also go through the FormClosing if statement.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>EditorForm object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            // catch the close event
            this.Close();
        }
        #endregion
        #endregion

        #region Edit Menu Methods (EditorForm.cs - undoMenuItem_Click, enableMenuItem_Click)
        #region undoMenuItem_Click
        /// <summary>
        /// Undo  Method within the Edit area of the Menu, calls the Undo Method.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void UndoMenuItem_Click(object sender, EventArgs e)
        {
            Undo();
        }
        #endregion

        #region EnableAllMenuItem_Click
        /// <summary>
        /// Enables all DNP3 points by calling the EnableDisableAll Method that iterates through all the points and sets them to Enabled.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Sender Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void EnableAllMenuItem_Click(object sender, EventArgs e)
        {
            EnableDisableAll(true);
        }
        #endregion
        #endregion

        #region Grid Methods (EditorForm.cs - AnyGrid_CellClick, CellClicked, CellBeginEdit, CellEditEnd, DataGrid_DataError, BinoutGrid_CellPainting, BininGrid_CellPainting, AnainGrid_CellPainting, AllGrid_ColumnWidthChanged)
        /// <summary>
        /// If you have clicked on the same cell twice after one another (double click), then it will initiate the process of checking
        /// which type of class you are editing, altering or changing, allowing the dialogs to pop up when double-clicked on the cell again
        /// </summary>
        /// <param name="sender">Object re-use - casts as DataGridView</param>
        /// <param name="e">Datagridview event arguments of the cell</param>
        private void AnyGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                FUNC convertFunc;
                RevertFUNC revertFunc;
                if ((DataGridView)sender == binoutDataGrid && e.ColumnIndex == DNP3_BOut_Crob.Index && e.RowIndex >= 0)
                {
                    // A "double click" here means two successive CellClick events on the same
                    // cell. Any other click resets the tracker at the end.
                    if (PreviousClickedCell == new Point(e.ColumnIndex, e.RowIndex))
                    {
                        convertFunc = new FUNC(this.ConvertCrobNumber);
                        revertFunc = new RevertFUNC(this.RevertCrobMask);
                        CellClicked((DataGridView)sender, convertFunc, revertFunc, e, ref CrobList);
                    }
                }
                else if (e.ColumnIndex == DNP3_BOut_Class.Index && e.RowIndex >= 0)
                {
                    if (PreviousClickedCell == new Point(e.ColumnIndex, e.RowIndex))
                    {
                        convertFunc = new FUNC(this.ConvertClassNumber);
                        revertFunc = new RevertFUNC(this.RevertClass);
                        CellClicked((DataGridView)sender, convertFunc, revertFunc, e, ref ClassChoice);
                    }
                }
                // The tracker is updated after handling, so a third click on the same cell opens
                // the dialog again.
                PreviousClickedCell = new Point(e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Message 011: Error in Cell click");
            }
        }
        #region CellClicked
        /// <summary>
        /// Completes the functionality of once double clicked on the Cell, it then displays a CROB Mask or Class Mask
        /// to alter the type of CROB or remove, and then does so by changing through the conversion method in use.
        /// Post updates the changes if any were made, to the undo list and document changed (EnableSaveButton).
        /// </summary>
        /// <param name="DataGrid">The Abstract type <normal>DataGridView</normal> - the datagrid that has been clicked on</param>
        /// <param name="ConvertFunc">Delegate method (Function) that converts the Datafrom the Grid into a Int32 number</param>
        /// <param name="RevertFunc">Delegate method (Function) that converts an Integer back into a string</param>
        /// <param name="e">Object - holds cell information, ColumnIndex and RowIndex available</param>
        /// <param name="NameList">List of strings relating to Names of Parts of the CROB Mask or a List of the Classes</param>
        private void CellClicked(DataGridView DataGrid, FUNC ConvertFunc, RevertFUNC RevertFunc, DataGridViewCellEventArgs e, ref List<string> NameList)
        {
            //Declare and instate and instance of a CrobImage
            CrobImage CrobImg = new CrobImage();

            //declare and initiate an instance of the CrobMaskDialog
            CrobMaskDialog DataDialog = new CrobMaskDialog();

            //declare an instance of an int datatype to save the original number
            int OrigNum = 0;

            //declare the dialog result object
            DialogResult Result;

            //temporary stores of position 2
            string SaveString = "", ConvertedString = "";
            int j = 0;

            // The text cell is followed by its number cell (column + 1). The dialog is seeded from
            // that number.
            OrigNum = Convert.ToInt32(DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value);

            ConvertedString = ConvertFunc(OrigNum);

            // Column + 2 of the CROB cell is converted only to refresh CrobList, and the result is
            // discarded. This matters because CellClicked is passed CrobList by ref and the dialog
            // reads it. The class cell's column + 2 is the static variation, not a class.
            OrigNum = Convert.ToInt32(DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex + 2].Value);

            if (DataGrid.Columns[e.ColumnIndex] == DNP3_BOut_Crob)
                ConvertFunc(OrigNum);

            DataDialog.ReceiveData(NameList, ConvertedString);

            Result = DataDialog.ShowDialog();

            if (Result == DialogResult.OK)
            {
                ChangedList ChgList = new ChangedList();
                int IntPos = 0;

                // The undo snapshot is taken before the new value is written, so Undo can restore
                // the old number.
                GetDataGrid(ref DataGrid, ref ChgList);

                // The undo entry is for the number column behind the bitmap cell, because the
                // bitmap itself is not saved to the file.
                if (e.ColumnIndex == DNP3_BOut_Class.Index)
                    IntPos = DNP3_BOut_ClassVal.Index;
                else if (DataGrid.Columns[e.ColumnIndex] == DNP3_BOut_Crob)
                    IntPos = DNP3_BOut_CrobVal.Index;

                AddUndo(DataGrid, e.RowIndex, IntPos, ChgList);

                SaveString = DataDialog.NewChoice();

                CrobImg = new CrobImage();
                CrobImg.SetVariables(DataGrid.Columns[e.ColumnIndex].Width, DataGrid.Rows[e.RowIndex].Height, SaveString);

                DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = CrobImg.NewBitmap;
                // The number cell is set from the dialog text, so the saved file uses the value
                // from RevertFunc and not the image.
                DataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex + 1].Value = (j = RevertFunc(SaveString));

                // If the new value equals the last recorded one, the edit highlight is cleared and
                // the row colour is restored.
                if (ChgList.ValueUnchanged(ChgList.PositionList[ChgList.PositionList.Count - 1], j.ToString()))
                {
                    DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Color.White;
                    ColourDisabled(DataGrid,false);
                }
                else
                    DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Properties.Settings.Default.EditedCellBGround;

            }
        }
        #endregion
        #region CellBeginEdit
        /// <summary>
        /// Checks the Cell that is going to be editted, then adds it to the undo list
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object parsed in as a datagridview</param>
        /// <param name="e"><paramref name="e"/>Event Arguments of the Cell object</param>
        private void CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            //old value of grid 
            DataGridView SenderGrid = (DataGridView)sender;
            ChangedList List = new ChangedList();
            GetDataGrid(ref SenderGrid, ref List);

            AddUndo(SenderGrid, e.RowIndex, e.ColumnIndex, List);

        }
        #endregion

        #region CellEditEnd
        /// <summary>
        /// Checks the new value of the Cells that have been Editted then sets the colouring of the cells and then appropriately colours
        /// the row, according to if an event has happened or had been de-selected and re-highlights the rest of the row, and adds another item to the Undo List.
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Native Object</param>
        /// <param name="e"><paramref name="e"/>Event Arguments</param>
        private void CellEditEnd(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                //Allow saving (highlight the SaveButton on the menu)
                saveToolStrip.Enabled = true;

                //Adding a Cell Edit to the undo list
                UndoCellEnd((DataGridView)sender, e);

                //Allows Undo
                undoToolStripMenuItem.Enabled = true;
                DataGridView SendDataGrid = ((DataGridView)sender);

                //If the Column is the DNP3 Num column - checks if new value is a 
                //number and if not, undo the changes made to the cell
                if (e.ColumnIndex == DNP3_BOut_Num.Index)
                {
                    // CellEditEnd has already recorded the edit, so Undo here reverts the value
                    // just entered.
                    if (!CheckIntParse(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString()))
                    {
                        Undo();
                    }
                    else
                    {
                        // DNP3 point numbers must stay between 0 and MAX_DNP3_NUM inclusive. The
                        // value is stored back as Int32 so sorting and duplicate checks compare
                        // numbers, not strings.
                        if (Convert.ToInt32(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString()) > MAX_DNP3_NUM)
                        {
                            MessageBox.Show("Maximum DNP3 value is 65535.", "Entry greater than maximum limit.");
                            Undo();
                        }
                        else if (Convert.ToInt32(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString()) < 0)
                        {
                            MessageBox.Show("DNP3 Value must not be less than 0", "Entry less than 0");
                            Undo();
                        }
                        else
                        {
                            SendDataGrid[e.ColumnIndex, e.RowIndex].Value = Convert.ToInt32(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString());
                        }
                    }
                }
                else if (SendDataGrid.Columns[e.ColumnIndex] == DNP3_AInp_Multiplier || SendDataGrid.Columns[e.ColumnIndex] == DNP3_AInp_Deadband)
                {
                    if (!CheckDoubleParse(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString()))
                    {
                        Undo();
                    }
                    else
                    {
                        SendDataGrid[e.ColumnIndex, e.RowIndex].Value = Convert.ToDouble(SendDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString());
                    }

                }
                else if (e.ColumnIndex == SendDataGrid.ColumnCount - 3)
                {
                    foreach (DataGridViewCell c in SendDataGrid.Rows[e.RowIndex].Cells)
                    {
                        if (c.Style.BackColor != Properties.Settings.Default.EditedCellBGround && !c.ReadOnly)
                            c.Style.BackColor = Color.White;
                    }
                    ColourDisabled(SendDataGrid, false);
                }
            }
            catch (NullReferenceException)
            {
                // A null Value reaches here when a cell is cleared, and the edit is then reverted.
                MessageBox.Show("Value entered is not valid", "Null Reference");
                Undo();
            }
        }
        #endregion

        /// <summary>
        /// SuppressDataErrors bool static variable, sets a cell as selected in the DataGridView and  displays a warning as to what the problem could be
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>object reference</param>
        /// <param name="e"><paramref name="e"/>DataGridView Event Arguments</param>
        private void DataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // SuppressDataErrors blocks repeated dialogs. Answering Yes resets it, so the next data error
            // shows the dialog again.
            if (!SuppressDataErrors)
            {
                SuppressDataErrors = true;
                DialogResult MsgBxResult = MessageBox.Show("Input data was incorrect, problem at cell (" + (e.RowIndex + 1) + ", " + (e.ColumnIndex + 1) + "). \nWould you like this error message to appear for every instance (if more) of this problem?", "Message 012 - Binary Output data incorrect", MessageBoxButtons.YesNo, MessageBoxIcon.Stop);
                DataGridView dgv = ((DataGridView)sender);
                // This assumes at least one cell is selected; with none selected, the indexing
                // throws.
                dgv.SelectedCells[0].Selected = false;
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                if (MsgBxResult == DialogResult.Yes)
                {
                    SuppressDataErrors = false;
                }
            }
        }

        /// <summary>
        /// Creates a new Bitmap when the column width has changed
        /// </summary>
        /// <param name="sender"><paramref name="sender"/>Object reference</param>
        /// <param name="e"><paramref name="e"/>DataGridViewEventArgs</param>
        private void AllGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if(e.Column.Index == DNP3_BOut_Class.Index && XMLFileStream.DNP3FileName != "")
                ReDrawBitmaps((DataGridView)sender);
            if ((DataGridView)sender == binoutDataGrid && e.Column == DNP3_BOut_Crob)
                ReDrawBitmaps(binoutDataGrid);
        }

        #endregion

        #region File Methods (EditorForm.cs - DNP3Open, OpenToGrid, LineToGrid, DNP3Save, DNP3Save, WriteLine, DNP3CheckIEC)
        /// <summary>
        /// Passes in DNP3 File Buffer from the XMLFileStream and opens it to the grid, performs the lockdown of ReadOnly columns by DNP3 category and 
        /// enabled being true or not. Also reading in a default cell style so that everything that has been enabled/not enabled is sorted 
        /// Sets the colour of the rows according to whether they have been enabled or not.
        /// </summary>
        /// <param name="FileBuffer">String of the File Buffer</param>
        public void DNP3Open(string FileBuffer)
        {
            try
            {
                SuppressDataErrors = false;

                OpenToGrid(FileBuffer);
                colourReadOnlyColumns(binoutDataGrid);
                colourReadOnlyColumns(bininpDataGrid);
                colourReadOnlyColumns(anainpDataGrid);

                SetDefaultCellStyle();

                ColourDisabled(bininpDataGrid, false);
                ColourDisabled(binoutDataGrid, false);
                ColourDisabled(anainpDataGrid, false);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString(), "DNP3Open");
            }
        }

        /// <summary>
        /// Opens the FileName given, passes it through it's a StringReader with a List of Binary Outputs, Binary Inputs and Analog Inputs, 
        /// with their associated Header names (used in the Methods -  LineToGrid).
        /// </summary>
        /// <param name="FileName">Passes in the Entire File Buffer (XMLFileStream object - DNP3Buffer object) </param>
        private void OpenToGrid(string FileName)
        {
            // create reader & open file
            StringReader readFile = new StringReader(FileName);
            // line of text
            string line = "";
            int LineNum = 0;

            bool enabled = true;
            // display all in textbox
            try
            {
                while (readFile.Peek() != -1)
                {
                    line = readFile.ReadLine();

                    // Lines starting with ";" and blank lines are kept as comments with their line
                    // number so DNP3Save can put them back in place. ";//" marks a disabled point,
                    // not a comment.
                    if ((line.StartsWith(";") && !line.StartsWith(";//")) || line.Trim() == "")
                    {
                        Comments com = new Comments();
                        com.Comment = line;
                        com.LineNum = LineNum;
                        DNP3CommentsList.Add(com);
                    }
                    else
                    {
                        enabled = true;
                        if (line.StartsWith(";//"))
                        {
                            enabled = false;
                            // The marker is removed so the record parses like an enabled one, and
                            // the state is kept in the Enabled column.
                            line = line.Replace(";//", "");
                        }
                        if (line.StartsWith("BINOUT"))
                        {
                            LineToGrid(ref binoutDataGrid, line, enabled);
                            // The source line number is stored per row. DNP3Save sorts by it to
                            // restore the original order.
                            binoutDataGrid.Rows[binoutDataGrid.RowCount - 1].Cells[DNP3_BOut_LineNum.Index].Value = LineNum;
                        }
                        else if (line.StartsWith("BININP"))
                        {
                            LineToGrid(ref bininpDataGrid, line, enabled);
                            bininpDataGrid.Rows[bininpDataGrid.RowCount - 1].Cells[DNP3_BInp_LineNum.Index].Value = LineNum;
                        }
                        else if (line.StartsWith("ANAINP"))
                        {
                            LineToGrid(ref anainpDataGrid, line, enabled);
                            anainpDataGrid.Rows[anainpDataGrid.RowCount - 1].Cells[DNP3_AInp_LineNum.Index].Value = LineNum;
                        }
                    }
                    // The counter advances for every line, comment or point, so the numbers match
                    // file positions.
                    LineNum++;
                }
                ReDrawBitmaps(binoutDataGrid);
                ReDrawBitmaps(bininpDataGrid);
                ReDrawBitmaps(anainpDataGrid);

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString(), "OpenToGrid");
            }
            finally
            {
                readFile.Close();
            }
        }

        /// <summary>
        /// Adds a new file to the grid, parses in the CurrentLine, splits the dataline into a count of Values =
        /// [Row Number, number, FUN, INF, , $BIn, inverted, Point Name, 1, 1] - this is passed onto the grid accordingly. As an analog input has a shorter list,
        /// the FUN and INF are defaulted to 0 so don't lose order.
        /// </summary>
        /// <param name="DataGrid">Takes in a pointer reference to a Specified DataGridView (Binary Output, Binary Input or Analog Input</param>
        /// <param name="CurrentLine">Takes in the DataLine which is to be parsed and appended to the DataGrid</param>
        /// <param name="Enabled">Takes in the Enabled @ RowCount value from OpenToGrid</param>
        private void LineToGrid(ref DataGridView DataGrid, string CurrentLine, bool Enabled)
        {
            DataGrid.Rows.Add();
            // The text after the first ";" is the trailing point name, kept in the ColumnCount - 2
            // column. A record with no ";" gets an empty name.
            string[] tempString = Regex.Split(CurrentLine, ";");
            string[] splitString = Regex.Split(tempString[0], ",");
            bool dollarFunLine = false;
            // A "$" in field 5 marks a symbolic FUN, with field 6 as the invert flag, instead of
            // plain numeric columns.
            if (splitString.Length > 5 && splitString[5].Trim().StartsWith("$"))
                dollarFunLine = true;

            // Analog records have no FUN and INF fields, so zeros are set first to keep the column
            // layout shared with the binary grids.
            if (DataGrid == anainpDataGrid)
            {
                DataGrid[DNP3_AInp_FUN.Index, DataGrid.RowCount - 1].Value = 0;
                DataGrid[DNP3_AInp_INF.Index, DataGrid.RowCount - 1].Value = 0;
            }

            for (int i = 0; i < splitString.Length; i++)
            {

                if (i == 5 && dollarFunLine != false)//fun
                {
                    DataGrid[DNP3_BInp_FUN.Index, DataGrid.RowCount - 1].Value = splitString[i].Trim();
                }
                else if (i == 6 && dollarFunLine != false)//inf
                {
                    // The file stores flags as 0 or 1. Any non-zero value becomes True.
                    bool inv = Convert.ToBoolean(Convert.ToInt32(splitString[i]));
                    DataGrid[DNP3_BInp_Invert.Index, DataGrid.RowCount - 1].Value = Convert.ToString(inv);
                }
                else if (i == 7)
                {
                    if (DataGrid == anainpDataGrid)
                    {
                        NumberStyles style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                          | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign
                          | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands
                          | NumberStyles.AllowExponent;

                        // en-GB is fixed so "." is always the decimal point, whatever the user's
                        // regional settings are.
                        CultureInfo culture = CultureInfo.CreateSpecificCulture("en-GB");
                        double number;
                        if (Double.TryParse(splitString[7].Trim(), style, culture, out number))
                            DataGrid[DNP3_AInp_Multiplier.Index, DataGrid.RowCount - 1].Value = number;
                    }
                    else
                    {
                        bool invert = Convert.ToBoolean(Convert.ToInt32(splitString[7].Trim()));
                        DataGrid[DNP3_BOut_Invert.Index, DataGrid.RowCount - 1].Value = Convert.ToString(invert);
                    }
                }
                else if (i == 8)
                {
                    if (DataGrid == anainpDataGrid)
                    {
                        if (CheckDoubleParse(splitString[8].Trim()))
                            DataGrid[DNP3_AInp_Deadband.Index, DataGrid.RowCount - 1].Value = splitString[8].Trim();
                    }
                    else
                    {
                        if (CheckIntParse(splitString[8].Trim()))
                            DataGrid[DNP3_BOut_CrobVal.Index, DataGrid.RowCount - 1].Value = Convert.ToInt32(splitString[8].Trim());
                    }
                }
                else if (i == 9)
                {
                    if (DataGrid == anainpDataGrid)
                    {
                        bool percent = Convert.ToBoolean(Convert.ToInt32(splitString[i].Trim()));
                        DataGrid[DNP3_AInp_Percent.Index, DataGrid.RowCount - 1].Value = Convert.ToString(percent);
                    }
                    else
                    {
                        if (CheckIntParse(splitString[i].Trim()))
                            DataGrid[DNP3_BOut_CrobOpts.Index, DataGrid.RowCount - 1].Value = Convert.ToInt32(splitString[i].Trim());
                    }
                }
                else if (i != 0)//every other column
                {
                    if (i == 6 && DataGrid == anainpDataGrid)
                    {
                        DataGrid[i, DataGrid.RowCount - 1].Value = splitString[i];
                    }
                    else if (CheckIntParse(splitString[i].Trim()))
                    {
                        if (i == 1)
                        {
                            // Field 0 is the record keyword, so field 1 (the point number) goes
                            // into column 0.
                            DataGrid[i - 1, DataGrid.RowCount - 1].Value = Convert.ToInt32(splitString[i].Trim());
                        }
                        else if (i == 3 || i == 4)
                        {
                            DataGrid[i, DataGrid.RowCount - 1].Value = splitString[i].Trim();
                        }
                        else
                        {
                            DataGrid[i, DataGrid.RowCount - 1].Value = Convert.ToInt32(splitString[i].Trim());
                        }
                    }
                }
            }

            // The Enabled flag and the trailing text take the third-last and second-last columns.
            // WriteLine relies on this layout.
            DataGrid[DataGrid.ColumnCount - 3, DataGrid.RowCount - 1].Value = Enabled;
            DataGrid[DataGrid.ColumnCount - 2, DataGrid.RowCount - 1].Value = tempString.Length > 1 ? tempString[1] : "";
        }

        /// <summary>
        /// Redraws the bitmaps for the Coloured DataGridViewImageCells, specifically used when expanding the row or column, so the drawing scales correctly
        /// </summary>
        /// <param name="DataGrid">DataGridView - reference to the specific Datagridview</param>
        private void ReDrawBitmaps(DataGridView DataGrid)
        {
            CrobImage CrobImg = new CrobImage();   
            int k = 0;
            try
            {
                for (k = 0; k < DataGrid.Rows.Count; k++)
                {
                    CrobImg = new CrobImage();


                    // Column 1 width is used for the class bitmap on every grid. This works only
                    // while the class column is at index 1.
                    CrobImg.SetVariables(DataGrid.Columns[1].Width, DataGrid.Rows[k].Height, ConvertClassNumber(Convert.ToInt32(DataGrid.Rows[k].Cells[DNP3_BOut_ClassVal.Index].Value)));

                    DataGrid.Rows[k].Cells[DNP3_BOut_Class.Index].Value = CrobImg.NewBitmap;

                    if (DataGrid == binoutDataGrid)
                    {
                        int j = Convert.ToInt32(binoutDataGrid.Rows[k].Cells[DNP3_BOut_CrobVal.Index].Value);

                        CrobImg = new CrobImage();
                        CrobImg.SetVariables(DNP3_BOut_Crob.Width, binoutDataGrid.Rows[k].Height, ConvertCrobNumber(j));

                        binoutDataGrid.Rows[k].Cells[DNP3_BOut_Crob.Index].Value = CrobImg.NewBitmap;
                    }
                    
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString(), "ReDrawBitmaps");
            }
        }

        /// <summary>
        /// Saves the current instances recorded in the datagrids, performs a sort on the grids according to Line Number
        /// and writes the file correspondingly, much similarly to a Modbus version which takes the different Modbus Objects, and deciphers them.
        /// </summary>
        /// <param name="FileLocation">FilePath where the file will be saved - from OpenFileDialog SaveButton</param>
        private void DNP3Save(string FileLocation)
        {
            DNP3Save();
            // The timestamp is refreshed after the buffer is rebuilt, so the saved text carries
            // the save time.
            XMLFileStream.DNP3Buffer = ChangeTimeStamp(XMLFileStream.DNP3Buffer, DNP3CommentsList);
            StreamWriter saveFile = new StreamWriter(FileLocation);
            saveFile.Write(XMLFileStream.DNP3Buffer);
            saveFile.Close();
        }

        /// <summary>
        /// Saves the file according to the XMLFileStream.DNP3Buffer (used for importing things), which syncs changes from the EditorForm DataGrids, Binary Input, Output and Analog Input,
        /// with the comments residing in the List CommentsList. Ran prior to saving.
        /// </summary>
        private void DNP3Save()
        {
            EndEdit();

            StringBuilder builder = new StringBuilder();
            System.IO.StringWriter writeFile = new StringWriter(builder);

            int CommentsCount = 0, BOutCount = 0, BInpCount = 0, AnaInpCount = 0;
            // The loop writes exactly one line per comment or row. If the counts disagree with the
            // stored line numbers, the message in the else branch fires.
            int LineTotal = DNP3CommentsList.Count + binoutDataGrid.RowCount + bininpDataGrid.RowCount + anainpDataGrid.RowCount;

            // Grids are sorted by original line number so the merge with the comments keeps file
            // order, whatever sort the user applied.
            binoutDataGrid.Sort(binoutDataGrid.Columns[DNP3_BOut_LineNum.Index], ListSortDirection.Ascending);
            bininpDataGrid.Sort(bininpDataGrid.Columns[DNP3_BInp_LineNum.Index], ListSortDirection.Ascending);
            anainpDataGrid.Sort(anainpDataGrid.Columns[DNP3_AInp_LineNum.Index], ListSortDirection.Ascending);

            for (int i = 0; i < LineTotal; i++)
            {
                string dollaComment = "";
                // A comment wins its recorded line. Otherwise the next point is taken, binary
                // outputs first, then binary inputs, then analog inputs, so new rows are added
                // after their own type.
                if (CommentsCount < DNP3CommentsList.Count && DNP3CommentsList[CommentsCount].LineNum == i)
                {
                    writeFile.WriteLine(DNP3CommentsList[CommentsCount].Comment);
                    CommentsCount++;
                }
                else if (BOutCount < binoutDataGrid.RowCount)
                {
                    // Disabled rows are written back with the ";//" prefix that OpenToGrid
                    // removed.
                    if ((binoutDataGrid[DNP3_BOut_Enabled.Index, BOutCount].Value.ToString()) == false.ToString())
                        dollaComment = ";//";
                    dollaComment += "BINOUT";
                    writeFile.Write(dollaComment);
                    WriteLine(binoutDataGrid, BOutCount, ref writeFile);
                    writeFile.Write(writeFile.NewLine);
                    BOutCount++;
                }
                else if (BInpCount < bininpDataGrid.RowCount)
                {
                    if ((bininpDataGrid[DNP3_BInp_Enabled.Index, BInpCount].Value.ToString()) == false.ToString())
                        dollaComment = ";//";
                    dollaComment += "BININP";
                    writeFile.Write(dollaComment);
                    WriteLine(bininpDataGrid, BInpCount, ref writeFile);
                    writeFile.Write(writeFile.NewLine);
                    BInpCount++;
                }
                else if (AnaInpCount < anainpDataGrid.RowCount)
                {
                    if ((anainpDataGrid[DNP3_AInp_Enabled.Index, AnaInpCount].Value.ToString()) == false.ToString())
                        dollaComment = ";//";
                    dollaComment += "ANAINP";
                    writeFile.Write(dollaComment);
                    WriteLine(anainpDataGrid, AnaInpCount, ref writeFile);
                    writeFile.Write(writeFile.NewLine);
                    AnaInpCount++;
                }
                else
                    MessageBox.Show("Error writing to file, it may now be corrupt, please contact DRARODEX", "Message 013 : Error with row counts");
            }

            XMLFileStream.DNP3Buffer = builder.ToString();

            writeFile.Close();
        }

        /// <summary>
        /// Writes the specified datagrid row to a StringWriter
        /// </summary>
        /// <param name="DataGrid">DataGridView - the grid that is being written</param>
        /// <param name="RowCount">Integer - the RowCount within the specified Datagrid</param>
        /// <param name="WriteFile">StringWriter - the stream to be written to.</param>
        private void WriteLine(DataGridView DataGrid, int RowCount, ref StringWriter WriteFile)
        {
            DataGridViewRow CurrentRow = DataGrid.Rows[RowCount];
            for (int i = 0; i < CurrentRow.Cells.Count; i++)
            {
                DataGridViewCell CurrentCell = CurrentRow.Cells[i];
                // Column 1 (class bitmap) and binary-output column 8 (CROB bitmap) are images and
                // are skipped. Their numbers are written from the value columns.
                if (i != 1 && !(DataGrid == binoutDataGrid && i == 8))
                {
                    // The last column and the Enabled column are not written. Enabled is carried
                    // by the ";//" prefix.
                    if (i == DataGrid.ColumnCount - 1 || i == DataGrid.ColumnCount - 3)
                        continue;
                    else if (i == DataGrid.ColumnCount - 2)
                    {
                        WriteFile.Write(";" + CurrentCell.Value.ToString());
                    }
                    else if ((DataGrid != anainpDataGrid && i == 7) || (DataGrid == anainpDataGrid && i == 9))
                    {
                        // Boolean columns are written back as 0 or 1, the same form LineToGrid
                        // reads.
                        WriteFile.Write(", " + Convert.ToInt32(Convert.ToBoolean(CurrentCell.Value)));
                    }
                    else if (DataGrid == anainpDataGrid && i == DNP3_AInp_Multiplier.Index)
                    {
                        // Decimal formatting keeps the multiplier in plain notation, not exponent
                        // form. It is written with "." whatever the user's regional settings are.
                        WriteFile.Write(", " + Convert.ToDecimal(CurrentCell.Value).ToString(CultureInfo.InvariantCulture));
                    }
                    else if (DataGrid == anainpDataGrid && i == 6)
                    {
                        // This field is written without the space after the comma, as it was read
                        // verbatim.
                        WriteFile.Write("," + CurrentCell.Value.ToString());
                    }
                    else if (CurrentCell.Value != null)
                    {
                        WriteFile.Write(", " + Convert.ToString(CurrentCell.Value, CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        private void DNP3CheckIEC()
        {
            DNP3IECLoop(binoutDataGrid);
            DNP3IECLoop(bininpDataGrid);
            DNP3IECAnaLoop(anainpDataGrid);
        }

        private void DNP3IECAnaLoop(DataGridView DataGrid)
        {
            //Grid row that is readin from
            DataGridViewRow Row = new DataGridViewRow();

            for (int j = 0; j < DataGrid.RowCount; j++)
            {
                Row = DataGrid.Rows[j];
                if (Convert.ToInt32(Row.Cells[DNP3_AInp_FUN.Index].Value) == PreEditFUN && Convert.ToInt32(Row.Cells[DNP3_AInp_INF.Index].Value) == PreEditINF)
                {
                    Row.Cells[DNP3_AInp_FUN.Index].Value = PostEditFUN;
                    Row.Cells[DNP3_AInp_INF.Index].Value = PostEditINF;
                }
            }

        }

        private void DNP3IECLoop(DataGridView DataGrid)
        {
            //Grid row that is readin from
            DataGridViewRow Row = new DataGridViewRow();

            for (int j = 0; j < DataGrid.RowCount; j++)
            {
                Row = DataGrid.Rows[j];
                // Symbolic "$" entries are skipped before Convert.ToInt32, which would throw on
                // them.
                if (!Row.Cells[DNP3_BOut_FUN.Index].Value.ToString().StartsWith("$") && !Row.Cells[DNP3_BOut_INF.Index].Value.ToString().StartsWith("$") && Convert.ToInt32(Row.Cells[DNP3_BOut_FUN.Index].Value) == PreEditFUN && Convert.ToInt32(Row.Cells[DNP3_BOut_INF.Index].Value) == PreEditINF)
                {
                    Row.Cells[DNP3_BOut_FUN.Index].Value = PostEditFUN;
                    Row.Cells[DNP3_BOut_INF.Index].Value = PostEditINF;
                }

            }
        }
        #endregion

        #region Conversion Methods
        /// <summary>
        /// Converts the DataGridViewCell Value (regarding the integer from the Int32 conversion) and returns a string check (CrobMask format)
        /// </summary>
        /// <param name="Num">Int32 number that needs to be decompiled to a string (Mask)</param>
        /// <returns>Returns a string value of a CROB Mask (Combination of Paired Trip, Paired Close, Latch Off, Latch On, Pulse Off, Pulse On)</returns>
        private string ConvertCrobNumber(int Num)
        {
           
            int Overall = Num;
            string ConvertMask = "";

            // CrobList is rebuilt on every call, so after a call it holds only the names in the
            // last number converted.
            CrobList = new List<string>();

            //Check if there is a CROB mask across the value of PAIRED_TRIP, then 16, then 8, 4, 2, and finally 1
            CrobMaskCreation(ref Overall, PAIRED_TRIP, "PAIRED TRIP", ref ConvertMask);
            // Bits are taken from high to low with subtraction, so the order matters. For 13 the
            // checks take 8, then 4, then 1, giving "LATCH OFF + LATCH ON + PULSE ON".
            CrobMaskCreation(ref Overall, PAIRED_CLOSE, "PAIRED CLOSE", ref ConvertMask);
            CrobMaskCreation(ref Overall, LATCH_OFF, "LATCH OFF", ref ConvertMask);
            CrobMaskCreation(ref Overall, LATCH_ON, "LATCH ON", ref ConvertMask);
            CrobMaskCreation(ref Overall, PULSE_OFF, "PULSE OFF", ref ConvertMask);
            CrobMaskCreation(ref Overall, PULSE_ON, "PULSE ON", ref ConvertMask);

            return ConvertMask;
            
        }

        /// <summary>
        /// Parses in the String Mask created by the user and converts it into the specific number which is written to file after a save
        /// </summary>
        /// <param name="ToConvert">The normal English Mask, that needs to converted into the prepared number</param>
        /// <returns>Returns an Integer value, that is saved to the Datagrids instance number for that CROB</returns>
        private int RevertCrobMask(string ToConvert)
        {
            int OriginalNumber = 0;

            // Each name adds its weight once when it appears in the text, so "LATCH ON + PULSE ON"
            // gives 4 + 1 = 5.
            AddCountNum(ref OriginalNumber, ToConvert, "PAIRED TRIP", PAIRED_TRIP);
            // "PAIRED CLOSE" and "PAIRED TRIP" share no substring with the other names, so
            // Contains cannot count a name twice.
            AddCountNum(ref OriginalNumber, ToConvert, "PAIRED CLOSE", PAIRED_CLOSE);
            AddCountNum(ref OriginalNumber, ToConvert, "LATCH OFF", LATCH_OFF);
            AddCountNum(ref OriginalNumber, ToConvert, "LATCH ON", LATCH_ON);
            AddCountNum(ref OriginalNumber, ToConvert, "PULSE OFF", PULSE_OFF);
            AddCountNum(ref OriginalNumber, ToConvert, "PULSE ON", PULSE_ON);

            return OriginalNumber;
        }

        /// <summary>
        /// Passes in Class Num and picks out the string from it's list.
        /// </summary>
        /// <param name="Num">Integer of the num to convert into a String</param>
        /// <returns>String: Returns a list contents of the specified number in the List</returns>
        private string ConvertClassNumber(int Num)
        {
            // Index is the class bitmask itself: bit 1 is class 1, bit 2 class 2, bit 4 class 3,
            // so 5 gives "CLASS 1 + 3". A value outside 0 to 7 throws ArgumentOutOfRangeException.
            return ClassList[Num];
        }

        /// <summary>
        /// Pass in name, check name against ToConvert value and return the number that it belongs to
        /// </summary>
        /// <param name="Name">String Value - Name of the Class to convert</param>
        /// <returns>Integer Value - Returns the integer of the Class to save.</returns>
        private int RevertClass(string Name)
        {
            int OriginalNumber = 0;

            // Matches on the digit anywhere in the name, so "CLASS 1 + 3" gives 1 + 4 = 5.
            // ConvertClassNumber turns 5 back into the same text.
            AddCountNum(ref OriginalNumber, Name, "1", CLASS_1);
            AddCountNum(ref OriginalNumber, Name, "2", CLASS_2);
            AddCountNum(ref OriginalNumber, Name, "3", CLASS_3);

            return OriginalNumber;
        }

        /// <summary>
        /// Uses the parsed in Num and in succesion looks at the Border and includes it in the Mask string, denotes if it's greater or equal than the Border, re-assigns
        /// Num the minus of Border from Num, and continues rest of the function correspondingly
        /// </summary>
        /// <param name="Num">Num from main function</param>
        /// <param name="Border">the Binary Benchmark for this subfunction</param>
        /// <param name="Name">Specific String Character according to which Border</param>
        /// <param name="Overall">the mask that is bieng used, appended to</param>
        private void CrobMaskCreation(ref int Num, int Border, string Name, ref string Overall)
        {
            // Bits above PAIRED_TRIP are not handled, so any leftover higher value is ignored.
            if (Num >= Border)
            {
                // Names are inserted at the front and prepended to the text, so the result reads
                // from lowest to highest weight.
                if (!CrobList.Contains(Name))
                    CrobList.Insert(0, Name);
                if (Overall != "")
                    Overall = Name + " + " + Overall;
                else
                    Overall = Name;
                // Without the subtraction, a larger remainder would also satisfy every smaller
                // border.
                Num = Num - Border;
            }
        }

        /// <summary>
        /// Checks if there is instances within the parsed in ToConvert, if so, it will overwrite Count
        /// </summary>
        /// <param name="Count">Number Count of the sum of values that need to be recompiled to write to file.</param>
        /// <param name="ToConvert">String that was recompiled using the Mask Method, which needs to be seen if includes specific characters that match Crob ("PURE ON")</param>
        /// <param name="Crob">the CROB case that is being compared against, i.e. Pulse On case</param>
        /// <param name="Value">the integer value, if true it adds which will total to make the original Crob number</param>
        private void AddCountNum(ref int Count, string ToConvert, string Crob, int Value)
        {
            if (ToConvert.Contains(Crob))
            {
                Count = Count + Value;
            }
        }
        #endregion
        #region Miscellaneous Methods (EditorForm.cs - CheckDuplicateDNP, CheckGrid, SetClassList, SetClassChoice)

        /// <summary>
        /// Checks all the Grids and with respect to the current grid checks for any duplicates.
        /// </summary>
        /// <param name="AdditionalMessage">String - the additional message to append to the messagebox</param>
        /// <returns>True -> if there is a duplicate. False -> if no duplicates have been found.</returns>
        private bool CheckDuplicateDNP(String AdditionalMessage)
        {
            bool Duplicate = false;
            // The |= operator keeps checking every grid even after a duplicate is found, so each
            // grid can show its own message.
            Duplicate = CheckGrid(binoutDataGrid, AdditionalMessage);
            Duplicate |= CheckGrid(bininpDataGrid, AdditionalMessage);
            Duplicate |= CheckGrid(anainpDataGrid, AdditionalMessage);
            return Duplicate;
        }

        /// <summary>
        /// Checks the current grid and with respect to the current grid checks for any duplicates.
        /// </summary>
        /// <param name="DataGrid">DataGridView - the mutlitudes of datagrids that are parsed in depending on the Checkgrid calling method</param>
        /// <param name="AdditionalMsg">String - the additional message to append to the messagebox</param>
        /// <returns>True -> if there is a duplicate. False -> if no duplicates have been found.</returns>
        private bool CheckGrid(DataGridView DataGrid, string AdditionalMsg)
        {
            int tmp = 0;
            int i = 0, j = 0;

            for (i = 0; i < DataGrid.Rows.Count; i++)
            {
                // This is a quadratic pairwise scan over column 0. It stops at the first duplicate
                // found, so only one is reported per grid.
                tmp = Convert.ToInt32(DataGrid.Rows[i].Cells[0].Value);
                for (j = (i + 1); j < DataGrid.Rows.Count; j++)
                {

                    if (tmp == Convert.ToInt32(DataGrid.Rows[j].Cells[0].Value))
                    {
                        string msg = "Error, DNP3 Numbers are not allowed to be identical, found identical number in " + DataGrid.Name + " in row numbers " + (i + 1) + " and " + (j + 1) + ". ";

                        MessageBox.Show(msg, "Message 014 : " + AdditionalMsg + ". Identical DNP3 Numbers found, Number " + tmp + " is repeated");
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the ClassList, which displays the appropriate Class numbers according to what the value of the class is.
        /// </summary>
        private void SetClassList()
        {
            // Order must match the bitmask that RevertClass builds (1, 2, 4). Entry n is the name
            // for mask value n, e.g. 6 is "CLASS 2 + 3".
            ClassList.Add("CLASS 0");
            ClassList.Add("CLASS 1");
            ClassList.Add("CLASS 2");
            ClassList.Add("CLASS 1 + 2");
            ClassList.Add("CLASS 3");
            ClassList.Add("CLASS 1 + 3");
            ClassList.Add("CLASS 2 + 3");
            ClassList.Add("CLASS 1 + 2 + 3");
        }

        /// <summary>
        /// Sets the ClassChoice list, with regards to how you can select between the different class values, either Class 1, Class 2 or Class 3 only only.
        /// </summary>
        private void SetClassChoice()
        {
            ClassChoice.Add("CLASS 1");
            ClassChoice.Add("CLASS 2");
            ClassChoice.Add("CLASS 3");
        }
        #endregion
    }
}
