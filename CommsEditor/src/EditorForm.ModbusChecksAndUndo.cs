/*
 * Validates Modbus register addresses and keeps a per-grid undo stack for the editor's data grids.
 * SetModbusExpand fills the format-to-register-count table that ConvertRegisterNum and
 * ChangeNumRegisters read, so it has to run before either of them. Before a cell changes, AddUndo
 * pushes a snapshot of its row. After the edit, UndoCellEnd colours the cell by comparing it with
 * the stored original, and Undo pops the newest snapshot back into the grid. Rows are matched by
 * the value in each grid's last column, not by row index. GetDataGrid picks the grid and its undo
 * list from the checked toolbar button and the selected tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ConnectionStatus;
using SplashScreen;

namespace CommsEditor
{
	public partial class EditorForm : Form
	{
		#region General Editor Functions

		/// <summary>
		/// Returns true and shows a message if the new range StartAddress to
		/// StartAddress+NumberAddress-1 overlaps another row. Row RowNumber is skipped so a row
		/// never clashes with itself. Example: start 10 with 2 registers covers 10–11, and a row at
		/// 8 with 4 registers covers 8–11; 10 &gt; 8 and 10 &lt; 12, so the second test reports a
		/// conflict.
		/// </summary>
		private bool CheckRegisterConflict(int RowNumber, int StartAddress, int NumberAddress, DataGridView DataGrid)
		{
			int Address = 0;
			//start at 1 for safety
			int NumReg = 1;
			// NumReg is read only for the two register grids. Coils and inputs keep the value 1,
			// so each of their rows takes one address.
			bool Wrong = false;
			for (int i = 0; i < DataGrid.RowCount; i++) {
				// The address column index comes from MB_IR_Address and is used for whichever grid
				// is passed in.
				Address = Convert.ToInt32(DataGrid.Rows[i].Cells[MB_IR_Address.Index].Value.ToString());
				if (DataGrid == InputRegDataGrid || DataGrid == HoldingRegDataGrid)
					NumReg = Convert.ToInt32(DataGrid.Rows[i].Cells[MB_IR_NumReg.Index].Value.ToString());
				if (i != RowNumber) {
					if (Address >= StartAddress && Address < (StartAddress + NumberAddress)) {
						MessageBox.Show("Error, Modbus Address already occupied, please change Address or Instrument Format.", "Modbus Address overlap", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						Wrong = true;
						break;
					}
					// A strict > is enough here because an equal start is already caught by the
					// first test.
					if (StartAddress > Address && StartAddress < (Address + NumReg)) {
						MessageBox.Show("Error, Modbus Address already occupied, please change Address or Instrument Format.", "Modbus Address overlap", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						Wrong = true;
						break;
					}
				}
			}
			return Wrong;
		}
		
		/// <summary>
		/// Pads Text on the right with spaces up to Char characters. "AB" with 5 becomes "AB   ",
		/// and longer text comes back unchanged.
		/// </summary>
		private string AddWhiteSpace(string Text, int Char)
		{
			int i = Text.Length;
			for (int j = i; j < Char; j++) {
				Text += " ";
			}
			return Text;
		}
		
		/// <summary>
		/// Each entry gives the number of 16-bit registers a format takes, for example STR64 takes
		/// 32.
		/// </summary>
		private void SetModbusExpand()
		{
			ModbusRegisterExpand = new Dictionary<string, int>();
			ModbusRegisterExpand.Add("FLOAT_IEEE_754", 2);
			ModbusRegisterExpand.Add("FP_32BITS_3DP", 2);
			ModbusRegisterExpand.Add("UINT16", 1);
			ModbusRegisterExpand.Add("UINT32", 2);
			ModbusRegisterExpand.Add("STR32", 16);
			ModbusRegisterExpand.Add("STR64", 32);
			ModbusRegisterExpand.Add("EVENT", 8);
			ModbusRegisterExpand.Add("EVENTCOUNT", 1);
			ModbusRegisterExpand.Add("TIME_METER", 4);
			// These three formats are marked non-editable, which the combo-list helpers below
			// depend on.
			NonEditables.Add("EVENT");
			NonEditables.Add("EVENTCOUNT");
			NonEditables.Add("TIME_METER");
		}
		
		private int ConvertRegisterNum(string InstFormat)
		{
			// The dictionary indexer throws KeyNotFoundException for a format that is not in the
			// table.
			return ModbusRegisterExpand[InstFormat];
		}
		
		private void ClearModbusGrid()
		{
			CoilsDataGrid.Rows.Clear();
			InputsDataGrid.Rows.Clear();
			InputRegDataGrid.Rows.Clear();
			HoldingRegDataGrid.Rows.Clear();
			ModbusCommentsList.Clear();
		}
		
		/// <summary>
		/// Removes the three non-editable formats from both format columns. If Value is one of
		/// them, it is added back so a cell holding it still matches an item.
		/// </summary>
		private void RemoveNonEditableInstrumentFormatOptions(string Value)
		{
			MB_IR_InstFormat.Items.Remove("EVENT");
			MB_IR_InstFormat.Items.Remove("EVENTCOUNT");
			MB_IR_InstFormat.Items.Remove("TIME_METER");
			
			MB_H_InstFormat.Items.Remove("EVENT");
			MB_H_InstFormat.Items.Remove("EVENTCOUNT");
			MB_H_InstFormat.Items.Remove("TIME_METER");
			if (NonEditables.Contains(Value)) {
				MB_IR_InstFormat.Items.Add(Value);
				MB_H_InstFormat.Items.Add(Value);
			}
		}
		
		/// <summary>
		/// Adds all three non-editable formats to both columns, then removes the one equal to Value
		/// if Value is non-editable.
		/// </summary>
		private void AddNonEditableInstrumentFormatOptions(string Value)
		{
			MB_IR_InstFormat.Items.Add("EVENT");
			MB_IR_InstFormat.Items.Add("EVENTCOUNT");
			MB_IR_InstFormat.Items.Add("TIME_METER");
			
			MB_H_InstFormat.Items.Add("EVENT");
			MB_H_InstFormat.Items.Add("EVENTCOUNT");
			MB_H_InstFormat.Items.Add("TIME_METER");
			if (NonEditables.Contains(Value)) {
				MB_IR_InstFormat.Items.Remove(Value);
				MB_H_InstFormat.Items.Remove(Value);
			}
		}
		
		/// <summary>
		/// Max is used only in the message text. On failure the pending edit is reverted through
		/// Undo and false is returned.
		/// </summary>
		private bool CheckValueInRangeAndSet(int Value, DataGridView DGV, int Min, int Max, int RowIndex, int ColumnIndex, int NumRegisters)
		{
			bool Good = true;
			// CheckLowValue turns the entered offset into an absolute address. For example Min
			// 40001 with Value 5 gives 40005, which is written zero-padded to five digits.
			if (!CheckLowValue(ref Value, Min)) {
				IncorrectAddressValue(Min, Max);
				Undo();
				return false;
			} else
				DGV[ColumnIndex, RowIndex].Value = Value.ToString().PadLeft(5, '0');
			
			// The conflict check uses the converted address, not the number the user typed.
			if (CheckRegisterConflict(RowIndex, Value, NumRegisters, DGV)) {
				Undo();
				Good = false;
			}
			
			return Good;
		}
		
		private bool CheckLowValue(ref int Value, int Add)
		{
			bool Good = false;
			// Zero and anything at or above COILS_MAXIMUM are rejected and Value is left
			// unchanged. Otherwise Value is shifted by Min-1.
			if (Value < COILS_MAXIMUM) {
				if (Value != 0) {
					Value = Value + (Add - 1);
					Good = true;
				}
			}
			return Good;
		}
		
		private void IncorrectAddressValue(int Min, int Max)
		{
			MessageBox.Show("The Value entered isn't within the required range, the value must be between " + Min + " and " + Max + ".", "Incorrect address value entered", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		
		private void ChangeNumRegisters(DataGridViewRow Row)
		{
			// The register count is looked up from the row's format and written to the NumReg
			// cell.
			string InstFormat = Row.Cells[MB_IR_InstFormat.Index].Value.ToString();
			int NumRegisters = ModbusRegisterExpand[InstFormat];
			
			Row.Cells[MB_IR_NumReg.Index].Value = NumRegisters;
		}
		
		private void UndoCellEnd(DataGridView DataGrid, DataGridViewCellEventArgs e)
		{
			ChangedList CL = new ChangedList();
			// GetDataGrid replaces the passed grid with the active one. If no tab branch matches,
			// the parameter and the new empty list stay as they were.
			GetDataGrid(ref DataGrid, ref CL);
			
			int OriginalRow = Convert.ToInt32(DataGrid.Rows[e.RowIndex].Cells[DataGrid.ColumnCount - 1].Value.ToString());
			Point NewPosition = new Point(OriginalRow, e.ColumnIndex);
			
			if (DataGrid[e.ColumnIndex, e.RowIndex].Value == null) {
				// An empty event-info or event-function cell is not accepted and is reverted at
				// once.
				if (e.ColumnIndex == EVT_INF.Index || e.ColumnIndex == EVT_FUN.Index) {
					Undo();
					return;
				}
				
				// The colour shows whether the cell differs from the stored original, keyed by
				// original row id and column.
				if (!CL.ValueUnchanged(NewPosition, null))
					DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Properties.Settings.Default.EditedCellBGround;
				else
					DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Properties.Settings.Default.DefaultCellBGround;
				return;
			}
			
			string Text = DataGrid[e.ColumnIndex, e.RowIndex].Value.ToString();
			
			if (!CL.ValueUnchanged(NewPosition, Text)) {
				DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Properties.Settings.Default.EditedCellBGround;
			} else {
				DataGrid[e.ColumnIndex, e.RowIndex].Style.BackColor = Properties.Settings.Default.DefaultCellBGround;
				ColourDisabled(DataGrid, false);
			}
			// Enables save and undo after every non-empty edit.
			saveToolStrip.Enabled = saveToolStripMenuItem.Enabled = true;
			undoToolStripMenuItem.Enabled = true;
		}

		private void Undo()
		{
			ChangedList CL = new ChangedList();
			// This placeholder grid is only replaced if GetDataGrid finds an active grid.
			DataGridView DGV = new DataGridView();
			GetDataGrid(ref DGV, ref CL);
			
			// Commits any edit in progress before rows are overwritten.
			DGV.EndEdit();
			
			if (CL.PositionList.Count == 0) {
				undoToolStripMenuItem.Enabled = false;
				return;
			}
			
			// Point.X holds the original row id from the last column and Point.Y holds the column.
			Point Position = CL.PositionList[CL.PositionList.Count - 1];
			DataGridViewRow SavedRow = CL.RowList[CL.RowList.Count - 1];
			
			int ActualYPos = 0;
			
			// The row is found by its id rather than its index, since the grid order may differ
			// from when the snapshot was taken. If no row matches, row 0 is used.
			for (int i = 0; i < DGV.RowCount; i++) {
				DataGridViewRow Row = DGV.Rows[i];
				if (Row.Cells[Row.Cells.Count - 1].Value.ToString() == Position.X.ToString()) {
					ActualYPos = DGV.Rows.IndexOf(Row);
					break;
				}
			}
			
			if (DGV == EVTDataGridView)
				EVTUndo();
			else if (DGV == binoutDataGrid || DGV == bininpDataGrid || DGV == anainpDataGrid)
				ReDrawBitmaps(DGV);
			
			// Values and cloned styles are copied back cell by cell, then only the restored cell
			// is left selected.
			for (int i = 0; i < SavedRow.Cells.Count; i++) {
				DGV.Rows[ActualYPos].Cells[i].Value = SavedRow.Cells[i].Value;
				DGV.Rows[ActualYPos].Cells[i].Style = SavedRow.Cells[i].Style.Clone() as DataGridViewCellStyle;
			}
			foreach (DataGridViewCell dc in DGV.SelectedCells)
			{
				dc.Selected = false;
			}
			DGV[Position.Y, ActualYPos].Selected = true;
			
			// RowList and PositionList are popped together, because Undo relies on matching
			// indices.
			CL.RowList.RemoveAt(CL.RowList.Count - 1);
			CL.PositionList.RemoveAt(CL.PositionList.Count - 1);
			if (CL.PositionList.Count == 0) {
				undoToolStripMenuItem.Enabled = false;
			}
		}
		
		private void GetDataGrid(ref DataGridView DataGrid, ref ChangedList CL)
		{
			if (DNP3StripButton.Checked) {
				if (DNP3TabControl.SelectedTab == binoutTabPage) {
					DataGrid = this.binoutDataGrid;
					CL = BinOutUndoList;
				} else if (DNP3TabControl.SelectedTab == bininpTabPage) {
					DataGrid = this.bininpDataGrid;
					CL = BinInpUndoList;
				} else if (DNP3TabControl.SelectedTab == anainpTabPage) {
					DataGrid = this.anainpDataGrid;
					CL = AnaInpUndoList;
				}
			} else {
				if (EVTStripButton.Checked) {
					DataGrid = this.EVTDataGridView;
					CL = EVTUndoList;
				} else if (ModbusStripButton.Checked) {
					if (ModbusTabControl.SelectedTab == CoilsTabPage) {
						DataGrid = this.CoilsDataGrid;
						CL = CoilsUndoList;
					} else if (ModbusTabControl.SelectedTab == InputsTabPage) {
						DataGrid = this.InputsDataGrid;
						CL = InputsUndoList;
					} else if (ModbusTabControl.SelectedTab == InputRegTabPage) {
						DataGrid = this.InputRegDataGrid;
						CL = InputRegUndoList;
					} else if (ModbusTabControl.SelectedTab == HoldingRegTabPage) {
						DataGrid = this.HoldingRegDataGrid;
						CL = HoldingUndoList;
					}
				}
			}
		}
		
		private void AddUndo(DataGridView DataGrid, int Row, int Column, ChangedList UndoList)
		{
			// The last column's value identifies the row, and Undo looks it up again later.
			int SSvalue = Convert.ToInt32(DataGrid.Rows[Row].Cells[DataGrid.ColumnCount - 1].Value.ToString());
			Point Position = new Point(SSvalue, Column);
			
			DataGridViewRow NewRow = (DataGridViewRow) DataGrid.Rows[Row].Clone();
			// Every value and a copy of every style are copied into the clone, so later edits to
			// the live row do not change the snapshot.
			for (int i = 0; i < DataGrid.ColumnCount; i++) {
				NewRow.Cells[i].Value = DataGrid.Rows[Row].Cells[i].Value;
				NewRow.Cells[i].Style = DataGrid.Rows[Row].Cells[i].Style.Clone() as DataGridViewCellStyle;
			}
			
			UndoList.RowList.Add(NewRow);
			UndoList.PositionList.Add(Position);
			undoToolStripMenuItem.Enabled = true;
		}

		#endregion
		
		/// <summary>
		/// Disposes the designer's component container before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
