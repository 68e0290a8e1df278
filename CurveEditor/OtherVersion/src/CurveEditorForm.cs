/*
 * Declares the main curve editor window as a Windows Forms form. It holds the menu, toolbar,
 * status bar, tab, grid and graph controls, a DataSet with two tables of curve points shown
 * through DataViews, and the fields that track dragging, selection and unsaved changes. The form
 * owns every control registered in its components container and releases that container when
 * disposed. The event-handler logic that ties these members together is not part of this file.
 */
using System.Data;
using System.IO;//needed for curve file load/save functions
using System.Windows.Forms;
using GraphControl;
using Microsoft.Win32;

namespace CurveEditor
{
 public class CurveEditorForm : System.Windows.Forms.Form
 {

  /// <summary>
  /// Compile-time constants shared by every instance, so changing a value here changes it wherever
  /// the form reads it. All three are doubles, so they can be compared directly with double point
  /// values without a cast.
  /// </summary>
  private const double MIN_XSETTING_VALUE = 1.0, MIN_TIME_IN_SECONDS = 0.001, MAX_RESET_XSETTING = 1.0;
  /// <summary>
  /// Two distinct integer codes, 0 and 1, that name the two point tables. Because they are
  /// constants, they can be used as case labels in a switch statement.
  /// </summary>
  private const int OPERATE_TABLE=0, RESET_TABLE=1;
  /// <summary>
  /// Container for designer-created components. Dispose releases it, which also disposes every
  /// component added to it.
  /// </summary>
  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.StatusStrip statusStrip1;
  private System.Windows.Forms.MenuStrip menuStrip;
  /// <summary>
  /// Holds both point tables, OperateCurveTable and ResetCurveTable, in one DataSet.
  /// </summary>
  private System.Data.DataSet dataSet1;
  /// <summary>
  /// Table of operate-curve points. Its two columns are among dataColumn1 to dataColumn4, and the
  /// grid and graph read it through a DataView rather than directly.
  /// </summary>
  private System.Data.DataTable OperateCurveTable;
  private System.Data.DataColumn dataColumn1;
  private System.Data.DataColumn dataColumn2;
  private System.Windows.Forms.SaveFileDialog SaveCurveFileDialog;
  private System.Windows.Forms.ToolStripStatusLabel Tooltip;
  private System.Windows.Forms.ToolStripStatusLabel StatusBarHelpText;
  private System.Windows.Forms.ToolStripStatusLabel XYStatusLabel;
  private System.Windows.Forms.SaveFileDialog SavePointsFileDialog;
  private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem curvePropertiesToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem xAxisToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem yAxisToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem linearXToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem logYToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem linearYToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem setScaleToDefaultToolStripMenuItem;
  /// <summary>
  /// Supplies the help shown for controls that are registered with it.
  /// </summary>
  private System.Windows.Forms.HelpProvider helpProvider1;
  private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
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
  private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
  private System.Windows.Forms.SplitContainer splitContainer1;
  private System.Windows.Forms.Button GenerateCurveFileButton;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.TextBox PointsFileTextBox;
  private System.Windows.Forms.Button OutputFilePathButton;
  private System.Windows.Forms.Button PointsFilePathButton;
  private System.Windows.Forms.Label label2;
  private System.Windows.Forms.TextBox CurveFileTextBox;
  /// <summary>
  /// Grid for the operate points. ActiveGrid can refer to this grid or to resetCurveDataGridView
  /// when an action must apply to whichever grid is in use.
  /// </summary>
  private System.Windows.Forms.DataGridView operateCurveDataGridView;
  private System.Windows.Forms.ToolStrip MainToolbar;
  private System.Windows.Forms.ToolStripButton openToolStripButton;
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
  private System.Windows.Forms.ToolStripButton CurveSetupButton;
  private System.Windows.Forms.ToolStripButton ConfigReferenceCurvesButton;
  private System.Windows.Forms.ToolStripMenuItem plottedCurveToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem DisplayPlottedCurveMenuItem;
  private System.Windows.Forms.ToolStripMenuItem DisplayPlottedCurvePointsMenuItem;
  private System.Windows.Forms.Button SendToRelayButton;
  private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem exportPointsToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem cSVFileToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem omicronDCCFileToolStripMenuItem;
  private System.Windows.Forms.ToolStripButton TogglePlottedPointsButton;
  private System.Windows.Forms.ToolStripButton newToolStripButton;
  private System.Windows.Forms.ToolStripMenuItem logXToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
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
  /// <summary>
  /// Context menu for the grids. Its entries are declared separately below from the toolbar's cut,
  /// copy and paste buttons.
  /// </summary>
  private System.Windows.Forms.ContextMenuStrip GridContextMenu;
  private System.Windows.Forms.ToolStripMenuItem GridContextMenuCutButton;
  private System.Windows.Forms.ToolStripMenuItem GridContextMenuCopyButton;
  private System.Windows.Forms.ToolStripMenuItem GridContextMenuPasteButton;
  private System.Windows.Forms.ToolStripMenuItem GridContextMenuSelectAllButton;
  private System.Windows.Forms.ToolStripMenuItem GridContextMenuDeleteButton;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
  private System.Windows.Forms.ToolStripMenuItem filePropertiesToolStripMenuItem;
  private System.Windows.Forms.Panel topPanel;
  private System.Windows.Forms.Panel addOperatePointPanel;
  /// <summary>
  /// Shows an error icon beside an input control. The reset panel has its own provider,
  /// addResetPointErrorProvider, so errors on one panel can be set and cleared without affecting
  /// the other.
  /// </summary>
  private System.Windows.Forms.ErrorProvider addOperatePointErrorProvider;
  private System.Windows.Forms.TabControl tabControl1;
  private System.Windows.Forms.TabPage operateCurvePointsTabPage;
  private System.Windows.Forms.TabPage resetCurveTabPage;
  private System.Windows.Forms.TabPage tabPage3;
  private System.Windows.Forms.Label label6;
  private System.Windows.Forms.Label label5;
  /// <summary>
  /// NumericUpDown.Value is a decimal, so any use of these settings with the double point values
  /// needs an explicit conversion.
  /// </summary>
  private System.Windows.Forms.NumericUpDown timeMultiplierNumericUpDown;
  private System.Windows.Forms.NumericUpDown gradingMarginNumericUpDown;
  /// <summary>
  /// Second point table, kept in the same DataSet as OperateCurveTable.
  /// </summary>
  private System.Data.DataTable ResetCurveTable;
  /// <summary>
  /// A DataView gives a sorted or filtered view of a table without changing the table's rows. Edits
  /// made through the view still change the underlying rows.
  /// </summary>
  private System.Data.DataView operateCurveDataView;
  private System.Windows.Forms.GroupBox resetCurveGroupBox;
  private System.Windows.Forms.NumericUpDown resetGradingNumericUpDown;
  private System.Windows.Forms.Label label7;
  private System.Windows.Forms.GroupBox operateCurveGroupBox;
  private System.Windows.Forms.Button defaultResetGradingMarginButton;
  private System.Windows.Forms.Button defaultTimeMultiplierButton;
  private System.Windows.Forms.Button defaultGradingMarginButton;
  private System.Windows.Forms.DataGridView resetCurveDataGridView;
  private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
  private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
  private System.Data.DataView resetCurveDataView;
  private System.Data.DataColumn dataColumn3;
  private System.Data.DataColumn dataColumn4;
  private System.Windows.Forms.MainMenu mainMenu1;
  /// <summary>
  /// A second DataView, separate from resetCurveDataView. It can be sorted or filtered
  /// independently for plotting while the grid keeps its own view of the same rows.
  /// </summary>
  private System.Data.DataView resetGraphView;
  private System.Windows.Forms.Panel addResetPointPanel;
  private System.Windows.Forms.Label label8;
  private System.Windows.Forms.Label label9;
  private System.Windows.Forms.Label addResetPointLabel;
  private System.Windows.Forms.TextBox resetxSettingTextBox;
  private System.Windows.Forms.Label numResetPointsLabel;
  private System.Windows.Forms.Button addResetPointButton;
  private System.Windows.Forms.TextBox resetTimeTextBox;
  /// <summary>
  /// Error provider used only by the reset-point entry panel.
  /// </summary>
  private System.Windows.Forms.ErrorProvider addResetPointErrorProvider;
  private System.Windows.Forms.ToolStripMenuItem viewLegendToolStripMenuItem;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
  private System.Windows.Forms.DataGridViewTextBoxColumn multipleOfSettingDataGridViewTextBoxColumn;
  private System.Windows.Forms.DataGridViewTextBoxColumn timeDataGridViewTextBoxColumn;
  private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
  private System.Windows.Forms.ToolStripMenuItem sendCurveToRelayToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem getCurveFromRelayToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem createCurveFileToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem newFromTemplateOrEquationToolStripMenuItem;
    /// <summary>
    /// The type name is fully qualified because, with the GraphControl namespace imported, the bare
    /// name GraphControl would be read as that namespace rather than the class.
    /// </summary>
    private GraphControl.GraphControl Graph;
    /// <summary>
    /// The two curves are held as separate LineItem references, so each can be shown, hidden or
    /// rebuilt without touching the other.
    /// </summary>
    private LineItem PlottedCurveLine;
    private LineItem ResetCurveLine;

