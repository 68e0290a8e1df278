/*
 * Adds the interactive graph, view, print and save behaviour to the curve editor form. The operate
 * and reset points sit in two grid tables: dataSet1 table 0 holds the operate points and table 1
 * holds the reset points. Data views bind these tables to the two graph lines, so editing a row
 * redraws its point. Ctrl-dragging a point goes through a set sequence: MouseDown stores the row
 * and its starting x, MouseMove rewrites that row, and MouseUp copies the result back into
 * PlottedCurve's lists with the grading margin and time multiplier removed. Saving writes
 * PlottedCurve's lists to the points file, while curve generation reads the grid rows.
 * InitialiseCurveEditor must run before any of these handlers and is guarded so that it runs only
 * once.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using GraphControl;
#endregion

namespace CurveEditor
{
    /// <summary>
    ///   Summary description for CurveEditorForm.
    /// </summary>
    public partial class CurveEditorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reference curve collection; nothing in this part of the class reads or writes it.
        /// </summary>
        private ArrayList ReferenceCurves = new ArrayList();
        /// <summary>
        /// The curve being edited. Its point lists hold unscaled times (no grading margin or time
        /// multiplier applied), and its file properties feed the printed notes and the points file
        /// header.
        /// </summary>
        private OpenCurveClass PlottedCurve = new OpenCurveClass();
        /// <summary>
        /// Starts true so a new editor counts as unsaved; set true again when a new curve file path
        /// is chosen and false after a successful curve file write.
        /// </summary>
        private bool CurveFileChangedSinceLastSave = true;
        private string HelpFilePath = "";
        /// <summary>
        /// Fixed en-GB culture used when writing numbers to the points file, so the decimal
        /// separator is a dot whatever the user's regional settings are.
        /// </summary>
        private System.Globalization.CultureInfo GB_Culture = new System.Globalization.CultureInfo("en-GB");

        /// <summary>
        /// Parameterless constructor used by the designer; the Load event later calls
        /// InitialiseCurveEditor to build the graph.
        /// </summary>
        public CurveEditorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for opening editor with an open curve
        /// </summary>
        /// <param name="PlottedCurve">The open curve</param>
        /// <param name="TimeMultiplier">Time multiple in ms</param>
        /// <param name="GradingMargin">Grading margin in ms</param>
        /// <param name="ResetGradingMargin">Reset Grading margin in ms</param>
        public CurveEditorForm(OpenCurveClass PlottedCurve, double TimeMultiplier, double GradingMargin, double ResetGradingMargin)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must run before LoadCurveIntoCurveEditor so the graph and its bound lines already
            // exist; the later Load event calls it again, but the FormInitialised flag makes that
            // second call do nothing.
            InitialiseCurveEditor();

            // Replaces the default empty curve before loading, so the grids and graph are filled
            // from the caller's curve and settings.
            this.PlottedCurve = PlottedCurve;
            LoadCurveIntoCurveEditor(GradingMargin, TimeMultiplier, ResetGradingMargin);
        }

        #region Methods to handle UI events

        // Set help info on mouse enter
        private void Graph_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Mouse Wheel to zoom. Left Mouse + Drag to pan. Hold CTRL then drag to move points. SHIFT + Mouse Mouse to zoom to rectangle. Right click for more options.";
            // Gives the graph focus so that mouse wheel zooming reaches it without a click first.
            this.ActiveControl = Graph;
        }

        private void PointsFilePathButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Select where to save the points file";
        }

        private void OutputFilePathButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Select where to save the curve file";
        }

        private void GenerateCurveFileButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Create the Fenlelio curve file";
        }

        private void DisplayPlottedPointMarkersCheckBox_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Display or hide crosses for each plotted point";
        }

        private void ShowPlottedPointCurveCheckBox_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Show/Hide the plotted curve on graph";
        }

        private void CurveSetupButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Configure options used to produce the curve file.";
        }

        private void ConfigReferenceCurvesButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Configure reference curves which are overlaid on the graph.";
        }

        private void ClearStatusBarText(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = string.Empty;
        }

        private void DefaultScaleButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Go to the default zoom.";
        }

        private void ZoomOutButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Zoom out on the centre of the graph.";
        }

        private void ZoomInButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Zoom in on the centre of the graph.";
        }

        private void printToolStripButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Print the current view.";
        }

        private void PrintPreviewButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Print preview of the current view.";
        }

        private void EditPointsButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Toggles between \"double click to add\" mode. In this mode, double clicking on the graph will add a new point at the cursor.";
        }

        private void SendToRelayButton_MouseEnter(object sender, EventArgs e)
        {
            StatusBarHelpText.Text = "Send the curve file to the relay.";
        }

        #endregion

        #region Graph view methods

        // Drag and drop points over curve
        private void Graph_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only acts when MouseDown started a Ctrl-drag on a curve point; a plain click or pan
            // release skips everything.
            if (isDragPoint)
            {
                // Cleared first so later mouse moves stop changing the row even if the write-back
                // below fails.
                isDragPoint = false;

                // Replace changed data point in pointlist
                bool ChangedOK = false;

                // The grid row already holds the dragged position; this copies it back to the
                // matching original point in PlottedCurve. The operate curve undoes both the
                // grading margin (converted from ms to seconds) and the time multiplier, while the
                // reset curve undoes only its own margin and passes a multiplier of 1.
                if (PointMoveIsOperateCurve)
                {
                    ChangedOK = UpdateOriginalPointOnMouseUp(PlottedCurve.OperateCurvePoints, (double)gradingMarginNumericUpDown.Value / 1000.0, (double)timeMultiplierNumericUpDown.Value, this.SelectedOperateX);
                }
                else
                {
                    ChangedOK = UpdateOriginalPointOnMouseUp(PlottedCurve.ResetCurvePoints, (double)resetGradingNumericUpDown.Value / 1000.0, 1.0, this.SelectedResetX);
                }

                // Fails when no original point had the x recorded at mouse down, so the grid and
                // PlottedCurve now disagree for that point.
                if (!ChangedOK)
                {
                    MessageBox.Show("ERROR: Cannot find xSetting of " + dragRow[0].ToString());
                }
            }
        }

        // If left control key is down, then user is trying to move curve
        private void Graph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LineItem HitLine;
            int HitLineIdx = 0;

            // Requires Ctrl alone; Ctrl+Shift or other combinations do not start a drag.
            if (ModifierKeys == Keys.Control)
            {
                HitLine = new LineItem();
                // FindNearestPoint fills in the nearest line and the index of its nearest point;
                // when it returns false, no drag starts.
                if (Graph.FindNearestPoint(e.Location, ref HitLine, ref HitLineIdx))
                {
                    // Only the operate and reset lines can be dragged; hits on reference curves
                    // are dropped by nulling HitLine below.
                    if (HitLine == this.PlottedCurveLine)
                    {
                        PointMoveIsOperateCurve = true;
                        // Rows.Find searches the table's primary key, here matched against the
                        // plotted x, to get the grid row behind the point. The row's x is also
                        // saved in SelectedOperateX because dragging changes dragRow[0], and mouse
                        // up needs the starting x to find the original point.
                        dragRow = dataSet1.Tables[0].Rows.Find(HitLine.Points[HitLineIdx].X) as DataRow;
                        this.SelectedOperateX = (float)dragRow[0];
                    }
                    else if (HitLine == this.ResetCurveLine)
                    {
                        PointMoveIsOperateCurve = false;
                        // Same lookup in the reset table, with the starting x kept in
                        // SelectedResetX.
                        dragRow = dataSet1.Tables[1].Rows.Find(HitLine.Points[HitLineIdx].X) as DataRow;
                        this.SelectedResetX = (float)dragRow[0];
                    }
                    else
                    {
                        HitLine = null;
                    }

                    if (HitLine != null)
                    {
                        isDragPoint = true;
                    }
                }
            }
        }

        // Double click on graph adds point
        private void Graph_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool AddedOK;
            double x = 0, y = 0;

            // Double click only adds points while the edit-points toggle is on; otherwise the
            // graph ignores it.
            if (EditPointsButton.Checked)
            {
                AddedOK = false;
                // Converts the click's pixel position into graph values: x is the multiple of
                // setting and y is the time in seconds.
                Graph.GetCurrentMouseCoordinates(ref x, ref y, e.X, e.Y);

                // Add a point if double clicking on a line
                if (x < 1)
                {
                    // Reset curve points live below a multiple of 1, so they get a multiplier of 1
                    // and the reset grading margin converted from ms to seconds. A click exactly
                    // at x = 1 falls through both branches and adds nothing.
                    AddedOK = AddPointToCurve(dataSet1.Tables[1], x, y, PlottedCurve.ResetCurvePoints, 1.0, ((double)resetGradingNumericUpDown.Value / 1000.0));
                    if (AddedOK)
                    {
                        // After the first reset point is added, the curve is flagged as having a
                        // reset curve, so saving writes the RESET_CURVE section and generation
                        // uses the overload that takes the reset points.
                        PlottedCurve.ContainsResetCurve = true;
                    }
                }
                else if (x > 1)
                {
                    // Operate points live above a multiple of 1 and get the current time
                    // multiplier and operate grading margin.
                    AddedOK = AddPointToCurve(dataSet1.Tables[0], x, y, PlottedCurve.OperateCurvePoints, (double)timeMultiplierNumericUpDown.Value, (double)gradingMarginNumericUpDown.Value / 1000.0);
                }
            }
        }

        // Drag and drop line nearest to mouse pointer
        // Drag and drop that line's nearest point
        private void Graph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            double x = 0, y = 0;

            if (Graph != null)
            {
                Graph.GetCurrentMouseCoordinates(ref x, ref y, e.X, e.Y);
                // Shows the cursor position to five decimals on every move, whether or not a drag
                // is in progress.
                XYStatusLabel.Text = x.ToString("F5") + "," + y.ToString("F5");

                if (isDragPoint)
                {
                    // The new point is in plotted values (margin and multiplier still applied);
                    // the Move methods below write them straight into the grid row.
                    GraphPoint NewPoint = new GraphPoint(x, y);

                    if (dragRow != null)
                    {
                        if (this.PointMoveIsOperateCurve)
                        {
                            this.MoveOperateCurvePoint(NewPoint);
                        }
                        else
                        {
                            this.MoveResetCurvePoint(NewPoint);
                        }
                    }
                    NewPoint = null;
                    // Rechecks monotonic order after every drag step so rows that break it turn
                    // pink while the user is still dragging.
                    CheckGridPointsAreValid();
                }
            }
            else
            {
                XYStatusLabel.Text = "0.00000,0.00000";
            }
        }

        // Move the dragRow around if new point is within graph bounds
        private void MoveResetCurvePoint(GraphPoint newPt)
        {
            // Reset points must stay left of a multiple of 1 and at or above the minimum time; a
            // move outside these bounds leaves the row where it was, but the graph is still
            // redrawn.
            if (newPt.X < 1 && newPt.Y >= MIN_TIME_IN_SECONDS)
            {
                if (dragRow != null)
                {
                    // The x column is the table key, so an x already in use is nudged down in
                    // 0.0001 steps until it is free. For example, dropping onto an existing 0.5
                    // stores 0.4999. Find also matches the dragged row's own current x, so
                    // dropping at its own x shifts it too.
                    while (dataSet1.Tables[1].Rows.Find(newPt.X) != null)
                    {
                        newPt.X -= 0.0001;
                    }
                    // Writing the row fires the bound data view, so the reset line follows the new
                    // values once the graph is invalidated.
                    dragRow[0] = (float)newPt.X;
                    dragRow[1] = (float)newPt.Y;
                }
            }
            this.Graph.Invalidate();
        }

        private void MoveOperateCurvePoint(GraphPoint newPt)
        {
            // Operate points must stay right of a multiple of 1 and at or above the minimum time;
            // moves outside these bounds are ignored.
            if (newPt.X > 1 && newPt.Y >= MIN_TIME_IN_SECONDS)
            {
                if (dragRow != null)
                {
                    // Keeps the x key unique by nudging upward. For example, dropping onto an
                    // existing 2.5 stores 2.5001, or 2.5002 if that is taken too.
                    while (dataSet1.Tables[0].Rows.Find(newPt.X) != null)
                    {
                        newPt.X += 0.0001;
                    }
                    dragRow[0] = (float)newPt.X;
                    dragRow[1] = (float)newPt.Y;
                }
            }
            this.Graph.Invalidate();
        }

        /// <summary>
        /// Update point on mouse up where point is in a PointList
        /// </summary>
        /// <param name="PointsList">List holding the original point</param>
        /// <param name="GradingMarginInSeconds">Grading margin applied to the plotted point</param>
        /// <param name="TimeMultiplier">Time multiplier applied to the plotted point</param>
        /// <param name="xSettingToFind">Original x value of the dragged point</param>
        /// <returns>True if the point was found and updated</returns>
        private bool UpdateOriginalPointOnMouseUp(PointList PointsList, double GradingMarginInSeconds, double TimeMultiplier, double xSettingToFind)
        {
            bool FoundPoint = false;
            double y;

            // Stops at the first original point whose x, rounded to float, equals the x recorded
            // at mouse down; the float cast matches the float stored in the grid row.
            foreach (GraphPoint OriginalPoint in PointsList)
            {
                if (xSettingToFind == (float)OriginalPoint.X)
                {
                    // Takes the final x and time from the dragged grid row, then turns the plotted
                    // time back into an unscaled time: (plotted − margin) / multiplier. For
                    // example, a plotted 1.3 s with a 100 ms margin and a multiplier of 0.5 gives
                    // (1.3 − 0.1) / 0.5 = 2.4 s.
                    OriginalPoint.X = (float)dragRow[0];
                    this.SelectedResetX = (float)dragRow[0];
                    y = (float)dragRow[1];
                    y -= GradingMarginInSeconds;
                    y /= TimeMultiplier;
                    OriginalPoint.Y = y;

                    FoundPoint = true;
                    break;
                }
            }

            return (FoundPoint);
        }

        #endregion

        #region Methods to handle UI events

        private void logXToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A log axis cannot start at 0, so switching to log resets the lower bound to 0.01
            // before refitting to the data.
            Graph.XAxisType = GraphControl.GraphControl.AxisType.Logarithmic;
            logXToolStripMenuItem.Checked = true;
            linearXToolStripMenuItem.Checked = false;
            Graph.StartXAxis = 0.01;
            Graph.AutoSizeChartToFitData();
        }

        private void linearXToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A linear axis can start at 0, so the lower bound returns there before refitting.
            Graph.XAxisType = GraphControl.GraphControl.AxisType.Linear;
            logXToolStripMenuItem.Checked = false;
            linearXToolStripMenuItem.Checked = true;
            Graph.StartXAxis = 0;
            Graph.AutoSizeChartToFitData();
        }

        private void logYToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as the x axis: log needs a lower bound above 0, so it starts at 0.01.
            Graph.YAxisType = GraphControl.GraphControl.AxisType.Logarithmic;
            logYToolStripMenuItem.Checked = true;
            linearYToolStripMenuItem.Checked = false;
            Graph.StartYAxis = 0.01;
            Graph.AutoSizeChartToFitData();
        }

        private void linearYToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.YAxisType = GraphControl.GraphControl.AxisType.Linear;
            logYToolStripMenuItem.Checked = false;
            linearYToolStripMenuItem.Checked = true;
            Graph.StartYAxis = 0;
            Graph.AutoSizeChartToFitData();
        }

        private void setScaleToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.AutoSizeChartToFitData();
        }

        private void DisplayPlottedCurveMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // The reset line follows the operate line's visibility, but its legend entry stays off
            // because it was disabled when the line was created.
            PlottedCurveLine.IsVisible = DisplayPlottedCurveMenuItem.Checked;
            PlottedCurveLine.ShowInLegend = DisplayPlottedCurveMenuItem.Checked;
            ResetCurveLine.IsVisible = DisplayPlottedCurveMenuItem.Checked;
        }

        private void DisplayPlottedCurvePointsMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // This menu item is the single place where marker display is stored; it also syncs the
            // toolbar toggle so both controls show the same state.
            PlottedCurveLine.ShowPointMarkers = DisplayPlottedCurvePointsMenuItem.Checked;
            ResetCurveLine.ShowPointMarkers = DisplayPlottedCurvePointsMenuItem.Checked;
            TogglePlottedPointsButton.Checked = DisplayPlottedCurvePointsMenuItem.Checked;
            this.Graph.Invalidate();
        }

        private void TogglePlottedPointsButton_Click(object sender, EventArgs e)
        {
            // Only flips the menu item; its CheckStateChanged handler then updates both lines and
            // this button.
            DisplayPlottedCurvePointsMenuItem.Checked = !DisplayPlottedCurvePointsMenuItem.Checked;
        }

        private void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.ZoomInOnGraphCentre();
        }

        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.ZoomOutOnGraphCentre();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.Print();
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.PrintPreview();
        }

        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Draws a stack of five bordered note boxes, each 300 wide and one font line plus 2
            // high, at the top right of the graph's print area, on top of the printed graph.
            Font PrintFont = new Font("Arial", 9);
            Rectangle NoteRectangle = new Rectangle();
            NoteRectangle.Width = 300;
            NoteRectangle.Height = ((int)PrintFont.GetHeight()) + 2;

            //Strat printing at right of page with FILE: FILENAME
            RectangleF InsideRect = Graph.InsidePrintRectangle;
            NoteRectangle.X = (int)InsideRect.Right - NoteRectangle.Width;
            NoteRectangle.Y = (int)Graph.InsidePrintRectangle.Y;
            e.Graphics.FillRectangle(Brushes.White, NoteRectangle);
            e.Graphics.DrawRectangle(Pens.Black, NoteRectangle);
            // Uses the points file name without its folder; if no points file has been chosen yet,
            // the name is empty.
            e.Graphics.DrawString("FILE: " + System.IO.Path.GetFileName(SavePointsFileDialog.FileName), PrintFont, Brushes.Black, NoteRectangle);

            //One line per setting
            NoteRectangle.Y += NoteRectangle.Height;
            e.Graphics.FillRectangle(Brushes.White, NoteRectangle);
            e.Graphics.DrawRectangle(Pens.Black, NoteRectangle);
            e.Graphics.DrawString("COMPANY: " + this.PlottedCurve.FileProperties.Company, PrintFont, Brushes.Black, NoteRectangle);

            NoteRectangle.Y += NoteRectangle.Height;
            e.Graphics.FillRectangle(Brushes.White, NoteRectangle);
            e.Graphics.DrawRectangle(Pens.Black, NoteRectangle);
            e.Graphics.DrawString("AUTHOR: " + this.PlottedCurve.FileProperties.Author, PrintFont, Brushes.Black, NoteRectangle);

            NoteRectangle.Y += NoteRectangle.Height;
            e.Graphics.FillRectangle(Brushes.White, NoteRectangle);
            e.Graphics.DrawRectangle(Pens.Black, NoteRectangle);
            e.Graphics.DrawString("VERSION: " + this.PlottedCurve.FileProperties.Version, PrintFont, Brushes.Black, NoteRectangle);

            NoteRectangle.Y += NoteRectangle.Height;
            e.Graphics.FillRectangle(Brushes.White, NoteRectangle);
            e.Graphics.DrawRectangle(Pens.Black, NoteRectangle);
            DateTime FileDateModified = this.PlottedCurve.FileProperties.ProjectModifiedDate;
            // A minimum date means the points file has never been saved, so today's date is
            // printed instead.
            if (FileDateModified == DateTime.MinValue)
            {
                FileDateModified = DateTime.Now;
            }
            e.Graphics.DrawString("DATE MODIFIED: " + FileDateModified.ToShortDateString(), PrintFont, Brushes.Black, NoteRectangle);
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.PageSetup();
        }
        #endregion

        #region Legend Events

        private void viewLegendToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            Graph.IsLegendVisible = viewLegendToolStripMenuItem.Checked;
            // Refresh repaints at once rather than waiting, so the old legend is cleared
            // immediately.
            this.Graph.Refresh();  //Force repaint to removed legend mark
        }
        #endregion

        #region Save File Methods

        private void SelectOutputCurveFileLocation(object sender, EventArgs e)
        {
            if (SaveCurveFileDialog.ShowDialog() == DialogResult.OK)
            {
                CurveFileTextBox.Text = SaveCurveFileDialog.FileName;
                // Marks the curve file as needing a write, since the target path changed. The
                // button state is rechecked whether or not the dialog was confirmed.
                CurveFileChangedSinceLastSave = true;
            }
            EnableDisableGenerateCurveButton();
        }

        /// <summary>
        /// If there are enough data points to make a curve, then enable
        /// the Generate Curve button and the Generate Curve menu item.
        /// </summary>
        private void EnableDisableGenerateCurveButton()
        {
            // Both controls start disabled and are only re-enabled when the point tables exist and
            // the operate table has at least two rows, the minimum needed to draw a curve.
            GenerateCurveFileButton.Enabled = false;
            createCurveFileToolStripMenuItem.Enabled = false;

            if ((dataSet1.Tables.Count > 1) && (dataSet1.Tables[0].Rows.Count >= 2))
            {
                GenerateCurveFileButton.Enabled = true;
                createCurveFileToolStripMenuItem.Enabled = true;
            }
        }

        private void SavePointsFilePath_Click(object sender, EventArgs e)
        {
            // Only modify curve file path if new points file name was entered
            if (ShowSavePointsFileDialog() == DialogResult.OK)
            {
                // Update curve FileName only if no file name was given
                if (SaveCurveFileDialog.FileName == "")
                {
                    // Builds the curve file path from the points file's folder and base name plus
                    // the curve dialog's default extension. For example, curves\relay.pts becomes
                    // curves\relay followed by a dot and that extension.
                    SaveCurveFileDialog.FileName = Path.GetDirectoryName(SavePointsFileDialog.FileName) + "\\" + Path.GetFileNameWithoutExtension(SavePointsFileDialog.FileName) + "." + SaveCurveFileDialog.DefaultExt;
                    CurveFileTextBox.Text = SaveCurveFileDialog.FileName;
                }
                // Only rechecked after a confirmed dialog; a cancel leaves the button state as it
                // was.
                EnableDisableGenerateCurveButton();
            }
        }

        private void GenerateCurveFileButton_Click(object sender, EventArgs e)
        {
            DialogResult OverwriteResult = DialogResult.None;

            // If no point file has been selcted then display save as dialog
            if (SavePointsFileDialog.FileName == "")
            {
                if (ShowSavePointsFileDialog() == DialogResult.Cancel)
                {
                    return;
                }
                PointsFileChangedSinceLastSave = true;
            }

            // Update curve file name to point file if no curve file given
            if ((SaveCurveFileDialog.FileName == "") && (SavePointsFileDialog.FileName != ""))
            {
                // A default curve path is built next to the points file with a fixed extension and
                // is kept in both the text box and the dialog.
                CurveFileTextBox.Text = Path.GetDirectoryName(SavePointsFileDialog.FileName) + "\\" + Path.GetFileNameWithoutExtension(SavePointsFileDialog.FileName) + ".I_CRV";
                SaveCurveFileDialog.FileName = CurveFileTextBox.Text;
            }

            // Always save points file if its changed, and allow user to confirm or cancel file write.
            // Curve file is only saved if points file was written OK
            if (PointsFileChangedSinceLastSave)
            {
                OverwriteResult = MessageBox.Show("Overwrite points and curve file?", "Confirm Overwrite Files", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (OverwriteResult == DialogResult.Yes)
                {
                    if (SaveGridToFile(SavePointsFileDialog.FileName))
                    {
                        // New points file saved OK, now write curve file
                        GenerateCurveFile();
                    }
                }

                return;
            }

            // here if existing points file has not changed, generate curve file only
            if (File.Exists(SaveCurveFileDialog.FileName))
            {
                if (MessageBox.Show("Overwrite " + SaveCurveFileDialog.FileName + "?", "Confirm Overwrite File", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    GenerateCurveFile();
                }
            }
            else
            {
                // Generate new file
                GenerateCurveFile();
            }
        }

        private bool GenerateCurveFile()
        {
            bool FilePointsAreValid;
            DialogResult InvalidResult = DialogResult.None;
            bool CurveFileCreatedOK = false;

            // Check if any invalid points. If so, allow user to confirm or cancel file save
            FilePointsAreValid = CheckGridPointsAreValid();
            if (!FilePointsAreValid)
            {
                InvalidResult = MessageBox.Show("Some points appear invalid and are highlighted in pink. Continue anyway?", "Invalid Points Detected", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            // Runs when the points are valid or the user chose to continue. If the user answers
            // No, CurveFileCreatedOK stays false and the failure message below is shown.
            if (FilePointsAreValid || (InvalidResult == DialogResult.Yes))
            {
                // safe to create file
                CurveFileCreator NewCurveFile = new CurveFileCreator();
                PointList OperateList = new PointList();
                PointList ResetList = new PointList();

                // Get points has(x,y) pairs from grid to generate file from
                foreach (DataRow DataRow in operateCurveDataView.Table.Rows)
                {
                    OperateList.Add((float)DataRow[0], (float)DataRow[1]);
                }
                foreach (DataRow DataRow in resetCurveDataView.Table.Rows)
                {
                    ResetList.Add((float)DataRow[0], (float)DataRow[1]);
                }

                // Sort points in ascending order before saving file output
                OperateList.Sort();
                ResetList.Sort();

                // The overload without reset points is used unless a reset curve was loaded or
                // added by double click. InstOpTime, MaxLevel, StepSize and MaxMultiplier are the
                // generation settings set in InitialiseCurveEditor.
                if (!this.PlottedCurve.ContainsResetCurve)
                {
                    CurveFileCreatedOK = NewCurveFile.GenerateCurveFile(OperateList.ToArray(), InstOpTime, MaxLevel, StepSize, MaxMultiplier, this.PlottedCurve.FileProperties, CurveFileTextBox.Text);
                }
                else
                {
                    CurveFileCreatedOK = NewCurveFile.GenerateCurveFile(OperateList.ToArray(), InstOpTime, MaxLevel, StepSize, MaxMultiplier, this.PlottedCurve.FileProperties, CurveFileTextBox.Text, ResetList.ToArray());
                }

                OperateList.Clear();
                ResetList.Clear();
            }

            if (CurveFileCreatedOK)
            {
                // Only a successful write clears the unsaved flag.
                CurveFileChangedSinceLastSave = false;
                MessageBox.Show("Curve file created successfully", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Error creating curve file", "Curve File Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return CurveFileCreatedOK;
        }

        private bool CheckGridPointsAreValid()
        {
            bool ValidPoints = true;
            double CheckLastMultipe;
            double CheckThisMultiple;

            // Checks the operate curve: after sorting by multiple of setting, each time must be no
            // greater than the last accepted time. A row that breaks this turns pink and does not
            // become the new baseline, so one outlier does not flag the rows after it. For
            // example, times 10, 5, 8, 3 flag only the 8.
            if (operateCurveDataGridView.Rows.Count > 1)
            {
                DataRow[] CheckRows = operateCurveDataView.Table.Select("", "MultipleOfSetting ASC");
                // The first sorted row is the starting baseline and is never highlighted itself.
                CheckLastMultipe = Convert.ToDouble(CheckRows[0][1]);
                
                for (int RowIdx = 1; RowIdx < CheckRows.Length; RowIdx++)
                {
                    CheckThisMultiple = Convert.ToDouble(CheckRows[RowIdx][1]);
                    if (CheckLastMultipe < CheckThisMultiple)
                    {
                        ValidPoints = false;
                        operateCurveDataGridView.Rows[RowIdx].Cells[0].Style.BackColor = Color.MistyRose; ;
                        operateCurveDataGridView.Rows[RowIdx].Cells[1].Style.BackColor = Color.MistyRose; ;
                    }
                    else
                    {
                        // A row that passes and was pink from an earlier check gets the row's
                        // inherited style back, which removes the highlight.
                        if (operateCurveDataGridView.Rows[RowIdx].Cells[0].Style.BackColor == Color.MistyRose)
                        {
                            operateCurveDataGridView.Rows[RowIdx].Cells[0].Style = operateCurveDataGridView.Rows[RowIdx].InheritedStyle;
                            operateCurveDataGridView.Rows[RowIdx].Cells[1].Style = operateCurveDataGridView.Rows[RowIdx].InheritedStyle;
                        }
                        CheckLastMultipe = CheckThisMultiple;
                    }
                }
            }

            // The reset curve uses the opposite rule: after sorting by multiple, time must not
            // decrease. For example, times 1, 3, 2, 4 flag only the 2.
            if (resetCurveDataGridView.Rows.Count > 1)
            {
                DataRow[] CheckRows = resetCurveDataView.Table.Select("", "MultipleOfSetting ASC");
                CheckLastMultipe = Convert.ToDouble(CheckRows[0][1]);

                for (int RowIdx = 1; RowIdx < CheckRows.Length; RowIdx++)
                {
                    CheckThisMultiple = Convert.ToDouble(CheckRows[RowIdx][1]);
                    if (CheckLastMultipe > CheckThisMultiple) // if setting is divided by making it smaller, then the point is invalid !
                    {
                        ValidPoints = false;
                        resetCurveDataGridView.Rows[RowIdx].Cells[0].Style.BackColor = Color.MistyRose;
                        resetCurveDataGridView.Rows[RowIdx].Cells[1].Style.BackColor = Color.MistyRose;
                    }
                    else
                    {
                        if (resetCurveDataGridView.Rows[RowIdx].Cells[0].Style.BackColor == Color.MistyRose)
                        {
                            resetCurveDataGridView.Rows[RowIdx].Cells[0].Style = resetCurveDataGridView.Rows[RowIdx].InheritedStyle;
                            resetCurveDataGridView.Rows[RowIdx].Cells[1].Style = resetCurveDataGridView.Rows[RowIdx].InheritedStyle;
                        }
                        CheckLastMultipe = CheckThisMultiple;
                    }
                }
            }

            // True only when neither curve had a row out of order; rows are highlighted either
            // way.
            return ValidPoints;
        }

        private bool SaveGridToFile(string Filename)
        {
            bool GridSavedOK = false;

            // An empty name writes nothing and returns false.
            if (Filename != "")
            {
                // accept changes here so any points marked for deletion are removed
                operateCurveDataView.Table.AcceptChanges();
                resetCurveDataView.Table.AcceptChanges();

                // Create a new file     
                try
                {
                    // The file is named from the points dialog. Its modified date is set to now
                    // before the header, and the same moment is later used for the file's
                    // timestamps.
                    using (StreamWriter w = new StreamWriter(SavePointsFileDialog.FileName))
                    {
                        PlottedCurve.FileProperties.ProjectFile = SavePointsFileDialog.FileName;
                        PlottedCurve.FileProperties.ProjectModifiedDate = DateTime.Now;

                        // The header is plain Key=Value lines, with the three settings values
                        // written in the en-GB culture.
                        w.WriteLine("File Last Modified=" + GetTimeStampString(PlottedCurve.FileProperties.ProjectModifiedDate));
                        w.WriteLine("Author=" + PlottedCurve.FileProperties.Author);
                        w.WriteLine("Company=" + PlottedCurve.FileProperties.Company);
                        w.WriteLine("Version=" + PlottedCurve.FileProperties.Version);
                        w.WriteLine("TimeMultiplier=" + timeMultiplierNumericUpDown.Value.ToString(GB_Culture));
                        w.WriteLine("GradingMarginInMs=" + gradingMarginNumericUpDown.Value.ToString(GB_Culture));
                        w.WriteLine("ResetGradingMarginInMs=" + resetGradingNumericUpDown.Value.ToString(GB_Culture));

                        // Writes PlottedCurve's unscaled points, not the grid rows, as one
                        // tab-separated x and time pair per line in ascending order.
                        PlottedCurve.OperateCurvePoints.Sort();

                        foreach (GraphPoint Point in PlottedCurve.OperateCurvePoints)
                        {
                            w.WriteLine("{0:F6}\t{1:F6}", Point.X.ToString(GB_Culture), Point.Y.ToString(GB_Culture));
                        }

                        if (PlottedCurve.ContainsResetCurve)
                        {
                            // The RESET_CURVE marker line separates the operate points from the
                            // reset points that follow; without a reset curve, the file ends after
                            // the operate points.
                            w.WriteLine("RESET_CURVE");
                            foreach (GraphPoint Point in PlottedCurve.ResetCurvePoints)
                            {
                                w.WriteLine("{0:F6}\t{1:F6}", Point.X.ToString(GB_Culture), Point.Y.ToString(GB_Culture));
                            }
                        }
                        w.Close();

                        // Sets the file's creation, access and write times to match the modified
                        // date stored in the header.
                        Directory.SetCreationTime(SavePointsFileDialog.FileName, PlottedCurve.FileProperties.ProjectModifiedDate);
                        Directory.SetLastAccessTime(SavePointsFileDialog.FileName, PlottedCurve.FileProperties.ProjectModifiedDate);
                        Directory.SetLastWriteTime(SavePointsFileDialog.FileName, PlottedCurve.FileProperties.ProjectModifiedDate);

                        PlottedCurve.FileName = Filename;
                        PlottedCurve.Source = OpenCurveClass.FileSource.USER_FILE;
                        // Remembers the saved folder as the default curve folder in user settings.
                        Properties.Settings.Default.DefaultCurveDir = Path.GetDirectoryName(Filename);

                        PointsFileChangedSinceLastSave = false;
                        GridSavedOK = true;
                    }
                }
                catch (Exception Ex)
                {
                    MessageBox.Show("Cannot create file " + SavePointsFileDialog.FileName + ".", "Error saving grid to file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    System.Console.WriteLine("The file could not be created:");
                    System.Console.WriteLine(Ex.Message);
                    GridSavedOK = false;
                }
            }
            return GridSavedOK;
        }

        /// <summary>
        /// Converts DateTime to curve file header string format
        /// </summary>
        /// <param name="DateTimeToConvert">DateTime to convert</param>
        /// <returns>String representation of DateTime in <code>dd-MM-yy HH:mm:ss</code> format.</returns>
        private string GetTimeStampString(DateTime DateTimeToConvert)
        {
            string TimeString = string.Empty;

            // An unset (minimum) date becomes an empty string, so the header reads "File Last
            // Modified=" with no value.
            if (DateTimeToConvert != DateTime.MinValue)
            {
                TimeString = DateTimeToConvert.ToString("dd-MM-yy HH:mm:ss");
            }

            return TimeString;
        }
        #endregion

        private void CurveEditor_Load(object sender, EventArgs e)
        {
            InitialiseCurveEditor();
        }

        private void InitialiseCurveEditor()
        {
            // Called from both the curve-loading constructor and the Load event; this flag lets
            // only the first call build the graph, so controls and event handlers are not added
            // twice.
            if (!this.FormInitialised)
            {
                this.FormInitialised = true;

                // Create graph
                Graph = new GraphControl.GraphControl();
                splitContainer1.Panel1.Controls.Add(Graph);
                Graph.Dock = DockStyle.Fill;
                Graph.AxisTitleFont = new Font("Arial", 14);
                Graph.XAxisTitle = "x Multiple of Setting";
                Graph.YAxisTitle = "Time (s)";
                // The graph starts with both axes logarithmic, showing multiples from 0.01 to 100
                // and times from the minimum time up to 100000 seconds.
                Graph.XAxisType = GraphControl.GraphControl.AxisType.Logarithmic;
                Graph.YAxisType = GraphControl.GraphControl.AxisType.Logarithmic;
                Graph.StartXAxis = 0.01;
                Graph.EndXAxis = 100;
                Graph.StartYAxis = MIN_TIME_IN_SECONDS;
                Graph.EndYAxis = 100000;

                // These handlers carry the drag state between them: MouseDown sets dragRow and
                // isDragPoint, MouseMove uses them, and MouseUp clears them.
                Graph.MouseDown += new MouseEventHandler(Graph_MouseDown);
                Graph.MouseMove += new MouseEventHandler(Graph_MouseMove);
                Graph.MouseUp += new MouseEventHandler(Graph_MouseUp);
                Graph.MouseDoubleClick += new MouseEventHandler(Graph_MouseDoubleClick);
                Graph.MouseEnter += new EventHandler(Graph_MouseEnter);
                Graph.MouseLeave += new EventHandler(ClearStatusBarText);

                Graph.PrintDocument.DefaultPageSettings.Landscape = true;
                Graph.PrintDocument.DefaultPageSettings.Margins.Top = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Bottom = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Left = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Right = 40;

                //Add empty lines - as a curve is generated they are bound to these lines

                GraphControl.DataSourceList TripCurveDataSource = new GraphControl.DataSourceList();
                // Binding the lines to the grid views by the MultipleOfSetting and Time columns
                // means any change to a grid row, including drag updates, appears on the graph.
                TripCurveDataSource.DataSource = operateCurveDataView;
                TripCurveDataSource.XDataColumn = "MultipleOfSetting";
                TripCurveDataSource.YDataColumn = "Time";
                PlottedCurveLine = new GraphControl.LineItem("Operate Curve", Color.Red, TripCurveDataSource);
                PlottedCurveLine.PointMarkerType = GraphControl.LineItem.PointMarker.Cross;

                GraphControl.DataSourceList RecloseCurveDataSource = new GraphControl.DataSourceList();
                RecloseCurveDataSource.DataSource = resetGraphView;
                RecloseCurveDataSource.XDataColumn = "MultipleOfSetting";
                RecloseCurveDataSource.YDataColumn = "Time";
                // The reset line uses the same colour and markers as the operate line but stays
                // out of the legend.
                ResetCurveLine = new GraphControl.LineItem("Reset Curve", Color.Red, RecloseCurveDataSource);
                ResetCurveLine.PointMarkerType = GraphControl.LineItem.PointMarker.Cross;
                ResetCurveLine.ShowInLegend = false;

                Graph.Lines.Add(PlottedCurveLine);
                Graph.Lines.Add(ResetCurveLine);

                Graph.PrintDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

                // Default curve generation settings, passed to GenerateCurveFile when a curve file
                // is written.
                StepSize = 0.02;
                MaxLevel = 20;
                InstOpTime = 20;
                MaxMultiplier = 1.6;

                PointsFileChangedSinceLastSave = false;

                ActiveGrid = operateCurveDataGridView;

                splitContainer1.Panel1MinSize = 250;
                // The right panel's minimum width is the width of the top panel, and the splitter
                // is placed so the graph panel gets the rest of the form width.
                splitContainer1.Panel2MinSize = topPanel.Width;
                splitContainer1.SplitterDistance = this.Width - splitContainer1.Panel2MinSize;

                SavePointsFileDialog.Title = "Save Plotted Points File As";
                SaveCurveFileDialog.Title = "Save Curve File As";

                AddPointLabel.Text = "";
                addResetPointLabel.Text = "";

                // The help file is expected next to the executable.
                HelpFilePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\CurveEditorHelp.chm";
            }
        }
    }
}
