/*
 * Loads a line-based Modbus map text into four grids, lets the user edit them with validation and
 * undo, and writes them back as text. ModbusOpen reads each line. Comment and blank lines go into
 * ModbusCommentsList with their line index. Data lines go, by the address in their first field, to
 * the coils, inputs, input register or holding register grid, and each row keeps its own line
 * index in the last column. The CellBeginEdit handlers record an undo entry before an edit starts.
 * The CellEndEdit handlers check the new address against the grid's range and against other rows,
 * and undo the edit if it fails. ModbusSave sorts every grid by address and then rebuilds the
 * text, putting each comment back at its recorded line index and filling the remaining lines with
 * data rows.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Threading;
using System.IO.Ports;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.ComponentModel;
using ConnectionStatus;

namespace CommsEditor
{
	public partial class EditorForm : System.Windows.Forms.Form
	{
		#region Constants
		/// <summary>
		/// Address window for each Modbus grid. ModbusAddData treats each window as
		/// minimum-inclusive and maximum-exclusive, so a line with address 10000, 20000 or 30000
		/// falls into no grid and adds no row.
		/// </summary>
		private const int COILS_MINIMUM 	= 1;
		private const int COILS_MAXIMUM		= 10000;
		private const int INPUTS_MINIMUM	= 10001;
		private const int INPUTS_MAXIMUM	= 20000;
		private const int INPUT_REG_MINIMUM	= 30001;
		private const int INPUT_REG_MAXIMUM	= 40000;
		private const int HOLDING_REG_MINIMUM		= 40001;
		private const int HOLDING_REG_MAXIMUM		= 50000;
		private const int INST_NAME_CHAR	= 20;
		/// <summary>
		/// Each of these values is a single distinct bit, so any of them can be combined with OR
		/// and tested separately.
		/// </summary>
		private const int PULSE_ON			= 1;
		private const int PULSE_OFF			= 2;
		private const int LATCH_ON			= 4;
		private const int LATCH_OFF			= 8;
		private const int PAIRED_CLOSE		= 16;
		private const int PAIRED_TRIP		= 32;
		/// <summary>
		/// 65535 is the largest value an unsigned 16-bit number can hold.
		/// </summary>
		private const int MAX_DNP3_NUM		= 65535;
		/// <summary>
		/// The class values are also distinct bits, 1, 2 and 4, so several classes can be combined
		/// in one number.
		/// </summary>
		private const int CLASS_1			= 1;
		private const int CLASS_2			= 2;
		private const int CLASS_3			= 4;
		private const string CONNECTION_STATUS	= "Connection Status : ";
		private const string TIME_STAMP		= "; LastSave: ";
		// USB Constants
		private const int WM_DEVICECHANGE	= 0x0219;
		/// <summary>
		/// These match the Windows device-change event codes for device arrival and removal
		/// complete, and the volume device type, used together with WM_DEVICECHANGE.
		/// </summary>
		private const int USB_INSERT	= 0x8000;
		private const int USB_REMOVE	= 0x8004;
		private const int DEVICE_VOLUME	= 0x0003;
		private const int RELAY_CONNECTION_UNIT = 5177411;
		private const int DEFAULT_NAME_LENGTH = 38;
		#endregion

		#region Member Variables
		private bool SuppressDataErrors = true;
		private ConnectionStatus.LoadingScreen ShowScreen;
		private List <string>CrobList = new List <string> ();
		private Thread CompatibilityCheck;
		private bool SendingAllFiles = false;
		private bool Success = false;
		private bool FoundFile = false;

		private bool RelayConnectOnLoad = false;
		private SplashScreen.SplashForm ShowSplashForm = new SplashScreen.SplashForm();
		private IntPtr ThisHandle;

		/// <summary>
		/// CheckIECLoop rewrites every coil or input row whose FUN/INF pair equals
		/// PreEditFUN/PreEditINF to PostEditFUN/PostEditINF, so all four must be set before
		/// ModbusCheckIEC runs.
		/// </summary>
		private int PreEditFUN = 0;
		private int PreEditINF = 0;
		private int PostEditFUN = 0;
		private int PostEditINF = 0;

		const string TempDNP3 = "Temp.2.DNP3";
		const string TempEVT = "Temp.2.EVT";
		const string TempMODBUS = "Temp.MODBUS";
		
		// Using a dictionary for key/valuepair storage.
		private Dictionary<string, int> ModbusRegisterExpand;
		#endregion

		#region Designer Fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip MenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.DataGridView binoutDataGrid;
		private System.Windows.Forms.OpenFileDialog OpenFileDialog;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog SaveFileDialog;
		private System.Windows.Forms.ToolStrip ToolStrip;
		private System.Windows.Forms.TabControl DNP3TabControl;
		private System.Windows.Forms.TabPage binoutTabPage;
		private System.Windows.Forms.TabPage bininpTabPage;
		private System.Windows.Forms.DataGridView bininpDataGrid;
		private System.Windows.Forms.TabPage anainpTabPage;
		private System.Windows.Forms.DataGridView anainpDataGrid;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem contentToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton saveToolStrip;
		private System.Windows.Forms.ToolStripButton openToolStrip;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem relayToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem getDataToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem sendDataToolStripMenuItem;
		private System.Windows.Forms.HelpProvider HelpProvider;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem restartRelayToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fontToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem saveOptionsToolStripMenuItem;
		private System.Windows.Forms.FontDialog FontDialog;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.StatusStrip StatusStrip;
		private System.Windows.Forms.ToolStripStatusLabel StatusLabel;
		private System.Windows.Forms.ToolStripStatusLabel ConnectionLabel;
		private System.Windows.Forms.ToolStripMenuItem checkRelayOnLoadToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem resetRelayToolStripMenuItem;
		private System.Windows.Forms.ToolStrip SideBar;
		private System.Windows.Forms.ToolStripButton DNP3StripButton;
		private System.Windows.Forms.ToolStripButton EVTStripButton;
		private System.Windows.Forms.ToolStripButton ModbusStripButton;
		private System.Windows.Forms.Panel EVTPanel;
		private System.Windows.Forms.DataGridView EVTDataGridView;
		private System.Windows.Forms.TabControl ModbusTabControl;
		private System.Windows.Forms.TabPage CoilsTabPage;
		private System.Windows.Forms.DataGridView CoilsDataGrid;
		private System.Windows.Forms.TabPage InputsTabPage;
		private System.Windows.Forms.DataGridView InputsDataGrid;
		private System.Windows.Forms.TabPage InputRegTabPage;
		private System.Windows.Forms.TabPage HoldingRegTabPage;
		private System.Windows.Forms.DataGridView InputRegDataGrid;
		private System.Windows.Forms.DataGridView HoldingRegDataGrid;
		private System.Windows.Forms.ToolStripStatusLabel CompatibilityEditLabel;
		private System.Windows.Forms.Panel ModbusPanel;
		private System.Windows.Forms.ToolStripMenuItem themeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
		private System.Windows.Forms.TabControl EVTTabControl;
		private System.Windows.Forms.TabPage EVTTab;
		/// <summary>
		/// The index of this column is also used as the address column of the inputs and both
		/// register grids in the CellEndEdit handlers and in CoilsOrInputsToGrid, so all four
		/// Modbus grids must keep their address in the same column position.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn Coils_MBAddress;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_C_IECFUN;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_C_IECINF;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_C_Description;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_C_FileLine;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_I_Address;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_I_IECFUN;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_I_IECINF;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_I_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_I_FileLine;
		private System.Windows.Forms.ToolStripButton GetDataButton;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_Num;
		private System.Windows.Forms.DataGridViewImageColumn DNP3_BInp_Class;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_ClassVal;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BInp_StatVar;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BInp_EventVar;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_FUN;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_INF;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BInp_Invert;
		private System.Windows.Forms.DataGridViewCheckBoxColumn DNP3_BInp_Enabled;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BInp_LineNum;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem enableAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem disableAllToolStripMenuItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_Num;
		private System.Windows.Forms.DataGridViewImageColumn DNP3_BOut_Class;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_ClassVal;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BOut_StatVar;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BOut_EventVar;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_FUN;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_INF;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_BOut_Invert;
		private System.Windows.Forms.DataGridViewImageColumn DNP3_BOut_Crob;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_CrobVal;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_CrobOpts;
		private System.Windows.Forms.DataGridViewCheckBoxColumn DNP3_BOut_Enabled;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_Comment;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_BOut_LineNum;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_Address;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_Offset;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_InstName;
		private System.Windows.Forms.DataGridViewComboBoxColumn MB_H_InstFormat;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_NumReg;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_H_FileLine;
		private System.Windows.Forms.ToolStripMenuItem importDNP3MenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
		/// <summary>
		/// The MB_IR_ indexes for Address, NumReg, InstFormat and InstName are also applied to
		/// HoldingRegDataGrid rows, so the holding register grid must keep the same column order.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_Address;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_Offset;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_InstName;
		private System.Windows.Forms.DataGridViewComboBoxColumn MB_IR_InstFormat;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_NumReg;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn MB_IR_FileLine;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVTName;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_FUN;
		private System.Windows.Forms.DataGridViewComboBoxColumn VET_IECREY;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_INF;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_COT;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_Type;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_Direction;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_GI;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_StartRelative;
		private System.Windows.Forms.DataGridViewCheckBoxColumn EVT_Enabled;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_DisplayText;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn EVT_FileLine;
		private System.Windows.Forms.ToolStripButton SendDataButton;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_Num;
		private System.Windows.Forms.DataGridViewImageColumn DNP3_AInp_Class;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_ClassVal;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_AInp_StatVar;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_AInp_EventVar;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_Offset;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_InstName;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_Multiplier;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_Deadband;
		private System.Windows.Forms.DataGridViewComboBoxColumn DNP3_AInp_Percent;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_FUN;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_INF;
		private System.Windows.Forms.DataGridViewCheckBoxColumn DNP3_AInp_Enabled;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_Comments;
		private System.Windows.Forms.DataGridViewTextBoxColumn DNP3_AInp_LineNum;
		#endregion
		
		#region Default Template
		/*****************************************************************************************
		 *	Function Name	:	DataError_Event
		 * ---------------------------------------------------------------------------------------
		 * 	Inputs	: DataGrid
		 * 	Outputs	: None
		 * ---------------------------------------------------------------------------------------
		 *  Purpose : We must handle the DataErrors within each DataGridView.  These are thrown
		 *            when an attempt is made to write data that is not valid into the combobox
		 *            fields.  Eg.  the user might try to write 'MPULSE_OFF' via copy/paste -> this
		 *            is not valid and must be deleted.
		 * ---------------------------------------------------------------------------------------
		 *  Date	: 18/01/2008 VERSION 1.7
		 ****************************************************************************************/
		private void DataError_Event(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Only the combo-box error raised when a pasted or loaded value is not in the cell's
			// item list is swallowed here, and the grid keeps running. Any other data error is
			// rethrown from the handler.
			if (e.Exception.Message == "DataGridViewComboBoxCell value is not valid.")
			{
				return;
			}
			else
			{
				throw e.Exception;
			}
		}



		/*****************************************************************************************
		 *	Function Name	:	CoilsOrInputs_CellBeginEdit & InputRegOrHolding_CellBeginEdit
		 * ---------------------------------------------------------------------------------------
		 * 	Inputs	: DataGrid
		 * 	Outputs	: None
		 * ---------------------------------------------------------------------------------------
		 *  Purpose : BeginEdit can be used to set a value so that if the user decides to abort
		 *            the cell edit, we can retrieve the original value (See CancelEdit event).
		 * ---------------------------------------------------------------------------------------
		 *  Date	: 04/02/2008 VERSION 1.7
		 ****************************************************************************************/
		#region CoilsInputs
		private void CoilsOrInputs_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// Starting any edit marks the document as changed by enabling both Save controls.
			this.saveToolStrip.Enabled		= true;
			this.saveToolStripMenuItem.Enabled		= true;
			
			// GetDataGrid fills C by reference. AddUndo records the sender grid, the cell position
			// and C, so a later Undo call can restore the value the cell had before the edit.
			ChangedList C = new ChangedList();
			DataGridView G = new DataGridView();
			this.GetDataGrid(ref G, ref C);
			this.AddUndo((DataGridView)sender, e.RowIndex, e.ColumnIndex, C);
		}
		
		private void InputRegOrHolding_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			this.saveToolStrip.Enabled		= true;
			this.saveToolStripMenuItem.Enabled		= true;
			ChangedList C = new ChangedList();
			DataGridView G = new DataGridView();
			this.GetDataGrid(ref G, ref C);
			this.AddUndo((DataGridView)sender, e.RowIndex, e.ColumnIndex, C);
		}
		#endregion

		#region CellEndEdit

		/**
		 * Brief: Handles the event for when the user enters new data into Coils OR Inputs. 
		 * Type: Event.
		 * Args: Cell value.
		 */
		private void CoilsOrInputs_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// The address is checked in order: it must parse as an int, be above zero, lie in the
			// grid's window, fit below the grid maximum, and not clash with another row. The first
			// failing check undoes the edit. The Undo flag stops UndoCellEnd from running after an
			// edit has been undone.
			DataGridView DataGridV = (DataGridView)sender;
			bool Undo = false;
			if (e.ColumnIndex == this.Coils_MBAddress.Index)
			{
				// An empty or non-numeric address is undone without any message.
				if ((DataGridV[e.ColumnIndex, e.RowIndex].Value == null) ||
				    (!(CheckIntParse(DataGridV[e.ColumnIndex, e.RowIndex].Value.ToString()))))
				{
					Undo = true;
					this.Undo();
				}
				else if (Convert.ToInt32(DataGridV[e.ColumnIndex, e.RowIndex].Value) <= 0)
				{
					MessageBox.Show("Value must be greater than 0", "Incorrect value entered", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					Undo = true;
					this.Undo();
				}
				else
				{
					int Value	= Convert.ToInt32(DataGridV[e.ColumnIndex, e.RowIndex].Value.ToString());
					// If the sender is neither the coils grid nor the inputs grid, MaxRange stays
					// 0, so any positive value fails the limit check below.
					int MaxRange = 0;
					if (DataGridV == this.CoilsDataGrid)
					{
						MaxRange = COILS_MAXIMUM;
						if ((Value < COILS_MINIMUM) || (Value >= COILS_MAXIMUM) || (Value < COILS_MAXIMUM))
						{
							// CheckValueInRangeAndSet decides the outcome here. When it returns
							// false, the edit is treated as undone.
							Undo = !(CheckValueInRangeAndSet(Value, DataGridV, COILS_MINIMUM, COILS_MAXIMUM, e.RowIndex, e.ColumnIndex, 1));
						}
					}
					else if (DataGridV == this.InputsDataGrid)
					{
						MaxRange = INPUTS_MAXIMUM;
						if ((Value < INPUTS_MINIMUM) || (Value >= INPUTS_MAXIMUM) || (Value < COILS_MAXIMUM))
						{
							Undo = !(CheckValueInRangeAndSet(Value, DataGridV, INPUTS_MINIMUM, INPUTS_MAXIMUM, e.RowIndex, e.ColumnIndex, 1));
						}
					}
					// A coil or input takes one address. For example, coil 9999 gives 9999 + 1 =
					// 10000, which is not above COILS_MAXIMUM and passes. Coil 10000 gives 10001
					// and is undone with a message.
					if (!Undo && Value + 1 > MaxRange)
					{
						Undo = true;
						this.Undo();
						MessageBox.Show("Registers required exceed the maximum allowed for this grid.", "Maximum Address value allowed is " + MaxRange);
					}
					else if (!Undo)
					{
						// The address is read back from the row rather than taken from Value, so
						// the conflict check uses whatever value CheckValueInRangeAndSet may have
						// written into the cell.
						int Address = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_Address.Index].Value.ToString());
						if (this.CheckRegisterConflict(e.RowIndex, Address, 1, DataGridV))
						{
							Undo = true;
							this.Undo();
						}
					}
				}
			}
			if (!Undo)
			{
				UndoCellEnd(DataGridV, e);
			}
		}





		/*****************************************************************************************
		 *	Function Name	:	InputRegOrHolding_CellEndEdit
		 * ---------------------------------------------------------------------------------------
		 * 	Inputs	: DataGridView, CellValue
		 * 	Outputs	: None
		 * ---------------------------------------------------------------------------------------
		 *  Purpose : This event is called on the CellEndEdit  for the Input Registers and Holding
		 *            Registers DataGridView's.  We need to make several validation checks here
		 *            as we cannot capture this event if the name = MPULSE_OFF type value.  We just
		 *            simply test if a value in the range has been entered and if so - we set the
		 *            relevant cell value to the correct data type.  We also test to make sure that
		 *            an existing value has not been overwritten.
		 * ---------------------------------------------------------------------------------------
		 *  Date	: 18/01/2008 VERSION 1.7
		 ****************************************************************************************/
		private void InputRegOrHolding_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// This follows the same checks as CoilsOrInputs_CellEndEdit, but a register row covers
			// NumReg addresses, not one. Changing the format column also recomputes NumReg and
			// checks the row again for overlap with other rows.
			DataGridView DataGridV = (DataGridView)sender;
			
			int Address = 0;
			int NumReg = 0;
			bool Undo = false;
			
			if (e.ColumnIndex == this.Coils_MBAddress.Index)
			{
				if ((DataGridV[e.ColumnIndex, e.RowIndex].Value == null) ||
				    (!(CheckIntParse(DataGridV[e.ColumnIndex, e.RowIndex].Value.ToString()))))
				{
					Undo = true;
					this.Undo();
				}
				else if (Convert.ToInt32(DataGridV[e.ColumnIndex, e.RowIndex].Value) <= 0)
				{
					MessageBox.Show("Value entered is not allowed to be less than 0", "Incorrect value entered");
					Undo = true;
					this.Undo();
				}
				else
				{
					Address = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_Address.Index].Value.ToString());
					// NumReg is the row's current register count. It comes from the format cell,
					// not from the edited address.
					NumReg = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_NumReg.Index].Value.ToString());
					int Value	= Convert.ToInt32(DataGridV[e.ColumnIndex, e.RowIndex].Value.ToString());
					// MaxRange starts at the input register limit and is raised only for the
					// holding grid, so any other sender grid is checked against 40000.
					int MaxRange = INPUT_REG_MAXIMUM;
					
					if (DataGridV == this.InputRegDataGrid)
					{
						
						if ((Value < INPUT_REG_MINIMUM) || (Value >= INPUT_REG_MAXIMUM))
						{
							Undo = !(CheckValueInRangeAndSet(Value, DataGridV, INPUT_REG_MINIMUM, INPUT_REG_MAXIMUM, e.RowIndex, e.ColumnIndex, NumReg));
						}
					}
					else if (DataGridV == this.HoldingRegDataGrid)
					{
						
						if ((Value < HOLDING_REG_MINIMUM) || (Value >= HOLDING_REG_MAXIMUM))
						{
							Undo = !(CheckValueInRangeAndSet(Value, DataGridV, HOLDING_REG_MINIMUM, HOLDING_REG_MAXIMUM, e.RowIndex, e.ColumnIndex, NumReg));
						}
						MaxRange = HOLDING_REG_MAXIMUM;
					}
					// A row spans Value to Value + NumReg - 1. For example, input register 39999
					// with NumReg 2 gives 40001, which is above 40000, so the edit is undone.
					if (!Undo && Value + NumReg > MaxRange)
					{
						Undo = true;
						this.Undo();
						MessageBox.Show("Registers required exceed the maximum allowed for this grid.", "Maximum Address value allowed is " + MaxRange);
					}
					else if (!Undo)
					{
						Address = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_Address.Index].Value.ToString());
						NumReg = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_NumReg.Index].Value.ToString());
						if (this.CheckRegisterConflict(e.RowIndex, Address, NumReg, DataGridV))
						{
							Undo = true;
							this.Undo();
						}
					}
				}
			}
			
			if (e.ColumnIndex == MB_IR_InstFormat.Index)
			{
				// A new format can need a different number of registers, so ChangeNumRegisters
				// updates the row first and the overlap check then uses the new count.
				this.ChangeNumRegisters(DataGridV.Rows[e.RowIndex]);
				Address = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_Address.Index].Value.ToString());
				NumReg = Convert.ToInt32(DataGridV.Rows[e.RowIndex].Cells[this.MB_IR_NumReg.Index].Value.ToString());
				if (this.CheckRegisterConflict(e.RowIndex, Address, NumReg, DataGridV))
				{
					Undo = true;
					this.Undo();
				}
			}
			if (!Undo)
			{
				UndoCellEnd(DataGridV, e);
			}
		}
		#endregion
		#endregion
		
		#region MODBUS Functions

		#region Open & Open Helper
		/**
		 * Brief: To open Modbus file and retrieve the relevant data.
		 * Type: ModbusOpen, ModbusAddData, CoilsOrInputsToGrid, RegistersToGrid.
		 * Args: None.
		 */
		private void ModbusOpen(string FileBuffer)
		{
			try 
			{
				// The grids and the comment list are cleared first, so loading a file replaces the
				// current contents rather than adding to them.
				this.ClearModbusGrid();
				
				StringReader Reader = new StringReader(FileBuffer);
				string CurrentLine;
				// LineCount counts every line, comments included. Comments and data rows therefore
				// share one numbering, and ModbusSave uses it to put comments back in place.
				int LineCount = 0;
				
				try
				{
					//read each line from the buffer into the grids
					while(Reader.Peek() != -1)
					{
						CurrentLine = Reader.ReadLine();
						// A line counts as a comment only if its first character is ';'. A line
						// starting with spaces and then ';' is parsed as data.
						if ((CurrentLine.StartsWith(";")) || (CurrentLine.Trim() == ""))
						{
							AddComment(ref this.ModbusCommentsList, CurrentLine, LineCount);
						}
						else
						{
							ModbusAddData(CurrentLine, LineCount);
						}
						LineCount += 1;
					}
					// Colouring and default styles are applied only after all rows exist, so they
					// cover every loaded row.
					this.colourReadOnlyColumns(this.CoilsDataGrid);
					this.colourReadOnlyColumns(this.InputsDataGrid);
					this.colourReadOnlyColumns(this.InputRegDataGrid);
					this.colourReadOnlyColumns(this.HoldingRegDataGrid);
					SetDefaultCellStyle();
				}
				finally
				{
					Reader.Close();
				}
			}
			catch(Exception e)
			{								
				// Any parse error stops reading at the failing line, and the rows added before it
				// stay in the grids.
				MessageBox.Show(e.ToString(), "ModbusOpen");
			}
		}

		/**
		 * Brief: Helper function to get the data from each line in the .MODBUS file.
		 * Type: Helper.
		 * Args: Current line in file.
		 */
		private void ModbusAddData(string CurrentLine, int LineCount)
		{
			//split the lines into sections according to the semi-colon
			//and then split it further by the comma
			string[] Splitter1 = System.Text.RegularExpressions.Regex.Split(CurrentLine, ";");
			// Only the part before the first ";" holds data fields. Splitter1[1] is the trailing
			// comment; a line with no ";" gets an empty one.
			string[] Splitter2 = System.Text.RegularExpressions.Regex.Split(Splitter1[0], ",");
			string Comment = Splitter1.Length > 1 ? Splitter1[1] : "";
			// A line with no comma has no data fields, so it is kept as a comment at its own line
			// index.
			if (Splitter2.Length  > 1)
			{
				// For example, "40001, 3, NAME, FMT ;note" gives address 40001, which goes to the
				// holding register grid with the comment "note". Any text after a second ';' is
				// dropped. A non-numeric first field throws, and ModbusOpen reports the error.
				Int32 Address = Convert.ToInt32(Splitter2[0]);
				if (((Address >= COILS_MINIMUM) && (Address < COILS_MAXIMUM)))
				{
					CoilsOrInputsToGrid(ref this.CoilsDataGrid, Splitter2, LineCount, Comment);
				}
				else if (((Address >= INPUTS_MINIMUM) && (Address < INPUTS_MAXIMUM)))
				{
					CoilsOrInputsToGrid(ref this.InputsDataGrid, Splitter2, LineCount, Comment);
				}
				else if (((Address >= INPUT_REG_MINIMUM) && (Address < INPUT_REG_MAXIMUM)))
				{
					this.RegistersToGrid(ref this.InputRegDataGrid, Splitter2, LineCount, Comment);
				}
				else if (((Address >= HOLDING_REG_MINIMUM) && (Address < HOLDING_REG_MAXIMUM)))
				{
					this.RegistersToGrid(ref this.HoldingRegDataGrid, Splitter2, LineCount, Comment);
				}
			}
			else
			{
				AddComment(ref ModbusCommentsList, CurrentLine, LineCount);
			}
		}

		/**
		 * Brief: Helper function to add coils or inputs to the relevant grid.
		 * Type: Helper.
		 * Args: DataGrid reference, Current line, line number & Comment.
		 */
		private void CoilsOrInputsToGrid(ref DataGridView DataGrid, string[] CurrentLine, int LineCount, string Comment)
		{
			// Fields fill the cells by position, so a line with more fields than the grid has
			// columns throws when it reaches a missing cell.
			DataGrid.Rows.Add();
			int LastRow = DataGrid.Rows.Count - 1;
			for (int i = 0; i < CurrentLine.Length; i++)
			{
				// Fields at or before the address column are kept as trimmed text. Later fields
				// become ints unless they are empty or start with "$", which keeps "$" entries as
				// text.
				if ((i > this.Coils_MBAddress.Index) && ((CurrentLine[i].Trim() != "")) && !((CurrentLine[i].Trim().StartsWith("$"))))
				{
					DataGrid.Rows[LastRow].Cells[i].Value = Convert.ToInt32(CurrentLine[i]);
				}
				else
				{
					DataGrid.Rows[LastRow].Cells[i].Value = CurrentLine[i].Trim();
				}
			}
			// These two writes assume the last two columns are the comment and the file line. They
			// overwrite any field that landed in those columns.
			DataGrid.Rows[LastRow].Cells[DataGrid.Columns.Count - 2].Value = Comment;
			DataGrid.Rows[LastRow].Cells[DataGrid.Columns.Count - 1].Value = LineCount;
		}

		/**
		 * Brief: Helper function to add registers to the relevant grid.
		 * Type: Helper.
		 * Args: DataGrid reference, Current line, line number & Comment.
		 */
		private void RegistersToGrid(ref DataGridView DataGrid, string[] CurrentLine, int LineCount, string Comment)
		{
			DataGrid.Rows.Add();
			int LastRow = DataGrid.Rows.Count - 1;

			for (int i = 0; i < CurrentLine.Length; i++)
			{
				if (i == this.MB_IR_InstFormat.Index)
				{
					//instFormatCell is an DataGridViewComboBoxCell and needs to have the value set first before it can be changed
					if ((CurrentLine[i].Trim() == "EVENT") || (CurrentLine[i].Trim() == "EVENTCOUNT") || (CurrentLine[i].Trim() == "TIME_METER"))
					{
						// A combo cell only accepts a value that is in its item list. For these
						// three formats, the cell's list is replaced with that single value before
						// it is set. Any other format must already be one of the column's items,
						// or DataError_Event swallows the error.
						DataGridViewComboBoxCell InstFormatCell = (DataGridViewComboBoxCell)DataGrid[i ,LastRow];
						InstFormatCell.Items.Clear();
						InstFormatCell.Items.Add(CurrentLine[i].Trim());
					}
					DataGrid[i ,LastRow].Value = CurrentLine[i].Trim();
				}
				else if (i == this.MB_IR_InstName.Index)
				{
					// The instance name keeps its leading spaces untrimmed. MBSaveLine writes it
					// straight after a bare comma, so the spacing survives a save.
					DataGrid.Rows[LastRow].Cells[i].Value = CurrentLine[i];
				}
				else if (i == this.MB_IR_NumReg.Index)
				{
					DataGrid.Rows[LastRow].Cells[i].Value = Convert.ToInt32(CurrentLine[i]);
				}
				else
				{
					DataGrid.Rows[LastRow].Cells[i].Value = CurrentLine[i].Trim();
				}
			}
			DataGrid.Rows[LastRow].Cells[this.MB_IR_NumReg.Index].Value = this.ConvertRegisterNum(DataGrid.Rows[LastRow].Cells[this.MB_IR_InstFormat.Index].Value.ToString());
			DataGrid.Rows[LastRow].Cells[DataGrid.Columns.Count - 2].Value = Comment;
			DataGrid.Rows[LastRow].Cells[DataGrid.Columns.Count - 1].Value = LineCount;
		}

		#endregion
		#region Save
		private void ModbusSave(string FileLocation)
		{
			// The buffer is rebuilt from the grids first. ChangeTimeStamp then updates it using
			// the comment list before it is written to FileLocation.
			ModbusSave();
			XMLFileStream.ModbusBuffer = this.ChangeTimeStamp(XMLFileStream.ModbusBuffer, this.ModbusCommentsList);
			StreamWriter WriteFile = new StreamWriter(FileLocation);
			WriteFile.Write(XMLFileStream.ModbusBuffer);
			WriteFile.Close();
		}

		private void ModbusSave()
		{
			// Any cell still being edited is committed first, so its value is included in the
			// output.
			EndEdit();
			//Sort the list.
			this.CoilsDataGrid.Sort(this.Coils_MBAddress, ListSortDirection.Ascending);
			this.InputsDataGrid.Sort(this.MB_I_Address, ListSortDirection.Ascending);
			this.InputRegDataGrid.Sort(this.MB_IR_Address, ListSortDirection.Ascending);
			this.HoldingRegDataGrid.Sort(this.MB_H_Address, ListSortDirection.Ascending);

			// Each output line is either the next comment, if that comment's recorded line index
			// equals the current line, or the next data row. Data rows are taken from the coils,
			// inputs, input register and holding grids in that order. For example, comments at 0
			// and 3, two coils and one input give: comment, coil, coil, comment, input.
			int TotalRows = this.ModbusCommentsList.Count + this.CoilsDataGrid.Rows.Count + this.InputsDataGrid.Rows.Count
				+ this.InputRegDataGrid.Rows.Count + this.HoldingRegDataGrid.Rows.Count;
			int TotalRowCount = 0;
			int CommentCount = 0;
			int CoilsCount = 0;
			int InputsCount = 0;
			int InputRegCount = 0;
			int HoldingCount = 0;
			StringBuilder StrBuilder = new StringBuilder();
			StringWriter WriteFile = new StringWriter(StrBuilder);
			for (TotalRowCount = 0; TotalRowCount < TotalRows; TotalRowCount++)
			{
				// Only the next comment in the list is compared, so the list must be in ascending
				// line order, as ModbusOpen builds it.
				if ((CommentCount < this.ModbusCommentsList.Count) && (this.ModbusCommentsList[CommentCount].LineNum == TotalRowCount))
				{
					WriteFile.WriteLine(this.ModbusCommentsList[CommentCount].Comment);
					CommentCount++;
				}
				else
				{
					// Write CoilsOrInputs Line
					if (CoilsCount < this.CoilsDataGrid.Rows.Count)
					{
						MBSaveLine(ref WriteFile, ref this.CoilsDataGrid, CoilsCount);
						CoilsCount++;
					}
					else if (InputsCount < this.InputsDataGrid.Rows.Count)
					{
						MBSaveLine(ref WriteFile, ref this.InputsDataGrid, InputsCount);
						InputsCount++;
					}
					else if (InputRegCount < this.InputRegDataGrid.Rows.Count)
					{
						MBSaveLine(ref WriteFile, ref this.InputRegDataGrid, InputRegCount);
						InputRegCount++;
					}
					else if (HoldingCount < this.HoldingRegDataGrid.Rows.Count)
					{
						MBSaveLine(ref WriteFile, ref this.HoldingRegDataGrid, HoldingCount);
						HoldingCount++;
					}
				}
			}
			// Comments whose line numbers lie beyond the rows left are written at the end.
			while (CommentCount < this.ModbusCommentsList.Count)
			{
				WriteFile.WriteLine(this.ModbusCommentsList[CommentCount].Comment);
				CommentCount++;
			}
			// The text is stored in XMLFileStream.ModbusBuffer rather than written to disk, so
			// ModbusSave(string) and other callers read it from there.
			XMLFileStream.ModbusBuffer = StrBuilder.ToString();
			WriteFile.Close();
		}

		private void MBSaveLine(ref StringWriter WriteFile, ref DataGridView DataGrid, int Count)
		{
			// Commas of empty fields, held back until a later field is written.
			string EmptyFields = "";
			// Cells are visited in column order, so the output field order follows the grid's
			// column order.
			foreach (DataGridViewCell cell in DataGrid.Rows[Count].Cells)
			{
				// The address column is compared by index, so it is the address of whichever grid
				// is passed in. It is written with no leading comma, which makes it the line's
				// first field.
				if (cell.OwningColumn.Index == this.MB_H_Address.Index)
				{
					string S = (cell.Value == null ? "" : cell.Value.ToString());
					WriteFile.Write(S);
				}
				else if ((cell.OwningColumn == this.MB_C_FileLine) || (cell.OwningColumn == this.MB_I_FileLine)
				         || (cell.OwningColumn == this.MB_IR_FileLine) || (cell.OwningColumn == this.MB_H_FileLine))
				{
					// The file line index is kept only while editing and is not written.
					continue;
				}
				else if ((cell.OwningColumn == this.MB_C_Description) || (cell.OwningColumn == this.MB_I_Comments)
				         || (cell.OwningColumn == this.MB_IR_Comments) || (cell.OwningColumn == this.MB_H_Comments))
				{
					// The comment column always writes ';', even when empty. Any held-back empty
					// fields are dropped at this point, so trailing blank fields add nothing
					// before the comment.
					WriteFile.Write(";");
					if (cell.Value != null)
						WriteFile.Write(cell.Value);
				}
				else if ((cell.OwningColumn == this.MB_IR_NumReg) || (cell.OwningColumn == MB_H_NumReg))
				{
				}
				else if ((cell.OwningColumn == this.MB_IR_InstName) || (cell.OwningColumn == this.MB_H_InstName))
				{
					// The name is written after a bare comma, with no padding spaces, so its own
					// leading spaces come out unchanged.
					WriteFile.Write(EmptyFields + ",");
					EmptyFields = "";
					if (cell.Value != null)
						WriteFile.Write(cell.Value.ToString());
				}
				else
				{
					// An empty field's comma is written before the next field that is written, so
					// an empty middle field keeps its position when the file is read back, and
					// empty last fields add nothing to the line.
					if (cell.Value != null)
					{
						// For example, a coil row with address 1, an empty FUN, INF 20 and comment
						// "x" is written as "1,  ,  20;x".
						WriteFile.Write(EmptyFields + ",  ");
						WriteFile.Write(cell.Value);
						EmptyFields = "";
					}
					else
					{
						EmptyFields += ",  ";
					}
				}
			}
			// Every saved line ends with CRLF whatever the platform, and MBSaveLine does not
			// change the Count passed in.
			WriteFile.Write("\r\n");
		}
		#endregion
		#region CheckIEC Sequence
		/// <summary>
		/// Function to check all coil OR input rows for ACTION -> need to be able to check that the IEC setting is correct.
		/// </summary>
		private void ModbusCheckIEC()
		{
			// Only the coils and inputs grids are checked. The register grids have no FUN/INF pair
			// to update.
			CheckIECLoop(ref this.CoilsDataGrid);
			CheckIECLoop(ref this.InputsDataGrid);
		}

		private void CheckIECLoop(ref DataGridView DataGrid)
		{
			DataGridViewRow C = new DataGridViewRow();
			// Both grids are read with the coils grid's FUN and INF column indexes, so the inputs
			// grid must keep those columns in the same positions.
			for (int X = 0; X < DataGrid.RowCount; X++)
			{
				C = DataGrid.Rows[X];
				// A row whose FUN or INF starts with "$" is left unchanged, because that value is
				// not a number and cannot be compared.
				if ((!(C.Cells[this.MB_C_IECFUN.Index].Value.ToString().StartsWith("$"))) && (!(C.Cells[this.MB_C_IECINF.Index].Value.ToString().StartsWith("$"))))
				{
					// Check if the FUN & INF are what we need to change.
					if ((Convert.ToInt32(C.Cells[this.MB_C_IECFUN.Index].Value) == PreEditFUN)
					    && (Convert.ToInt32(C.Cells[this.MB_C_IECINF.Index].Value) == PreEditINF))
					{
						// Every row that matches is rewritten, not just the first, so all rows
						// with the same old FUN/INF pair get the new pair.
						C.Cells[this.MB_C_IECFUN.Index].Value = this.PostEditFUN;
						C.Cells[this.MB_C_IECINF.Index].Value = this.PostEditINF;
					}
				}
			}
		}
		#endregion
		#endregion
	}
}