  #region Application event handlers
  /// <summary>
  /// Both flags start false. PointMoveIsOperateCurve chooses which of the two tables a move applies
  /// to, so it only matters while isDragPoint is true.
  /// </summary>
  private bool isDragPoint, PointMoveIsOperateCurve;
  /// <summary>
  /// Row being moved during a drag. It is null until one is assigned and must be a row of the table
  /// that PointMoveIsOperateCurve selects.
  /// </summary>
  private DataRow dragRow;
  /// <summary>
  /// These doubles are 0.0 until code assigns them, so any division by StepSize or MaxMultiplier
  /// before they are set would give infinity or NaN instead of throwing an exception.
  /// </summary>
  private double StepSize, MaxLevel, InstOpTime, MaxMultiplier;
  /// <summary>
  /// Only FormInitialised has an initializer, but both fields are false by default anyway. The
  /// explicit value is there for readability and does not change behaviour.
  /// </summary>
  private bool PointsFileChangedSinceLastSave, FormInitialised = false;
  /// <summary>
  /// Selected X positions stored as float, not double, so each value assigned from a double point
  /// loses precision and needs an explicit cast.
  /// </summary>
  private float SelectedOperateX, SelectedResetX;
  /// <summary>
  /// Refers to one of the two grids or is null. Code that reads it must handle the null case before
  /// any grid is assigned.
  /// </summary>
  private System.Windows.Forms.DataGridView ActiveGrid;
  #endregion

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
   // disposing is true when Dispose() is called directly and false when the call comes from the
   // finalizer. Only in the first case can other managed objects still be disposed.
   if( disposing )
   {
    // The container is only created when the designer adds components, so it may still be null
    // here.
    if(components != null)
    {
     // Disposing the container disposes every component registered in it, such as the dialogs,
     // help provider and error providers.
     components.Dispose();
    }
   }
   // Called last and on both paths, so Form can release its window handle and child controls
   // whether or not managed cleanup ran.
   base.Dispose( disposing );
  }
 }
}
