/*
 * Edits one curve held by the mode object as two point lists, operate and reset, each pairing a
 * multiple of setting with a time. Points pass through the mode's settings into two keyed data
 * tables that feed the grids, and row events on those tables send edits back through
 * UpdateCurveFromDataTables, which strips the settings, updates the curve lists and redraws.
 * m_CurrentUpdatingTables silences those events while code fills or bulk-deletes a table. Saving
 * writes a points-file copy of the curve, then an export file beside it, and reports through
 * SaveResult; closing and sending run that save first. The graph exists only once Load has run
 * InitialiseCurveEditor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using GraphControl;
using System.Collections;
using System.IO;
using System.Drawing.Printing;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;

namespace CurveEditor
{
    /// <summary>
    /// The curve and its settings live in m_CurveEditorMode, not in the form. Its ActiveCurve is
    /// replaced on a non-import load and again after a save that lets the caller continue, so code
    /// here reads it fresh from the mode each time rather than holding on to an older curve object.
    /// </summary>
    public class CurveEditorForm : Form
    {
        #region Constants

        /// <summary>
        /// Operate settings must exceed this value and reset settings must be below
        /// MAX_RESET_XSETTING, so a setting of exactly 1.0 belongs to neither curve.
        /// </summary>
        private const double MIN_XSETTING_VALUE = 1.0;
        /// <summary>
        /// Shortest accepted time in seconds. Typed times below it are raised to it.
        /// </summary>
        private const double MIN_TIME_IN_SECONDS = 0.001;
        /// <summary>
        /// Reset settings must be strictly below this value. The reset add button, paste, reset
        /// grid validation and graph double clicks all compare against it, so a setting of exactly
        /// 1.0 is refused by each of them.
        /// </summary>
        private const double MAX_RESET_XSETTING = 1.0;

        /// <summary>
        /// These indexes follow the order in which the designer adds the tables to dataSet1.
        /// </summary>
        private const int OPERATE_TABLE = 0, RESET_TABLE = 1;

        #endregion
        #region Private Members

        /// <summary>
        /// Each constructor that takes a mode stores the result of Mode.CloneMode(true) here rather
        /// than the object passed in, so settings changed in this form act on that result. The
        /// parameterless constructor leaves the field unset.
        /// </summary>
        private ICurveEditorMode m_CurveEditorMode;
        /// <summary>
        /// Changed only through InstanceMode, whose setter also shows or hides the StandAlone-only
        /// menu items. The field starts at StandAlone, the first enum member, while the menu items
        /// keep their designer state until the setter runs.
        /// </summary>
        private eCurveEditorInstanceMode m_InstanceMode;
        /// <summary>
        /// Created in InitialiseCurveEditor rather than by the designer, so it is null until the
        /// form's Load event has run, and every handler that touches the graph depends on Load
        /// having happened first.
        /// </summary>
        private GraphControl.GraphControl Graph;
        /// <summary>
        /// Holds ReferenceCurveClass entries. The list is handed to the reference curves dialog,
        /// and every redraw of the active curve adds each entry's lines after the active curve's
        /// own lines.
        /// </summary>
        private ArrayList ReferenceCurves = new ArrayList();
        /// <summary>
        /// Metadata for the current curve. It is cleared and refilled whenever a curve is loaded,
        /// copied into the points-file copy when saving, printed in the page header box, and handed
        /// to the properties dialog.
        /// </summary>
        private FilePropertiesClass FileProperties = new FilePropertiesClass();
        /// <summary>
        /// Stays empty until InitialiseCurveEditor builds it, in which case File.Exists returns
        /// false and the help command shows its not-found message.
        /// </summary>
        private string HelpFilePath = "";
        /// <summary>
        /// Only read when the title is rebuilt. Setting it does not refresh the title itself; the
        /// change shows on the next call to UpdateCurveEditorTitle.
        /// </summary>
        private string m_ItemHierarchy;

        /// <summary>
        /// Legend labels for the active curve. Both active lines are drawn in red, so these names
        /// are what tells the operate line from the reset line in the legend.
        /// </summary>
        private readonly string OPERATE_CURVE_NAME = "Operate Curve";
        private readonly string RESET_CURVE_NAME = "Reset Curve";

        /// <summary>
        /// Guards InitialiseCurveEditor so the graph is built, and the table and graph events
        /// subscribed, only once.
        /// </summary>
        private bool FormInitialised = false;        
        /// <summary>
        /// The grid that paste, copy, select all and the grid context menu act on. It starts as the
        /// operate grid and follows tab selection.
        /// </summary>
        private DataGridView ActiveGrid;
        /// <summary>
        /// Typed as object so it can be matched directly against the sender of a DataTable row
        /// event. A table is listed only while it is being reloaded or while selected rows are
        /// being deleted from it.
        /// </summary>
        private List<object> m_CurrentUpdatingTables = new List<object>();
        private System.Globalization.CultureInfo GB_Culture = new System.Globalization.CultureInfo("en-GB");

        #endregion
        /// <summary>
        /// Only StandAlone shows Save As and the send-to-relay command; setting InstanceMode to any
        /// other value hides them.
        /// </summary>
        public enum eCurveEditorInstanceMode
        {
            StandAlone,
            SolmeRen
        }
        /// <summary>
        /// Reading this returns the stored value only; the menu items follow it only once the
        /// setter has run.
        /// </summary>
        public eCurveEditorInstanceMode InstanceMode
        {
            get
            {
                return m_InstanceMode;
            }

            // Save As, send-to-relay and the separator after it are offered only in StandAlone
            // mode.
            set
            {
                m_InstanceMode = value;
                saveAsToolStripMenuItem.Enabled = saveAsToolStripMenuItem.Visible = m_InstanceMode == eCurveEditorInstanceMode.StandAlone;
                sendCurveToRelayToolStripMenuItem.Enabled = sendCurveToRelayToolStripMenuItem.Visible = m_InstanceMode == eCurveEditorInstanceMode.StandAlone;
                toolStripSeparator1.Visible = m_InstanceMode == eCurveEditorInstanceMode.StandAlone;
            }
        }

        public string ItemHierarchy
        {
            get
            {
                return m_ItemHierarchy;
            }
            set
            {
                m_ItemHierarchy = value;
            }
        }


        #region Constructors
        
        /// <summary>
        /// The mode is stored before InitializeComponent runs. Its ActiveCurve is used as the first
        /// curve on Load, and when it is null an empty Curve is loaded instead.
        /// </summary>
        public CurveEditorForm(ICurveEditorMode Mode)
        {
            m_CurveEditorMode = Mode.CloneMode(true);
            InitializeComponent();
        }
        /// <summary>
        /// The given curve is placed on the stored mode object, not on the mode passed in, and
        /// becomes the curve that InitialiseCurveEditor loads first.
        /// </summary>
        public CurveEditorForm(ICurveEditorMode Mode, Curve ActiveCurve)
        {
            m_CurveEditorMode = Mode.CloneMode(true);
            m_CurveEditorMode.ActiveCurve = ActiveCurve;
            InitializeComponent();
        }

        /// <summary>
        /// Builds the controls only; no mode is stored.
        /// </summary>
        public CurveEditorForm()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Rebuilds the Configure Curve tab around the mode's settings control. The designer's tab
        /// of the same name is removed first, so the tab exists only when the mode supplies a
        /// control. Tab pages are found by their designer names. Each call subscribes the update
        /// handler again, so this runs once per form, from InitialiseCurveEditor.
        /// </summary>
        private void InitialiseCurveEditorForSelectedMode()
        {
            // TabPages.ContainsKey and the indexer match a page's Name, and the designer's page is
            // named "ConfigureCurve", so this key finds both the designer page and one added by a
            // previous call.
            string TabID = "ConfigureCurve";
            string TabText = "Configure Curve";

            if (tabControl1.TabPages.ContainsKey(TabID))
            {
                System.Windows.Forms.TabPage tb = tabControl1.TabPages[TabID];
                // The page's controls are cleared before the page is removed from the tab control.
                tb.Controls.Clear();
                tabControl1.TabPages.Remove(tb);
            }
            if (m_CurveEditorMode != null)
            {
                if (m_CurveEditorMode.CurveSettings != null)
                {
                    // TabPages.Add(key, text) gives the new page the key as its Name, so the
                    // indexer on the next line finds it.
                    tabControl1.TabPages.Add(TabID, TabText);
                    System.Windows.Forms.TabPage tb1 = tabControl1.TabPages[TabID];
                    tb1.Controls.Add((Control)m_CurveEditorMode.CurveSettings);
                    // The page was created empty just above, so Controls[0] is the settings
                    // control just added.
                    tb1.Controls[0].Dock = DockStyle.Fill;
                    tb1.AutoScroll = true;
                }
            }
            // Whenever the mode reports that its points need an update, the tables are reloaded
            // from the curve and the graph redrawn, without resizing the graph.
            m_CurveEditorMode.CurvePointsRequireUpdateEvent += new CurvePointsRequireUpdateEventHandler(m_CurveEditorMode_CurvePointsRequireUpdateEvent);
            // Disabling every control on the page disables the grid and the add-point panel
            // together when the mode does not allow that curve.
            foreach (Control c in tabControl1.TabPages["operateCurvePointsTabPage"].Controls)
            {
                c.Enabled = m_CurveEditorMode.AllowOperateCurve;
            }
            foreach (Control c in tabControl1.TabPages["resetCurveTabPage"].Controls)
            {
                c.Enabled = m_CurveEditorMode.AllowResetCurve;
            }
            UpdateCurveEditorTitle();
        }
        /// <summary>
        /// The title shows "Untitled Curve" unless the active curve comes from a file with a path.
        /// The item hierarchy is prefixed when it is set.
        /// </summary>
        private void UpdateCurveEditorTitle()
        {
            string CurveName = "Untitled Curve";
            if (m_CurveEditorMode.ActiveCurve is CurveFromFile)
            {
                CurveFromFile curve = m_CurveEditorMode.ActiveCurve as CurveFromFile;
                if (!string.IsNullOrEmpty(curve.FilePath))
                {
                    CurveName = System.IO.Path.GetFileName(curve.FilePath);
                }
            }
            if (string.IsNullOrEmpty(ItemHierarchy))
            {
                // With no item hierarchy, a file C:\curves\relay.pts gives a title that starts
                // "relay.pts - "; with a hierarchy of "Site/Bay" it starts "Site/Bay/relay.pts -
                // ". The mode's display name is appended in brackets.
                this.Text = string.Format("{0} - {1} ({2})", CurveName, "Fenlelio Curve Editor", m_CurveEditorMode.ModeDisplayName);
            }
            else
            {
                this.Text = string.Format("{0}/{1} - {2} ({3})", ItemHierarchy, CurveName, "Fenlelio Curve Editor", m_CurveEditorMode.ModeDisplayName);
            }
        }
        /// <summary>
        /// Walks each table in ascending setting order and paints offending rows MistyRose. An
        /// operate time may not rise above the last accepted time as the setting grows, and a reset
        /// time may not fall below it. Example for operate: times 10, 5, 7 flag the third row,
        /// while 10, 5, 3 are valid. A flagged row does not become the comparison value. Grid row i
        /// is treated as sorted row i, which relies on both grid views sorting by MultipleOfSetting
        /// ASC. Returns false if any row was flagged.
        /// </summary>
        private bool CheckGridPointsAreValid()
        {
            bool PointsValid = true;
            // With AllowUserToAddRows off, the grid shows exactly the table's rows, so at least
            // two rows are needed before any pair can be compared.
            if (operateCurveDataGridView.Rows.Count > 1)
            {
                // Select with an empty filter returns every current row, sorted here by setting,
                // and rows marked Deleted are left out.
                System.Data.DataRow[] Rows = operateCurveDataView.Table.Select("", "MultipleOfSetting ASC");           // Rows Startr At 0 :. Row Index + 1 = Row Number
                // Holds the time of the last accepted row, not a setting.
                double dLastAcceptedTime = Convert.ToDouble(Rows[0][1]);                                                // First Point always valid
                double dThisTimeValue;
                for (int i = 1; i < Rows.Length; i++)
                {
                    // Column 1 is Time; column 0, the setting, is only used for the ordering.
                    dThisTimeValue = Convert.ToDouble(Rows[i][1]);

                    if (dLastAcceptedTime < dThisTimeValue)
                    {
                        PointsValid = false;
                        this.operateCurveDataGridView.Rows[i].Cells[0].Style.BackColor = Color.MistyRose;
                        this.operateCurveDataGridView.Rows[i].Cells[1].Style.BackColor = Color.MistyRose;
                    }
                    else
                    {
                        // Only rows painted by an earlier check are restored to their inherited
                        // style.
                        if (this.operateCurveDataGridView.Rows[i].Cells[0].Style.BackColor == Color.MistyRose)
                        {
                            this.operateCurveDataGridView.Rows[i].Cells[0].Style = this.operateCurveDataGridView.Rows[i].InheritedStyle;
                            this.operateCurveDataGridView.Rows[i].Cells[1].Style = this.operateCurveDataGridView.Rows[i].InheritedStyle;

                        }
                        // Only an accepted row moves the comparison value, so after one bad row
                        // the next row is still compared with the last good time.
                        dLastAcceptedTime = dThisTimeValue;
                    }
                }
            }
            // Reset times may not fall as the setting grows. Example: times 2, 5, 4 at rising
            // settings flag the third row, because 5 is greater than 4.
            if (resetCurveDataGridView.Rows.Count > 1)
            {
                System.Data.DataRow[] Rows = resetCurveDataView.Table.Select("", "MultipleOfSetting ASC");           // Rows Startr At 0 :. Row Index + 1 = Row Number
                double dLastAcceptedTime = Convert.ToDouble(Rows[0][1]);                                                // First Point always valid
                double dThisTimeValue;
                for (int i = 1; i < Rows.Length; i++)
                {
                    dThisTimeValue = Convert.ToDouble(Rows[i][1]);

                    if (dLastAcceptedTime > dThisTimeValue)
                    {
                        PointsValid = false;
                        this.resetCurveDataGridView.Rows[i].Cells[0].Style.BackColor = Color.MistyRose;
                        this.resetCurveDataGridView.Rows[i].Cells[1].Style.BackColor = Color.MistyRose;
                    }
                    else
                    {
                        if (this.resetCurveDataGridView.Rows[i].Cells[0].Style.BackColor == Color.MistyRose)
                        {
                            this.resetCurveDataGridView.Rows[i].Cells[0].Style = this.resetCurveDataGridView.Rows[i].InheritedStyle;
                            this.resetCurveDataGridView.Rows[i].Cells[1].Style = this.resetCurveDataGridView.Rows[i].InheritedStyle;

                        }
                        dLastAcceptedTime = dThisTimeValue;
                    }
                }
            }
            return PointsValid;
        }
        #region DateConversion
        /// <summary>
        /// DateTime.MinValue, used to mean "not set", gives an empty string; any other value
        /// becomes two-digit day, month and year followed by 24-hour time.
        /// </summary>
        private string GetTimeStampString(DateTime DateTimeToConvert)
        {
            string Stamp = string.Empty;
            if (DateTimeToConvert != DateTime.MinValue)
            {
                Stamp = DateTimeToConvert.ToString("dd-MM-yy HH:mm:ss");
            }
            return Stamp;
        }
        #endregion
        #region Curve Setup

        /// <summary>
        /// Builds the graph and wires its events only once, however often Load fires. Table
        /// handlers are attached before the first curve is loaded, and m_CurrentUpdatingTables
        /// keeps that load from triggering them.
        /// </summary>
        private void InitialiseCurveEditor()
        {
            // Running this a second time does nothing, so the graph is never rebuilt and its
            // handlers are never doubled.
            if (!FormInitialised)
            {
                FormInitialised = true;
                Graph = new GraphControl.GraphControl();
                this.splitContainer1.Panel1.Controls.Add(Graph);
                Graph.Dock = DockStyle.Fill;
                // Axis titles, log scales and limits set here are the graph's starting view; the
                // axis menu items change the scales later.
                Graph.AxisTitleFont = new System.Drawing.Font("Arial", 14.0f);
                Graph.XAxisTitle = "x Multiple of Setting";
                Graph.YAxisTitle = "Time (s)";
                // A log axis needs a positive start value.
                Graph.XAxisType = GraphControl.GraphControl.AxisType.Log;
                Graph.YAxisType = GraphControl.GraphControl.AxisType.Log;
                // The X axis starts at 0.01 and ends at 200 multiples of setting; the Y axis runs
                // from 0.001 s to 100000 s.
                Graph.StartXAxis = 0.01;
                Graph.EndXAxis = 200.0;
                Graph.StartYAxis = MIN_TIME_IN_SECONDS;
                Graph.EndYAxis = 100000.0;
                // Mouse handlers are hooked to the graph created here, since the designer does not
                // create a graph.
                Graph.MouseDown += new MouseEventHandler(Graph_MouseDown);
                Graph.MouseMove += new MouseEventHandler(Graph_MouseMove);
                Graph.MouseUp += new MouseEventHandler(Graph_MouseUp);
                Graph.MouseDoubleClick += new MouseEventHandler(Graph_MouseDoubleClick);
                Graph.MouseEnter += new EventHandler(Graph_MouseEnter);
                Graph.MouseLeave += new EventHandler(ClearStatusBarText);
                // PrintDocument margins are in hundredths of an inch, so 40 gives a 0.4 inch
                // margin on each side of the landscape page.
                Graph.PrintDocument.DefaultPageSettings.Landscape = true;
                Graph.PrintDocument.DefaultPageSettings.Margins.Top = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Bottom = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Left = 40;
                Graph.PrintDocument.DefaultPageSettings.Margins.Right = 40;

                GraphControl.DataSourceList OperateCurveData = new DataSourceList();
                OperateCurveData.DataSource = operateCurveDataView;
                OperateCurveData.XDataColumn = "MultipleOfSetting";
                OperateCurveData.YDataColumn = "Time";

                GraphControl.DataSourceList ResetCurveData = new DataSourceList();
                ResetCurveData.DataSource = resetGraphView;
                ResetCurveData.XDataColumn = "MultipleOfSetting";
                ResetCurveData.YDataColumn = "Time";
                
                // Adds the file and properties box on top of the graph's own printed page.
                Graph.PrintDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

                // Matches the first tab, which the designer selects at start.
                ActiveGrid = operateCurveDataGridView;
                splitContainer1.Panel1MinSize = 250;
                splitContainer1.Panel2MinSize = 350;
                // Opens with the grid panel at its minimum width and the graph taking the rest.
                splitContainer1.SplitterDistance = this.Width - splitContainer1.Panel2MinSize;
                SavePointsFileDialog.Title = "Save Plotted Points File As";
                SaveCurveFileDialog.Title = "Save Curve File As";
                // Removes the designer's placeholder text from both status labels.
                AddPointLabel.Text = "";
                addResetPointLabel.Text = "";
                // The manual is expected beside the executable and is opened by the program
                // associated with PDF files.
                HelpFilePath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Fenlelio Curve Editor User Manual.pdf";

                // Index 0 is the operate table and index 1 the reset table, in the order the
                // designer adds them.
                dataSet1.Tables[OPERATE_TABLE].RowChanged += new DataRowChangeEventHandler(CurveEditorForm_RowChanged);
                dataSet1.Tables[OPERATE_TABLE].RowDeleted += new DataRowChangeEventHandler(CurveEditorForm_RowDeleted);
                dataSet1.Tables[RESET_TABLE].RowChanged += new DataRowChangeEventHandler(CurveEditorForm_RowChanged);
                dataSet1.Tables[RESET_TABLE].RowDeleted += new DataRowChangeEventHandler(CurveEditorForm_RowDeleted);

                // Runs after the table events are wired and before the first curve is loaded, so
                // the settings tab exists and the mode's update event is subscribed when the
                // curve's settings are applied.
                InitialiseCurveEditorForSelectedMode();
                // A mode without a curve gets a new empty Curve. The load is not an import, so
                // that curve becomes the active curve.
                if (m_CurveEditorMode.ActiveCurve == null)
                {
                    LoadNewCurve(new Curve(),false);
                }
                else
                {
                    LoadNewCurve(m_CurveEditorMode.ActiveCurve,false);
                }
            }

        }

        #endregion

        #region Curve Grid Updating

        #region Deleting Curve Point Rows

        /// <summary>
        /// Asks once, then deletes every selected row whose key cell is found in the table. The
        /// table stays in m_CurrentUpdatingTables until the curve has been updated, so the per-row
        /// delete events do not each update the curve. Rows that cannot be found are only logged.
        /// </summary>
        private bool DeleteSelectedRowsFromGrid(DataGridView Grid, DataTable Table)
        {
            bool Deleted = false;
            string RowCountText;
            // The selection is captured before any row is deleted, so deleting rows cannot change
            // which rows the loop visits.
            DataGridViewSelectedRowCollection rows = Grid.SelectedRows;              
            if (rows.Count > 1)
            {
                RowCountText = "Delete these rows?";
            }
            else
            {
                RowCountText = "Delete this row?";
            }
            // Returns before touching the table when the user does not answer Yes.
            if (MessageBox.Show(RowCountText, "Confirm Row Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            Table.BeginLoadData();
            m_CurrentUpdatingTables.Add(Table);
            foreach (DataGridViewRow r in rows)
            {
                DataRow rl;
                // The table's primary key is MultipleOfSetting, so the row is found from the value
                // shown in the grid's first cell.
                rl = Table.Rows.Find(r.Cells[0].Value);
                if (rl == null)
                {
                    Console.WriteLine("Error deleting row with xSetting of " + r.Cells[0].Value.ToString() + ", row does not exist in dataset");
                }
                else
                {
                    // Delete marks the row Deleted, so GetChanges in UpdateCurveFromDataTables
                    // returns it and the point at its original setting is removed from the curve.
                    rl.Delete();
                    Deleted = true;
                }
            }
            Table.EndLoadData();
            // The curve is updated while the table is still listed, so the row events raised by
            // the AcceptChanges inside that update are skipped as well; the table is removed from
            // the list only afterwards.
            UpdateCurveFromDataTables();
            m_CurrentUpdatingTables.Remove(Table);
            // Recolours the remaining rows, since removing a point can make a previously flagged
            // row valid or an accepted one invalid.
            CheckGridPointsAreValid();
            Deleted = true;
            return Deleted;
        }
        /// <summary>
        /// Any grid other than the operate grid is treated as the reset grid.
        /// </summary>
        private bool DeleteSelectedRowsFromActiveGrid()
        {
            bool Deleted = false;
            // Used by the cut command, which does not know which grid is showing.
            if (ActiveGrid == operateCurveDataGridView)
            {
                Deleted = DeleteSelectedRowsFromOperateGrid();
            }
            else 
            {
                Deleted = DeleteSelectedRowsFromResetGrid();
            }
            return Deleted;
        }
        private bool DeleteSelectedRowsFromOperateGrid()
        {
            return DeleteSelectedRowsFromGrid(operateCurveDataGridView, dataSet1.Tables[OPERATE_TABLE]);
        }
        private bool DeleteSelectedRowsFromResetGrid()
        {
            return DeleteSelectedRowsFromGrid(resetCurveDataGridView, dataSet1.Tables[RESET_TABLE]);
        }

        #endregion

        #endregion

        #region Curve Editor Related Sub Routines

        /// <summary>
        /// Returns a new list with X kept and Y passed through the mode's operate or reset
        /// settings; the input list is left unchanged.
        /// </summary>
        private PointList ApplySettingsToCurve(PointList Points, bool Operate)
        {
            // Each point's Y is passed through the mode's operate or reset conversion, and a new
            // GraphPoint is made for every point.
            PointList p = new PointList();
            foreach (GraphPoint i in Points)
            {
                p.Add(new GraphPoint(i.X, Operate ? m_CurveEditorMode.ApplySettingsToOperatePoint(i.Y) : m_CurveEditorMode.ApplySettingsToResetPoint(i.Y)));
            }
            return p;
        }
        /// <summary>
        /// Redraws the active curve and every reference curve. When the tables are refreshed, they
        /// receive the settings-applied points, never the clipped copies drawn on the graph. A
        /// curve with fewer than two points is loaded into its table but not drawn.
        /// </summary>
        private void LoadActiveCurveAndReferenceCurves(bool UpdateDataTables, bool AutoSizeGraph)
        {
            // Every line is removed, including reference curves, and all of them are added again
            // below, so the graph always matches the current curve and reference list.
            Graph.Lines.Clear();
            PointList rPoints = m_CurveEditorMode.ActiveCurve.ResetCurvePoints;
            PointList oPoints = m_CurveEditorMode.ActiveCurve.OperateCurvePoints;
            // A null list is skipped for both the graph and the table, and that table then keeps
            // its previous rows.
            if (rPoints != null)
            {
                PointList rPtsWithSettings = ApplySettingsToCurve(m_CurveEditorMode.ActiveCurve.ResetCurvePoints, false);
                // The line is drawn only when the Display Curve menu item is checked, the mode
                // allows reset curves and there are at least two points; the table is still
                // reloaded when requested.
                if (DisplayPlottedCurveMenuItem.Checked && m_CurveEditorMode.AllowResetCurve && rPoints.Count > 1)
                {
                    PointList CurveToDraw;
                    // The reset line is only floored at the mode's minimum reset time; unlike the
                    // operate line, it is not trimmed at the maximum level.
                    ClipPointsOutsideOperateTimeRange(rPtsWithSettings, false, out CurveToDraw);
                    LineItem ln = new LineItem(RESET_CURVE_NAME, Color.Red, CurveToDraw);
                    ln.PointMarkerType = LineItem.PointMarker.Cross;
                    ln.ShowPointMarkers = DisplayPlottedCurvePointsMenuItem.Checked;
                    Graph.Lines.Add(ln);
                }
                if (UpdateDataTables)
                {
                    LoadCurvePointsIntoDataTable(rPtsWithSettings, dataSet1.Tables[RESET_TABLE]);
                }
            }
            if (oPoints != null)
            {
                PointList oPtsWithSettings = ApplySettingsToCurve(m_CurveEditorMode.ActiveCurve.OperateCurvePoints, true);
                if (DisplayPlottedCurveMenuItem.Checked && m_CurveEditorMode.AllowOperateCurve && oPoints.Count > 1)
                {
                    PointList CurveToDraw;
                    // Trimmed at the maximum level first and floored at the minimum time second,
                    // so a point interpolated at the limit is floored as well.
                    ClipPointsAtMaxSetting(oPtsWithSettings, out CurveToDraw);                    
                    // The argument is evaluated before the method assigns its out parameter, so
                    // InputPointsList still refers to the trimmed list while a new floored list is
                    // built and stored in CurveToDraw.
                    ClipPointsOutsideOperateTimeRange(CurveToDraw, true, out CurveToDraw);

                    LineItem ln = new LineItem(OPERATE_CURVE_NAME, Color.Red, CurveToDraw);
                    ln.PointMarkerType = LineItem.PointMarker.Cross;
                    ln.ShowPointMarkers = DisplayPlottedCurvePointsMenuItem.Checked;
                    Graph.Lines.Add(ln);
                }
                if (UpdateDataTables)
                {
                    LoadCurvePointsIntoDataTable(oPtsWithSettings, dataSet1.Tables[OPERATE_TABLE]);
                }
            }

            // Reference curves are added last, so they are drawn after the active curve's lines.
            foreach (ReferenceCurveClass r in ReferenceCurves)
            {
                AddReferenceCurveToGraph(r);
            }
            // Only loading a new curve asks for an autosize; edits and option toggles keep the
            // current zoom.
            if (AutoSizeGraph)
            {
                Graph.AutoSizeChartToFitData();
            }
            // Invalidate marks the graph for repaint and Refresh repaints it straight away.
            Graph.Invalidate();
            Graph.Refresh();
            // Counts are read after the tables have been loaded, so they reflect this call.
            NumPointsLabel.Text = "Operate Points: " + operateCurveDataGridView.Rows.Count.ToString();
            numResetPointsLabel.Text = "Reset Points: " + resetCurveDataGridView.Rows.Count.ToString();
            // Repaints the tab control so the point counts just set show at once.
            this.tabControl1.Refresh();
        }
        /// <summary>
        /// Raises every Y below the mode's minimum operate or reset time to that minimum. X values
        /// and the point count are unchanged. Example: with a minimum of 0.02 s, the point (5,
        /// 0.004) is drawn as (5, 0.02). Only the drawn copy is affected.
        /// </summary>
        private void ClipPointsOutsideOperateTimeRange(PointList InputPointsList, bool Operate, out PointList CurveToDraw)
        {
            CurveToDraw = new PointList();
            // Each call uses one minimum only: the operate minimum for the operate line and the
            // reset minimum for the reset line.
            double MinTime = Operate ? m_CurveEditorMode.MinOperateTimeSeconds : m_CurveEditorMode.MinResetTimeSeconds;
            foreach (GraphPoint i in InputPointsList)
            {
                CurveToDraw.Add(i.X, Math.Max(MinTime, i.Y));
            }
        }
        /// <summary>
        /// Copies the points and trims those with X above MaxOperateLevel from the end, so the
        /// input must be sorted by X ascending. If a point was trimmed and the last kept point lies
        /// below the limit, a point is interpolated at the limit on the line to the lowest trimmed
        /// point. Example: kept (10, 2.0), trimmed (20, 1.0), limit 15 gives gradient -0.1, height
        /// 0.5 and an added point (15, 1.5).
        /// </summary>
        private void ClipPointsAtMaxSetting(PointList SettingsApplied, out PointList ClippedPoints)
        {
            // The input list is not changed; only the copy is trimmed.
            ClippedPoints = new PointList();
            foreach (GraphPoint i in SettingsApplied)
            {
                ClippedPoints.Add(i);
            }
            #region Trim Off Points Above the Max Operate Level
            {
                GraphPoint PointAboveMaxOperate = null, TopPoint;
                double Grad, Height;
                try
                {
                    // Trimming stops at the first point from the end that lies at or below
                    // MaxOperateLevel, which is why the list must already be in ascending order.
                    while (ClippedPoints.Count > 0 && ClippedPoints[ClippedPoints.Count - 1].X > m_CurveEditorMode.MaxOperateLevel)
                    {
                        PointAboveMaxOperate = ClippedPoints[ClippedPoints.Count - 1];
                        ClippedPoints.RemoveAt(ClippedPoints.Count - 1);
                    }
                    // When every point lies above the limit, the result is empty and nothing is
                    // interpolated.
                    if (ClippedPoints.Count == 0)
                    {
                        return;
                    }
                    if (PointAboveMaxOperate != null)
                    {
                        TopPoint = ClippedPoints[ClippedPoints.Count - 1];
                        // A kept point that already sits on the limit ends the line there, so no
                        // extra point is added.
                        if (TopPoint.X == m_CurveEditorMode.MaxOperateLevel)
                        {
                            return;
                        }
                        // The denominator is positive, because the kept point lies at or below the
                        // limit and the trimmed point lies above it.
                        Grad = (PointAboveMaxOperate.Y - TopPoint.Y) / (PointAboveMaxOperate.X - TopPoint.X);
                        Height = (m_CurveEditorMode.MaxOperateLevel - TopPoint.X) * Math.Abs(Grad);

                        // The sign choice makes this equal to TopPoint.Y + Grad * (limit -
                        // TopPoint.X).
                        ClippedPoints.Add(m_CurveEditorMode.MaxOperateLevel, TopPoint.Y + (Grad < 0 ? -Height : Height));
                    }
                }
                catch { }
            }
            #endregion
        }
        /// <summary>
        /// Reference curves are drawn with their own mode's settings and are not clipped like the
        /// active curve. An empty name keeps both lines out of the legend, and when both lines are
        /// drawn only the operate one is listed.
        /// </summary>
        private void AddReferenceCurveToGraph(ReferenceCurveClass RefCurve)
        {
            bool ShowOperateCurve, ShowResetCurve, CurveNameNotRequired, ShowInLegend;
            // A curve is drawn only when the reference's own mode allows it and the user made it
            // visible, so each reference can show operate, reset, both or neither.
            ShowOperateCurve = RefCurve.Mode.AllowOperateCurve && RefCurve.OperateVisible;
            ShowResetCurve = RefCurve.Mode.AllowResetCurve && RefCurve.ResetVisible;
            CurveNameNotRequired = RefCurve.CurveName == string.Empty;
            ShowInLegend = !CurveNameNotRequired;
            if (ShowOperateCurve)
            {
                PointList rp = new PointList();
                // The reference's points are converted with its own mode's operate settings, not
                // with the active mode's.
                foreach (GraphPoint p in RefCurve.Mode.ActiveCurve.OperateCurvePoints)
                {
                    rp.Add(new GraphPoint(p.X, RefCurve.Mode.ApplySettingsToOperatePoint(p.Y)));
                }
                // The operate line and the reset line of one reference share its name, colour,
                // marker type and marker setting.
                LineItem CurveLine = new LineItem(RefCurve.CurveName, RefCurve.LineColour, rp);
                CurveLine.ShowInLegend = ShowInLegend;
                CurveLine.ShowPointMarkers = RefCurve.ShowPoints;
                CurveLine.PointMarkerType = RefCurve.PointerMarker;
                Graph.Lines.Add(CurveLine);
            }
            if (ShowResetCurve)
            {
                PointList rp = new PointList();
                foreach (GraphPoint p in RefCurve.Mode.ActiveCurve.ResetCurvePoints)
                {
                    rp.Add(new GraphPoint(p.X, RefCurve.Mode.ApplySettingsToResetPoint(p.Y)));
                }                
                LineItem CurveLine = new LineItem(RefCurve.CurveName, RefCurve.LineColour, rp);
                CurveLine.ShowInLegend = !ShowOperateCurve;         // Only show line once
                CurveLine.ShowInLegend &= ShowInLegend;             // Only show line once
                CurveLine.ShowPointMarkers = RefCurve.ShowPoints;
                CurveLine.PointMarkerType = RefCurve.PointerMarker;
                Graph.Lines.Add(CurveLine);
            }
        }
        /// <summary>
        /// Pushes grid edits back into the active curve. Table times carry the mode settings, so
        /// each one goes through RemoveSettings before it is stored, and the curve lists keep the
        /// raw times. Nothing is pushed while any table holds a row error.
        /// </summary>
        private void UpdateCurveFromDataTables()
        {
            PointList Pointlist;
            // A data set without tables has nothing to push back.
            if (dataSet1.Tables.Count == 0)
            {
                return;
            }
            // A single row error in either table stops the whole update, so neither curve list
            // changes until that error is cleared.
            foreach (DataTable t in dataSet1.Tables)
            {
                if (t.HasErrors)
                {
                    return;
                }
            }
            foreach (DataTable d in dataSet1.Tables)
            {
                // Tables are told apart by reference against the two fixed indexes; any other
                // table is skipped by the continue below.
                if (d == dataSet1.Tables[OPERATE_TABLE])
                {
                    Pointlist = m_CurveEditorMode.ActiveCurve.OperateCurvePoints;
                }
                else if (d == dataSet1.Tables[RESET_TABLE])
                {
                    Pointlist = m_CurveEditorMode.ActiveCurve.ResetCurvePoints;
                }
                else { continue; }
                // GetChanges returns only the rows added, modified or deleted since the last
                // AcceptChanges, or null when there are none.
                DataTable UpdateTable = d.GetChanges();
                double dY;
                if (UpdateTable != null)
                {
                    foreach (DataRow dr in UpdateTable.Rows)
                    {
                        switch (dr.RowState)
                        {
                            case DataRowState.Added:
                                // The curve list reference decides which conversion applies: the
                                // reset list removes the reset settings and anything else removes
                                // the operate settings.
                                dY = Pointlist == m_CurveEditorMode.ActiveCurve.ResetCurvePoints ? m_CurveEditorMode.RemoveSettingsFromResetPoint(Convert.ToDouble(dr[1])) : m_CurveEditorMode.RemoveSettingsFromOperatePoint(Convert.ToDouble(dr[1]));
                                AddOrModifyPoint(Convert.ToDouble(dr[0]), dY, Pointlist);                                
                                break;
                            case DataRowState.Modified:
                                // The point is removed at its original setting before being added
                                // at the current one. A row whose setting was edited therefore
                                // leaves no point behind at the old value.
                                if (dr[0, DataRowVersion.Original] != dr[0, DataRowVersion.Current])
                                {
                                    DeletePoint(Convert.ToDouble(dr[0, DataRowVersion.Original]), Pointlist);
                                }
                                dY = Pointlist == m_CurveEditorMode.ActiveCurve.ResetCurvePoints ? m_CurveEditorMode.RemoveSettingsFromResetPoint(Convert.ToDouble(dr[1])) : m_CurveEditorMode.RemoveSettingsFromOperatePoint(Convert.ToDouble(dr[1]));
                                AddOrModifyPoint(Convert.ToDouble(dr[0]), dY, Pointlist);
                                break;
                            case DataRowState.Deleted:
                                // A deleted row only keeps its Original version, and reading the
                                // Current version of a deleted row throws, so the setting is read
                                // from Original.
                                DeletePoint(Convert.ToDouble(dr[0, DataRowVersion.Original]), Pointlist);
                                break;
                        }
                    }
                    // Points may have been appended out of order above, so the list is sorted.
                    // AcceptChanges then marks the rows Unchanged, so the next call does not apply
                    // them twice.
                    Pointlist.Sort();
                    // Runs only when there were changes; a table with none keeps its rows exactly
                    // as they were.
                    d.AcceptChanges();
                }
            }
            // The tables are left as they are, and only the graph is redrawn from the updated
            // curve.
            LoadActiveCurveAndReferenceCurves(false, false);
        }
        /// <summary>
        /// Updates the time of the first point whose setting matches at float precision, and
        /// otherwise appends the point and sorts the list. Example: with (2, 1.0) and (5, 0.4),
        /// Setting 5 and Time 0.3 changes (5, 0.4) to (5, 0.3) in place, while Setting 3 adds (3,
        /// Time) between them.
        /// </summary>
        private void AddOrModifyPoint(double Setting, double Time, PointList Points)
        {
            GraphPoint p = null;
            foreach (GraphPoint i in Points)
            {
                // Compared at single precision because the table column is float. A curve X of 1.1
                // and the table's (float)1.1 differ as doubles (1.1 against 1.10000002384...), but
                // they match once both are converted to float.
                if (Convert.ToSingle(Setting) == Convert.ToSingle(i.X))
                {
                    p = i;
                    break;
                }
            }
            if (p != null)
            {
                p.Y = Time;                
            }
            else
            {
                Points.Add(Setting, Time);
                Points.Sort();
            }            
        }
        /// <summary>
        /// Removes only the first point whose setting matches at float precision; when none
        /// matches, the list is left unchanged.
        /// </summary>
        private void DeletePoint(double Setting, PointList Points)
        {
            GraphPoint p = null;
            foreach (GraphPoint i in Points)
            {
                if (Convert.ToSingle(Setting) == Convert.ToSingle(i.X))
                {
                    p = i;
                    break;
                }
            }
            if (p != null)
            {
                Points.Remove(p);
            }
        }
        /// <summary>
        /// Tables hold float settings and settings-applied times. The table stays in
        /// m_CurrentUpdatingTables for the whole load, so no row event reaches
        /// UpdateCurveFromDataTables. AcceptChanges marks every loaded row Unchanged, so GetChanges
        /// never sends these rows back into the curve.
        /// </summary>
        private void LoadCurvePointsIntoDataTable(PointList SettingsApplied, DataTable Table)
        {
            m_CurrentUpdatingTables.Add(Table);
            
            // Existing rows are cleared first, so the table ends up holding exactly the given
            // points.
            Table.Clear();
            Table.BeginLoadData();
            foreach (GraphPoint p in SettingsApplied)
            {
                DataRow r = Table.NewRow();
                // The setting is cast to float to suit the float key column, so the curve's double
                // X and the table key can differ slightly; AddOrModifyPoint and DeletePoint
                // compare at float precision for that reason.
                r[0] = (float)p.X;
                r[1] = p.Y;
                Table.Rows.Add(r);
            }
            // AcceptChanges runs before EndLoadData and before the table leaves the list, so the
            // commit events it raises are skipped too.
            Table.AcceptChanges();
            Table.EndLoadData();
            m_CurrentUpdatingTables.Remove(Table);
        }
        private void LoadOrImportCurveFromAddCurveDialog(bool Import)
        {
            // The dialog works from the editor's mode and is opened in its File method, and only
            // an OK result yields a curve to load.
            AddCurve frm = new AddCurve(m_CurveEditorMode, AddCurve.NewCurveMethod.File);
            frm.Text = Import ? "Create Curve From..." : "Open Curve";
            if (frm.ShowDialog() == DialogResult.OK)
            {
                LoadNewCurve(frm.SelectedCurve,Import);
            }
            // The dialog is disposed whether or not a curve was chosen.
            frm.Dispose();
        }
        
        #region Curve File Handlers
        /// <summary>
        /// Import keeps the active curve object, and with it its file path and title, replacing
        /// only its points; otherwise the new curve replaces the active one. Mode settings are
        /// cleared and then taken from the new curve when it is a points file. The tables are then
        /// reloaded and the graph resized to fit.
        /// </summary>
        private void LoadNewCurve(Curve NewCurve,bool Import)
        {
            if (Import)
            {
                // An import into a mode without a curve first creates an empty Curve to receive
                // the points.
                if (m_CurveEditorMode.ActiveCurve == null)
                {
                    m_CurveEditorMode.ActiveCurve = new Curve();
                }
                // The active curve's lists are emptied and refilled from the new curve, so the
                // active curve object and its file path stay the same.
                m_CurveEditorMode.ActiveCurve.OperateCurvePoints.Clear();
                m_CurveEditorMode.ActiveCurve.ResetCurvePoints.Clear();
                m_CurveEditorMode.ActiveCurve.OperateCurvePoints.AddRange(NewCurve.OperateCurvePoints);
                m_CurveEditorMode.ActiveCurve.ResetCurvePoints.AddRange(NewCurve.ResetCurvePoints);
            }
            else
            {
                m_CurveEditorMode.ActiveCurve = NewCurve;
            }
            // Settings are cleared before any are taken from the new curve, so a curve that is not
            // a points file leaves the mode with cleared settings.
            m_CurveEditorMode.ClearCurveSettings();
            // The settings and file properties come from NewCurve itself, so an imported points
            // file brings its own settings even though its points went into the existing curve.
            UpdateActiveModeSettingsFromCurve(NewCurve);
            LoadActiveCurveAndReferenceCurves(true, true);
            // The current directory follows NewCurve, so on import it moves to the imported file's
            // folder while the title still shows the active curve's file.
            SetCurrentDirectoryToCurvePath(NewCurve);
        }
        /// <summary>
        /// Shows the stored exception's message for NotSavedException results only and passes the
        /// result through unchanged.
        /// </summary>
        private static SaveResult.eSaveResult PossiblyReportSaveError(SaveResult Result)
        {
            // Every other result, including a cancel, passes through without a message.
            if (Result.Result == SaveResult.eSaveResult.NotSavedException)
            {
                try
                {
                    // The stored exception is thrown again only so that a catch block can pick it
                    // up; both catch blocks show its message in the same error box.
                    throw Result.ErrorException;
                }
                catch (UnauthorizedAccessException ex)
                {

                    MessageBox.Show(ex.Message, "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return Result.Result;
        }
        /// <summary>
        /// Adds one row unless the setting already exists or the time is below 0.001 s, returning
        /// false in both cases without a message. The add buttons raise the time first, so a false
        /// there means a duplicate.
        /// </summary>
        private bool AddPointToCurve(DataTable dataTable, double XPoint, double YPoint)
        {
            bool PointAdded = false;
            // The point is added only when no row has this setting and the time is at least
            // MIN_TIME_IN_SECONDS.
            if (dataTable.Rows.Find(XPoint) == null && YPoint >= MIN_TIME_IN_SECONDS)
            {
                try
                {
                    DataRow row;
                    row = dataTable.NewRow();
                    row[0] = XPoint;
                    row[1] = YPoint;
                    // Adding the row raises RowChanged, which queues UpdateCurveFromDataTables
                    // through BeginInvoke, so the curve list changes and the graph is redrawn
                    // after this handler returns.
                    dataTable.Rows.Add(row);
                    // Recolours the grids, since the new point can break or restore the time
                    // ordering of its neighbours.
                    CheckGridPointsAreValid();
                    Graph.Refresh();
                    PointAdded = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            return PointAdded;
        }
        /// <summary>
        /// Parses clipboard text into points for the table of the active grid. Rows split on CR or
        /// LF and columns on comma, tab or space, so a comma cannot act as a decimal mark, and CRLF
        /// produces empty rows that add nothing. Numbers are taken in pairs along a row, so "2 0.5
        /// 3 0.4" adds (2, 0.5) and (3, 0.4). A number that does not parse is dropped and shifts
        /// the pairing. An unpaired last value leaves Time null, and that row is skipped. Only the
        /// setting range and duplicates are checked, and each added row raises RowChanged and
        /// updates the curve on its own.
        /// </summary>
        private void PasteCellsFromClipboard()
        {
            if (Clipboard.ContainsText())
            {
                string txt = Clipboard.GetText();
                char[] RowDelimiter = { '\r', '\n' };
                char[] ColDelimiter = { ',', '\t',' ' };
                // Split treats every listed character as a separator on its own.
                string[] Rows = txt.Split(RowDelimiter);
                if (Rows.Length > 0)
                {
                    foreach (string r in Rows)
                    {
                        ArrayList Cells = new ArrayList();
                        string[] RowCells = r.Split(ColDelimiter);
                        if (RowCells.Length > 0)
                        {
                            foreach (string c in RowCells)
                            {
                                float f;
                                // Cells are parsed with the current culture's number format; text
                                // such as "abc" is dropped before pairing.
                                if (float.TryParse(c, out f))
                                {
                                    Cells.Add(f);
                                }
                            }
                        }
                        if (ActiveGrid == operateCurveDataGridView)
                        {
                            while (Cells.Count > 0)
                            {
                                // A new detached row starts with both columns DBNull, which the
                                // check below uses to detect a setting without a time.
                                DataRow d = dataSet1.Tables[OPERATE_TABLE].NewRow();
                                d[0] = Cells[0];
                                Cells.RemoveAt(0);
                                if (Cells.Count > 0)
                                {
                                    d[1] = Cells[0];
                                    Cells.RemoveAt(0);
                                }
                                // Operate rows need a setting above 1.0; a setting already in the
                                // table is skipped.
                                if (d[0] != DBNull.Value && d[1] != DBNull.Value && (float)d[0] > MIN_XSETTING_VALUE && dataSet1.Tables[OPERATE_TABLE].Rows.Find(d[0]) == null)
                                {
                                    // Each Rows.Add raises RowChanged on its own, so every pasted
                                    // point queues its own curve update.
                                    dataSet1.Tables[OPERATE_TABLE].Rows.Add(d);
                                }
                            }
                        }
                        else
                        {
                            while (Cells.Count > 0)
                            {
                                DataRow d = dataSet1.Tables[RESET_TABLE].NewRow();
                                d[0] = Cells[0];
                                Cells.RemoveAt(0);
                                if (Cells.Count > 0)
                                {
                                    d[1] = Cells[0];
                                    Cells.RemoveAt(0);
                                }
                                // Reset rows need a setting below 1.0, so 1.0 itself goes into
                                // neither table.
                                if (d[0] != DBNull.Value && d[1] != DBNull.Value && (float)d[0] < MAX_RESET_XSETTING && dataSet1.Tables[RESET_TABLE].Rows.Find(d[0]) == null)
                                {
                                    dataSet1.Tables[RESET_TABLE].Rows.Add(d);
                                }
                            }
                        }
                    }
                    // The graph is resized once, after every line of the clipboard has been
                    // handled.
                    Graph.AutoSizeChartToFitData();
                }
            }
        }
        /// <summary>
        /// Used by callers that do not need the export file's path.
        /// </summary>
        private SaveResult SaveActiveCurveToPointsAndCurve(bool PromptForOverwrite, bool OnlySaveIfRequired, bool AskForSave, bool SaveAs)
        {
            string Path;
            return SaveActiveCurveToPointsAndCurve(PromptForOverwrite, OnlySaveIfRequired, AskForSave, SaveAs, out Path);
        }
        /// <summary>
        /// Turns any exception from the save into a NotSavedException result instead of letting it
        /// propagate. The title is refreshed only on a normal return.
        /// </summary>
        private SaveResult SaveActiveCurveToPointsAndCurve(bool PromptForOverwrite, bool OnlySaveIfRequired, bool AskForSave, bool SaveAs, out string CurveFilePath)
        {
            CurveFilePath = null;
            try
            {
                // The SaveResult constructor rejects None, so an inner result of None would also
                // end up as a NotSavedException result.
                SaveResult res = new SaveResult(SaveActiveCurveToPointsAndCurve_Unsafe(PromptForOverwrite, OnlySaveIfRequired, AskForSave, SaveAs, out CurveFilePath));
                // Refreshed after every save attempt that returns normally, so a path chosen in
                // the save dialog shows in the title.
                UpdateCurveEditorTitle();
                return res;
            }
            catch (Exception ex)
            {
                return new SaveResult(ex);
            }
        }
        /// <summary>
        /// Writes the points file, then writes the export file beside it, using the mode's
        /// extension, when the result is Saved or NotSavedNotRequired. Example: with an extension
        /// of ".I_CRV", C:\curves\relay.pts exports to C:\curves\relay.I_CRV. An exception from the
        /// export reaches the caller after the points file has already been written.
        /// </summary>
        private SaveResult.eSaveResult SaveActiveCurveToPointsAndCurve_Unsafe(bool PromptForOverwrite, bool OnlySaveIfRequired, bool AskForSave, bool SaveAs, out string CurveFilePath)
        {
            CurveFromPointsFile CurveToSave;
            // Wrapping the result gives the Continue and ExportCurve checks below.
            SaveResult s = new SaveResult(SaveActiveCurve_Unsafe(PromptForOverwrite, OnlySaveIfRequired, AskForSave, SaveAs, out CurveToSave));
            CurveFilePath = null;
            if (s.Continue)
            {
                // On a continuing result the saved copy becomes the active curve, so its path is
                // used for the title and for later saves.
                FileProperties.CopyFrom(CurveToSave.CurveFileProperties);
                // The active curve now carries the saved path and settings, so a later save of the
                // same curve skips the file dialog.
                m_CurveEditorMode.ActiveCurve = CurveToSave;
                SetCurrentDirectoryToCurvePath(CurveToSave);
            }
            if (s.ExportCurve)
            {
                string ExportExtension = m_CurveEditorMode.ExportExtension;
                // The title passed to the export writer is the file name with the export extension
                // and no folder, for example "relay.I_CRV" for C:\curves\relay.pts.
                string TitleOne = System.IO.Path.GetFileNameWithoutExtension(CurveToSave.FilePath) + ExportExtension;
                string CurveFile = System.IO.Path.ChangeExtension(CurveToSave.FilePath, ExportExtension);
                CurveFilePath = CurveFile;
                // The export is also skipped when the mode reports the existing export file is
                // current. CurveFilePath is still set, so the send dialog can preselect it.
                if (OnlySaveIfRequired && !m_CurveEditorMode.ExportIsRequired(CurveToSave, CurveFile))
                {
                    return s.Result;
                }
                // FileMode.Create truncates an existing export file.
                System.IO.FileStream fsCurveFile = new System.IO.FileStream(CurveFile, FileMode.Create, FileAccess.Write);
                // Disposing the writer at the end of the using block also closes the underlying
                // FileStream.
                using (System.IO.StreamWriter CurveWriter = new System.IO.StreamWriter(fsCurveFile))
                {
                    if (!m_CurveEditorMode.ExportCurve(CurveToSave, CurveWriter, TitleOne))
                    {
                        // The exception leaves through the wrapper as a NotSavedException result,
                        // after the points file has already been written.
                        throw new Exception("Unknown failure while exporting curve file.");
                    }
                    CurveWriter.Close();
                }
            }
            return s.Result;
        }
        /// <summary>
        /// Makes the curve's path absolute and moves the process current directory to its folder.
        /// Any failure is ignored, and in that case the current directory is left unchanged.
        /// </summary>
        private static void SetCurrentDirectoryToCurvePath(Curve CurrentCurve)
        {
            if (CurrentCurve is CurveFromFile)
            {
                CurveFromFile curve = CurrentCurve as CurveFromFile;
                try
                {
                    // GetFullPath resolves a relative path against the current directory, and the
                    // absolute path is stored back on the curve before that directory changes.
                    curve.FilePath = System.IO.Path.GetFullPath(curve.FilePath);
                    System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(curve.FilePath);
                }
                catch
                {                    
                }
            }
        }
        /// <summary>
        /// Builds the points-file copy of the active curve and writes it. Every exit returns a
        /// definite result and never None; the caller turns an exception into NotSavedException.
        /// </summary>
        private SaveResult.eSaveResult SaveActiveCurve_Unsafe(bool PromptForOverwrite, bool OnlySaveIfRequired, bool AskForSave, bool SaveAs, out CurveFromPointsFile CurveToSave)
        {
            string SuggestedPointsFilePath;
            // A curve already read from a points file is saved as a clone of itself, keeping its
            // path.
            if (m_CurveEditorMode.ActiveCurve is CurveFromPointsFile)
            {
                // The save works on CurveToSave, which becomes the active curve only when the
                // caller receives a continuing result.
                CurveToSave = (CurveFromPointsFile)((CurveFromPointsFile)m_CurveEditorMode.ActiveCurve).Clone();
            }
            else
            {
                SuggestedPointsFilePath = string.Empty;
                if (m_CurveEditorMode.ActiveCurve is CurveFromFile)
                {
                    // Any other file-based curve is offered a .pts file beside it, so
                    // C:\curves\relay.crv suggests C:\curves\relay.pts. Overwrite is always asked
                    // because that file may already exist.
                    SuggestedPointsFilePath = System.IO.Path.ChangeExtension(((CurveFromFile)m_CurveEditorMode.ActiveCurve).FilePath, ".pts");
                    PromptForOverwrite = true;
                }
                // Every other curve is converted into a new points-file curve that records the
                // mode's name, with an empty path when it has no file of its own.
                CurveToSave = new CurveFromPointsFile(m_CurveEditorMode.ActiveCurve, SuggestedPointsFilePath, m_CurveEditorMode.ModeName);
            }
            if (SaveAs)
            {
                // Clearing the path forces the file dialog below.
                CurveToSave.FilePath = string.Empty;
            }

            // A curve can be saved when each of its two point lists holds either no points or at
            // least two, and the two are not both empty. Examples: operate 3 with reset 0 saves;
            // operate 3 with reset 1 does not; 0 with 0 does not.
            bool SaveCurveAnyway = CurveToSave.ResetCurvePoints.Count == 0 || CurveToSave.ResetCurvePoints.Count > 1;
            SaveCurveAnyway &= CurveToSave.OperateCurvePoints.Count == 0 || CurveToSave.OperateCurvePoints.Count > 1;
            SaveCurveAnyway &= CurveToSave.OperateCurvePoints.Count != 0 || CurveToSave.ResetCurvePoints.Count != 0;

            // An untitled curve that could not be saved anyway is dropped silently as
            // NotSavedUserDoesntCare. This lets callers such as form closing proceed without a
            // prompt.
            if (!SaveCurveAnyway  && string.IsNullOrEmpty(CurveToSave.FilePath))
            {
                return SaveResult.eSaveResult.NotSavedUserDoesntCare;
            }

            // The mode's name, the form's file properties and the mode's settings are written into
            // the copy before any check, so PointsFileRequiresSaving compares the file against the
            // settings as well as the points.
            UpdateCurveFromActiveModeSettings(CurveToSave);
            if (string.IsNullOrEmpty(CurveToSave.FilePath))
            {
                if (AskForSave)
                {
                    // None means the user chose Yes. AskForSave is cleared so the question is not
                    // asked again once a path is chosen.
                    SaveResult.eSaveResult A = SaveActiveCurveFile_AskForSave();
                    if (A != SaveResult.eSaveResult.None)
                    {
                        return A;
                    }
                    AskForSave = false;
                }
                // The dialog keeps its FileName after closing, and the print header and the CSV
                // export's default name read that value later.
                if (SavePointsFileDialog.ShowDialog() == DialogResult.OK)
                {
                    CurveToSave.FilePath = SavePointsFileDialog.FileName;
                }
                else
                {
                    return SaveResult.eSaveResult.NotSavedUserCanceled;
                }
            }
            // This check only runs once a path exists, so an untitled curve always reaches the
            // file dialog.
            if (OnlySaveIfRequired && !PointsFileRequiresSaving(CurveToSave))
            {
                return SaveResult.eSaveResult.NotSavedNotRequired;
            }
            SaveResult.eSaveResult b;
            // Here the question comes only after the file has been found to differ from the curve,
            // so closing an unchanged saved curve asks nothing.
            if (AskForSave)
            {
                b = SaveActiveCurveFile_AskForSave();
                if (b != SaveResult.eSaveResult.None)
                {
                    return b;
                }
            }
            // The mode decides validity, and an invalid curve is refused before any file is
            // touched.
            if (!m_CurveEditorMode.ValidCurveSettings)
            {
                MessageBox.Show("The curve has invalid configuration settings. Check the 'Configure Curve' tab for more details.", "Invalid Curve Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return SaveResult.eSaveResult.NotSavedInvalidCurve;
            }
            // Reached only for a curve that already has a path, because untitled ones returned
            // earlier.
            if (!SaveCurveAnyway)
            {
                MessageBox.Show("The curve cannot be saved because it has too few points defined.", "Error Saving Curve", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return SaveResult.eSaveResult.NotSavedInvalidCurve;
            }
            if (PromptForOverwrite)
            {
                // The question is asked only when the target file already exists; OK goes on to
                // overwrite it.
                if (System.IO.File.Exists(CurveToSave.FilePath) && MessageBox.Show(string.Format("File already exists: {0}\nOverwrite existing file?", CurveToSave.FilePath),
                    "File Exists", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                {
                    return SaveResult.eSaveResult.NotSavedNotOverwritten;
                }
            }
            // The curve's properties record the path it is being saved to.
            CurveToSave.CurveFileProperties.ProjectFile = CurveToSave.FilePath;
            // This check also recolours the grid rows. The user may still save with points marked
            // invalid.
            if (!CheckGridPointsAreValid())
            {
                DialogResult dr = MessageBox.Show("Some points appear invalid and are highlighted in pink. Continue to save anyway?", "Invalid Points Detected", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                {
                    return SaveResult.eSaveResult.NotSavedUserCanceled;
                }
            }

            // Any exception thrown while writing leaves this method and reaches the wrapper, which
            // turns it into a NotSavedException result.
            FileFormat_PointsFile.WritePointsFile(CurveToSave);
            return SaveResult.eSaveResult.Saved;
        }
        /// <summary>
        /// Writes the mode's name, the form's file properties and the mode's settings into the
        /// points-file copy about to be saved.
        /// </summary>
        private void UpdateCurveFromActiveModeSettings(CurveFromPointsFile CurveToSave)
        {
            CurveToSave.ModeNameHint = m_CurveEditorMode.ModeName;
            CurveToSave.CurveFileProperties.CopyFrom(FileProperties);
            m_CurveEditorMode.ApplySettingsToCurve(CurveToSave);
        }
        /// <summary>
        /// The mode's update event is switched off while settings are copied in, so applying them
        /// does not reload the tables part way through. The previous enabled state is restored
        /// rather than forced on, and the caller reloads once afterwards.
        /// </summary>
        private void UpdateActiveModeSettingsFromCurve(Curve NewCurve)
        {
            bool UpdateEnabled = m_CurveEditorMode.CurvePointsRequireUpdateEventEnabled;
            m_CurveEditorMode.CurvePointsRequireUpdateEventEnabled = false;
            // Properties are cleared for every curve, so loading a curve that is not a points file
            // leaves them empty.
            FileProperties.Clear();
            if (NewCurve is CurveFromPointsFile)
            {
                CurveFromPointsFile c = (CurveFromPointsFile)NewCurve;
                m_CurveEditorMode.ApplySettingsToMode(c);
                FileProperties.CopyFrom(c.CurveFileProperties);
            }
            m_CurveEditorMode.CurvePointsRequireUpdateEventEnabled = UpdateEnabled;
        }

        /// <summary>
        /// No gives NotSavedUserDoesntCare, which lets the caller go ahead; Cancel gives
        /// NotSavedUserCanceled, which stops it; Yes gives None, so the save carries on.
        /// </summary>
        private SaveResult.eSaveResult SaveActiveCurveFile_AskForSave()
        {
            System.Windows.Forms.DialogResult result = MessageBox.Show("Would you like to save the current curve?", "Save Curve", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return SaveResult.eSaveResult.NotSavedUserDoesntCare;
            }
            else if (result == DialogResult.Cancel)
            {
                return SaveResult.eSaveResult.NotSavedUserCanceled;
            }
            return SaveResult.eSaveResult.None;
        }
        /// <summary>
        /// A missing file always needs saving. Otherwise the curve is written to memory and
        /// compared with the file text, with every "File Last Modified=" line blanked in both, so a
        /// difference in that line alone does not count. Any read or write failure counts as
        /// needing a save.
        /// </summary>
        private bool PointsFileRequiresSaving(CurveFromPointsFile Curve)
        {
            // A file that does not exist yet always needs writing, so a first save is never
            // skipped.
            if (!System.IO.File.Exists(Curve.FilePath))
            {
                return true;
            }
            try
            {
                bool Result = false;
                CurveFromPointsFile PointsFileContents = new CurveFromPointsFile(Curve.FilePath);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.IO.StreamWriter Writer = new System.IO.StreamWriter(ms);
                // The curve is written into a memory stream with the same writer that saves it to
                // disk, so both texts have the same layout.
                FileFormat_PointsFile.WritePointsFile(Curve,Writer);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.StreamReader srOriginal = new System.IO.StreamReader(Curve.FilePath))
                {
                    using (System.IO.StreamReader srToSave = new System.IO.StreamReader(ms))
                    {
                        // Multiline makes ^ and $ match at each line, and . also matches a
                        // carriage return, so the whole "File Last Modified=" line becomes empty
                        // in both texts before they are compared.
                        string Original = System.Text.RegularExpressions.Regex.Replace(srOriginal.ReadToEnd(), @"^File Last Modified=.*$", string.Empty, RegexOptions.Multiline);
                        string ToSave = System.Text.RegularExpressions.Regex.Replace(srToSave.ReadToEnd(), @"^File Last Modified=.*$", string.Empty, RegexOptions.Multiline);
                        // A result of 0 means the texts are equal and the file needs no saving.
                        Result = !(String.Compare(Original, ToSave) == 0);
                        srOriginal.Close();
                        srToSave.Close();
                    }
                }
                return Result;
            }
            catch
            {
                return true;
            }
        }
        #endregion
        #region Send Curve To Relay
        /// <summary>
        /// Saves and exports the curve first. The file manager opens when that succeeds or when the
        /// operate table is empty, and it preselects the exported file when there is one.
        /// </summary>
        private void ShowSendCurveFileForm()
        {
            string Path;
            // Asks before saving, does not prompt before overwriting, and skips the write when the
            // file already matches, which still yields a continuing result.
            SaveResult res = SaveActiveCurveToPointsAndCurve(false, true, true, false, out Path);
            PossiblyReportSaveError(res);
            // The file manager also opens when the operate table is empty, even if the save did
            // not produce a continuing result.
            if (res.Continue || dataSet1.Tables[OPERATE_TABLE].Rows.Count == 0)
            {
                // The file manager is limited to files with the mode's export extension.
                Fenlelio.FileManager.FileManagerForm.FileTypeInfo[] FileTypes = new Fenlelio.FileManager.FileManagerForm.FileTypeInfo[] 
                {
                    new Fenlelio.FileManager.FileManagerForm.FileTypeInfo(m_CurveEditorMode.ExportExtension,"curve",-1)
                };
                Fenlelio.FileManager.FileManagerForm f = new Fenlelio.FileManager.FileManagerForm(FileTypes);
                f.Icon = this.Icon;
                f.Title = "Curve Files";
                // The open dialog's filter comes from the mode's file handlers.
                f.OpenDialogFilterText = AddCurve.CreateFileDialogFilterString(m_CurveEditorMode.FileHandlers, false);
                f.OpenDialogTitleText = "Select Curve File";
                if (!string.IsNullOrEmpty(Path))
                {
                    f.FileName = Path;
                }
                // Shown modally and disposed as soon as it closes.
                f.ShowDialog();
                f.Dispose();        
            }            
        }
        #endregion

        #region Misc
        #region Input Validation
        /// <summary>
        /// Returns true for characters that should be suppressed. Allowed are digits, backspace,
        /// the invariant '.' and ',', and anything typed with Ctrl or Alt held, so clipboard
        /// shortcuts still work. A minus sign and letters are blocked, and Enter is swallowed after
        /// its handler has run.
        /// </summary>
        private bool RestrictCharToNumericInput(char InputChar)
        {
            string DP = System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
            string TS = System.Globalization.NumberFormatInfo.InvariantInfo.NumberGroupSeparator;
            string c = InputChar.ToString();
            bool Handled = false;

            if (!char.IsDigit(InputChar)
                && !(InputChar == (char)8)
                && !c.Equals(DP)
                && !c.Equals(TS)
                && (ModifierKeys & (Keys.Control | Keys.Alt)) == 0)
            {
                Handled = true;
            }
            return Handled;

        }
        #endregion
        #endregion

        #endregion
        #region Event Handlers

        /// <summary>
        /// Reloads the tables as well as the graph, since the settings that change the times in the
        /// tables have changed.
        /// </summary>
        private void m_CurveEditorMode_CurvePointsRequireUpdateEvent(object sender, EventArgs e)
        {
            LoadActiveCurveAndReferenceCurves(true, false);
        }
        private void CurveEditor_Load(object sender, EventArgs e)
        {
            // Load only builds the editor; Shown later fits the graph to the data.
            InitialiseCurveEditor();
        }
        /// <summary>
        /// Saves only when something changed, asking first. After an exception the user decides
        /// whether to close anyway. Otherwise the form stays open unless the result lets the caller
        /// continue, so Cancel, invalid settings or a refused overwrite keep it open.
        /// </summary>
        private void CurveEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No overwrite prompt, skip when unchanged, ask first, and no Save As; an unchanged
            // curve with a file therefore closes without a question.
            SaveResult Result = SaveActiveCurveToPointsAndCurve(false, true, true, false);
            if (PossiblyReportSaveError(Result) == SaveResult.eSaveResult.NotSavedException)
            {
                DialogResult dr = MessageBox.Show("Continue to close?", "Curve Not Saved", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // Cancel in this question keeps the form open; OK lets it close without saving.
                e.Cancel = dr == DialogResult.Cancel;
            }
            else
            {

                e.Cancel = !Result.Continue;
            }
        }
        #region Reset Curve Editing
        /// <summary>
        /// Reset settings must be below 1.0. Times below 0.001 s are raised as for operate points.
        /// </summary>
        private void addResetPointButton_Click(object sender, EventArgs e)
        {
            addResetPointErrorProvider.SetIconAlignment(addResetPointLabel, ErrorIconAlignment.MiddleLeft);
            double xSetting = 0, Time = 0;

            // When the first box does not parse, the second is not parsed at all, and the same
            // message covers both cases.
            if (!double.TryParse(resetxSettingTextBox.Text, out xSetting) || !double.TryParse(resetTimeTextBox.Text, out Time))
            {
                addResetPointLabel.Text = "Both boxes must contain positive numbers.";
                addResetPointErrorProvider.SetError(addResetPointLabel, "Both xSetting and Time boxes must contain positive numbers.");
                addResetPointLabel.Left = 20;
                return;
            }
            // The setting range is checked before the time, so a bad setting is reported even when
            // the time is also out of range.
            if (xSetting >= MAX_RESET_XSETTING)
            {
                addResetPointLabel.Text = "x Multiple of Setting value must be less than " + MAX_RESET_XSETTING.ToString();
                addResetPointErrorProvider.SetError(addResetPointLabel, "x Multiple of Setting Value is invalid.\nIt must be < " + MAX_RESET_XSETTING.ToString());
                addResetPointLabel.Left = 20;
                return;
            }
            try
            {
                if (Time < MIN_TIME_IN_SECONDS)
                {
                    Time = MIN_TIME_IN_SECONDS;
                }
                // When the mode does not allow a reset curve, nothing is added and the label is
                // left as it was.
                if (!m_CurveEditorMode.AllowResetCurve )
                {
                   return;
                }
                if (AddPointToCurve(dataSet1.Tables[RESET_TABLE], xSetting, Time))
                {
                    addResetPointErrorProvider.Clear();
                    addResetPointLabel.Left = 2;
                    addResetPointLabel.Text = "Added Point " + xSetting.ToString() + ", " + Time.ToString();
                    resetxSettingTextBox.Text = "";
                    resetTimeTextBox.Text = "";
                    // Clears both boxes and puts the cursor back in the setting box for the next
                    // point.
                    ActiveControl = resetxSettingTextBox;
                }
                else
                {
                    addResetPointLabel.Text = "A value of " + xSetting.ToString() + " is already present in the grid.";
                    addResetPointErrorProvider.SetError(addResetPointLabel, "A time already exists for " + xSetting.ToString() + " in the grid.\nEither enter a different value or edit the value in the grid.");
                    addResetPointLabel.Left = 20;
                }
            }
            catch (Exception ex)
            {
                // An exception from adding the row is written to the console and shown as the
                // label's text.
                Console.WriteLine(ex.Message);
                addResetPointLabel.Text = ex.Message;
            }
        }
        /// <summary>
        /// Matched on the tab captions set in the designer. Selecting the Configure Curve tab
        /// leaves ActiveGrid as it was.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // Compared with the captions, so renaming a tab in the designer would stop ActiveGrid
            // from following it.
            if (e.TabPage.Text == "Operate Curve Points")
            {
                ActiveGrid = operateCurveDataGridView;
            }
            else if (e.TabPage.Text == "Reset Curve Points")
            {
                ActiveGrid = resetCurveDataGridView;
            }
        }
        #endregion
        private void sendCurveToRelayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSendCurveFileForm();
        }
        private void opreateCurveDataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // The row's error text is cleared once the cell's value has passed validation.
            operateCurveDataGridView.Rows[e.RowIndex].ErrorText = string.Empty;
        }
        #region Toolbar Button Handlers

        /// <summary>
        /// Empties both tables. The empty curve is then loaded as an import, which keeps the active
        /// curve's path and title while clearing its points and settings.
        /// </summary>
        private void ToolStripButtonClear_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Are you sure you want to clear the current curve?", "Clear Curve", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // Removes the rows from both tables; the curve's own points are then emptied by
                // the import below.
                dataSet1.Clear();
                // Clearing the dialogs' file names also blanks the file name in the print header
                // and the CSV export's default name.
                SavePointsFileDialog.FileName = "";
                SaveCurveFileDialog.FileName = "";
                AddPointLabel.Text = "";
                addResetPointLabel.Text = "";
                xSettingTextbox.Clear();
                TimeTextbox.Clear();
                resetxSettingTextBox.Clear();
                resetTimeTextBox.Clear();
                addOperatePointErrorProvider.Clear();
                addResetPointErrorProvider.Clear();
                // The counts are shown again straight away; LoadNewCurve below sets them again
                // once the empty curve has loaded.
                NumPointsLabel.Text = "Operate Points: " + operateCurveDataGridView.Rows.Count.ToString();
                numResetPointsLabel.Text = "Reset Points:" + resetCurveDataGridView.Rows.Count.ToString();
                FileProperties.Clear();

                m_CurveEditorMode.ClearCurveSettings();
                // Import with an empty Curve empties the existing point lists and keeps the active
                // curve's path.
                LoadNewCurve(new Curve(),true);
            }
        }
        #endregion
        #region Form Level Event Handlers
        private void CurveEditorForm_Shown(object sender, EventArgs e)
        {
            // Fits the graph to the data once the form is on screen at its final size.
            Graph.AutoSizeChartToFitData();
            Graph.Invalidate();
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing goes through FormClosing, which offers to save first.
            Close();
        }
        private void configureRefernceCurvesToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // The dialog receives the form's reference list and the active mode.
            ReferenceCurves f = new ReferenceCurves(ReferenceCurves, m_CurveEditorMode);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The graph is fitted only when the dialog returns OK.
                Graph.AutoSizeChartToFitData();
            }
            f.Dispose();
            // Redrawn whatever the dialog's result, so the graph always shows the reference list
            // as it now stands.
            LoadActiveCurveAndReferenceCurves(false, false);
        }
        #region Toolbar Button Handlers
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was shown modally.
            this.DialogResult = DialogResult.Cancel;
        }        
        private void SendToRelayButton_Click(object sender, EventArgs e)
        {
            ShowSendCurveFileForm();
        }
        private void ToolStripButtonImport_Click(object sender, EventArgs e)
        {
            LoadOrImportCurveFromAddCurveDialog(true);
        }
        #endregion
        #region Main Menu Handlers
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A save without a question or an overwrite prompt; an unchanged file is not written
            // again, though an export is still considered.
            SaveResult t = SaveActiveCurveToPointsAndCurve(false, true, false, false);
            PossiblyReportSaveError(t);
        }
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save As clears the path, so the points file dialog always opens and chooses the new
            // file.
            SaveResult t = SaveActiveCurveToPointsAndCurve(false, true, false, true);
            PossiblyReportSaveError(t);
        }

        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Checked first so that a missing manual shows an error box instead of a failed
            // process start.
            if (System.IO.File.Exists(HelpFilePath))
            {
                System.Diagnostics.Process.Start(HelpFilePath);
            }
            else
            {
                MessageBox.Show("Cannot find help file.", "Help file not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AboutBox a = new AboutBox();
            a.ShowDialog();
        }
        #endregion
        /// <summary>
        /// Fires for each deleted row that is not part of a bulk delete.
        /// </summary>
        private void CurveEditorForm_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Tables listed in m_CurrentUpdatingTables are being loaded or bulk-deleted. Their
            // per-row events are skipped, and the code doing that work runs a single update at the
            // end.
            if (m_CurrentUpdatingTables.Contains(sender))
            {
                return;
            }
            // Deletions are pushed back at once, not through BeginInvoke as changes are.
            UpdateCurveFromDataTables();
        }
        private void CurveEditorForm_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (m_CurrentUpdatingTables.Contains(sender))
            {
                return;
            }
            // AcceptChanges in UpdateCurveFromDataTables raises RowChanged for every committed
            // row, and that row is then Unchanged. Returning here stops those events from
            // re-entering the update.
            if (e.Row.RowState == DataRowState.Unchanged)
            {
                return;
            }
            // Run after the grid has finished committing its cell: accepting the changes while the
            // grid still moves its current cell makes Mono's DataGridView fail.
            BeginInvoke(new MethodInvoker(UpdateCurveFromDataTables));

        }
        /// <summary>
        /// The Delete key removes the selected rows only when no cell is being edited, so Delete
        /// inside a cell edit still acts on the cell's text.
        /// </summary>
        private void opreateCurveDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (operateCurveDataGridView.SelectedRows.Count > 0)
                {
                    if (!operateCurveDataGridView.IsCurrentCellInEditMode)
                    {
                        // A confirmed delete marks the key handled, so the grid does no further
                        // handling of it.
                        e.Handled = DeleteSelectedRowsFromOperateGrid();
                    } 
                }
            }
        }
        #region Status Bar Help Text Handlers
        private void Graph_MouseEnter(object sender, EventArgs e)
        {
            // Mouse and zoom hints shown while the pointer is over the graph.
            StatusBarHelpText.Text = "Mouse Wheel to zoom. Left Mouse + Drag to pan. SHIFT + Mouse Mouse to zoom to rectangle. Right click for more options.";
            // Gives the graph focus on entry so that mouse wheel zoom reaches it.
            ActiveControl = Graph;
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
        #region Graph Mouse Events
        private void Graph_MouseUp(object sender, MouseEventArgs e)
        {
        }
        private void Graph_MouseDown(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// In add-points mode a double click adds the point under the cursor. Settings below 1.0 go
        /// to the reset table, settings above 1.0 go to the operate table, and exactly 1.0 adds
        /// nothing. Times are not raised here, so a click below 0.001 s is ignored.
        /// </summary>
        private void Graph_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (EditPointsButton.Checked)
            {
                double edt_x, edt_y;
                // Converts the click's pixel position into axis values on the current scales.
                Graph.GetCurrentMouseCoordinates(out edt_x, out edt_y, e.X, e.Y);
                // The reset table is tried first, so a setting below 1.0 never reaches the operate
                // table even when reset curves are not allowed.
                if (edt_x < MAX_RESET_XSETTING && m_CurveEditorMode.AllowResetCurve)
                {
                    AddPointToCurve(dataSet1.Tables[RESET_TABLE], edt_x, edt_y);
                }
                else if (edt_x > MIN_XSETTING_VALUE && m_CurveEditorMode.AllowOperateCurve)
                {
                    AddPointToCurve(dataSet1.Tables[OPERATE_TABLE], edt_x, edt_y);
                    
                }
            }
        }
        /// <summary>
        /// Shows the graph coordinates under the pointer in the status bar.
        /// </summary>
        private void Graph_MouseMove(object sender, MouseEventArgs e)
        {
            if (Graph != null)
            {
                double dX, dY;
                Graph.GetCurrentMouseCoordinates(out dX, out dY, e.X, e.Y);
                // F5 gives five decimal places in the current culture, for example
                // "2.50000,0.10000".
                XYStatusLabel.Text = dX.ToString("F5") + "," + dY.ToString("F5");
            }
            else
            {
                XYStatusLabel.Text = "0.00000,0.00000";
            }
        }
        #endregion
        #region Graph Toolbar
        /// <summary>
        /// The log and linear items act like a radio pair: each handler checks its own item and
        /// unchecks the other.
        /// </summary>
        private void logXToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Graph.XAxisType = GraphControl.GraphControl.AxisType.Log;
            logXToolStripMenuItem.Checked = true;
            linearXToolStripMenuItem.Checked = false;
            // A log axis needs a positive start, so it starts at 0.01; linear axes start at 0.
            Graph.StartXAxis = 0.01;
            Graph.AutoSizeChartToFitData();
        }
        private void linearXToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Graph.XAxisType = GraphControl.GraphControl.AxisType.Linear;
            logXToolStripMenuItem.Checked = false;
            linearXToolStripMenuItem.Checked = true;
            Graph.StartXAxis = 0.0;
            Graph.AutoSizeChartToFitData();
        }
        private void logYToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.YAxisType = GraphControl.GraphControl.AxisType.Log;
            logYToolStripMenuItem.Checked = true;
            linearYToolStripMenuItem.Checked = false;
            // The log Y axis starts at 0.01 here, not at the 0.001 s used when the graph is first
            // built.
            Graph.StartYAxis = 0.01;
            Graph.AutoSizeChartToFitData();
        }
        private void linearYToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.YAxisType = GraphControl.GraphControl.AxisType.Linear;
            logYToolStripMenuItem.Checked = false;
            linearYToolStripMenuItem.Checked = true;
            Graph.StartYAxis = 0.0;
            Graph.AutoSizeChartToFitData();
        }

        private void setScaleToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.AutoSizeChartToFitData();
        }
        /// <summary>
        /// Redraws only; the tables are left alone.
        /// </summary>
        private void DisplayPlottedCurveMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            LoadActiveCurveAndReferenceCurves(false, false);
        }
        private void DisplayPlottedCurvePointsMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // The toolbar button follows the menu item. Clicking the button flips the item, and
            // the item's CheckStateChanged then redraws.
            TogglePlottedPointsButton.Checked = DisplayPlottedCurvePointsMenuItem.Checked;
            LoadActiveCurveAndReferenceCurves(false, false);
        }
        private void TogglePlottedPointsButton_Click(object sender, EventArgs e)
        {
            // Flips the menu item, whose CheckStateChanged handler redraws and updates this
            // button.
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
        /// <summary>
        /// Stamps five boxed lines, 300 wide, at the top right of the graph's print area. A
        /// modification date that was never set (MinValue) prints as today's date.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Font TextFont = new Font("Arial", 9.0f);
            Rectangle Rec = new Rectangle();
            Rec.Width = 300;
            // Each box is one line of text plus 2 pixels tall.
            Rec.Height = (int)(TextFont.GetHeight()) + 2;
            RectangleF RFull = Graph.InsidePrintRectangle;
            // Boxes are aligned to the right edge of the printed graph area, starting at its top.
            Rec.X = (int)(RFull.Right) - Rec.Width;
            Rec.Y = (int)Graph.InsidePrintRectangle.Y;
            e.Graphics.FillRectangle(Brushes.White, Rec);
            e.Graphics.DrawRectangle(Pens.Black, Rec);
            // The file name comes from the points save dialog, so it stays blank for a curve that
            // was never saved through that dialog.
            e.Graphics.DrawString("FILE: " + Path.GetFileName(SavePointsFileDialog.FileName), TextFont, Brushes.Black, Rec);
            Rec.Y += Rec.Height;
            e.Graphics.FillRectangle(Brushes.White, Rec);
            e.Graphics.DrawRectangle(Pens.Black, Rec);
            e.Graphics.DrawString("COMPANY: " + FileProperties.Company, TextFont, Brushes.Black, Rec);
            Rec.Y += Rec.Height;
            e.Graphics.FillRectangle(Brushes.White, Rec);
            e.Graphics.DrawRectangle(Pens.Black, Rec);
            e.Graphics.DrawString("AUTHOR: " + FileProperties.Author, TextFont, Brushes.Black, Rec);
            Rec.Y += Rec.Height;
            e.Graphics.FillRectangle(Brushes.White, Rec);
            e.Graphics.DrawRectangle(Pens.Black, Rec);
            e.Graphics.DrawString("VERSION: " + FileProperties.Version, TextFont, Brushes.Black, Rec);
            Rec.Y += Rec.Height;
            e.Graphics.FillRectangle(Brushes.White, Rec);
            e.Graphics.DrawRectangle(Pens.Black, Rec);
            DateTime Timestamp = FileProperties.ProjectModifiedDate;
            if (Timestamp == DateTime.MinValue)
            {
                Timestamp = DateTime.Now;
            }
            // The date is printed in the current culture's short date format.
            e.Graphics.DrawString("DATE MODIFIED: " + Timestamp.ToShortDateString(), TextFont, Brushes.Black, Rec);
        }
        #endregion
        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Graph.PageSetup();
        }
        private void viewLegendToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            // Redraws at once so the legend shows or hides immediately.
            Graph.IsLegendVisible = viewLegendToolStripMenuItem.Checked;
            Graph.Refresh();
        }
        #region Edit Menu mnu_Edit
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Walks down nested split containers to the focused control. Grid rows are copied as
            // "setting<TAB>time" lines, which PasteCellsFromClipboard can read back.
            Control c = this.ActiveControl;
            if (c != null)
            {
                // The descent only starts when the form's own active control is a split container.
                while (c as SplitContainer != null && this.ActiveControl as SplitContainer != null)
                {
                    c = (c as SplitContainer).ActiveControl;
                }
                if (c as TextBox != null)
                {
                    TextBox t = (TextBox)c;
                    t.Copy();
                }
                else if (c as GraphControl.GraphControl != null)
                {
                    Graph.Copy();
                }
                else if (c as DataGridView != null)
                {
                    string StringToCopy = "";
                    foreach (DataGridViewRow r in ActiveGrid.SelectedRows)
                    {
                        // Each copied row ends with a single line feed.
                        StringToCopy += r.Cells[0].Value.ToString() + "\t" + r.Cells[1].Value.ToString() + "\n";
                    }
                    if (StringToCopy != "")
                    {
                        Clipboard.SetText(StringToCopy);
                    }
                }
            }
        }
        /// <summary>
        /// Only text boxes support cut here; grid rows are cut through the grid's context menu.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Control c = this.ActiveControl;
            if (c != null)
            {
                while (c as SplitContainer != null && this.ActiveControl as SplitContainer != null)
                {
                    c = (c as SplitContainer).ActiveControl;
                }
                if (c as TextBox != null)
                {
                    TextBox t = (TextBox)c;
                    t.Cut();
                }
            }
        }
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Control c = this.ActiveControl;
            if (c != null)
            {
                while (c as SplitContainer != null && this.ActiveControl as SplitContainer != null)
                {
                    c = (c as SplitContainer).ActiveControl;
                }
                if (c as TextBox != null)
                {
                    TextBox t = (TextBox)c;
                    t.Paste();
                }
                else if (c as DataGridView != null)
                {
                    // Pastes into the table of ActiveGrid, not into the control found above.
                    PasteCellsFromClipboard();
                }
            }
        }
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Looks at most two split containers deep.
            Control c = this.ActiveControl;
            if (c != null)
            {
                if (c as SplitContainer != null)
                {
                    SplitContainer s = (SplitContainer)c;
                    c = s.ActiveControl;
                }
                if (c as SplitContainer != null)
                {
                    SplitContainer s = (SplitContainer)c;
                    c = s.ActiveControl;
                }
                if (c as TextBox != null)
                {
                    TextBox t = (TextBox)c;
                    t.SelectAll();
                }
                else if (c as DataGridView != null)
                {
                    // Selects all rows of ActiveGrid.
                    ActiveGrid.SelectAll();
                }
            }
        }
        #endregion
        #region Operate Curve Grid/Table
        #region Grid Context Menu mnu_GridContext
        /// <summary>
        /// Context menu commands work on ActiveGrid, whichever grid the menu was opened from.
        /// </summary>
        private void GridContextMenuPasteButton_Click(object sender, EventArgs e)
        {
            PasteCellsFromClipboard();
        }
        private void GridContextMenuCopyButton_Click(object sender, EventArgs e)
        {
            string StringToCopy = "";
            foreach (DataGridViewRow r in ActiveGrid.SelectedRows)
            {
                StringToCopy += r.Cells[0].Value.ToString() + "\t" + r.Cells[1].Value.ToString() + "\n";
            }
            if (StringToCopy != "")
            {
                Clipboard.SetText(StringToCopy);
            }
        }

        private void GridContextMenuCutButton_Click(object sender, EventArgs e)
        {
            string StringToCopy = "";
            foreach (DataGridViewRow r in ActiveGrid.SelectedRows)
            {
                StringToCopy += r.Cells[0].Value.ToString() + "\t" + r.Cells[1].Value.ToString() + "\n";
            }
            if (StringToCopy != "")
            {
                Clipboard.SetText(StringToCopy);
            }
            // The text is copied before the delete is confirmed, so answering No still leaves the
            // rows on the clipboard.
            DeleteSelectedRowsFromActiveGrid();
        }
        private void GridContextMenuSelectAllButton_Click(object sender, EventArgs e)
        {
            ActiveGrid.SelectAll();
        }
        /// <summary>
        /// Unlike the cut command, this checks both grids by name and does nothing for any other
        /// grid.
        /// </summary>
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
        #endregion
        #endregion
        private void omicronDCCFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports the active curve with the active mode's settings to a file the user chooses.
            SaveFileDialog sfdDcc = new SaveFileDialog();
            sfdDcc.Filter = "Omicron DCC File (*.dcc)|*.dcc";
            if (sfdDcc.ShowDialog() == DialogResult.OK)
            {
                string FileName = sfdDcc.FileName;
                // Any write failure is reported by file name only, with the detail sent to the
                // console.
                try
                {
                    // StreamWriter creates the file or overwrites an existing one.
                    using (StreamWriter DCCWriter = new StreamWriter(FileName))
                    {
                        try
                        {
                            FileFormat_OmicronDcc.WriteDccFile(m_CurveEditorMode.ActiveCurve, m_CurveEditorMode, FileName, DCCWriter);
                            MessageBox.Show("Successfully exported to DCC File " + sfdDcc.FileName, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        finally
                        {
                            DCCWriter.Close();
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The file name is shown; the exception's message goes only to the console.
                    MessageBox.Show("Error creating DCC file " + sfdDcc.FileName + ".", "Error exporting file.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Console.WriteLine("The DCC file could not be written to:");
                    Console.WriteLine(exc.Message);
                }
            }
        }
        private void cSVFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfdCSV = new SaveFileDialog();
            sfdCSV.Filter = "Comma Separated Value File (*.csv)|*.csv";
            // The default name is taken from the points file's name.
            sfdCSV.FileName = Path.GetFileNameWithoutExtension(SavePointsFileDialog.FileName);

            // Follows the same write and report pattern as the .dcc export.
            if (sfdCSV.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(sfdCSV.FileName))
                    {
                        try
                        {
                            FileFormat_CSV.WriteCsvFile(m_CurveEditorMode.ActiveCurve, m_CurveEditorMode, sfdCSV.FileName, sw);
                            MessageBox.Show("Successfully exported to CSV File " + sfdCSV.FileName, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        finally
                        {
                            sw.Close();
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Error creating CSV file " + sfdCSV.FileName + ".", "Error exporting file.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Console.WriteLine("The CSV file could not be written to:");
                    Console.WriteLine(exc.Message);
                }
            }
        }
        /// <summary>
        /// Keeps the toolbar button's checked state in step with the menu item.
        /// </summary>
        private void doubleClickToAddPointsToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
        {
            EditPointsButton.Checked = EditPointsModeToolStripMenuItem.Checked;
        }
        /// <summary>
        /// The button sets the menu item, whose CheckStateChanged then sets the button to the same
        /// value, so the pair cannot loop.
        /// </summary>
        private void EditPointsModeButton_Click(object sender, EventArgs e)
        {
            EditPointsModeToolStripMenuItem.Checked = EditPointsButton.Checked;
        }
        /// <summary>
        /// Operate settings must exceed 1.0. Times below 0.001 s are raised to 0.001 rather than
        /// rejected, so AddPointToCurve's own time check passes; entering (2, 0) adds (2, 0.001).
        /// </summary>
        private void AddPointButton_Click(object sender, EventArgs e)
        {
            // The error icon is placed to the left of the label, which is why the label moves
            // right on errors.
            addOperatePointErrorProvider.SetIconAlignment(AddPointLabel, ErrorIconAlignment.MiddleLeft);
            double xSetting = 0, Time = 0;
            if (!double.TryParse(xSettingTextbox.Text, out xSetting) || !double.TryParse(TimeTextbox.Text, out Time))
            {
                AddPointLabel.Text = "Both boxes must contain positive numbers.";
                addOperatePointErrorProvider.SetError(AddPointLabel, "Both xSetting and Time boxes must contain positive numbers.");
                // The label moves right to make room for the error icon aligned to its left; a
                // value of 2 restores it on success.
                AddPointLabel.Left = 20;
                return;
            }
            // A setting of exactly 1.0 is refused here, just as in the grid and the paste code.
            if (xSetting <= MIN_XSETTING_VALUE)
            {
                AddPointLabel.Text = "x Multiple of Setting value must be greater than " + MIN_XSETTING_VALUE.ToString();
                addOperatePointErrorProvider.SetError(AddPointLabel, "x Multiple of Setting Value is invalid.\nIt must be > " + MIN_XSETTING_VALUE.ToString());
                AddPointLabel.Left = 20;
                return;
            }
            try
            {
                if (Time < MIN_TIME_IN_SECONDS)
                {
                    Time = MIN_TIME_IN_SECONDS;
                }
                // When the mode does not allow an operate curve, nothing is added and the label is
                // left as it was.
                if (!m_CurveEditorMode.AllowOperateCurve)
                {
                    return;
                }
                if (AddPointToCurve(dataSet1.Tables[OPERATE_TABLE], xSetting, Time))
                {
                    addOperatePointErrorProvider.Clear();
                    AddPointLabel.Left = 2;
                    AddPointLabel.Text = "Added Point " + xSetting.ToString() + ", " + Time.ToString();
                    xSettingTextbox.Text = "";
                    TimeTextbox.Text = "";
                    // Moves focus back to the setting box for the next point.
                    ActiveControl = xSettingTextbox;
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
            // Enter adds the point as if the button had been clicked. Focus returns to the x box
            // only when the add succeeds.
            if (e.KeyChar == '\r')
            {
                // Focus moves to the add button before the click handler runs, and the handler
                // moves it back to the setting box only on success.
                ActiveControl = AddPointButton;
                AddPointButton_Click(sender, e);
            }
            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }
        private void TimeTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ActiveControl = AddPointButton;
                AddPointButton_Click(sender, e);
            }
            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }
        private void GridContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cut, Copy and Delete are enabled only while ActiveGrid has selected rows; Paste and
            // Select All stay enabled.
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

            // With no rows selected, the delete item keeps its previous text.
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
            // Header cells report an index of -1, so right clicks on headers select nothing.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
            {
                ActiveGrid.Rows[e.RowIndex].Selected = true;
            }
        }
        /// <summary>
        /// Edits FileProperties, which is also what a later save copies into the points file.
        /// </summary>
        private void filePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FilePropertiesForm f = new FilePropertiesForm(FileProperties);
            f.ShowDialog();
        }
        private void opreateCurveDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string ErrorText;
            double dTest;
            // The message depends on whether the cell's current value parses as a number; for the
            // setting column both messages mention uniqueness, matching the table's unique key.
            if (double.TryParse(operateCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out dTest))
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorText = "xSetting value must be a unique positive numeric value > " + MIN_XSETTING_VALUE;
                }
                else
                {
                    ErrorText = "Time value must be a positive numeric value. ESC to cancel change.";
                }
            }
            else
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorText = "xSetting value is must be unique. ESC to cancel change.";
                }
                else
                {
                    ErrorText = e.Exception.Message;
                }
            }
            operateCurveDataGridView.Rows[e.RowIndex].ErrorText = ErrorText;
            e.Cancel = true;

        }
        /// <summary>
        /// Operate settings must exceed 1.0 and times must be at least 0.001 s, and text that does
        /// not parse is refused. Cancelling keeps the edit open until the value is corrected or ESC
        /// is pressed.
        /// </summary>
        private void opreateCurveDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double dValue;
            // FormattedValue is the text typed into the cell, so it is checked before it is
            // converted to the float column. Example: 1 in the setting column or 0.0005 in the
            // time column is refused.
            if (double.TryParse(e.FormattedValue.ToString(), out dValue))
            {
                if (dValue <= MIN_XSETTING_VALUE && e.ColumnIndex == 0)
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "xSetting value must be > " + MIN_XSETTING_VALUE.ToString() + "\nPress ESC to cancel.";
                    e.Cancel = true;
                }
                else if (dValue < MIN_TIME_IN_SECONDS && e.ColumnIndex == 1)
                {
                    operateCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be at least " + MIN_TIME_IN_SECONDS.ToString() + " seconds.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
            }
            else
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
        #region Reset Curve Setup
        /// <summary>
        /// Same rule as the operate grid: Delete removes rows only when no cell is being edited.
        /// </summary>
        private void resetCurveDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (resetCurveDataGridView.SelectedRows.Count > 0)
                {
                    if (!resetCurveDataGridView.IsCurrentCellInEditMode)
                    {
                        e.Handled = DeleteSelectedRowsFromResetGrid();
                    }
                }
            }
        }
        private void resetCurveDataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            resetCurveDataGridView.Rows[e.RowIndex].ErrorText = string.Empty;
            // Repaints the graph after a reset cell has passed validation.
            Graph.Invalidate();
        }
        /// <summary>
        /// Reset settings must be below 1.0, with the same time and parsing rules as the operate
        /// grid.
        /// </summary>
        private void resetCurveDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            double dValue;
            if (double.TryParse(e.FormattedValue.ToString(), out dValue))
            {
                // A setting of exactly 1.0 is refused, since reset settings must be below it.
                if (dValue >= MAX_RESET_XSETTING && e.ColumnIndex == 0)
                {
                    resetCurveDataGridView.Rows[e.RowIndex].ErrorText = "xSetting value must be < " + MAX_RESET_XSETTING.ToString() + "\nPress ESC to cancel.";
                    e.Cancel = true;
                }
                else if (dValue < MIN_TIME_IN_SECONDS && e.ColumnIndex == 1)
                {
                    resetCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be at least " + MIN_TIME_IN_SECONDS.ToString() + " seconds.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
            }
            else
            {
                if (e.ColumnIndex == 0)
                {
                    resetCurveDataGridView.Rows[e.RowIndex].ErrorText = "x Multiple of Setting must be a number.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
                else
                {
                    resetCurveDataGridView.Rows[e.RowIndex].ErrorText = "Time must be a number.\nPress ESC to cancel.";
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Clears the row error when editing ends, including when ESC cancels the edit.
        /// </summary>
        private void resetCurveDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            resetCurveDataGridView.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Keeps the cell in edit mode. The message depends on whether the cell's current value
        /// parses.
        /// </summary>
        private void resetCurveDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            string ErrorText;
            double dTest;
            if (double.TryParse(resetCurveDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out dTest))
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorText = "xSetting value must be a unique positive numeric value < " + MAX_RESET_XSETTING;
                }
                else
                {
                    ErrorText = "Time value must be a positive numeric value. ESC to cancel change.";
                }
            }
            else
            {
                if (e.ColumnIndex == 0)
                {
                    ErrorText = "xSetting value is must be unique. ESC to cancel change.";
                }
                else
                {
                    ErrorText = e.Exception.Message;
                }
            }
            resetCurveDataGridView.Rows[e.RowIndex].ErrorText = ErrorText;
            e.Cancel = true;
        }
        /// <summary>
        /// A right click selects the row under the cursor, so the context menu acts on that row.
        /// </summary>
        private void resetCurveDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.Button == MouseButtons.Right)
            {
                resetCurveDataGridView.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Enter adds the reset point through the same handler as the button; the key filter below
        /// then swallows it.
        /// </summary>
        private void resetxSettingTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ActiveControl = addResetPointButton;
                addResetPointButton_Click(sender, e);
            }
            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }

        private void resetTimeTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ActiveControl = addResetPointButton;
                addResetPointButton_Click(sender, e);
            }
            e.Handled = RestrictCharToNumericInput(e.KeyChar);
        }
        #endregion
        #endregion
        #region Windows Designer Generated Code (*ABSOLUTELY DO NOT TOUCH!!!!!!!!!!!*)
        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls and the two tables. Both tables have float columns and a unique
        /// primary key on MultipleOfSetting, the grids read from views sorted by setting ascending,
        /// and only the operate table forbids a null time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveEditor.CurveEditorForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.XYStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusBarHelpText = new System.Windows.Forms.ToolStripStatusLabel();
            this.Tooltip = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importCurveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cSVFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.omicronDCCFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearCurvePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.sendCurveToRelayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.EditPointsModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linearXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logYToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linearYToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.plottedCurveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DisplayPlottedCurveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DisplayPlottedCurvePointsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.viewLegendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setScaleToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.referenceCurvesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConfigureReferenceCurveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.OperateCurveTable = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataSet1 = new System.Data.DataSet();
            this.ResetCurveTable = new System.Data.DataTable();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.SaveCurveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SavePointsFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.MainToolbar = new System.Windows.Forms.ToolStrip();
            this.ToolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.PrintPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.EditPointsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.ZoomInButton = new System.Windows.Forms.ToolStripButton();
            this.ZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this.DefaultScaleButton = new System.Windows.Forms.ToolStripButton();
            this.TogglePlottedPointsButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.ConfigReferenceCurvesButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.operateCurvePointsTabPage = new System.Windows.Forms.TabPage();
            this.operateCurveDataGridView = new System.Windows.Forms.DataGridView();
            this.multipleOfSettingDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.GridContextMenuCutButton = new System.Windows.Forms.ToolStripMenuItem();
            this.GridContextMenuCopyButton = new System.Windows.Forms.ToolStripMenuItem();
            this.GridContextMenuPasteButton = new System.Windows.Forms.ToolStripMenuItem();
            this.GridContextMenuSelectAllButton = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.GridContextMenuDeleteButton = new System.Windows.Forms.ToolStripMenuItem();
            this.operateCurveDataView = new System.Data.DataView();
            this.addOperatePointPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.AddPointLabel = new System.Windows.Forms.Label();
            this.xSettingTextbox = new System.Windows.Forms.TextBox();
            this.NumPointsLabel = new System.Windows.Forms.Label();
            this.AddPointButton = new System.Windows.Forms.Button();
            this.TimeTextbox = new System.Windows.Forms.TextBox();
            this.resetCurveTabPage = new System.Windows.Forms.TabPage();
            this.resetCurveDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.resetCurveDataView = new System.Data.DataView();
            this.addResetPointPanel = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.addResetPointLabel = new System.Windows.Forms.Label();
            this.resetxSettingTextBox = new System.Windows.Forms.TextBox();
            this.numResetPointsLabel = new System.Windows.Forms.Label();
            this.addResetPointButton = new System.Windows.Forms.Button();
            this.resetTimeTextBox = new System.Windows.Forms.TextBox();
            this.ConfigureCurve = new System.Windows.Forms.TabPage();
            this.addOperatePointErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.resetGraphView = new System.Data.DataView();
            this.addResetPointErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusStrip1.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OperateCurveTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResetCurveTable)).BeginInit();
            this.MainToolbar.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.operateCurvePointsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.operateCurveDataGridView)).BeginInit();
            this.GridContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.operateCurveDataView)).BeginInit();
            this.addOperatePointPanel.SuspendLayout();
            this.resetCurveTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resetCurveDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetCurveDataView)).BeginInit();
            this.addResetPointPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addOperatePointErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetGraphView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addResetPointErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.XYStatusLabel,
            this.StatusBarHelpText});
            this.statusStrip1.Location = new System.Drawing.Point(0, 617);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(901, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // XYStatusLabel
            // 
            this.XYStatusLabel.BackColor = System.Drawing.Color.Black;
            this.XYStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.XYStatusLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.XYStatusLabel.ForeColor = System.Drawing.Color.Yellow;
            this.XYStatusLabel.Name = "XYStatusLabel";
            this.XYStatusLabel.Size = new System.Drawing.Size(104, 17);
            this.XYStatusLabel.Text = "0.00000,0.00000";
            this.XYStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.XYStatusLabel.ToolTipText = "Cursor Co-Ordinates";
            // 
            // StatusBarHelpText
            // 
            this.StatusBarHelpText.AutoToolTip = true;
            this.StatusBarHelpText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.StatusBarHelpText.Name = "StatusBarHelpText";
            this.StatusBarHelpText.Size = new System.Drawing.Size(782, 17);
            this.StatusBarHelpText.Spring = true;
            this.StatusBarHelpText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Tooltip
            // 
            this.Tooltip.Name = "Tooltip";
            this.Tooltip.Size = new System.Drawing.Size(0, 17);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.referenceCurvesToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(0);
            this.menuStrip.Size = new System.Drawing.Size(901, 24);
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "Main Menu";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importCurveToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.exportPointsToolStripMenuItem,
            this.filePropertiesToolStripMenuItem,
            this.clearCurvePointsToolStripMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.pageSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator16,
            this.sendCurveToRelayToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 24);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // importCurveToolStripMenuItem
            // 
            this.importCurveToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.Import_Doc_16_n_p;
            this.importCurveToolStripMenuItem.Name = "importCurveToolStripMenuItem";
            this.importCurveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.importCurveToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.importCurveToolStripMenuItem.Text = "Create Curve Fr&om...";
            this.importCurveToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonImport_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.saveAsToolStripMenuItem.Text = "Save &As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // exportPointsToolStripMenuItem
            // 
            this.exportPointsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cSVFileToolStripMenuItem,
            this.omicronDCCFileToolStripMenuItem});
            this.exportPointsToolStripMenuItem.Name = "exportPointsToolStripMenuItem";
            this.exportPointsToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.exportPointsToolStripMenuItem.Text = "Export Points";
            // 
            // cSVFileToolStripMenuItem
            // 
            this.cSVFileToolStripMenuItem.Name = "cSVFileToolStripMenuItem";
            this.cSVFileToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.cSVFileToolStripMenuItem.Text = "CSV File";
            this.cSVFileToolStripMenuItem.Click += new System.EventHandler(this.cSVFileToolStripMenuItem_Click);
            // 
            // omicronDCCFileToolStripMenuItem
            // 
            this.omicronDCCFileToolStripMenuItem.Name = "omicronDCCFileToolStripMenuItem";
            this.omicronDCCFileToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.omicronDCCFileToolStripMenuItem.Text = "Omicron DCC File";
            this.omicronDCCFileToolStripMenuItem.Click += new System.EventHandler(this.omicronDCCFileToolStripMenuItem_Click);
            // 
            // filePropertiesToolStripMenuItem
            // 
            this.filePropertiesToolStripMenuItem.Name = "filePropertiesToolStripMenuItem";
            this.filePropertiesToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.filePropertiesToolStripMenuItem.Text = "File Properties";
            this.filePropertiesToolStripMenuItem.Click += new System.EventHandler(this.filePropertiesToolStripMenuItem_Click);
            // 
            // clearCurvePointsToolStripMenuItem
            // 
            this.clearCurvePointsToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.Delete;
            this.clearCurvePointsToolStripMenuItem.Name = "clearCurvePointsToolStripMenuItem";
            this.clearCurvePointsToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.clearCurvePointsToolStripMenuItem.Text = "Clear Curve Points";
            this.clearCurvePointsToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonClear_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(222, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.printToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.printToolStripMenuItem.Text = "&Print Graph";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Setup";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printPreviewToolStripMenuItem.Image")));
            this.printPreviewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.printPreviewToolStripMenuItem.Text = "Print Pre&view";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(222, 6);
            // 
            // sendCurveToRelayToolStripMenuItem
            // 
            this.sendCurveToRelayToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.SendFileSmall;
            this.sendCurveToRelayToolStripMenuItem.Name = "sendCurveToRelayToolStripMenuItem";
            this.sendCurveToRelayToolStripMenuItem.Size = new System.Drawing.Size(225, 22);
            this.sendCurveToRelayToolStripMenuItem.Text = "Send Curve File to Relay";
            this.sendCurveToRelayToolStripMenuItem.Click += new System.EventHandler(this.sendCurveToRelayToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(222, 6);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Image = global::CurveEditor.Properties.Resources.close;
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(225, 22);
            this.exitToolStripMenuItem1.Text = "E&xit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.selectAllToolStripMenuItem,
            this.toolStripSeparator12,
            this.EditPointsModeToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 24);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.cutToolStripMenuItem.Text = "Cu&t";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.selectAllToolStripMenuItem.Text = "Select &All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(213, 6);
            // 
            // EditPointsModeToolStripMenuItem
            // 
            this.EditPointsModeToolStripMenuItem.CheckOnClick = true;
            this.EditPointsModeToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.JoinDots;
            this.EditPointsModeToolStripMenuItem.Name = "EditPointsModeToolStripMenuItem";
            this.EditPointsModeToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.EditPointsModeToolStripMenuItem.Text = "Double Click to Add Points";
            this.EditPointsModeToolStripMenuItem.ToolTipText = "Toggle Double Click to Add Points";
            this.EditPointsModeToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.doubleClickToAddPointsToolStripMenuItem_CheckStateChanged);
            this.EditPointsModeToolStripMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.EditPointsModeToolStripMenuItem.MouseEnter += new System.EventHandler(this.EditPointsButton_MouseEnter);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xAxisToolStripMenuItem,
            this.yAxisToolStripMenuItem,
            this.toolStripSeparator4,
            this.plottedCurveToolStripMenuItem,
            this.toolStripSeparator3,
            this.viewLegendToolStripMenuItem,
            this.toolStripSeparator15,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.setScaleToDefaultToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 24);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // xAxisToolStripMenuItem
            // 
            this.xAxisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logXToolStripMenuItem,
            this.linearXToolStripMenuItem});
            this.xAxisToolStripMenuItem.Name = "xAxisToolStripMenuItem";
            this.xAxisToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.xAxisToolStripMenuItem.Text = "X Axis";
            // 
            // logXToolStripMenuItem
            // 
            this.logXToolStripMenuItem.Checked = true;
            this.logXToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.logXToolStripMenuItem.Name = "logXToolStripMenuItem";
            this.logXToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.logXToolStripMenuItem.Text = "Log";
            this.logXToolStripMenuItem.Click += new System.EventHandler(this.logXToolStripMenuItem1_Click);
            // 
            // linearXToolStripMenuItem
            // 
            this.linearXToolStripMenuItem.Name = "linearXToolStripMenuItem";
            this.linearXToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.linearXToolStripMenuItem.Text = "Linear";
            this.linearXToolStripMenuItem.Click += new System.EventHandler(this.linearXToolStripMenuItem1_Click);
            // 
            // yAxisToolStripMenuItem
            // 
            this.yAxisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logYToolStripMenuItem,
            this.linearYToolStripMenuItem});
            this.yAxisToolStripMenuItem.Name = "yAxisToolStripMenuItem";
            this.yAxisToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.yAxisToolStripMenuItem.Text = "Y Axis";
            // 
            // logYToolStripMenuItem
            // 
            this.logYToolStripMenuItem.Checked = true;
            this.logYToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.logYToolStripMenuItem.Name = "logYToolStripMenuItem";
            this.logYToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.logYToolStripMenuItem.Text = "Log";
            this.logYToolStripMenuItem.Click += new System.EventHandler(this.logYToolStripMenuItem_Click);
            // 
            // linearYToolStripMenuItem
            // 
            this.linearYToolStripMenuItem.Name = "linearYToolStripMenuItem";
            this.linearYToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
            this.linearYToolStripMenuItem.Text = "Linear";
            this.linearYToolStripMenuItem.Click += new System.EventHandler(this.linearYToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(144, 6);
            // 
            // plottedCurveToolStripMenuItem
            // 
            this.plottedCurveToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DisplayPlottedCurveMenuItem,
            this.DisplayPlottedCurvePointsMenuItem});
            this.plottedCurveToolStripMenuItem.Name = "plottedCurveToolStripMenuItem";
            this.plottedCurveToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.plottedCurveToolStripMenuItem.Text = "Plotted Curve";
            // 
            // DisplayPlottedCurveMenuItem
            // 
            this.DisplayPlottedCurveMenuItem.Checked = true;
            this.DisplayPlottedCurveMenuItem.CheckOnClick = true;
            this.DisplayPlottedCurveMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.DisplayPlottedCurveMenuItem.Name = "DisplayPlottedCurveMenuItem";
            this.DisplayPlottedCurveMenuItem.Size = new System.Drawing.Size(148, 22);
            this.DisplayPlottedCurveMenuItem.Text = "Display Curve";
            this.DisplayPlottedCurveMenuItem.CheckStateChanged += new System.EventHandler(this.DisplayPlottedCurveMenuItem_CheckStateChanged);
            this.DisplayPlottedCurveMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.DisplayPlottedCurveMenuItem.MouseEnter += new System.EventHandler(this.ShowPlottedPointCurveCheckBox_MouseEnter);
            // 
            // DisplayPlottedCurvePointsMenuItem
            // 
            this.DisplayPlottedCurvePointsMenuItem.CheckOnClick = true;
            this.DisplayPlottedCurvePointsMenuItem.Image = global::CurveEditor.Properties.Resources.RedCross;
            this.DisplayPlottedCurvePointsMenuItem.Name = "DisplayPlottedCurvePointsMenuItem";
            this.DisplayPlottedCurvePointsMenuItem.Size = new System.Drawing.Size(148, 22);
            this.DisplayPlottedCurvePointsMenuItem.Text = "Display Points";
            this.DisplayPlottedCurvePointsMenuItem.ToolTipText = "Show/Hide crosses for each point";
            this.DisplayPlottedCurvePointsMenuItem.CheckStateChanged += new System.EventHandler(this.DisplayPlottedCurvePointsMenuItem_CheckStateChanged);
            this.DisplayPlottedCurvePointsMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.DisplayPlottedCurvePointsMenuItem.MouseEnter += new System.EventHandler(this.DisplayPlottedPointMarkersCheckBox_MouseEnter);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(144, 6);
            // 
            // viewLegendToolStripMenuItem
            // 
            this.viewLegendToolStripMenuItem.Checked = true;
            this.viewLegendToolStripMenuItem.CheckOnClick = true;
            this.viewLegendToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.viewLegendToolStripMenuItem.Name = "viewLegendToolStripMenuItem";
            this.viewLegendToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.viewLegendToolStripMenuItem.Text = "View Legend";
            this.viewLegendToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.viewLegendToolStripMenuItem_CheckStateChanged);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(144, 6);
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.ZoomIn;
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zoomInToolStripMenuItem.Text = "Zoom In";
            this.zoomInToolStripMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.zoomInToolStripMenuItem.MouseEnter += new System.EventHandler(this.ZoomInButton_MouseEnter);
            this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.ZoomOut;
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.zoomOutToolStripMenuItem.Text = "Zoom Out";
            this.zoomOutToolStripMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.zoomOutToolStripMenuItem.MouseEnter += new System.EventHandler(this.ZoomOutButton_MouseEnter);
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // setScaleToDefaultToolStripMenuItem
            // 
            this.setScaleToDefaultToolStripMenuItem.Image = global::CurveEditor.Properties.Resources.ZoomFull;
            this.setScaleToDefaultToolStripMenuItem.Name = "setScaleToDefaultToolStripMenuItem";
            this.setScaleToDefaultToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.setScaleToDefaultToolStripMenuItem.Text = "Default Zoom";
            this.setScaleToDefaultToolStripMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.setScaleToDefaultToolStripMenuItem.MouseEnter += new System.EventHandler(this.DefaultScaleButton_MouseEnter);
            this.setScaleToDefaultToolStripMenuItem.Click += new System.EventHandler(this.setScaleToDefaultToolStripMenuItem_Click);
            // 
            // referenceCurvesToolStripMenuItem
            // 
            this.referenceCurvesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConfigureReferenceCurveMenuItem});
            this.referenceCurvesToolStripMenuItem.Name = "referenceCurvesToolStripMenuItem";
            this.referenceCurvesToolStripMenuItem.Size = new System.Drawing.Size(110, 24);
            this.referenceCurvesToolStripMenuItem.Text = "Reference Curves";
            // 
            // ConfigureReferenceCurveMenuItem
            // 
            this.ConfigureReferenceCurveMenuItem.Image = global::CurveEditor.Properties.Resources.ReferenceCurve;
            this.ConfigureReferenceCurveMenuItem.Name = "ConfigureReferenceCurveMenuItem";
            this.ConfigureReferenceCurveMenuItem.Size = new System.Drawing.Size(221, 22);
            this.ConfigureReferenceCurveMenuItem.Text = "Configure Reference Curves";
            this.ConfigureReferenceCurveMenuItem.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.ConfigureReferenceCurveMenuItem.MouseEnter += new System.EventHandler(this.ConfigReferenceCurvesButton_MouseEnter);
            this.ConfigureReferenceCurveMenuItem.Click += new System.EventHandler(this.configureRefernceCurvesToolStripMenuItem_Click_1);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 24);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("contentsToolStripMenuItem.Image")));
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            this.contentsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.contentsToolStripMenuItem.Text = "&User Guide";
            this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItem1.Text = "&About...";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // OperateCurveTable
            // 
            this.OperateCurveTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2});
            this.OperateCurveTable.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "MultipleOfSetting"}, true)});
            this.OperateCurveTable.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumn1};
            this.OperateCurveTable.TableName = "OperateCurve";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.Caption = "x Setting Multiple";
            this.dataColumn1.ColumnName = "MultipleOfSetting";
            this.dataColumn1.DataType = typeof(float);
            // 
            // dataColumn2
            // 
            this.dataColumn2.AllowDBNull = false;
            this.dataColumn2.Caption = "Time (Seconds)";
            this.dataColumn2.ColumnName = "Time";
            this.dataColumn2.DataType = typeof(float);
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
            this.OperateCurveTable,
            this.ResetCurveTable});
            // 
            // ResetCurveTable
            // 
            this.ResetCurveTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn3,
            this.dataColumn4});
            this.ResetCurveTable.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "MultipleOfSetting"}, true)});
            this.ResetCurveTable.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumn3};
            this.ResetCurveTable.TableName = "ResetCurve";
            // 
            // dataColumn3
            // 
            this.dataColumn3.AllowDBNull = false;
            this.dataColumn3.ColumnName = "MultipleOfSetting";
            this.dataColumn3.DataType = typeof(float);
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "Time";
            this.dataColumn4.DataType = typeof(float);
            // 
            // SaveCurveFileDialog
            // 
            this.SaveCurveFileDialog.DefaultExt = "I_CRV";
            this.SaveCurveFileDialog.Filter = "Curve files (*.crv)|*.crv|Current Curve (*.I_CRV)|*.I_CRV|Voltage Curve (*.V_CRV)" +
                "|*.V_CRV|Motor Thermal Curve (*.THERM_CRV)|*.THERM_CRV|All files (*.*)|*.*";
            this.SaveCurveFileDialog.FilterIndex = 2;
            this.SaveCurveFileDialog.InitialDirectory = global::CurveEditor.Properties.Settings.Default.DefaultCurveDir;
            // 
            // SavePointsFileDialog
            // 
            this.SavePointsFileDialog.DefaultExt = "pts";
            this.SavePointsFileDialog.Filter = "Points File (*.pts)|*.pts|All files (*.*)|*.*";
            this.SavePointsFileDialog.InitialDirectory = global::CurveEditor.Properties.Settings.Default.DefaultCurveDir;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "C:\\Projects\\FenlelioCurveInterpolator\\CurveInterpolator\\reyrollecurveeditor.chm";
            // 
            // MainToolbar
            // 
            this.MainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripButtonImport,
            this.saveToolStripButton,
            this.ToolStripButtonClear,
            this.toolStripSeparator8,
            this.printToolStripButton,
            this.PrintPreviewButton,
            this.toolStripSeparator6,
            this.cutToolStripButton,
            this.copyToolStripButton,
            this.pasteToolStripButton,
            this.toolStripSeparator13,
            this.EditPointsButton,
            this.toolStripSeparator7,
            this.ZoomInButton,
            this.ZoomOutButton,
            this.DefaultScaleButton,
            this.TogglePlottedPointsButton,
            this.toolStripSeparator9,
            this.ConfigReferenceCurvesButton,
            this.toolStripSeparator11,
            this.helpToolStripButton});
            this.MainToolbar.Location = new System.Drawing.Point(0, 24);
            this.MainToolbar.Name = "MainToolbar";
            this.MainToolbar.Size = new System.Drawing.Size(901, 25);
            this.MainToolbar.TabIndex = 3;
            this.MainToolbar.Text = "Toolbar";
            // 
            // ToolStripButtonImport
            // 
            this.ToolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolStripButtonImport.Image = global::CurveEditor.Properties.Resources.Import_Doc_16_n_p;
            this.ToolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolStripButtonImport.Name = "ToolStripButtonImport";
            this.ToolStripButtonImport.Size = new System.Drawing.Size(23, 22);
            this.ToolStripButtonImport.Text = "Create Curve";
            this.ToolStripButtonImport.ToolTipText = "Create Curve From...";
            this.ToolStripButtonImport.Click += new System.EventHandler(this.ToolStripButtonImport_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "&Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // ToolStripButtonClear
            // 
            this.ToolStripButtonClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolStripButtonClear.Image = global::CurveEditor.Properties.Resources.Delete;
            this.ToolStripButtonClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolStripButtonClear.Name = "ToolStripButtonClear";
            this.ToolStripButtonClear.Size = new System.Drawing.Size(23, 22);
            this.ToolStripButtonClear.Text = "Clear";
            this.ToolStripButtonClear.ToolTipText = "Clear curve points";
            this.ToolStripButtonClear.Click += new System.EventHandler(this.ToolStripButtonClear_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.AutoToolTip = false;
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripButton.Image")));
            this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.printToolStripButton.Text = "&Print Graph";
            this.printToolStripButton.ToolTipText = "Print Current Graph View";
            this.printToolStripButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.printToolStripButton.MouseEnter += new System.EventHandler(this.printToolStripButton_MouseEnter);
            this.printToolStripButton.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // PrintPreviewButton
            // 
            this.PrintPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PrintPreviewButton.Image = ((System.Drawing.Image)(resources.GetObject("PrintPreviewButton.Image")));
            this.PrintPreviewButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintPreviewButton.Name = "PrintPreviewButton";
            this.PrintPreviewButton.Size = new System.Drawing.Size(23, 22);
            this.PrintPreviewButton.Text = "Print Pre&view";
            this.PrintPreviewButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.PrintPreviewButton.MouseEnter += new System.EventHandler(this.PrintPreviewButton_MouseEnter);
            this.PrintPreviewButton.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // cutToolStripButton
            // 
            this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cutToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripButton.Image")));
            this.cutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.cutToolStripButton.Text = "C&ut";
            this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripButton.Image")));
            this.copyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.copyToolStripButton.Text = "&Copy";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripButton
            // 
            this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pasteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripButton.Image")));
            this.pasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.pasteToolStripButton.Text = "&Paste";
            this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 25);
            // 
            // EditPointsButton
            // 
            this.EditPointsButton.AutoToolTip = false;
            this.EditPointsButton.CheckOnClick = true;
            this.EditPointsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditPointsButton.Image = global::CurveEditor.Properties.Resources.JoinDots;
            this.EditPointsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.EditPointsButton.Name = "EditPointsButton";
            this.EditPointsButton.Size = new System.Drawing.Size(23, 22);
            this.EditPointsButton.Text = "Add Points";
            this.EditPointsButton.ToolTipText = "Toggle Double Click to Add Points";
            this.EditPointsButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.EditPointsButton.MouseEnter += new System.EventHandler(this.EditPointsButton_MouseEnter);
            this.EditPointsButton.Click += new System.EventHandler(this.EditPointsModeButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // ZoomInButton
            // 
            this.ZoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ZoomInButton.Image = global::CurveEditor.Properties.Resources.ZoomIn;
            this.ZoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoomInButton.Name = "ZoomInButton";
            this.ZoomInButton.Size = new System.Drawing.Size(23, 22);
            this.ZoomInButton.Text = "Zoom In";
            this.ZoomInButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.ZoomInButton.MouseEnter += new System.EventHandler(this.ZoomInButton_MouseEnter);
            this.ZoomInButton.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // ZoomOutButton
            // 
            this.ZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ZoomOutButton.Image = global::CurveEditor.Properties.Resources.ZoomOut;
            this.ZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ZoomOutButton.Name = "ZoomOutButton";
            this.ZoomOutButton.Size = new System.Drawing.Size(23, 22);
            this.ZoomOutButton.Text = "Zoom Out";
            this.ZoomOutButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.ZoomOutButton.MouseEnter += new System.EventHandler(this.ZoomOutButton_MouseEnter);
            this.ZoomOutButton.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // DefaultScaleButton
            // 
            this.DefaultScaleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DefaultScaleButton.Image = global::CurveEditor.Properties.Resources.ZoomFull;
            this.DefaultScaleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DefaultScaleButton.Name = "DefaultScaleButton";
            this.DefaultScaleButton.Size = new System.Drawing.Size(23, 22);
            this.DefaultScaleButton.Text = "Default Zoom";
            this.DefaultScaleButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.DefaultScaleButton.MouseEnter += new System.EventHandler(this.DefaultScaleButton_MouseEnter);
            this.DefaultScaleButton.Click += new System.EventHandler(this.setScaleToDefaultToolStripMenuItem_Click);
            // 
            // TogglePlottedPointsButton
            // 
            this.TogglePlottedPointsButton.CheckOnClick = true;
            this.TogglePlottedPointsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TogglePlottedPointsButton.Image = global::CurveEditor.Properties.Resources.RedCross;
            this.TogglePlottedPointsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.TogglePlottedPointsButton.Name = "TogglePlottedPointsButton";
            this.TogglePlottedPointsButton.Size = new System.Drawing.Size(23, 22);
            this.TogglePlottedPointsButton.Text = "Toggle Plotted Points";
            this.TogglePlottedPointsButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.TogglePlottedPointsButton.MouseEnter += new System.EventHandler(this.DisplayPlottedPointMarkersCheckBox_MouseEnter);
            this.TogglePlottedPointsButton.Click += new System.EventHandler(this.TogglePlottedPointsButton_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // ConfigReferenceCurvesButton
            // 
            this.ConfigReferenceCurvesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ConfigReferenceCurvesButton.Image = ((System.Drawing.Image)(resources.GetObject("ConfigReferenceCurvesButton.Image")));
            this.ConfigReferenceCurvesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ConfigReferenceCurvesButton.Name = "ConfigReferenceCurvesButton";
            this.ConfigReferenceCurvesButton.Size = new System.Drawing.Size(23, 22);
            this.ConfigReferenceCurvesButton.Text = "Configure Reference Curves";
            this.ConfigReferenceCurvesButton.MouseLeave += new System.EventHandler(this.ClearStatusBarText);
            this.ConfigReferenceCurvesButton.MouseEnter += new System.EventHandler(this.ConfigReferenceCurvesButton_MouseEnter);
            this.ConfigReferenceCurvesButton.Click += new System.EventHandler(this.configureRefernceCurvesToolStripMenuItem_Click_1);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.helpToolStripButton.Text = "He&lp";
            this.helpToolStripButton.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 49);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(901, 568);
            this.splitContainer1.SplitterDistance = 500;
            this.splitContainer1.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.operateCurvePointsTabPage);
            this.tabControl1.Controls.Add(this.resetCurveTabPage);
            this.tabControl1.Controls.Add(this.ConfigureCurve);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(393, 564);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // operateCurvePointsTabPage
            // 
            this.operateCurvePointsTabPage.Controls.Add(this.operateCurveDataGridView);
            this.operateCurvePointsTabPage.Controls.Add(this.addOperatePointPanel);
            this.operateCurvePointsTabPage.Location = new System.Drawing.Point(4, 22);
            this.operateCurvePointsTabPage.Name = "operateCurvePointsTabPage";
            this.operateCurvePointsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.operateCurvePointsTabPage.Size = new System.Drawing.Size(385, 538);
            this.operateCurvePointsTabPage.TabIndex = 0;
            this.operateCurvePointsTabPage.Text = "Operate Curve Points";
            this.operateCurvePointsTabPage.UseVisualStyleBackColor = true;
            // 
            // operateCurveDataGridView
            // 
            this.operateCurveDataGridView.AllowUserToAddRows = false;
            this.operateCurveDataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            this.operateCurveDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.operateCurveDataGridView.AutoGenerateColumns = false;
            this.operateCurveDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.operateCurveDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.operateCurveDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.operateCurveDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.operateCurveDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.operateCurveDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.multipleOfSettingDataGridViewTextBoxColumn,
            this.timeDataGridViewTextBoxColumn});
            this.operateCurveDataGridView.ContextMenuStrip = this.GridContextMenu;
            this.operateCurveDataGridView.DataSource = this.operateCurveDataView;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.operateCurveDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.operateCurveDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.operateCurveDataGridView.Location = new System.Drawing.Point(3, 3);
            this.operateCurveDataGridView.Name = "operateCurveDataGridView";
            this.operateCurveDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.operateCurveDataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.operateCurveDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.operateCurveDataGridView.Size = new System.Drawing.Size(379, 469);
            this.operateCurveDataGridView.TabIndex = 0;
            this.operateCurveDataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.opreateCurveDataGridView_CellValidated);
            this.operateCurveDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.opreateCurveDataGridView_CellMouseDown);
            this.operateCurveDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.opreateCurveDataGridView_CellValidating);
            this.operateCurveDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.opreateCurveDataGridView_DataError);
            this.operateCurveDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.opreateCurveDataGridView_KeyDown);
            // 
            // multipleOfSettingDataGridViewTextBoxColumn
            // 
            this.multipleOfSettingDataGridViewTextBoxColumn.DataPropertyName = "MultipleOfSetting";
            dataGridViewCellStyle3.NullValue = null;
            this.multipleOfSettingDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.multipleOfSettingDataGridViewTextBoxColumn.HeaderText = "x Setting";
            this.multipleOfSettingDataGridViewTextBoxColumn.Name = "multipleOfSettingDataGridViewTextBoxColumn";
            // 
            // timeDataGridViewTextBoxColumn
            // 
            this.timeDataGridViewTextBoxColumn.DataPropertyName = "Time";
            this.timeDataGridViewTextBoxColumn.HeaderText = "Time (seconds)";
            this.timeDataGridViewTextBoxColumn.Name = "timeDataGridViewTextBoxColumn";
            // 
            // GridContextMenu
            // 
            this.GridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.GridContextMenuCutButton,
            this.GridContextMenuCopyButton,
            this.GridContextMenuPasteButton,
            this.GridContextMenuSelectAllButton,
            this.toolStripSeparator14,
            this.GridContextMenuDeleteButton});
            this.GridContextMenu.Name = "GridContextMenu";
            this.GridContextMenu.Size = new System.Drawing.Size(165, 120);
            this.GridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.GridContextMenu_Opening);
            // 
            // GridContextMenuCutButton
            // 
            this.GridContextMenuCutButton.Image = ((System.Drawing.Image)(resources.GetObject("GridContextMenuCutButton.Image")));
            this.GridContextMenuCutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GridContextMenuCutButton.Name = "GridContextMenuCutButton";
            this.GridContextMenuCutButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.GridContextMenuCutButton.Size = new System.Drawing.Size(164, 22);
            this.GridContextMenuCutButton.Text = "Cut";
            this.GridContextMenuCutButton.Click += new System.EventHandler(this.GridContextMenuCutButton_Click);
            // 
            // GridContextMenuCopyButton
            // 
            this.GridContextMenuCopyButton.Image = ((System.Drawing.Image)(resources.GetObject("GridContextMenuCopyButton.Image")));
            this.GridContextMenuCopyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GridContextMenuCopyButton.Name = "GridContextMenuCopyButton";
            this.GridContextMenuCopyButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.GridContextMenuCopyButton.Size = new System.Drawing.Size(164, 22);
            this.GridContextMenuCopyButton.Text = "Copy";
            this.GridContextMenuCopyButton.Click += new System.EventHandler(this.GridContextMenuCopyButton_Click);
            // 
            // GridContextMenuPasteButton
            // 
            this.GridContextMenuPasteButton.Image = ((System.Drawing.Image)(resources.GetObject("GridContextMenuPasteButton.Image")));
            this.GridContextMenuPasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.GridContextMenuPasteButton.Name = "GridContextMenuPasteButton";
            this.GridContextMenuPasteButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.GridContextMenuPasteButton.Size = new System.Drawing.Size(164, 22);
            this.GridContextMenuPasteButton.Text = "Paste";
            this.GridContextMenuPasteButton.Click += new System.EventHandler(this.GridContextMenuPasteButton_Click);
            // 
            // GridContextMenuSelectAllButton
            // 
            this.GridContextMenuSelectAllButton.Name = "GridContextMenuSelectAllButton";
            this.GridContextMenuSelectAllButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.GridContextMenuSelectAllButton.Size = new System.Drawing.Size(164, 22);
            this.GridContextMenuSelectAllButton.Text = "Select All";
            this.GridContextMenuSelectAllButton.Click += new System.EventHandler(this.GridContextMenuSelectAllButton_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(161, 6);
            // 
            // GridContextMenuDeleteButton
            // 
            this.GridContextMenuDeleteButton.Name = "GridContextMenuDeleteButton";
            this.GridContextMenuDeleteButton.ShortcutKeyDisplayString = "";
            this.GridContextMenuDeleteButton.Size = new System.Drawing.Size(164, 22);
            this.GridContextMenuDeleteButton.Text = "Delete Row(s)";
            this.GridContextMenuDeleteButton.Click += new System.EventHandler(this.GridContextMenuDeleteButton_Click);
            // 
            // operateCurveDataView
            // 
            this.operateCurveDataView.ApplyDefaultSort = true;
            this.operateCurveDataView.Sort = "MultipleOfSetting ASC";
            this.operateCurveDataView.Table = this.OperateCurveTable;
            // 
            // addOperatePointPanel
            // 
            this.addOperatePointPanel.Controls.Add(this.label4);
            this.addOperatePointPanel.Controls.Add(this.label3);
            this.addOperatePointPanel.Controls.Add(this.AddPointLabel);
            this.addOperatePointPanel.Controls.Add(this.xSettingTextbox);
            this.addOperatePointPanel.Controls.Add(this.NumPointsLabel);
            this.addOperatePointPanel.Controls.Add(this.AddPointButton);
            this.addOperatePointPanel.Controls.Add(this.TimeTextbox);
            this.addOperatePointPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.addOperatePointPanel.Location = new System.Drawing.Point(3, 472);
            this.addOperatePointPanel.Name = "addOperatePointPanel";
            this.addOperatePointPanel.Size = new System.Drawing.Size(379, 63);
            this.addOperatePointPanel.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(105, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Time (seconds)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "x Multiple of Setting";
            // 
            // AddPointLabel
            // 
            this.AddPointLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.AddPointLabel.AutoSize = true;
            this.AddPointLabel.Location = new System.Drawing.Point(2, 46);
            this.AddPointLabel.Name = "AddPointLabel";
            this.AddPointLabel.Size = new System.Drawing.Size(102, 13);
            this.AddPointLabel.TabIndex = 4;
            this.AddPointLabel.Text = "Added Point x, y OK";
            // 
            // xSettingTextbox
            // 
            this.xSettingTextbox.Location = new System.Drawing.Point(5, 22);
            this.xSettingTextbox.Name = "xSettingTextbox";
            this.xSettingTextbox.Size = new System.Drawing.Size(100, 20);
            this.xSettingTextbox.TabIndex = 2;
            this.xSettingTextbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.xSettingTextbox_KeyPress);
            // 
            // NumPointsLabel
            // 
            this.NumPointsLabel.AutoSize = true;
            this.NumPointsLabel.Location = new System.Drawing.Point(196, 6);
            this.NumPointsLabel.Name = "NumPointsLabel";
            this.NumPointsLabel.Size = new System.Drawing.Size(89, 13);
            this.NumPointsLabel.TabIndex = 4;
            this.NumPointsLabel.Text = "Operate Points: 0";
            // 
            // AddPointButton
            // 
            this.AddPointButton.Location = new System.Drawing.Point(199, 20);
            this.AddPointButton.Name = "AddPointButton";
            this.AddPointButton.Size = new System.Drawing.Size(104, 23);
            this.AddPointButton.TabIndex = 4;
            this.AddPointButton.Text = "Add Operate Point";
            this.AddPointButton.UseVisualStyleBackColor = true;
            this.AddPointButton.Click += new System.EventHandler(this.AddPointButton_Click);
            // 
            // TimeTextbox
            // 
            this.TimeTextbox.Location = new System.Drawing.Point(108, 22);
            this.TimeTextbox.Name = "TimeTextbox";
            this.TimeTextbox.Size = new System.Drawing.Size(89, 20);
            this.TimeTextbox.TabIndex = 3;
            this.TimeTextbox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TimeTextbox_KeyPress);
            // 
            // resetCurveTabPage
            // 
            this.resetCurveTabPage.Controls.Add(this.resetCurveDataGridView);
            this.resetCurveTabPage.Controls.Add(this.addResetPointPanel);
            this.resetCurveTabPage.Location = new System.Drawing.Point(4, 22);
            this.resetCurveTabPage.Name = "resetCurveTabPage";
            this.resetCurveTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.resetCurveTabPage.Size = new System.Drawing.Size(385, 538);
            this.resetCurveTabPage.TabIndex = 1;
            this.resetCurveTabPage.Text = "Reset Curve Points";
            this.resetCurveTabPage.UseVisualStyleBackColor = true;
            // 
            // resetCurveDataGridView
            // 
            this.resetCurveDataGridView.AllowUserToAddRows = false;
            this.resetCurveDataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            this.resetCurveDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.resetCurveDataGridView.AutoGenerateColumns = false;
            this.resetCurveDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.resetCurveDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.resetCurveDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.resetCurveDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.resetCurveDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.resetCurveDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.resetCurveDataGridView.ContextMenuStrip = this.GridContextMenu;
            this.resetCurveDataGridView.DataSource = this.resetCurveDataView;
            this.resetCurveDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resetCurveDataGridView.Location = new System.Drawing.Point(3, 3);
            this.resetCurveDataGridView.Name = "resetCurveDataGridView";
            this.resetCurveDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.resetCurveDataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.resetCurveDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.resetCurveDataGridView.Size = new System.Drawing.Size(379, 469);
            this.resetCurveDataGridView.TabIndex = 1;
            this.resetCurveDataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.resetCurveDataGridView_CellValidated);
            this.resetCurveDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.resetCurveDataGridView_CellMouseDown);
            this.resetCurveDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.resetCurveDataGridView_CellValidating);
            this.resetCurveDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.resetCurveDataGridView_CellEndEdit);
            this.resetCurveDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.resetCurveDataGridView_DataError);
            this.resetCurveDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.resetCurveDataGridView_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "MultipleOfSetting";
            this.dataGridViewTextBoxColumn1.HeaderText = "x Setting";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Time";
            this.dataGridViewTextBoxColumn2.HeaderText = "Time (seconds)";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // resetCurveDataView
            // 
            this.resetCurveDataView.ApplyDefaultSort = true;
            this.resetCurveDataView.Sort = "MultipleOfSetting ASC";
            this.resetCurveDataView.Table = this.ResetCurveTable;
            // 
            // addResetPointPanel
            // 
            this.addResetPointPanel.Controls.Add(this.label8);
            this.addResetPointPanel.Controls.Add(this.label9);
            this.addResetPointPanel.Controls.Add(this.addResetPointLabel);
            this.addResetPointPanel.Controls.Add(this.resetxSettingTextBox);
            this.addResetPointPanel.Controls.Add(this.numResetPointsLabel);
            this.addResetPointPanel.Controls.Add(this.addResetPointButton);
            this.addResetPointPanel.Controls.Add(this.resetTimeTextBox);
            this.addResetPointPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.addResetPointPanel.Location = new System.Drawing.Point(3, 472);
            this.addResetPointPanel.Name = "addResetPointPanel";
            this.addResetPointPanel.Size = new System.Drawing.Size(379, 63);
            this.addResetPointPanel.TabIndex = 4;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(105, 6);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(79, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "Time (seconds)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(2, 6);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(99, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "x Multiple of Setting";
            // 
            // addResetPointLabel
            // 
            this.addResetPointLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.addResetPointLabel.AutoSize = true;
            this.addResetPointLabel.Location = new System.Drawing.Point(2, 46);
            this.addResetPointLabel.Name = "addResetPointLabel";
            this.addResetPointLabel.Size = new System.Drawing.Size(102, 13);
            this.addResetPointLabel.TabIndex = 4;
            this.addResetPointLabel.Text = "Added Point x, y OK";
            // 
            // resetxSettingTextBox
            // 
            this.resetxSettingTextBox.Location = new System.Drawing.Point(5, 22);
            this.resetxSettingTextBox.Name = "resetxSettingTextBox";
            this.resetxSettingTextBox.Size = new System.Drawing.Size(100, 20);
            this.resetxSettingTextBox.TabIndex = 2;
            this.resetxSettingTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.resetxSettingTextBox_KeyPress);
            // 
            // numResetPointsLabel
            // 
            this.numResetPointsLabel.AutoSize = true;
            this.numResetPointsLabel.Location = new System.Drawing.Point(196, 6);
            this.numResetPointsLabel.Name = "numResetPointsLabel";
            this.numResetPointsLabel.Size = new System.Drawing.Size(79, 13);
            this.numResetPointsLabel.TabIndex = 4;
            this.numResetPointsLabel.Text = "Reset Points: 0";
            // 
            // addResetPointButton
            // 
            this.addResetPointButton.Location = new System.Drawing.Point(199, 20);
            this.addResetPointButton.Name = "addResetPointButton";
            this.addResetPointButton.Size = new System.Drawing.Size(104, 23);
            this.addResetPointButton.TabIndex = 4;
            this.addResetPointButton.Text = "Add Reset Point";
            this.addResetPointButton.UseVisualStyleBackColor = true;
            this.addResetPointButton.Click += new System.EventHandler(this.addResetPointButton_Click);
            // 
            // resetTimeTextBox
            // 
            this.resetTimeTextBox.Location = new System.Drawing.Point(108, 22);
            this.resetTimeTextBox.Name = "resetTimeTextBox";
            this.resetTimeTextBox.Size = new System.Drawing.Size(89, 20);
            this.resetTimeTextBox.TabIndex = 3;
            this.resetTimeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.resetTimeTextbox_KeyPress);
            // 
            // ConfigureCurve
            // 
            this.ConfigureCurve.AutoScroll = true;
            this.ConfigureCurve.Location = new System.Drawing.Point(4, 22);
            this.ConfigureCurve.Name = "ConfigureCurve";
            this.ConfigureCurve.Padding = new System.Windows.Forms.Padding(3);
            this.ConfigureCurve.Size = new System.Drawing.Size(385, 538);
            this.ConfigureCurve.TabIndex = 2;
            this.ConfigureCurve.Text = "Configure Curve";
            this.ConfigureCurve.UseVisualStyleBackColor = true;
            // 
            // addOperatePointErrorProvider
            // 
            this.addOperatePointErrorProvider.ContainerControl = this.splitContainer1;
            // 
            // resetGraphView
            // 
            this.resetGraphView.ApplyDefaultSort = true;
            this.resetGraphView.RowFilter = "MultipleOfSetting >= 0.01";
            this.resetGraphView.Sort = "MultipleOfSetting ASC";
            this.resetGraphView.Table = this.ResetCurveTable;
            // 
            // addResetPointErrorProvider
            // 
            this.addResetPointErrorProvider.ContainerControl = this.splitContainer1;
            // 
            // CurveEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(901, 639);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.MainToolbar);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(590, 300);
            this.Name = "CurveEditorForm";
            this.Text = "Fenlelio Curve Editor";
            this.Load += new System.EventHandler(this.CurveEditor_Load);
            this.Shown += new System.EventHandler(this.CurveEditorForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CurveEditor_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OperateCurveTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResetCurveTable)).EndInit();
            this.MainToolbar.ResumeLayout(false);
            this.MainToolbar.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.operateCurvePointsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.operateCurveDataGridView)).EndInit();
            this.GridContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.operateCurveDataView)).EndInit();
            this.addOperatePointPanel.ResumeLayout(false);
            this.addOperatePointPanel.PerformLayout();
            this.resetCurveTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.resetCurveDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetCurveDataView)).EndInit();
            this.addResetPointPanel.ResumeLayout(false);
            this.addResetPointPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addOperatePointErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetGraphView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addResetPointErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.MenuStrip menuStrip;
        /// <summary>
        /// Holds the operate table first and the reset table second, the order that OPERATE_TABLE
        /// and RESET_TABLE index.
        /// </summary>
        private System.Data.DataSet dataSet1;
        /// <summary>
        /// Its primary key is MultipleOfSetting, so Rows.Find works on a setting value and a
        /// duplicate setting is rejected by the table itself.
        /// </summary>
        private System.Data.DataTable OperateCurveTable;
        private System.Data.DataColumn dataColumn1;
        private System.Data.DataColumn dataColumn2;
        private System.Windows.Forms.SaveFileDialog SaveCurveFileDialog;
        private System.Windows.Forms.ToolStripStatusLabel Tooltip;
        private System.Windows.Forms.ToolStripStatusLabel StatusBarHelpText;
        private System.Windows.Forms.ToolStripStatusLabel XYStatusLabel;
        /// <summary>
        /// Its FileName is also read by the print header and by the CSV export's default name.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog SavePointsFileDialog;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem yAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linearXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logYToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linearYToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setScaleToDefaultToolStripMenuItem;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView operateCurveDataGridView;
        private System.Windows.Forms.ToolStrip MainToolbar;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripButton printToolStripButton;
        private System.Windows.Forms.ToolStripButton cutToolStripButton;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripButton pasteToolStripButton;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolStripButton ZoomInButton;
        private System.Windows.Forms.ToolStripButton ZoomOutButton;
        private System.Windows.Forms.ToolStripButton DefaultScaleButton;
        private System.Windows.Forms.ToolStripMenuItem referenceCurvesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ConfigureReferenceCurveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton ConfigReferenceCurvesButton;
        private System.Windows.Forms.ToolStripMenuItem plottedCurveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DisplayPlottedCurveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DisplayPlottedCurvePointsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportPointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cSVFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem omicronDCCFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton TogglePlottedPointsButton;
        private System.Windows.Forms.ToolStripMenuItem logXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton PrintPreviewButton;
        private System.Windows.Forms.ToolStripButton EditPointsButton;
        private System.Windows.Forms.ToolStripMenuItem EditPointsModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.TextBox TimeTextbox;
        private System.Windows.Forms.TextBox xSettingTextbox;
        private System.Windows.Forms.Button AddPointButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label NumPointsLabel;
        private System.Windows.Forms.Label AddPointLabel;
        private System.Windows.Forms.ContextMenuStrip GridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem GridContextMenuCutButton;
        private System.Windows.Forms.ToolStripMenuItem GridContextMenuCopyButton;
        private System.Windows.Forms.ToolStripMenuItem GridContextMenuPasteButton;
        private System.Windows.Forms.ToolStripMenuItem GridContextMenuSelectAllButton;
        private System.Windows.Forms.ToolStripMenuItem GridContextMenuDeleteButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem filePropertiesToolStripMenuItem;
        private System.Windows.Forms.Panel addOperatePointPanel;
        private System.Windows.Forms.ErrorProvider addOperatePointErrorProvider;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage operateCurvePointsTabPage;
        private System.Windows.Forms.TabPage resetCurveTabPage;
        private System.Windows.Forms.TabPage ConfigureCurve;
        /// <summary>
        /// Keyed on MultipleOfSetting like the operate table, but its Time column allows null
        /// values.
        /// </summary>
        private System.Data.DataTable ResetCurveTable;
        /// <summary>
        /// The operate grid reads this view, which is sorted by setting ascending, so grid row i is
        /// the i-th row in setting order.
        /// </summary>
        private System.Data.DataView operateCurveDataView;
        private System.Windows.Forms.DataGridView resetCurveDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        /// <summary>
        /// The reset grid reads this view, sorted by setting ascending like the operate one.
        /// </summary>
        private System.Data.DataView resetCurveDataView;
        private System.Data.DataColumn dataColumn3;
        private System.Data.DataColumn dataColumn4;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Data.DataView resetGraphView;
        private System.Windows.Forms.Panel addResetPointPanel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label addResetPointLabel;
        private System.Windows.Forms.TextBox resetxSettingTextBox;
        private System.Windows.Forms.Label numResetPointsLabel;
        private System.Windows.Forms.Button addResetPointButton;
        private System.Windows.Forms.TextBox resetTimeTextBox;
        private System.Windows.Forms.ErrorProvider addResetPointErrorProvider;
        private System.Windows.Forms.ToolStripMenuItem viewLegendToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        private System.Windows.Forms.DataGridViewTextBoxColumn multipleOfSettingDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeDataGridViewTextBoxColumn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripMenuItem sendCurveToRelayToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton ToolStripButtonClear;
        private System.Windows.Forms.ToolStripButton ToolStripButtonImport;
        private System.Windows.Forms.ToolStripMenuItem importCurveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearCurvePointsToolStripMenuItem;
        #endregion
        #region Private Class

        /// <summary>
        /// Outcome of a save. Continue is true for Saved, NotSavedNotRequired and
        /// NotSavedUserDoesntCare, which let the caller close or send. ExportCurve leaves out
        /// NotSavedUserDoesntCare because nothing was written for it.
        /// </summary>
        private class SaveResult
        {
            #region private members
            /// <summary>
            /// Set only when the result comes from an exception.
            /// </summary>
            private Exception m_ErrorException;
            /// <summary>
            /// Starts as None; the exception constructor and the result constructor both replace
            /// it.
            /// </summary>
            private eSaveResult m_Result = eSaveResult.None;
            #endregion
            #region public enums
            /// <summary>
            /// NotSavedNotOverwritten means an overwrite was refused. NotSavedNotRequired means the
            /// file already matched. NotSavedUserCanceled means a Cancel in a question or in the
            /// file dialog. NotSavedUserDoesntCare means No, or an untitled curve with too few
            /// points. NotSavedInvalidCurve means invalid settings or too few points.
            /// </summary>
            public enum eSaveResult { None, Saved, NotSavedNotOverwritten, NotSavedNotRequired, NotSavedException, NotSavedUserCanceled, NotSavedUserDoesntCare,NotSavedInvalidCurve};
            #endregion
            #region Public Properties
            public Exception ErrorException
            {
                get
                {
                    return m_ErrorException;
                }
            }
            public eSaveResult Result
            {
                get
                {
                    return m_Result;
                }
            }
            /// <summary>
            /// True for a save, for no need to save, and for an answer of No; callers close or send
            /// only when it holds.
            /// </summary>
            public bool Continue
            {
                get
                {
                    return m_Result == eSaveResult.Saved || m_Result == eSaveResult.NotSavedUserDoesntCare || m_Result == eSaveResult.NotSavedNotRequired;
                }
            }
            public bool ExportCurve
            {
                get
                {
                    return m_Result == eSaveResult.Saved || m_Result == eSaveResult.NotSavedNotRequired;
                }
            }
            #endregion
            /// <summary>
            /// Every exception caught during a save is wrapped here as NotSavedException.
            /// </summary>
            public SaveResult(Exception Exception)
            {
                m_ErrorException = Exception;
                m_Result = eSaveResult.NotSavedException;
            }
            /// <summary>
            /// None is reserved inside the save path to mean "user chose Yes, carry on", so it is
            /// rejected here.
            /// </summary>
            public SaveResult(eSaveResult Result)
            {
                m_Result = Result;
                if (Result == eSaveResult.None)
                {
                    throw new ArgumentException("None is not a valid save result, do not use this!");
                }
            }
        }

        #endregion
        #endregion
    }
}
