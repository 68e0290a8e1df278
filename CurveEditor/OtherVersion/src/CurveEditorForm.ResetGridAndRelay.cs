using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using GraphControl;
using FileManager;


namespace CurveEditor
{
	public partial class CurveEditorForm : System.Windows.Forms.Form
	{
		#region Event Handlers for form and operate grid

		/// <summary>
		/// Pairs the i-th curve point with the i-th grid row, so both lists must hold the same
		/// points in the same ascending X order. The sorts below set that order. Example: Y 0.5 s,
		/// multiplier 2 and margin 50 ms give 0.5 * 2 + 0.05 = 1.05 s.
		/// </summary>
		private void UpdateOperateCurveWhenGradingOrMultiplierChanged()
		{
		// Holds back change notifications until EndLoadData, so the whole column is rewritten
		// before the grid and graph react.
		this.dataSet1.Tables[0].BeginLoadData();  

		int i = 0;

			// The curve points hold the ungraded times, so every recalculation starts from them
			// and margins never stack.
			this.PlottedCurve.OperateCurvePoints.Sort();

		DataRow [] sortedRows = this.operateCurveDataView.Table.Select("", "MultipleOfSetting ASC");

		foreach(DataRow row in sortedRows)
		{
			double time = this.PlottedCurve.OperateCurvePoints[i].Y;

			time = time * (double)this.timeMultiplierNumericUpDown.Value;
			// The margin control is in milliseconds; dividing by 1000 turns it into seconds.
			time += (double)this.gradingMarginNumericUpDown.Value / 1000;

				// A small multiplier must not push a time below the shortest allowed time.
				if (time < MIN_TIME_IN_SECONDS) time = MIN_TIME_IN_SECONDS;
			row[1] = time;
				i++;
			}

			this.dataSet1.Tables[0].EndLoadData();  
			this.Graph.Invalidate();
		}
		private void timeMultiplierNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
		UpdateOperateCurveWhenGradingOrMultiplierChanged();
		}
		private void resetGradingNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateResetCurveWhenGradingChanged();
		}

		//Take the original times specified by the user and applies the new grading setting 
		//to each reset curve point's time so we get a 'shifted' reset curve.
		private void UpdateResetCurveWhenGradingChanged()
		{
		this.dataSet1.Tables[1].BeginLoadData();  

		int i = 0;

			// Same index pairing as the operate curve: sorted points and sorted rows must line up
			// one to one.
			this.PlottedCurve.ResetCurvePoints.Sort();

		DataRow [] sortedRows = this.resetCurveDataView.Table.Select("", "MultipleOfSetting ASC");

		foreach(DataRow row in sortedRows)
		{
				double time = this.PlottedCurve.ResetCurvePoints[i].Y;

			// Reset points take only the grading margin in milliseconds, never the time
			// multiplier. Example: 0.5 s with 100 ms gives 0.6 s.
			time += (double)this.resetGradingNumericUpDown.Value / 1000;
			
				if (time < MIN_TIME_IN_SECONDS) time = MIN_TIME_IN_SECONDS;
			row[1] = time;
				i++;
			}
			this.dataSet1.Tables[1].EndLoadData();  
			//Make these changes visible to user.
			this.Graph.Invalidate();
		}
		private void defaultGradingMarginButton_Click(object sender, System.EventArgs e)
		{
			this.gradingMarginNumericUpDown.Value = 0;
		}
		private void defaultTimeMultiplierButton_Click(object sender, System.EventArgs e)
		{
			this.timeMultiplierNumericUpDown.Value = 1;
		}
		private void defaultResetGradingMarginButton_Click(object sender, System.EventArgs e)
		{
			this.resetGradingNumericUpDown.Value = 0;
		}

		
		private void opreateCurveDataGridView_SelectionChanged(object sender, System.EventArgs e)
		{
			if(this.operateCurveDataGridView.SelectedRows.Count > 0 && !isDragPoint)
			{
				SelectedOperateX = (float)this.operateCurveDataGridView.SelectedRows[0].Cells[0].Value;
			}
		}

		/// <summary>
		/// The grid shows graded times, but the curve point keeps the ungraded time so later margin
		/// changes can be reapplied.
		/// </summary>
		private void resetCurveDataGridView_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Only runs when the grid has more than one row.
			if(this.resetCurveDataGridView.Rows.Count > 1)
			{
				CheckGridPointsAreValid();

				bool pointFound = false;
				float value;
			
				foreach(GraphPoint point in this.PlottedCurve.ResetCurvePoints)
				{
					// SelectedResetX is set from the selection handler, so the edited row is
					// matched by the X it had before the edit.
					if(this.SelectedResetX == (float)point.X)
					{
						value = (float)this.resetCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
						if(e.ColumnIndex == 0)
						{
							this.SelectedResetX = value;
							point.X = value;
							pointFound = true;
					break;
				}
						else
						{
							// Takes off the grading margin again. Example: a graded 0.6 s with 100
							// ms stores 0.5 s on the point.
							value = value-(float)(this.resetGradingNumericUpDown.Value/1000);
							point.Y = value;
							pointFound = true;
							break;
						}
					}//Check for point name match
				}//foreach loop
				if(!pointFound)
				{
			
					if(e.ColumnIndex == 0)
					{
						MessageBox.Show("Could not find ungraded xSetting in original reset points list.\n Trying to find xSetting of " + this.resetCurveDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString() );
					}
					else
					{
						MessageBox.Show("Could not find ungraded xSetting in original reset poitns list.\nGraded time is " 
							+ this.resetCurveDataGridView.Rows[e.RowIndex].Cells[0].Value.ToString() 
							+ " for xSetting of " + this.resetCurveDataGridView.Rows[e.RowIndex].Cells[1].Value.ToString());
					}
				}
				
						// Any edit marks the points file as unsaved, even when no matching point
						// was found.
						this.PointsFileChangedSinceLastSave = true;
				this.EnableDisableGenerateCurveButton();
			}
		}

		private void resetCurveDataGridView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete 
				&& this.resetCurveDataGridView.SelectedRows.Count > 0 
				&& !this.resetCurveDataGridView.IsCurrentCellInEditMode)
			{
				e.Handled = DeleteSelectedRowsFromResetGrid();
			}
		}
		private void resetCurveDataGridView_CellValidated(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			//Remove the exclamation mark and clear the text box.
			this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText=String.Empty;
			//Refresh graph.
			this.Graph.Invalidate();
		}

		private void resetCurveDataGridView_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
		{
			bool cancel = false;
			double result;
			if(Double.TryParse(e.FormattedValue.ToString(), out result))
			{
				// Reset curve X values must stay below 1 times the setting; times must not go
				// below MIN_TIME_IN_SECONDS.
				if(result >= 1 && e.ColumnIndex == 0)
				{
					this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText="xSetting value must be < " + ((double)1).ToString()  + "\nPress ESC to cancel.";
					cancel = true;
				}
				else if(result < MIN_TIME_IN_SECONDS && e.ColumnIndex == 1)
				{
					this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be at least " + MIN_TIME_IN_SECONDS.ToString() + " seconds.\nPress ESC to cancel.";
					cancel = true;
				}
			}
			
			else if(e.ColumnIndex == 0)
			{
					this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText="x Multiple of Setting must be a number.\nPress ESC to cancel.";
				cancel = true;
			}
				else //Time column value parse failed
				{
					this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText="Time must be a number.\nPress ESC to cancel.";
					cancel = true;
				}

			// Cancelling keeps the cell in edit mode until the value is valid or the user presses
			// ESC.
			e.Cancel = cancel;
		}

		private void resetCurveDataGridView_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText=String.Empty;
		}

		/// <summary>
		/// Raised when the bound table rejects a value, such as a duplicate X in the key column;
		/// the row shows the message and the edit is cancelled.
		/// </summary>
		private void resetCurveDataGridView_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
		{
			double retval;
			string exceptionMessage;
			if(Double.TryParse(this.resetCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out retval))
			{
				if(e.ColumnIndex == 0)
				{
					exceptionMessage = "xSetting value must be a unique positive numeric value < " + ((double)1).ToString(); 
				}
				else
				{
					exceptionMessage = "Time value must be a positive numeric value. ESC to cancel change.";
				}
			}
			else if(e.ColumnIndex == 0)
			{
				//Empty cells and cells with non numeric values cause this error condition
				exceptionMessage = "xSetting value is must be unique. ESC to cancel change.";
			}
			else
			{
				exceptionMessage = e.Exception.Message;
			}

			this.resetCurveDataGridView.Rows[e.RowIndex].ErrorText = exceptionMessage;
			e.Cancel = true;
		}

		private void resetCurveDataGridView_SelectionChanged(object sender, System.EventArgs e)
		{
			if(this.resetCurveDataGridView.SelectedRows.Count > 0 && !isDragPoint)
			{
				SelectedResetX = (float)this.resetCurveDataGridView.SelectedRows[0].Cells[0].Value;
			}
		}

		#endregion

		private void resetCurveDataGridView_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
		{
			this.numResetPointsLabel.Text ="Reset Points: " + this.resetCurveDataGridView.Rows.Count.ToString();
			this.PlottedCurve.ContainsResetCurve = true;
			this.Graph.AutoSizeChartToFitData();
		}

		private void resetCurveDataGridView_CellMouseDown(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			//Select the row under a right click.
			if(e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
			{
				this.resetCurveDataGridView.Rows[e.RowIndex].Selected = true;
			}
		}

		/// <summary>
		/// Returns true only when the user confirms, so the Delete key is marked handled only then.
		/// </summary>
		private bool DeleteSelectedRowsFromResetGrid()
		{
			bool retval = false;

			String message;
			if(this.resetCurveDataGridView.SelectedRows.Count > 1)
			{
				message = "Delete these rows?";
			}
			else
			{
				message = "Delete this row?";
			}

			if(MessageBox.Show(message, "Confirm Row Delete", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1 ) == DialogResult.Yes)
			{
				//Turn off RowsChanged, RowDeleted, RowAdded events for dataset now.
				this.dataSet1.Tables[1].BeginLoadData();  
				DataGridViewSelectedRowCollection rows = this.resetCurveDataGridView.SelectedRows;
				DataRow r;
				float value;
				foreach (DataGridViewRow row in rows)
				{
					//Select row to delete
					r = this.dataSet1.Tables[1].Rows.Find(row.Cells[0].Value);
					// A selected row with no matching table row is logged and skipped instead of
					// stopping the delete.
					if(r == null)
					{
						Console.WriteLine("Error deleting row with xSetting of " + row.Cells[0].Value.ToString() + ", row does not exist in dataset");
						continue;
					}
					//Remove the matching point from the reset curve.
					value = Convert.ToSingle(row.Cells[0].Value);

					// Removes only the first point with the same X, then leaves the loop so the
					// list is not changed while it is still being enumerated.
					foreach(GraphPoint temp in PlottedCurve.ResetCurvePoints)
					{
						if((float)temp.X == value)
						{
							PlottedCurve.ResetCurvePoints.Remove(temp);
							break;
						}
					}

					this.dataSet1.Tables[1].Rows.Remove(r);
				}
				// An empty table means no reset curve is left to plot.
				if(this.dataSet1.Tables[1].Rows.Count == 0)
				{
					this.PlottedCurve.ContainsResetCurve = false;
				}
				this.Graph.AutoSizeChartToFitData();
				this.Graph.Invalidate();
				this.numResetPointsLabel.Text = "Reset Points: " + this.resetCurveDataGridView.Rows.Count.ToString();
				this.dataSet1.Tables[1].EndLoadData();  

				CheckGridPointsAreValid();
				retval = true;
			}
			return retval;
		}

		private void resetxSettingTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter adds the point. Focus moves to the button first, and after a successful add it
			// returns to the xSetting box.
			if(e.KeyChar == '\r') //If the key press was a return char
			{
				this.ActiveControl = this.addResetPointButton;
				addResetPointButton_Click(sender, e);
			}
			e.Handled = RestrictCharToNumericInput(e.KeyChar);
			return;
		}

		private void resetTimeTextbox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r') //If the key press was a return char
			{
				this.ActiveControl = this.addResetPointButton;
				addResetPointButton_Click(sender, e);
			}
			e.Handled = RestrictCharToNumericInput(e.KeyChar);
			return;
		}

		/// <summary>
		/// Returns true to suppress the key. Digits, backspace, the invariant decimal and group
		/// separators, and any key held with Ctrl or Alt still get through.
		/// </summary>
		private bool RestrictCharToNumericInput(char InputChar)
		{
		String separator = NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
			String numberGroupSeparator = NumberFormatInfo.InvariantInfo.NumberGroupSeparator;
		String strInputChar = InputChar.ToString();

		bool retval = false;
			if( !Char.IsDigit(InputChar) && InputChar != '\b' 
				&& !strInputChar.Equals(separator)
				&& !strInputChar.Equals(numberGroupSeparator)
				&& (ModifierKeys & (Keys.Control | Keys.Alt)) == 0)
			{
				retval = true;
				return retval;
			}

			return retval;
		}
		private void addResetPointButton_Click(object sender, System.EventArgs e)
		{
			addResetPointErrorProvider.SetIconAlignment(addResetPointLabel, ErrorIconAlignment.MiddleLeft);

			double xSetting, time;
			if(! (Double.TryParse(	this.resetxSettingTextBox.Text,out xSetting) && Double.TryParse(this.resetTimeTextBox.Text,out time)))
			{
				this.addResetPointLabel.Text = "Both boxes must contain positive numbers.";
				this.addResetPointErrorProvider.SetError(this.addResetPointLabel, "Both xSetting and Time boxes must contain positive numbers.");
				this.addResetPointLabel.Left = 20;
				return;
			}
			// Reset points must lie below 1 times the setting.
			if(xSetting >= 1)
			{
                this.addResetPointLabel.Text = "x Multiple of Setting value must be less than " + ((double)1).ToString();
				addResetPointErrorProvider.SetError(this.addResetPointLabel, "x Multiple of Setting Value is invalid.\nIt must be < " + ((double)1).ToString() );
				this.addResetPointLabel.Left = 20;
				return;
			}
			else
		{
				try
				{
					// A time that is too short is raised to the minimum instead of being refused.
					if(time < MIN_TIME_IN_SECONDS)
					{
						time = MIN_TIME_IN_SECONDS;
					}
					// A false result is read as a duplicate X already in the table.
					if(AddPointToCurve(this.dataSet1.Tables[1], xSetting, time, PlottedCurve.ResetCurvePoints, 1, (double)this.resetGradingNumericUpDown.Value))
					{
						addResetPointErrorProvider.Clear();
						this.addResetPointLabel.Left = 2;
						this.addResetPointLabel.Text = "Added Point " + xSetting.ToString() + ", " + time.ToString() ;
						this.resetxSettingTextBox.Text="";
						this.resetTimeTextBox.Text="";
						this.ActiveControl = this.resetxSettingTextBox;
					}
					else
					{
						this.addResetPointLabel.Text = "A value of " + xSetting.ToString() + " is already present in the grid.";
						this.addResetPointErrorProvider.SetError(this.addResetPointLabel, "A time already exists for " + xSetting.ToString() + " in the grid."
							+ "\nEither enter a different value or edit the value in the grid.");
						this.addResetPointLabel.Left = 20;
					}
				}
				catch(Exception exx)
				{
					System.Console.WriteLine(exx.Message);
					this.addResetPointLabel.Text = exx.Message;
				}
			}
		}

		private void tabControl1_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			// Grids are chosen by tab caption, so renaming a tab stops this switch.
			if(e.TabPage.Text == "Operate Curve Points")
			{
				this.ActiveGrid = this.operateCurveDataGridView;
			}
			else if(e.TabPage.Text == "Reset Curve Points")
			{
				this.ActiveGrid = this.resetCurveDataGridView;
			}
		}

		private void getCurveFromRelayToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			FileManagerForm.FileTypeInfo[] validexts = new FileManagerForm.FileTypeInfo[]{
						new FileManagerForm.FileTypeInfo(".crv", "curve", -1),
						new FileManagerForm.FileTypeInfo(".i_crv", "curve", -1),
						new FileManagerForm.FileTypeInfo(".v_crv", "curve", -1)
			};

			FileManagerForm fm = new FileManagerForm(validexts);
			
			fm.Title = "Curve Files";
			fm.OpenDialogFilterText = "Current Curve (*.I_CRV)|*.I_CRV|" +
				                      "Voltage Curve (*.V_CRV)|*.V_CRV|" +
									  "Curve File (*.CRV)|*.CRV";
			fm.OpenDialogTitleText = "Select Curve File";

			fm.ShowDialog();
			fm.Dispose();
		}

		private void sendCurveToRelayToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ShowSendCurveFileForm();
		}

		//Consider all the situations under which we would want to store settings when sending a file.
		//If we have operate curve points - i.e. the user has done something then we should
		//try to save both if needed.
		private void ShowSendCurveFileForm()
		{
			// Stops when saving fails, but only if the operate table has rows. The file manager
			// opens only once the points file counts as saved.
			if( !this.SavePointsFileThenCurveFile() && this.dataSet1.Tables[0].Rows.Count > 0) return;
			if(this.PointsFileChangedSinceLastSave == false)
			{
				FileManagerForm.FileTypeInfo[] validexts = new FileManagerForm.FileTypeInfo[]{
							new FileManagerForm.FileTypeInfo(".crv", "curve", -1),
							new FileManagerForm.FileTypeInfo(".i_crv", "curve", -1),
							new FileManagerForm.FileTypeInfo(".v_crv", "curve", -1)
				};

				FileManagerForm fm = new FileManagerForm(validexts);
			
				fm.Title = "Curve Files";
				fm.OpenDialogFilterText = "Current Curve (*.I_CRV)|*.I_CRV|" +
										  "Voltage Curve (*.V_CRV)|*.V_CRV|" +
										  "Curve File (*.CRV)|*.CRV";
				fm.OpenDialogTitleText = "Select Curve File";
	
				//Pass the new file name to the form.
				fm.FileName = this.CurveFileTextBox.Text;

				fm.ShowDialog();
				fm.Dispose();
			}
		}

		private bool SavePointsFileThenCurveFile()
		{
			bool retval = false;
			//Check a plotted curve exists.
		if(this.dataSet1.Tables[0].Rows.Count <= 1) return true;
		//Check the user supplied the requried file.
			if( this.SavePointsFileDialog.FileName == "")
			{
				// Cancelling either save dialog cancels the send.
				if(this.SavePointsFileDialog.ShowDialog() != DialogResult.OK) return false;

				this.PointsFileTextBox.Text = this.SavePointsFileDialog.FileName;
		this.PlottedCurve.FileProperties.ProjectFile = this.SavePointsFileDialog.FileName;
		this.PlottedCurveLine.Name = Path.GetFileNameWithoutExtension(this.SavePointsFileDialog.FileName);	
			}

			//Check the user supplied the curve file as well.
			if( this.SaveCurveFileDialog.FileName == "")
			{
				//Suggest a curve file basename.
				this.SaveCurveFileDialog.FileName =  Path.GetFileNameWithoutExtension(this.SavePointsFileDialog.FileName);
				if(this.SaveCurveFileDialog.ShowDialog() != DialogResult.OK) return false;

				this.CurveFileTextBox.Text = this.SaveCurveFileDialog.FileName;  
				CurveFileChangedSinceLastSave = true;
		}

		//Check the dialog boxes actually have file names (If we had then we wouldn't be here!).		
		if( this.SavePointsFileDialog.FileName == "" || this.SaveCurveFileDialog.FileName == "") return false;
		

			//Check if we are up to date - save only if out of date.
			if(this.PointsFileChangedSinceLastSave) 
			{
				//Check if the user wants to actually save his work and not just generate curve.
				DialogResult ans = MessageBox.Show("Save files before sending?", "Save Files",
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				//Act on users response to message box.
				if(ans == DialogResult.Yes)
				{
					if(this.SaveGridToFile(this.SavePointsFileDialog.FileName))
					{
						//Creat CRV file - helper handles button call and menu items.
						retval = this.GenerateCurveFile();
					}
				}
			}
		else  //Points arent required we just need a CRV file.
		{
			// The points file is up to date. The curve file is generated again only when it is out
			// of date, with a prompt if it already exists.
			if(File.Exists(SavePointsFileDialog.FileName) || File.Exists(SaveCurveFileDialog.FileName)) 
			{
				if(CurveFileChangedSinceLastSave == false) return true; //Curve Editor is up to date, send curve.
				//Curve editor is out of date, check if file exists to generate over it.
				else if(File.Exists(SaveCurveFileDialog.FileName))
						{		
							//Check in with the user to see if they want to update their file before sending.
							DialogResult ans = MessageBox.Show("Save " + Path.GetFileName(SaveCurveFileDialog.FileName) + " before sending?", "Save Curve File",
								MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
	
							// Choosing No sends the existing curve file unchanged, and Cancel
							// leaves retval false.
							if(ans == DialogResult.Yes) retval = this.GenerateCurveFile();
							else if(ans == DialogResult.No) retval = true;
						}//Create the curve file.
				else retval = this.GenerateCurveFile(); 
			}
			}
			
			return retval;
		}

		//Show the save points dialog, and if the user selects a .pts file, not canceeling
		//the dialog, we set the curve to contaion the relevant details.
		private DialogResult ShowSavePointsFileDialog()
		{
			DialogResult retval = DialogResult.None;
			retval = this.SavePointsFileDialog.ShowDialog();
			if(retval == DialogResult.OK)
			{
				// Picking a different file marks the points as unsaved, so they are written to the
				// new path.
				if(this.PointsFileTextBox.Text != this.SavePointsFileDialog.FileName)
				{ //File name changed.  
					this.PointsFileChangedSinceLastSave = true;
				}
				this.PointsFileTextBox.Text = this.SavePointsFileDialog.FileName;
					this.PlottedCurve.FileProperties.ProjectFile = this.SavePointsFileDialog.FileName;
					this.PlottedCurveLine.Name = Path.GetFileNameWithoutExtension(this.SavePointsFileDialog.FileName);
					this.Graph.Invalidate();
				}
			return retval;
		}//end of ShowSavePointsFileDialog

		private void createCurveFileToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			GenerateCurveFileButton_Click(sender, e);
		}

		private void newFromTemplateOrEquationToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if(this.SaveIfRequiredAndContinuePrompt() == false) return;

			AddCurve templateDirectory = new AddCurve(this.PlottedCurve, this.InstOpTime, this.StepSize, this.MaxLevel);

			double gradingMargin, multiplier, resetGradingMargin;
			
			if(templateDirectory.LoadCurve(out gradingMargin, out multiplier, out resetGradingMargin, OpenCurveClass.FileSource.TEMPLATE_FILE))
			{
				LoadCurveIntoCurveEditor(gradingMargin,multiplier,resetGradingMargin);
			}
			templateDirectory.Dispose();
		}

		//Set up file paths and load the curve into the grids.
		private void LoadCurveIntoCurveEditor(double GradingMargin, double TimeMultiplier, double ResetGradingMargin)
		{
        // All file names are cleared first, so a curve from a template keeps no paths from the
        // last curve.
        this.PlottedCurveLine.Name = PlottedCurve.DisplayName;
		this.SavePointsFileDialog.FileName = "";
		this.PointsFileTextBox.Text = "";
		this.SaveCurveFileDialog.FileName = "";
			this.CurveFileTextBox.Text = "";
		this.SaveCurveFileDialog.DefaultExt = ".I_CRV";
		this.SaveCurveFileDialog.FilterIndex = 2;
			
        
			if(this.PlottedCurve.Source == OpenCurveClass.FileSource.USER_FILE)
        {
            // Covers only upper or lower case endings, for example .CRV, .I_CRV or .v_crv. Any
            // other file gets a curve file name built from its own base name.
            if(this.PlottedCurve.FileName.EndsWith("CRV") || this.PlottedCurve.FileName.EndsWith("crv"))
			{
				SaveCurveFileDialog.FileName = PlottedCurve.FileName;
				CurveFileTextBox.Text = PlottedCurve.FileName;
				if(this.PlottedCurve.FileName.EndsWith(".v_crv", StringComparison.CurrentCultureIgnoreCase))
				{
					this.SaveCurveFileDialog.DefaultExt = ".V_CRV";
					this.SaveCurveFileDialog.FilterIndex =3;
				
				}
			}
			else
			{
				this.SaveCurveFileDialog.FileName = Path.GetDirectoryName(PlottedCurve.FileName) + "\\" 
				+ Path.GetFileNameWithoutExtension(PlottedCurve.FileName) + "." + this.SaveCurveFileDialog.DefaultExt;
				CurveFileTextBox.Text = SaveCurveFileDialog.FileName;
			}
			
			// The points file always sits beside the source file with a .pts extension.
			PlottedCurve.FileName = Path.GetDirectoryName(PlottedCurve.FileName) + "\\" + 
			Path.GetFileNameWithoutExtension(PlottedCurve.FileName) +  ".pts";
			SavePointsFileDialog.FileName = PlottedCurve.FileName;
			this.PointsFileTextBox.Text = PlottedCurve.FileName;
		}

			//Initialize Data Grid for Operate Curve with curve points.
			dataSet1.Clear();

			this.dataSet1.Tables[0].BeginLoadData();  

			//Time in thousandths of a second
			double InstOpTime = this.InstOpTime / 1000;

		//Add points to the grid
		for(int i=0; i<this.PlottedCurve.OperateCurvePoints.Count; i++)
		{	
				DataRow row = this.dataSet1.Tables[0].NewRow();

				row[0] = (float)this.PlottedCurve.OperateCurvePoints[i].X;

				double time = (this.PlottedCurve.OperateCurvePoints[i].Y) * TimeMultiplier 
					+ (GradingMargin / 1000);
		
				// Loaded operate times are held up to the instantaneous operate time, not to
				// MIN_TIME_IN_SECONDS.
				if(time < InstOpTime)
				{
					time = InstOpTime;
				}
				row[1] = time;
				this.dataSet1.Tables[0].Rows.Add(row);
			}
			this.dataSet1.Tables[0].EndLoadData();
		
			//Now add reset curve data
			dataSet1.Tables[1].Clear();
			this.dataSet1.Tables[1].BeginLoadData();

			foreach(GraphPoint temp in this.PlottedCurve.ResetCurvePoints)
			{
					// The curve points keep their ungraded times; the grid gets the graded time.
					double time = temp.Y + (ResetGradingMargin / 1000);
				DataRow row = this.dataSet1.Tables[1].NewRow();
				row[0] = temp.X;
				row[1] = time;
				this.dataSet1.Tables[1].Rows.Add(row);
			}
			this.dataSet1.Tables[1].EndLoadData();


			// Setting these controls raises their ValueChanged handlers, which work out the grid
			// times again from the curve points.
			this.timeMultiplierNumericUpDown.Value = (decimal)TimeMultiplier;
			this.gradingMarginNumericUpDown.Value = (decimal)GradingMargin;
			this.resetGradingNumericUpDown.Value = (decimal)ResetGradingMargin;	

			//Check that we don't have any errors in the grid for points with time < inst OpTime etc.
			CheckGridPointsAreValid();

			//Clear the add points dialog and its labels.
			addOperatePointErrorProvider.Clear();
			addResetPointErrorProvider.Clear();
			this.AddPointLabel.Text = "";
			this.addResetPointLabel.Text = "";

			//Enable the update curve file button if curve points are loaded
			this.EnableDisableGenerateCurveButton();

			this.Graph.AutoSizeChartToFitData();
			Graph.Invalidate();
			
			//If the curve points are loaded from a file, the curve points file is up to date.
			if(this.PlottedCurve.Source == OpenCurveClass.FileSource.USER_FILE)
			{
				// Runs after the control updates and the grid checks, so a curve just loaded from
				// a user file starts with no unsaved points.
				PointsFileChangedSinceLastSave = false;
			}
		}

	}//End of main partial class
}
