using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;

namespace GraphControl
{
	/// <summary>
	/// A graph that can draw multiple sets of points
	/// </summary>
	public class GraphControl : UserControl
	{
		#region Variable definition


		/// <summary>
		/// Upper limit on the zoom factor of each axis, checked by drag zoom and wheel zoom in.
		/// </summary>
		private const int MAX_ZOOM = 10000;
		private Font _axisFont = new Font("Arial", 8);
		private Font _axisTitleFont = Control.DefaultFont;
		private bool _ticksOutsideGraphArea = true;

		#region X Axis Options

		private double _startXAxis = 0;
		private double _endXAxis = 100;
		private double _xMajorGridStep = 5;
		private GraphControl.AxisType _xAxisType = GraphControl.AxisType.Linear;
		private string _xAxisTitle = String.Empty;
		private bool _xAxisTitleVisible = true;

		#endregion

		#region Y Axis Options

		private double _startYAxis = 0;
		private double _endYAxis = 100;
		private double _yMajorGridStep = 5;
		private GraphControl.AxisType _yAxisType = GraphControl.AxisType.Linear;
		private string _yAxisTitle = String.Empty;
		private bool _yAxisTitleVisible = true;

		#endregion

		#region Graph Options

		private Color _bgColour = Color.White;
		private Color _axisColour = Color.Black;
		private Color _majorGridColor = Color.Black;
		private Color _minorGridColor = Color.LightGray;
		private int _graphBorderTop = 10;
		private int _graphBorderBottom = 5;
		private int _graphBorderLeft = 0;
		private int _graphBorderRight = 20;
		private bool _enableMouseWheelZooming = true;

		public bool _enablePanning = true;
		public bool _enableDragZoom = true;
		public Keys _zoomKey = Keys.Shift;
		public Keys _preventPanKey = Keys.Control;

		private LineList _lineList = new LineList();
		private Rectangle _controlSize = new Rectangle();
		private RectangleF _graphAreaPrintBorder = new Rectangle();

		#endregion

		#region Legend Options

		private bool _legendIsVisible = true;
		private Font _legendFont = Control.DefaultFont;

		#endregion

		#region Tooltip Options

		private TooltipStyle _tooltipStyle = TooltipStyle.NearestPoint;
		private string _tooltipFormatString = "F4";

		#endregion

		#region Panning/Zooming stuffs

		/// <summary>
		/// Working ranges used for mapping. SetGraphRange rebuilds them from the public start and
		/// end on every paint, with log axes snapped to decades.
		/// </summary>
		double xRangeStart = 1.0;
		double xRangeEnd = 100.0;
		double yRangeStart = 1.0;
		double yRangeEnd = 100.0;
		private Point OriginalSelectionPoint = new Point();
		/// <summary>
		/// X == -1 means no selection frame is on screen.
		/// </summary>
		private Point LastSelectionPoint = new Point();
		/// <summary>
		/// VisibleGraphArea is the on-screen plot window. GraphArea has the same origin but is
		/// scaled by the current zoom, so it can extend past the window.
		/// </summary>
		private RectangleF VisibleGraphArea = new Rectangle();
		private RectangleF GraphArea = RectangleF.Empty;

		private double FirstVisibleXValue;
		private double LastVisibleXValue;
		private double FirstVisibleYValue;
		private double LastVisibleYValue;

		private ZoomStack ZoomPanStack = new ZoomStack();

		private bool IsZooming = false;
		private bool IsPanning = false;
		private Point StartingPanningPosition = Point.Empty;
		/// <summary>
		/// Live drag offset, non-zero only between a pan's first move and MouseUp.
		/// </summary>
		private float CurrentXOffset = 0;
		private float CurrentYOffset = 0;

		#endregion

		#region Printing Variables

		private PrintDocument _printDocument;
		private PageSettings pageSettings = new System.Drawing.Printing.PageSettings();

		#endregion

		ToolTip tip = new ToolTip();

		#region Designer Variables

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveImageAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem undoZoomPanToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem defaultViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showNearestPointToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showMouseCoordinatesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem hideTooltipsToolStripMenuItem;

		#endregion

		#endregion

		/// <summary>
		/// Constructor - initialize UI elements
		/// </summary>
		public GraphControl()
		{
			InitializeComponent();

			// Seeds the working ranges; SetGraphRange recomputes them at each paint.
			xRangeStart = this.StartXAxis;
			xRangeEnd = this.EndXAxis;
			yRangeStart = this.StartYAxis;
			yRangeEnd = this.EndYAxis;
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.showNearestPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showMouseCoordinatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hideTooltipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.undoZoomPanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.defaultViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(60, 3);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(87, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "Add Curve";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.Location = new System.Drawing.Point(60, 32);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(87, 23);
			this.button2.TabIndex = 0;
			this.button2.Text = "Delete Curve";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyToolStripMenuItem,
			this.saveImageAsToolStripMenuItem,
			this.pageSetupToolStripMenuItem,
			this.printToolStripMenuItem,
			this.toolStripSeparator2,
			this.showNearestPointToolStripMenuItem,
			this.showMouseCoordinatesToolStripMenuItem,
			this.hideTooltipsToolStripMenuItem,
			this.toolStripSeparator1,
			this.undoZoomPanToolStripMenuItem,
			this.defaultViewToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(207, 214);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// saveImageAsToolStripMenuItem
			// 
			this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
			this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.saveImageAsToolStripMenuItem.Text = "Save Image As";
			this.saveImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveImageAsToolStripMenuItem_Click);
			// 
			// pageSetupToolStripMenuItem
			// 
			this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
			this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.pageSetupToolStripMenuItem.Text = "Page Setup";
			this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
			// 
			// printToolStripMenuItem
			// 
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.printToolStripMenuItem.Text = "Print";
			this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(203, 6);
			// 
			// showNearestPointToolStripMenuItem
			// 
			this.showNearestPointToolStripMenuItem.Checked = true;
			this.showNearestPointToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showNearestPointToolStripMenuItem.Name = "showNearestPointToolStripMenuItem";
			this.showNearestPointToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.showNearestPointToolStripMenuItem.Text = "Show Nearest Point";
			this.showNearestPointToolStripMenuItem.Click += new System.EventHandler(this.showNearestPointToolStripMenuItem_Click);
			// 
			// showMouseCoordinatesToolStripMenuItem
			// 
			this.showMouseCoordinatesToolStripMenuItem.Name = "showMouseCoordinatesToolStripMenuItem";
			this.showMouseCoordinatesToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.showMouseCoordinatesToolStripMenuItem.Text = "Show Mouse Coordinates";
			this.showMouseCoordinatesToolStripMenuItem.Click += new System.EventHandler(this.showMouseCoordinatesToolStripMenuItem_Click);
			// 
			// hideTooltipsToolStripMenuItem
			// 
			this.hideTooltipsToolStripMenuItem.Name = "hideTooltipsToolStripMenuItem";
			this.hideTooltipsToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.hideTooltipsToolStripMenuItem.Text = "Hide Tooltips";
			this.hideTooltipsToolStripMenuItem.Click += new System.EventHandler(this.hideTooltipsToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(203, 6);
			// 
			// undoZoomPanToolStripMenuItem
			// 
			this.undoZoomPanToolStripMenuItem.Enabled = false;
			this.undoZoomPanToolStripMenuItem.Name = "undoZoomPanToolStripMenuItem";
			this.undoZoomPanToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.undoZoomPanToolStripMenuItem.Text = "Undo Zoom/Pan";
			this.undoZoomPanToolStripMenuItem.Click += new System.EventHandler(this.undoZoomPanToolStripMenuItem_Click);
			// 
			// defaultViewToolStripMenuItem
			// 
			this.defaultViewToolStripMenuItem.Name = "defaultViewToolStripMenuItem";
			this.defaultViewToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
			this.defaultViewToolStripMenuItem.Text = "Default View";
			this.defaultViewToolStripMenuItem.Click += new System.EventHandler(this.defaultViewToolStripMenuItem_Click);
			// 
			// GraphControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.DoubleBuffered = true;
			this.Name = "GraphControl";
			this.Load += new System.EventHandler(this.GraphControl_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphControl_MouseMove);
			this.Resize += new System.EventHandler(this.GraphControl_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.GraphControl_Paint);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphControl_MouseUp);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Axis Options

		[CategoryAttribute("Axis"),
		DescriptionAttribute("Font to use for the axis labels")]
		public Font AxisFont
		{
			get
			{
				return this._axisFont;
			}

			set
			{
				this._axisFont = value;
			}
		}

		[CategoryAttribute("Axis"),
		DescriptionAttribute("Font for axis titles")]
		public Font AxisTitleFont
		{
			get
			{
				return this._axisTitleFont;
			}

			set
			{
				this._axisTitleFont = value;
			}
		}

		[CategoryAttribute("Axis"),
		DescriptionAttribute("True to place a small line next to the number. False to keep all lines inside the grid."),
         DefaultValue(true)]
		public bool TicsOutsideAxis
		{
			get
			{
				return this._ticksOutsideGraphArea;
			}

			set
			{
				this._ticksOutsideGraphArea = value;
			}
		}

		#endregion

		#region X Axis Properties

		#region Range

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Value to start the X axis at."),
         DefaultValue(0)]
		public double StartXAxis
		{
			get
			{
				return this._startXAxis;
			}

			set
			{
				// Changing the range does not repaint or clear the zoom stack. It takes effect at
				// the next paint.
				this._startXAxis = value;
			}
		}

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Value to end the X axis at."),
         DefaultValue(1)]
		public double EndXAxis
		{
			get
			{
				return this._endXAxis;
			}

			set
			{
				this._endXAxis = value;
			}
		}
		#endregion

		#region Grid Colours

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Step between major grid. Not applicable for log scales."),
         DefaultValue(5)]
		public double XMajorGridStep
		{
			get
			{
				// Every Nth tick, counted from the start of the range, is drawn bold. Log axes use
				// the powers of ten instead.
				return this._xMajorGridStep;
			}

			set
			{
				this._xMajorGridStep = value;
			}
		}

		#endregion

		#region X Axis Scale Type

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Set the scale type of the X axis"),
         DefaultValue(AxisType.Linear)]
		public GraphControl.AxisType XAxisType
		{
			get
			{
				return this._xAxisType;
			}

			set
			{
				this._xAxisType = value;
				// Stored pans and zooms were computed for the old scale, so the working range and
				// the stack are reset. This also repaints.
				this.xRangeStart = this.StartXAxis;
				this.xRangeEnd = this.EndXAxis;
				this.ClearZoomStack();
			}
		}

		#endregion

		#region X Axis Title

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Title of the X axis"),
         DefaultValue("")]
		public string XAxisTitle
		{
			get
			{
				return this._xAxisTitle;
			}

			set
			{
				this._xAxisTitle = value;
			}
		}

		#endregion

		#region X Axis Title Visible

		[CategoryAttribute("XAxis"),
		DescriptionAttribute("Show the X axis title"),
         DefaultValue(true)]
		public bool XAxisTitleVisible
		{
			get
			{
				return this._xAxisTitleVisible;
			}

			set
			{
				this._xAxisTitleVisible = value;
			}
		}

		#endregion

		#endregion

		#region Y Axis Properties

		#region Range

		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Value to start the Y axis at."),
         DefaultValue(0)]
		public double StartYAxis
		{
			get
			{
				return this._startYAxis;
			}

			set
			{
				this._startYAxis = value;
			}
		}

		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Value to end the Y axis at."),
         DefaultValue(100)]
		public double EndYAxis
		{
			get
			{
				return this._endYAxis;
			}

			set
			{
				this._endYAxis = value;
			}
		}
		#endregion


		#region Grid Properties

		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Step between major grid. Not applicable for log scales."),
         DefaultValue(5)]
		public double YMajorGridStep
		{
			get
			{
				return this._yMajorGridStep;
			}

			set
			{
				this._yMajorGridStep = value;
			}
		}

		#endregion

		#region Y Axis Scale Type

		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Set the scale type of the Y axis"),
         DefaultValue(AxisType.Linear)]
		public GraphControl.AxisType YAxisType
		{
			get
			{
				return this._yAxisType;
			}

			set
			{
				this._yAxisType = value;
				// Same reset as for the X axis type.
				this.yRangeStart = this.StartYAxis;
				this.yRangeEnd = this.EndYAxis;
				this.ClearZoomStack();
			}
		}
		#endregion

		#region Y Axis Grid Label Title


		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Title of the Y axis"),
         DefaultValue("")]
		public string YAxisTitle
		{
			get
			{
				return this._yAxisTitle;
			}

			set
			{
				this._yAxisTitle = value;
			}
		}

		#endregion

		#region Y Axis Title Visible

		[CategoryAttribute("YAxis"),
		DescriptionAttribute("Show the Y axis title"),
         DefaultValue(true)]
		public bool YAxisTitleVisible
		{
			get
			{
				return this._yAxisTitleVisible;
			}

			set
			{
				this._yAxisTitleVisible = value;
			}
		}

		#endregion

		#endregion

		#region Graph Properties

		#region Colour

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Background colour for the graph")]
		public Color BackgroundColour
		{
			get
			{
				return this._bgColour;
			}

			set
			{
				this._bgColour = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Colour of the axis/grid lines")]
		public Color AxisColour
		{
			get
			{
				return this._axisColour;
			}

			set
			{
				this._axisColour = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Colour of the major grid lines")]
		public Color MajorGridColour
		{
			get
			{
				return this._majorGridColor;
			}

			set
			{
				this._majorGridColor = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Colour of the minor grid lines")]
		public Color MinorGridColour
		{
			get
			{
				return this._minorGridColor;
			}

			set
			{
				this._minorGridColor = value;
			}
		}

		#endregion

		#region Graph Area Margins

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Top border around the graph"),
         DefaultValue(10)]
		public int GraphBorderTop
		{
			get
			{
				return this._graphBorderTop;
			}

			set
			{
				this._graphBorderTop = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Bottom border around the graph"),
         DefaultValue(5)]
		public int GraphBorderBottom
		{
			get
			{
				return this._graphBorderBottom;
			}

			set
			{
				this._graphBorderBottom = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Left border around the graph"),
         DefaultValue(0)]
		public int GraphBorderLeft
		{
			get
			{
				return this._graphBorderLeft;
			}

			set
			{
				this._graphBorderLeft = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Right border around the graph"),
         DefaultValue(20)]
		public int GraphBorderRight
		{
			get
			{
				return this._graphBorderRight;
			}

			set
			{
				this._graphBorderRight = value;
			}
		}

		#endregion

		#region Mouse Options

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Enable or Disable zooming when the mouse wheel is moved")]
		public bool EnableMouseWheelZooming
		{
			get
			{
				return this._enableMouseWheelZooming;
			}

			set
			{
				this._enableMouseWheelZooming = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Enable or Disable panning around the graph")]
		public bool EnablePanning
		{
			get
			{
				return this._enablePanning;
			}

			set
			{
				this._enablePanning = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Enable or Disable dragging a box to zoom in on")]
		public bool EnableDragToZoom
		{
			get
			{
				return this._enableDragZoom;
			}

			set
			{
				this._enableDragZoom = value;
			}
		}

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Key used in combination with mouse button to select zoom rectangle")]
		public Keys ZoomModifierKey
		{
			get
			{
				return this._zoomKey;
			}

			set
			{
				this._zoomKey = value;
			}
		}


		[CategoryAttribute("Graph"),
		DescriptionAttribute("Key pressed to prevent panning (will not pan if drawing zoom rectangle)")]
		public Keys PreventPanKey
		{
			get
			{
				return this._preventPanKey;
			}

			set
			{
				this._preventPanKey = value;
			}
		}

		#endregion

		#region Line List

		[CategoryAttribute("Graph"),
		DescriptionAttribute("Line list to associate with the graph")]
		public LineList Lines
		{
			get
			{
				return this._lineList;
			}

			set
			{
				this._lineList = value;
			}
		}

		#endregion

		#region Dimensions


		[CategoryAttribute("Graph"),
		DescriptionAttribute("The rectangle specifying the size of the graph")]
		public Rectangle ControlSize
		{
			get
			{
				return this._controlSize;
			}

			set
			{
				// DrawChart lays out from this rectangle. It is reassigned on every resize and
				// falls back to ClientRectangle when empty.
				this._controlSize = value;
			}
		}


		[CategoryAttribute("Graph"),
		DescriptionAttribute("The rectangle used to define the border around the axis when printing. This is the rectangle under the legend box")]
		public RectangleF InsidePrintRectangle
		{
			get
			{
				// Updated only by Graph_PrintPage, so it stays empty until a page has been
				// printed.
				return this._graphAreaPrintBorder;
			}
		}

		#endregion

		#endregion

		#region Legend Properties

		[CategoryAttribute("Legend"),
		DescriptionAttribute("Determines whether the legend is show or not")]
		public bool IsLegendVisible
		{
			get
			{
				return this._legendIsVisible;
			}

			set
			{
				this._legendIsVisible = value;
			}
		}

		[CategoryAttribute("Legend"),
		DescriptionAttribute("Font used for the legend")]
		public Font LegendFont
		{
			get
			{
				return this._legendFont;
			}

			set
			{
				this._legendFont = value;
			}
		}

		#endregion

		#region Printing

		public PrintDocument PrintDocument
		{
			get
			{
				try
				{
					// Created lazily, with the page handler hooked once. A document assigned
					// through the setter is not hooked to Graph_PrintPage. If creation fails, the
					// getter can return null.
					if (this._printDocument == null)
					{
						this._printDocument = new PrintDocument();
						this._printDocument.PrintPage += new PrintPageEventHandler(Graph_PrintPage);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}

				return this._printDocument;
			}

			set
			{
				this._printDocument = value;
			}
		}

		#endregion

		#region Mouse ToolTip Properties

		[CategoryAttribute("Mouse Tooltips"),
		DescriptionAttribute("What information to display when the mouse hovers points on the graph")]
		public TooltipStyle ToolTipStyle
		{
			get
			{
				return this._tooltipStyle;
			}

			set
			{
				// Setting this from code leaves the context-menu check marks unchanged.
				_tooltipStyle = value;
			}
		}

		[CategoryAttribute("Mouse Tooltips"),
		DescriptionAttribute("The number format of the coordinates - eg \"F4\", \"G\" etc")]
		public string TooltipFormat
		{
			get
			{
				return this._tooltipFormatString;
			}

			set
			{
				// Applied as a numeric format string to each coordinate in the tooltip.
				this._tooltipFormatString = value;
			}
		}

		#endregion

		#region Graphing Functions

        /// <summary>
        /// Returns the screen pixel coordinates corresponding to the specified data point coordinates
        /// </summary>
        /// <param name="x">The X data coordinate</param>
        /// <param name="y">The Y data coordinate</param>
        /// <returns>The corresponding pixel point as a PointF</returns>
		private PointF CalculatePoint(double x, double y)
		{
			// Until the first paint has laid out GraphArea, no point can be mapped. PointF.Empty
			// doubles as the "not drawable" result, and callers skip any point that comes back as
			// (0,0).
			if (this.GraphArea.IsEmpty)
			{
				return Point.Empty;
			}

			PointF pixel = PointF.Empty;

			try
			{
				if (XAxisType == AxisType.Linear)
				{
					// Linear mapping from data to pixels. GraphArea.Width is the zoomed width, so
					// at zoom 2 the data spans twice the visible width. Example: range 0..100,
					// GraphArea.Width 800, VisibleGraphArea.Left 50, no pan: x = 25 gives 50 +
					// 25/100*800 = 250.
					pixel.X = Convert.ToSingle(VisibleGraphArea.Left + CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) +
								(x - this.xRangeStart) / (this.xRangeEnd - this.xRangeStart) * GraphArea.Width);
				}
				else
				{
					// Log mapping works in decades. Example: range 1..1000, GraphArea.Width 600,
					// Left 0: x = 10 gives (1 - 0)/(3 - 0)*600 = 200. A value of zero or below
					// gives an infinite or NaN result, and the check below drops it.
					pixel.X = Convert.ToSingle(VisibleGraphArea.Left + CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) +
								(Math.Log10(x) - Math.Log10(xRangeStart)) / (Math.Log10(xRangeEnd) - Math.Log10(xRangeStart)) * GraphArea.Width);
				}

				if (YAxisType == AxisType.Linear)
				{
					// Screen Y grows downward, so the scaled height is subtracted from the bottom
					// edge. Example: range 0..100, GraphArea.Height 400, Bottom 400: y = 25 gives
					// 400 - 100 = 300.
					pixel.Y = Convert.ToSingle(VisibleGraphArea.Bottom + CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) -
								(y - this.yRangeStart) / (this.yRangeEnd - this.yRangeStart) * GraphArea.Height);
				}
				else
				{
					pixel.Y = Convert.ToSingle(VisibleGraphArea.Bottom + CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) -
								(Math.Log10(y) - Math.Log10(yRangeStart)) / (Math.Log10(yRangeEnd) - Math.Log10(yRangeStart)) * GraphArea.Height);
				}

				// An empty range (end equal to start) or a value too large for float ends up here
				// as NaN or infinity. The point is then reported as not drawable.
				if (pixel.X == float.NegativeInfinity || float.IsNaN(pixel.X) || pixel.X == float.PositiveInfinity ||
					pixel.Y == float.NegativeInfinity || float.IsNaN(pixel.Y) || pixel.Y == float.PositiveInfinity)
				{
					pixel = PointF.Empty;
				}

				return pixel;
			}
			catch (Exception)
			{
				return PointF.Empty;
			}
		}

        /// <summary>
        /// Given a screen pixel, calculates the data point coordinates (x,y) that correspond
        /// </summary>
        /// <param name="x">(out) The X data point</param>
        /// <param name="y">(out) The Y data point</param>
        /// <param name="PointToTransform">The pixel to convert to data point coordinates</param>
		private void ReverseCalculatePoint(out double x, out double y, Point PointToTransform)
		{
			x = 0;
			y = 0;

			// A cursor exactly at pixel (0,0) is treated as no point and returns (0,0). An
			// exception also leaves (0,0).
			if (!PointToTransform.IsEmpty)
			{
				try
				{
					if (XAxisType == AxisType.Linear)
					{
						// Inverse of the linear X mapping in CalculatePoint. Only the pan held on
						// the zoom stack is subtracted, not the live drag offset. That offset is
						// zero except while a pan drag is in progress, and during a drag MouseMove
						// never gets here.
						x = ((double)PointToTransform.X - (double)VisibleGraphArea.Left
							- (double)ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width))
							/ (double)GraphArea.Width
							* (this.xRangeEnd - this.xRangeStart) + this.xRangeStart;
					}
					else
					{
						// Example: range 1..1000 across 600 px, a cursor 200 px right of the left
						// edge gives normalisedX 1/3. That makes x = 10^(3 * 1/3) * 1 = 10.
						double normalisedX = (PointToTransform.X - VisibleGraphArea.Left
							- ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) / GraphArea.Width;
						double powerOfTen = Math.Log10(this.xRangeEnd) - Math.Log10(this.xRangeStart);

						x = Math.Pow(10, powerOfTen * normalisedX) * xRangeStart;
					}

					float FlippedYPos;
					double normalisedY;

					//You need to flip around the Y pixel coordinate because a higher pixel value is drawn at the lower  
					//part of the graph, not at the top. (I hope that makes sense) 
					FlippedYPos = ControlSize.Height - PointToTransform.Y + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height);

					//Now take away the space below the graph area
					FlippedYPos -= (ControlSize.Height - VisibleGraphArea.Bottom);

					// After the two steps above, ControlSize.Height cancels out and FlippedYPos is
					// Bottom - Y + panY, the height above the bottom edge. Example: Bottom 400, Y
					// 300, no pan, height 400, range 0..100 gives 100/400*100 = 25, which matches
					// CalculatePoint.
					if (YAxisType == AxisType.Linear)
					{
						y = ((double)FlippedYPos) / (double)GraphArea.Height
								* (this.yRangeEnd - this.yRangeStart) + this.yRangeStart;
					}
					else
					{
						normalisedY = (FlippedYPos) / GraphArea.Height;
						double powerOfTen = Math.Log10(yRangeEnd) - Math.Log10(yRangeStart);

						y = Math.Pow(10, powerOfTen * normalisedY) * yRangeStart;
					}
				}
				catch (Exception)
				{
					x = 0;
					y = 0;
				}
			}
		}



        /// <summary>
        /// Draws the points On the graph
        /// </summary>
        /// <param name="g">The GDI device to draw On</param>
		private void DrawPoints(System.Drawing.Graphics g)
		{
			System.Drawing.Drawing2D.GraphicsContainer container;

			container = g.BeginContainer();
			// Lines outside the visible window are clipped so a zoomed curve cannot draw over the
			// labels. The container restores the clip and smoothing afterwards.
			g.SetClip(VisibleGraphArea);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			foreach (LineItem line in this.Lines)
			{
				if (line.IsVisible)
				{
					System.Drawing.Pen pen = new System.Drawing.Pen(line.LineColour);
					GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

					System.Collections.ArrayList allPoints = new ArrayList(line.Points.Count);

					// loop through all points in the line and calculate the pixel
					// for the x/y value.
					for (Int32 i = 0; i < line.Points.Count; i++)
					{
						PointF p = CalculatePoint(line.Points[i].X, line.Points[i].Y);

						if (p.IsEmpty == false)
						{
							// Points that cannot be mapped are left out, so the polyline joins
							// their neighbours directly.
							allPoints.Add(p);

							if (line.ShowPointMarkers == true)
							{
								if (line.PointMarkerType == LineItem.PointMarker.Cross)
								{
									path.AddLine(p.X - 3, p.Y + 3, p.X + 3, p.Y - 3);
									// Each marker is a separate figure so the path does not join
									// markers to one another.
									path.StartFigure();
									path.AddLine(p.X + 3, p.Y + 3, p.X - 3, p.Y - 3);
								}
								else if (line.PointMarkerType == LineItem.PointMarker.Circle)
								{
									path.AddEllipse(p.X - 3, p.Y - 3, 6, 6);
								}

								path.StartFigure();
							}
						}
					}
					//draw points 
					g.DrawPath(pen, path);

					// Markers go through DrawPath above, so a single point still shows its marker.
					if (allPoints.Count > 1)
					{
						// Can't draw a line with only one point.
						try
						{
							PointF[] points;
							points = (PointF[])allPoints.ToArray(typeof(System.Drawing.PointF));

							// Draw curve from collected points
							g.DrawLines(pen, points);
						}
						catch (Exception)
						{
							// On a drawing failure, the zoom stack and working ranges are reset.
							ResetGraphToSafeDefaults();
						}
					}

					path.Dispose();
					pen.Dispose();
				}
			}

			//restore the graphics state
			g.EndContainer(container);
		}


        /// <summary>
        /// Event When the control Is painted
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
		private void GraphControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawChart(e.Graphics);

		}

        /// <summary>
        /// Sets dimensions of the graph when printing or drawing onscreen
        /// </summary>
        /// <param name="ClientRectangle">The rectangle of the visible control</param>
		private void SetGraphSize(Rectangle ClientRectangle)
		{
			ControlSize = ClientRectangle;
		}


        /// <summary>
        /// Draw the entire graph
        /// </summary>
        /// <param name="g">GDI device to draw on</param>
		private void DrawChart(Graphics g)
		{

			if (this.ControlSize == Rectangle.Empty)
			{
				ControlSize = this.ClientRectangle;
			}

			Single GraphTitleY = 0.0f;
			Single YTitleX = 0f;

			// set background
			g.Clear(BackgroundColour);

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			//Remove boder around graph itself for axis labels, legend box and whatever else
			this.VisibleGraphArea.X = ControlSize.X + GraphBorderLeft;
			// The ControlSize offset is added to the position and also subtracted from the size.
			// Example: a print margin rectangle at X 100, width 650 with default borders gives X
			// 100 and width 650 - 0 - 20 - 100 = 530.
			this.VisibleGraphArea.Width = ControlSize.Width - GraphBorderLeft - GraphBorderRight - ControlSize.X;
			this.VisibleGraphArea.Y = GraphBorderTop + ControlSize.Y;
			this.VisibleGraphArea.Height = ControlSize.Height - GraphBorderTop - GraphBorderBottom - ControlSize.Y;

			//*************************************************
			//Calculate area taken up by the X axis title
			if (this.XAxisTitleVisible == true && this.XAxisTitle != string.Empty)
			{
				SizeF xAxisTitleSize = g.MeasureString(this.XAxisTitle, this.AxisTitleFont);

				// The X title occupies a strip at the bottom. The graph height shrinks by the
				// title height plus 5 px.
				GraphTitleY = VisibleGraphArea.Bottom - xAxisTitleSize.Height + 5;
				//Add a constant of 5 pixels for some padding
				VisibleGraphArea.Height -= xAxisTitleSize.Height + 5;
			}

			//Take off the height of the labels from the visible graph area
			SizeF sizeOfJustZeroInAxisLabelFont = g.MeasureString("12345", this.AxisFont);
			// Reserves one line of axis-label text below the graph for the X labels.
			VisibleGraphArea.Height -= sizeOfJustZeroInAxisLabelFont.Height;

			//Calculate area taken up by the Y axis title
			if (this.YAxisTitleVisible == true && this.YAxisTitle != string.Empty)
			{
				SizeF yAxisTitleSize = g.MeasureString(this.YAxisTitle, this.AxisTitleFont);

				YTitleX = VisibleGraphArea.X;

				//Add a constant for some left side padding
				VisibleGraphArea.X += yAxisTitleSize.Height;
				VisibleGraphArea.Width -= yAxisTitleSize.Height;
			}

			//Calculate size of legend box
			float LegendY;
			if (this.IsLegendVisible == true)
			{
				// DrawLegend both draws the legend and returns its height. A height of 0 means no
				// entry was shown and no space is taken.
				LegendY = DrawLegend(g, VisibleGraphArea.Left, VisibleGraphArea.Right, VisibleGraphArea.Top);

				if (LegendY > 0)
				{
					sizeOfJustZeroInAxisLabelFont = g.MeasureString("1", AxisFont);
					// The extra half label height keeps the top Y label, which is centred on the
					// top grid line, clear of the legend box.
					VisibleGraphArea.Y += LegendY + (sizeOfJustZeroInAxisLabelFont.Height / 2) + 5;
					VisibleGraphArea.Height -= LegendY + (sizeOfJustZeroInAxisLabelFont.Height / 2) + 5;
				}
			}

			if (this.YAxisTitleVisible == true &&
				this.YAxisTitle != string.Empty)
			{
				// Drawn after the legend has taken its space, so the title centres on the
				// remaining height.
				DrawYAxisTitle(g, VisibleGraphArea.Height, YTitleX, VisibleGraphArea.Y);
			}

			// normalize the range
			SetGraphRange();

			// Order matters. The ranges and the zoomed height must be known before the Y ticks are
			// computed, and the Y labels must be measured before the left margin and the zoomed
			// width are final.
			CalculateGraphAreaHeight();

			AxisLabels[] YLabels = GetYAxisTics(g);

			float LongestLabelLength = GetLongestLabelLength(g, YLabels);

			// The widest Y label sets the left margin, plus 5 px of padding.
			VisibleGraphArea.X += LongestLabelLength + 5;
			VisibleGraphArea.Width -= LongestLabelLength + 5;

			//At this point we know most of the margins of the inside graph area
			if (XAxisTitleVisible == true && XAxisTitle != string.Empty)
			{
				SizeF titleSize = g.MeasureString(XAxisTitle, AxisTitleFont);
				//x axis title
				g.DrawString(this.XAxisTitle, this.AxisTitleFont, new SolidBrush(Color.Black), VisibleGraphArea.X +
							(VisibleGraphArea.Width / 2) - (titleSize.Width / 2), GraphTitleY);
			}

			// Width is computed only now, after every left-side margin is known. X ticks and
			// points depend on it.
			CalculateGraphAreaWidth();

			DrawYAxisFromList(g, YLabels, VisibleGraphArea.Left);
			YLabels = null;

			DrawXAxis(g);

			DrawPoints(g);

			//Draw a border around the graph
			g.DrawRectangle(new Pen(this.MajorGridColour), VisibleGraphArea.X, VisibleGraphArea.Y, VisibleGraphArea.Width, VisibleGraphArea.Height);

		}

        /// <summary>
        /// Draws the X axis labels, depending on the axis type
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
		private void DrawXAxis(System.Drawing.Graphics g)
		{
			AxisLabels[] XAxisLabels;

			if (XAxisType == AxisType.Linear)
			{
				XAxisLabels = CalculateXAxisTicsLinear(g);
			}
			else
			{
				XAxisLabels = CalculateXAxisTicsLog(g);
			}

			DrawXAxisFromList(g, XAxisLabels, this.VisibleGraphArea.Bottom);
		}

        /// <summary>
        /// Draws the Y axis labels based off an Axis Label Array
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <param name="YLabels">The Labels to draw on the Y axis</param>
        /// <param name="LabelEndPosition">Position where the labels should end</param>
		private void DrawYAxisFromList(System.Drawing.Graphics g,
										AxisLabels[] YLabels,
										float LabelEndPosition)
		{
			Font MajorFont = new Font(this.AxisFont, FontStyle.Bold);
			Pen WhitePen = new System.Drawing.Pen(MinorGridColour);
			Pen BlackPen = new Pen(this.MajorGridColour);

			// Y AXIS Labels 
			System.Drawing.Drawing2D.GraphicsContainer container;

			container = g.BeginContainer();

			// Ticks were computed without the pan, and this shift moves them with the data.
			g.TranslateTransform(0, CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height));

			if (YLabels != null)
			{
				if (YLabels.Length > 0)
				{
					if (TicsOutsideAxis == true)
					{
						// Tick lines start 4 px left of the plot, so they stick out past the axis.
						LabelEndPosition -= 4;
					}

					foreach (AxisLabels label in YLabels)
					{
						if (label.Label != null
							&& label.Label != String.Empty)
						{
							if (label.IsMajorTic == true)
							{
								g.DrawString(label.Label, MajorFont, Brushes.Black, LabelEndPosition -
								label.StringSize.Width, label.Position - (label.StringSize.Height / 2));
							}
							else
							{
								g.DrawString(label.Label, this.AxisFont, Brushes.Black, LabelEndPosition -
									label.StringSize.Width, label.Position - (label.StringSize.Height / 2));
							}
						}


						if (label.IsMajorTic == true)
						{
							g.DrawLine(BlackPen, LabelEndPosition, label.Position,
										VisibleGraphArea.Right, label.Position);
						}
						else
						{
							g.DrawLine(WhitePen, LabelEndPosition, label.Position,
									   VisibleGraphArea.Right, label.Position);
						}
					}
				}
			}

			g.EndContainer(container);

			WhitePen.Dispose();
			BlackPen.Dispose();
			MajorFont.Dispose();
		}

        /// <summary>
        /// Works out the longest label length to estimate the left side margin
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <param name="Labels">The X axis labels</param>
        /// <returns>the number of pixels in width of the longest label</returns>
		private float GetLongestLabelLength(Graphics g, AxisLabels[] Labels)
		{
			float LongestLabelLength = 0;

			if (Labels != null)
			{
				foreach (AxisLabels label in Labels)
				{
					// Ticks whose text was dropped for crowding do not widen the margin.
					if (label.Label != null)
					{
						if (label.StringSize.Width > LongestLabelLength)
						{
							LongestLabelLength = label.StringSize.Width;
						}
					}
				}
			}

			return LongestLabelLength;
		}

        /// <summary>
        /// Works out which Y axis labels should go onscreen
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <returns>An array of axis labels describing the grid for the Y axis</returns>
		private AxisLabels[] GetYAxisTics(Graphics g)
		{
			AxisLabels[] YLabels;

			if (YAxisType == AxisType.Linear)
			{
				YLabels = CalculateYAxisTicsLinear(g);
			}
			else
			{
				YLabels = CalculateYAxisTicsLog(g);
			}
			return YLabels;
		}

        /// <summary>
        /// Calculates the width of the total area in pixels
        /// allowing for zooming
        /// </summary>
		private void CalculateGraphAreaWidth()
		{
			GraphArea.X = VisibleGraphArea.X;
			GraphArea.Width = VisibleGraphArea.Width * ZoomPanStack.CurrentZoomX; 
		}

        /// <summary>
        /// Calculates the height of the total area in pixels
        /// allowing for zooming
        /// </summary>
		private void CalculateGraphAreaHeight()
		{
			GraphArea.Y = VisibleGraphArea.Y;
			GraphArea.Height = VisibleGraphArea.Height * ZoomPanStack.CurrentZoomY;
		}

        /// <summary>
        /// Sets the range of values to draw on the graph, taking into account
        /// the axis type (linear (x..y) or log (10^x..10^y))
        /// </summary>
		private void SetGraphRange()
		{
			// Working ranges are rebuilt from the public properties on every paint.
			xRangeStart = StartXAxis;
			xRangeEnd = EndXAxis;
			yRangeStart = StartYAxis;
			yRangeEnd = EndYAxis;

			if (XAxisType == AxisType.Log)
			{
				if (xRangeStart <= 0)
				{
					xRangeStart = 1;
				}
				// Log axes snap outward to whole decades. Example: 3..250 becomes 1..1000. A start
				// of zero or below becomes 1. The end is not guarded and must be positive.
				xRangeStart = Math.Pow(10, Math.Floor(Math.Log10(xRangeStart)));
				xRangeEnd = Math.Pow(10, Math.Ceiling(Math.Log10(xRangeEnd)));
			}

			if (YAxisType == AxisType.Log)
			{
				if (yRangeStart <= 0)
				{
					yRangeStart = 1;
				}

				yRangeStart = Math.Pow(10, Math.Floor(Math.Log10(yRangeStart)));


				yRangeEnd = Math.Pow(10, Math.Ceiling(Math.Log10(yRangeEnd)));
			}

		}

        /// <summary>
        /// Draws the Y axis title
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <param name="GraphHeight">Height of the graph area</param>
        /// <param name="XOffset">The X pixel coordinate of where the title should begin</param>
        /// <param name="YOffset">The Y pixel coordinate of where the title should begin</param>
		private void DrawYAxisTitle(System.Drawing.Graphics g, float GraphHeight, float XOffset, float YOffset)
		{
			// Label Y AXIS
			if (YAxisTitleVisible == true && YAxisTitle != "")
			{
				// Create a bitmap with same height and width as label.
				SizeF labelSize = g.MeasureString(YAxisTitle, AxisTitleFont);
				// The bitmap has width and height swapped to hold the rotated text. The extra
				// pixel covers the truncation done by the int cast.
				System.Drawing.Bitmap drawnLabel = new Bitmap((int)labelSize.Height + 1, (int)labelSize.Width + 1);

				// change calc position to draw on new bitmap loc 0,0
				Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(drawnLabel);
				// Shifting down by the text width before rotating by -90° keeps the text, which
				// reads bottom to top, inside the bitmap.
				bitmapGraphics.TranslateTransform(0, (float)labelSize.Width);
				bitmapGraphics.RotateTransform(-90);
				bitmapGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				bitmapGraphics.DrawString(YAxisTitle, AxisTitleFont, new SolidBrush(AxisColour), 0, 0, new StringFormat(StringFormatFlags.NoClip));

				// draw the bitmap
				g.DrawImage(drawnLabel, XOffset, YOffset + GraphHeight / 2 - (labelSize.Width / 2));
			}
		}

        /// <summary>
        /// Draws the legend onscreen
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <param name="XStartPosition">The X pixel coordinate of where the legend should begin</param>
        /// <param name="XEndPosition">The X pixel coordinate of where the legend should end</param>
        /// <param name="YStartPosition">The Y pixel coordinate of where the legend should begin</param>
        /// <returns>The height of the drawn legend in pixels</returns>
		private float DrawLegend(System.Drawing.Graphics g, float XStartPosition, float XEndPosition, float YStartPosition)
		{
			//Height of one row of legend text
			SizeF rowSize = g.MeasureString("ABCjgpy", this.LegendFont);
			//Linesize = length of  line that is drawn next To a legend entry
			int LineSize = 15;
			//Padding = Distance between the various elements of the legend
			int Padding = 5;
			bool legendIsValid = false;

			PointF DrawPos = new Point();
			SizeF stringSize = new SizeF();
			float LegendHeight = 0;


			//I offset 2 pixels Then remove 2 pixels at the end
			DrawPos.X = XStartPosition + Padding;
			DrawPos.Y = YStartPosition + 2;

			foreach (LineItem line in Lines)
			{
				//Don't draw the line on the legend if it is not visible

				if (line.IsVisible == true && line.ShowInLegend == true)
				{
					legendIsValid = true;

					// Measuring with a width limit lets an over-long name wrap inside the box
					// instead of overflowing it.
					stringSize = g.MeasureString(line.Name, this.LegendFont, (int)(XEndPosition - XStartPosition - Padding));
					if (((DrawPos.X + Padding + stringSize.Width + LineSize) > (XEndPosition - XStartPosition - Padding)))
					{
						DrawPos.X = XStartPosition + Padding;
						// Rows are one text height plus 2 px apart.
						DrawPos.Y += (rowSize.Height + 2);
					}

					Pen pen = new Pen(line.LineColour);

					//Draw line
					g.DrawLine(pen, DrawPos.X, (stringSize.Height / 2) + DrawPos.Y, DrawPos.X + LineSize, (stringSize.Height / 2) + DrawPos.Y);

					// Remove padding + size of line drawn
					DrawPos.X += LineSize + Padding;

					//Draw text
					g.DrawString(line.Name, this.LegendFont, new SolidBrush(this.AxisColour), DrawPos.X, DrawPos.Y);

					//Add padding + size of text
					DrawPos.X += stringSize.Width + Padding;

				}
			}

			//Draw a border around the legend
			if (legendIsValid == true)
			{
				g.DrawRectangle(Pens.Black, XStartPosition, YStartPosition, XEndPosition - XStartPosition, DrawPos.Y + stringSize.Height - YStartPosition + 2);
				// The height runs from the top to the bottom of the last entry plus 2 px. The last
				// entry's measured size sets the bottom.
				LegendHeight = DrawPos.Y - YStartPosition + stringSize.Height + 2;
			}

			return LegendHeight;
		}

        /// <summary>
        /// Calculates the X axis grid (labels and positions) for a linear axis scale
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <returns>The array of axis labels</returns>
		private AxisLabels[] CalculateXAxisTicsLinear(System.Drawing.Graphics g)
		{
			System.Collections.ArrayList Labels = new System.Collections.ArrayList();
			float RightIsFilledUntil = 0;

			CalculateMinAndMaxXAxisValues();

			// The step is chosen from the visible data span, while the tick count below uses the
			// whole range. Spacing in pixels therefore stays roughly constant as zoom changes.
			double arg = CalculateStepSize(FirstVisibleXValue, LastVisibleXValue, 10);

			int NumberOfMajorTics = CaclulateNumberOfMajorTicsLinearScale(this.xRangeStart, this.xRangeEnd, arg);

			if (NumberOfMajorTics > 0)
			{
				// Example: range 0..100 at zoom 1 gives step 10, 10 ticks and 800/10 = 80 px. At
				// zoom 2 the visible span 0..50 gives step 5, 20 ticks over 1600 px, which is
				// again 80 px.
				float PixelsBetweenGridLines = GraphArea.Width / NumberOfMajorTics;
				Int32 CurrentMajorTic = 0;
				float TicPosition = CurrentMajorTic * PixelsBetweenGridLines + GraphArea.Left;
				// Tick positions are computed without the pan, and DrawXAxisFromList later shifts
				// them by the pan. X pan is kept at zero or below, so Offset is how far the view
				// has moved right. A tick at P shows on screen only when P >= Left + Offset.
				float Offset = Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) + CurrentXOffset);

				while (TicPosition < VisibleGraphArea.Left + Offset && CurrentMajorTic < NumberOfMajorTics)
				{
					CurrentMajorTic++;
					TicPosition = CurrentMajorTic * PixelsBetweenGridLines + GraphArea.Left;
				}

				for (Int32 i = 0; i <= NumberOfMajorTics; i++)
				{
					AxisLabels axisLabel = new AxisLabels();

					String Label = ((double)(this.xRangeStart + CurrentMajorTic * arg)).ToString();

					axisLabel.StringSize = g.MeasureString(Label, this.AxisFont);

					// A tick gets a label only if its label's left edge clears the right edge of
					// the last label drawn. Crowded ticks keep their grid line but have no text.
					if (RightIsFilledUntil < (TicPosition - axisLabel.StringSize.Width / 2))
					{
						axisLabel.Label = Label;
						RightIsFilledUntil = TicPosition + axisLabel.StringSize.Width / 2;
					}

					//Draw a big  line If this X Is a multiple Of the major gridlines
					if (Math.IEEERemainder(CurrentMajorTic, this.XMajorGridStep) == 0)
					{
						// Boldness depends on the tick index, not the value. With XMajorGridStep
						// 5, ticks 0, 5, 10… are bold. A step of 0 makes the remainder NaN, so no
						// tick is bold.
						axisLabel.IsMajorTic = true;
					}
					else
					{
						axisLabel.IsMajorTic = false;
					}

					axisLabel.Position = TicPosition;
					Labels.Add(axisLabel);

					CurrentMajorTic++;
					TicPosition = CurrentMajorTic * PixelsBetweenGridLines + GraphArea.Left;

					// One pixel of slack lets a tick lying exactly on the right border still be
					// drawn.
					if (TicPosition > VisibleGraphArea.Right + Offset + 1)
					{
						break;
					}
				}
			}

			AxisLabels[] temp = ConvertAxisLabelsArrayListToAxisLabelsArray(Labels);
			Labels.Clear();
			return temp;
		}

        /// <summary>
        /// Calculates the X axis grid (labels and positions) for a log axis scale
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <returns>The array of axis labels</returns>
		private AxisLabels[] CalculateXAxisTicsLog(Graphics g)
		{
			System.Collections.ArrayList Labels = new System.Collections.ArrayList();
			float RightIsFilledUntil = 0;

			CalculateMinAndMaxXAxisValues();

			//Draws a labelled line at every power of 10 start from the closest power of 10 to start of xRangeStart
			Int32 NumberOfMajorTics = System.Convert.ToInt32(Math.Log10(this.xRangeEnd) - Math.Log10(this.xRangeStart));

			// SetGraphRange has already snapped the range to whole decades, so this count is an
			// integer. Example: 1..1000 gives 3 decades.
			if (NumberOfMajorTics > 0)
			{
				float PixelsBetweenGridLines = GraphArea.Width / NumberOfMajorTics;
				float Offset = Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) + CurrentXOffset);
				Int32 CurrentMajorTic = 0;

				//Start the first major tic off
				float TopLinePosition = CurrentMajorTic * PixelsBetweenGridLines + GraphArea.Left;
				float TicPosition;

				for (CurrentMajorTic = 0; CurrentMajorTic <= NumberOfMajorTics; CurrentMajorTic++)
				{
					for (int i = 0; i < 9; i++)
					{
						// Minor ticks sit at log10(1..9) of a decade. Example: with a 200 px
						// decade they fall at 0, 60.2, 95.4, 120.4… px from the decade start.
						TicPosition = (float)(TopLinePosition + Math.Log10((i + 1)) * PixelsBetweenGridLines);

						// This is the same visibility test as the linear case, with 1 px slack at
						// both ends.
						if (TicPosition >= (VisibleGraphArea.Left + Offset - 1) && TicPosition <= VisibleGraphArea.Right + Offset + 1)
						{
							AxisLabels axisLabel = new AxisLabels();

							// Tick i of decade n is labelled (i + 1) * 10^(floor(log10 start) +
							// n). Example: start 1, n = 2, i = 2 gives 300.
							double labelValue = Math.Pow(10, Math.Floor(Math.Log10(xRangeStart) + CurrentMajorTic)) * (i + 1);
							String s = labelValue.ToString();

							axisLabel.StringSize = g.MeasureString(s, AxisFont);

							if (RightIsFilledUntil < (TicPosition - axisLabel.StringSize.Width / 2))
							{
								axisLabel.Label = s;
								RightIsFilledUntil = TicPosition + axisLabel.StringSize.Width / 2;
							}

							axisLabel.Position = TicPosition;
							if (i == 0)
							{
								axisLabel.IsMajorTic = true;
								if (axisLabel.Label == null)
								{
									// If the power of ten was crowded out, the most recent
									// labelled minor tick gives up its text so the decade still
									// carries a label.
									for (int j = Labels.Count - 1; j >= 0; j--)
									{
										AxisLabels tempLabel = (AxisLabels)Labels[j];
										if (tempLabel.Label != null && !tempLabel.IsMajorTic)
										{
											tempLabel.Label = null;
											tempLabel.StringSize = SizeF.Empty;
											// AxisLabels is a struct, so tempLabel is an unboxed
											// copy. The changed copy has to be put back into the
											// list, or the old label would still be drawn.
											Labels.RemoveAt(j);
											Labels.Insert(j, tempLabel);
											axisLabel.Label = s;
											RightIsFilledUntil = TicPosition + axisLabel.StringSize.Width / 2;
											break;
										}
									}
								}
							}
							else
							{
								axisLabel.IsMajorTic = false;
							}
							Labels.Add(axisLabel);
						}
					}
					// The final pass, for decade NumberOfMajorTics, adds only the closing power of
					// ten. Its other ticks lie past the right end of GraphArea and fail the
					// visibility test.
					TopLinePosition = (CurrentMajorTic + 1) * PixelsBetweenGridLines + GraphArea.Left;

				}
			}

			AxisLabels[] temp = ConvertAxisLabelsArrayListToAxisLabelsArray(Labels);
			Labels.Clear();
			return temp;
		}

        /// <summary>
        /// Converts an arraylist to a hard-typed array. Saves having to explicitly cast in various
        /// places, to help keep the clutter down
        /// </summary>
        /// <param name="Labels">Axis label array list</param>
        /// <returns>A hard-typed array</returns>
		private static AxisLabels[] ConvertAxisLabelsArrayListToAxisLabelsArray(System.Collections.ArrayList Labels)
		{
			AxisLabels[] temp = new AxisLabels[Labels.Count];
			for (int i = 0; i < Labels.Count; i++)
			{
				temp[i] = (AxisLabels)Labels[i];
			}
			return temp;
		}

        /// <summary>
        /// Evaluates the first and last X data points that are drawn onscreen
        /// </summary>
		private void CalculateMinAndMaxXAxisValues()
		{
			try
			{
				if (XAxisType == AxisType.Linear)
				{
					double AxisSize = xRangeEnd - xRangeStart;
					double PanOffset = Math.Abs(CurrentXOffset) + Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width));
					double PanWidth = Math.Abs(CurrentXOffset) + Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) + VisibleGraphArea.Width;
					// These values only feed CalculateStepSize. Example: range 0..100,
					// GraphArea.Width 1600, visible 800, pan -400 gives a first visible value of
					// 25 and a last of 75.
					FirstVisibleXValue = PanOffset / GraphArea.Width * AxisSize + Math.Abs(xRangeStart);
					LastVisibleXValue = PanWidth / GraphArea.Width * AxisSize + Math.Abs(xRangeStart);
				}
				else
				{
					double RangeInXPower = Math.Log10(xRangeEnd) - Math.Log10(xRangeStart);
					double PanOffset = (Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) + Math.Abs(CurrentXOffset)) / GraphArea.Width;
					double PanWidth = (Math.Abs(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) + Math.Abs(CurrentXOffset) + VisibleGraphArea.Width) / GraphArea.Width;

					FirstVisibleXValue = Math.Pow(10, RangeInXPower * PanOffset) * xRangeStart;
					LastVisibleXValue = Math.Pow(10, RangeInXPower * PanWidth) * xRangeStart;
				}
			}
			catch (Exception ex)
			{
				FirstVisibleXValue = xRangeStart;
				LastVisibleXValue = xRangeStart;

				MessageBox.Show("Erorr Calculating Min/Max X Axis Values:\n" + ex.Message);

				this.ResetGraphToSafeDefaults();
			}
		}

        /// <summary>
        /// Works out the first and last Y data points drawn onscreen
        /// </summary>
		private void CalculateMinAndMaxYAxisValues()
		{
			try
			{
				if (this.YAxisType == AxisType.Linear)
				{
					double AxisSize = yRangeEnd - yRangeStart;
					double PanOffset = Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) + CurrentYOffset);
					double PanWidth = Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height)) + Math.Abs(CurrentYOffset) + VisibleGraphArea.Height;
					FirstVisibleYValue = PanOffset / GraphArea.Height * AxisSize + Math.Abs(yRangeStart);
					LastVisibleYValue = PanWidth / GraphArea.Height * AxisSize + Math.Abs(yRangeStart);
				}
				else
				{
					double RangeInYPower = Math.Log10(yRangeEnd) - Math.Log10(yRangeStart);
					double PanOffset = (ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) + CurrentYOffset) / GraphArea.Height;
					double PanWidth = (Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height)) + CurrentYOffset + VisibleGraphArea.Height) / GraphArea.Height;

					FirstVisibleYValue = Math.Pow(10, RangeInYPower * PanOffset) * yRangeStart;
					LastVisibleYValue = Math.Pow(10, RangeInYPower * PanWidth) * yRangeStart;
				}
			}
			catch (Exception ex)
			{
				FirstVisibleYValue = yRangeStart;
				LastVisibleYValue = yRangeStart;

				MessageBox.Show("Erorr Calculating Min/Max Y Axis Values:\n" + ex.Message);
				this.ResetGraphToSafeDefaults();
			}
		}

        /// <summary>
        /// Draws the X axis, allowing for panning offset
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <param name="Tics">The list of X axis labels/positions to draw</param>
        /// <param name="LabelEndPosition">Position where the labels should end</param>
		private void DrawXAxisFromList(Graphics g, AxisLabels[] Tics, float LabelEndPosition)
		{
			
			Font MajorFont = new Font(this.AxisFont, FontStyle.Bold);
			Pen WhitePen = new Pen(this.MinorGridColour);
			Pen BlackPen = new Pen(this.MajorGridColour);

			// X AXIS labels
			System.Drawing.Drawing2D.GraphicsContainer container;

			container = g.BeginContainer();
			// Same shift as for the Y axis, applied horizontally.
			g.TranslateTransform(CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width), 0);

			if (Tics != null)
			{
				if (Tics.Length > 0)
				{
					if (TicsOutsideAxis == true)
					{
						// Tick lines run 4 px below the plot.
						LabelEndPosition += 4;
					}

					foreach (AxisLabels label in Tics)
					{
						if (label.Label != null && label.Label != string.Empty)
						{
							if (label.IsMajorTic)
							{
								g.DrawString(label.Label, MajorFont, new SolidBrush(this.AxisColour),
												label.Position - (label.StringSize.Width / 2), VisibleGraphArea.Bottom + (label.StringSize.Height / 2));
							}
							else
							{

								g.DrawString(label.Label, this.AxisFont, new SolidBrush(this.AxisColour),
										label.Position - (label.StringSize.Width / 2), VisibleGraphArea.Bottom + label.StringSize.Height / 2);
							}
						}


						if (label.IsMajorTic == true)
						{
							g.DrawLine(BlackPen, label.Position, VisibleGraphArea.Top, label.Position, LabelEndPosition);
						}
						else
						{
							g.DrawLine(WhitePen, label.Position, VisibleGraphArea.Top, label.Position, LabelEndPosition);
						}
					}
				}
			}

			g.EndContainer(container);

			WhitePen.Dispose();
			BlackPen.Dispose();
			MajorFont.Dispose();
		}


        /// <summary>
        /// Calculates the Y axis grid (labels and positions) for a linear axis scale
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <returns>The array of axis labels</returns>
		private AxisLabels[] CalculateYAxisTicsLinear(System.Drawing.Graphics g)
		{
			System.Collections.ArrayList yLabels = new System.Collections.ArrayList();
			// Labels are placed going upward. A label is shown only if its bottom edge is above
			// the top edge of the last label drawn, starting from the bottom of the control.
			float TopLabelIsFilledUntil = ControlSize.Height;
			// Y pan is kept at zero or above and DrawYAxisFromList shifts ticks down by it. A tick
			// at P is visible when P + yOffset lies between Top and Bottom.
			float yOffset = Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) + CurrentYOffset);

			CalculateMinAndMaxYAxisValues();

			double arg = CalculateStepSize(FirstVisibleYValue, LastVisibleYValue, 10);

			int NumberOfMajorTics = CaclulateNumberOfMajorTicsLinearScale(this.yRangeStart, this.yRangeEnd, arg);

			if (NumberOfMajorTics > 0)
			{
				float PixelsBetweenGridLines = (GraphArea.Height) / NumberOfMajorTics;
				Int32 CurrentMajorTic = 0;


				float TicPosition = (float)(VisibleGraphArea.Bottom - CurrentMajorTic * PixelsBetweenGridLines);
				//Skips all the MajorTics that are outside the Chart Area
				while (((TicPosition + yOffset) > VisibleGraphArea.Bottom) && CurrentMajorTic < NumberOfMajorTics)
				{
					CurrentMajorTic++;
					TicPosition = (float)(VisibleGraphArea.Bottom - (CurrentMajorTic * PixelsBetweenGridLines));
				}

				for (Int32 i = 0; i <= NumberOfMajorTics; i++)
				{
					AxisLabels yLabel = new AxisLabels();
					String Label = ((double)(yRangeStart + CurrentMajorTic * arg)).ToString();

					yLabel.StringSize = g.MeasureString(Label, this.AxisFont);

					if (TopLabelIsFilledUntil > (TicPosition + yLabel.StringSize.Height / 2))
					{
						yLabel.Label = Label;
						TopLabelIsFilledUntil = TicPosition - yLabel.StringSize.Height / 2;
					}

					//Draw a big  line If Y Is a multiple Of the major gridlines
					if (Math.IEEERemainder(CurrentMajorTic, this.YMajorGridStep) == 0)
					{
						yLabel.IsMajorTic = true;
					}
					else
					{
						yLabel.IsMajorTic = false;
					}

					yLabel.Position = TicPosition;
					yLabels.Add(yLabel);

					CurrentMajorTic++;

					TicPosition = (float)(VisibleGraphArea.Bottom - CurrentMajorTic * PixelsBetweenGridLines);
					// One pixel of slack lets a tick lying exactly on the top border still be
					// drawn.
					if ((TicPosition + yOffset) < (VisibleGraphArea.Top - 1))
					{
						break;
					}
				}
			}

			AxisLabels[] temp = ConvertAxisLabelsArrayListToAxisLabelsArray(yLabels);
			yLabels.Clear();

			return temp;
		}


        /// <summary>
        /// Calculates the Y axis grid (labels and positions) for a log axis scale
        /// </summary>
        /// <param name="g">The GDI device to draw on</param>
        /// <returns>The array of axis labels</returns>
		private AxisLabels[] CalculateYAxisTicsLog(System.Drawing.Graphics g)
		{
			System.Collections.ArrayList yLabels = new System.Collections.ArrayList();
			float TopLabelIsFilledUntil = ControlSize.Height;
			float yOffset = Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) + CurrentYOffset);

			CalculateMinAndMaxYAxisValues();

			//Draws a labelled line at every power of 10 start from the closest power of 10 to start of yRangeStart
			Int32 NumberOfMajorTics = System.Convert.ToInt32(Math.Log10(yRangeEnd) - Math.Log10(yRangeStart));
			if (NumberOfMajorTics > 0)
			{
				float PixelsBetweenGridLines = GraphArea.Height / NumberOfMajorTics;
				float TopLinePosition = VisibleGraphArea.Bottom;
				float TicPosition;


				for (int CurrentMajorTic = 0; CurrentMajorTic <= NumberOfMajorTics; CurrentMajorTic++)
				{
					for (int i = 0; i < 9; i++)
					{
						TicPosition = (float)(TopLinePosition - Math.Log10((i + 1)) * PixelsBetweenGridLines);

						// Same visibility window as the linear Y case, with the test rearranged
						// onto the tick position.
						if (TicPosition >= (VisibleGraphArea.Top - yOffset - 1) && TicPosition <= VisibleGraphArea.Bottom - yOffset + 1)
						{
							AxisLabels yLabel = new AxisLabels();

							double labelValue = Math.Pow(10, Math.Floor(Math.Log10(yRangeStart) + CurrentMajorTic)) * (i + 1);
							String s = labelValue.ToString();

							yLabel.StringSize = g.MeasureString(s, AxisFont);

							if (TopLabelIsFilledUntil > (TicPosition + yLabel.StringSize.Height / 2))
							{
								yLabel.Label = s;
								TopLabelIsFilledUntil = TicPosition - yLabel.StringSize.Height / 2;

							}

							yLabel.Position = TicPosition;

							if (i == 0)
							{
								yLabel.IsMajorTic = true;

								if (yLabel.Label == null)
								{
									for (int j = yLabels.Count - 1; j >= 0; j--)
									{
										AxisLabels tempLabel = (AxisLabels)yLabels[j];
										if (tempLabel.Label != null && !tempLabel.IsMajorTic)
										{
											tempLabel.Label = null;
											tempLabel.StringSize = SizeF.Empty;
											yLabels.RemoveAt(j);
											yLabels.Insert(j, tempLabel);
											yLabel.Label = s;
											TopLabelIsFilledUntil = TicPosition - yLabel.StringSize.Height / 2;
											break;
										}
									}
								}
							}
							else
							{
								yLabel.IsMajorTic = false;
							}

							yLabels.Add(yLabel);

						}
					}
					TopLinePosition = VisibleGraphArea.Bottom - ((CurrentMajorTic + 1) * PixelsBetweenGridLines);
				}
			}
			AxisLabels[] temp = ConvertAxisLabelsArrayListToAxisLabelsArray(yLabels);
			yLabels.Clear();
			return temp;
		}

        /// <summary>
        /// Changes the dimensions and redraws the graph when the control is resized
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void GraphControl_Resize(object sender, System.EventArgs e)
		{
			this.SetGraphSize(ClientRectangle);
			this.Refresh();
		}

        /// <summary>
        /// Configures control style variables
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void GraphControl_Load(object sender, System.EventArgs e)
		{
			//Configure the control style
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

			// MouseWheel is not hooked in InitializeComponent, so it is subscribed here.
			this.MouseWheel += new MouseEventHandler(GraphControl_MouseWheel);

			// Once loaded, the control always fills its parent, whatever Dock the host set.
			this.Dock = DockStyle.Fill;
		}

        /// <summary>
        /// Performs zooming on graph
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
		private void GraphControl_MouseWheel(object sender, MouseEventArgs e)
		{
			if (EnableMouseWheelZooming == true)
			{
				if (e.Delta > 0)
				{
					ZoomInOnGraphCentre();
				}
				else if (e.Delta < 0)
				{
					ZoomOutOnGraphCentre();
				}
			}
		}


        /// <summary>
        /// Handles panning, drawing the zoom rectangle and showing tooltips
        /// as the mouse moves over the control
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
        private void GraphControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // Drags take priority, and no tooltip is updated during a pan or a zoom drag.
            if (IsPanning)
            {
                PanOnMouseMove(e.Location);
            }
            else if (IsZooming)
            {
                DrawZoomRectangleOnMouseMove(e);
            }
            else if (ToolTipStyle == TooltipStyle.CurrentCoordinates)
            {
                ShowCurrentCoordinatesAsTooltip(e);
            }
            else if (ToolTipStyle == TooltipStyle.NearestPoint)
            {
                LineItem NearestPointLine;
                PointF NearestPoint;
                //Nearest point details
                if (IsMouseWithinVisibleGraphArea(e.Location) && FindNearestPointToCursor(e.Location, out NearestPointLine, out NearestPoint))
                {
                    tip.SetToolTip(this, NearestPoint.X.ToString(this.TooltipFormat) + "," + NearestPoint.Y.ToString(this.TooltipFormat));
                }
                else
                {
                    tip.RemoveAll();
                }
            }
        }

        /// <summary>
        /// Navigates around the graph when panning the graph
        /// </summary>
        /// <param name="CursorPosition">The Current position of the mouse</param>
        private void PanOnMouseMove(Point CursorPosition)
        {
            //Make it so the user can't pan past the edges of the graph

            CurrentXOffset = CursorPosition.X - StartingPanningPosition.X;
            CurrentYOffset = CursorPosition.Y - StartingPanningPosition.Y;
            // Total X pan is held within [Visible.Width - GraphArea.Width, 0] and total Y pan
            // within [0, GraphArea.Height - Visible.Height]. Example: visible 800 at zoom 2 (1600)
            // allows X pan from -800 to 0. At zoom 1 both limits are 0 and dragging does not move
            // the view.
            if ((CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) > 0F)
            {
                CurrentXOffset = -1f * (ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width));
            }
            else if ((CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) < (VisibleGraphArea.Width - GraphArea.Width))
            {
                CurrentXOffset = (VisibleGraphArea.Width - GraphArea.Width) - ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width);
            }

            if (CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) < 0F)
            {
                CurrentYOffset = -1f * (ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height));
            }
            else if ((CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height)) > (GraphArea.Height - VisibleGraphArea.Height))
            {
                CurrentYOffset = (GraphArea.Height - VisibleGraphArea.Height) - ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height);
            }

            // Nothing is pushed onto the stack until MouseUp; CurrentXOffset/CurrentYOffset carry
            // the drag meanwhile.
            this.Refresh();
        }

        /// <summary>
        /// Draws the zooming rectangle as the mouse is dragged around when zooming
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
        private void DrawZoomRectangleOnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            Point SelectionPoint = new Point(e.X, e.Y);
            // The frame is drawn reversibly, and drawing the same rectangle again erases it. X ==
            // -1 means nothing has been drawn yet.
            if (this.LastSelectionPoint.X != -1)
            {
                DrawSelectionRectangle(this.OriginalSelectionPoint, this.LastSelectionPoint);
            }

            //Force the selection point to lie Within the visible area
            if (SelectionPoint.X > VisibleGraphArea.Right)
            {
                SelectionPoint.X = (int)VisibleGraphArea.Right;
            }
            else if (SelectionPoint.X < VisibleGraphArea.X)
            {
                SelectionPoint.X = (int)VisibleGraphArea.X;
            }
            if (SelectionPoint.Y > VisibleGraphArea.Bottom)
            {
                SelectionPoint.Y = (int)VisibleGraphArea.Bottom;
            }
            else if (SelectionPoint.Y < VisibleGraphArea.Y)
            {
                SelectionPoint.Y = (int)VisibleGraphArea.Y;
            }

            LastSelectionPoint = SelectionPoint;
            DrawSelectionRectangle(this.OriginalSelectionPoint, SelectionPoint);
        }

        /// <summary>
        /// Called when tooltip Is displaying the mouse coordinates
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the mouse coordinates</param>
        private void ShowCurrentCoordinatesAsTooltip(System.Windows.Forms.MouseEventArgs e)
        {
            if (IsMouseWithinVisibleGraphArea(e.Location))
            {
                try
                {
                    double x;
                    double y;
                    GetCurrentMouseCoordinates(out x, out y, e.X, e.Y);
                    tip.SetToolTip(this, x.ToString(this.TooltipFormat) + "," + y.ToString(this.TooltipFormat));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Sets the first corner of for zooming
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
		private void GraphControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (IsMouseWithinVisibleGraphArea(e.Location) == true)
			{
				// ModifierKeys must equal the zoom key exactly, so Shift+Ctrl does not start a
				// zoom. This test comes first, so with drag zoom enabled the zoom key never starts
				// a pan. Buttons other than the left one do nothing here.
				if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                    (Control.ModifierKeys == ZoomModifierKey && EnableDragToZoom))
				{
					//Selection.
					IsZooming = true;

					OriginalSelectionPoint.X = e.X;
					OriginalSelectionPoint.Y = e.Y;
					LastSelectionPoint.X = -1;
					LastSelectionPoint.Y = -1;

					this.Cursor = Cursors.Cross;
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                    EnablePanning && ((Control.ModifierKeys == PreventPanKey) == false))
				{
					//Panning
					IsPanning = true;
					this.Cursor = Cursors.NoMove2D;
					StartingPanningPosition = e.Location;
				}
			}
		}

        /// <summary>
        /// Given a point, determines if it lies withing the graph area
        /// </summary>
        /// <param name="MousePoint">The point to test</param>
        /// <returns>True if the point lies within the graph area</returns>
		private bool IsMouseWithinVisibleGraphArea(Point MousePoint)
		{
			bool withinVisibleArea = false;

			if ((MousePoint.X >= VisibleGraphArea.X) &&
			(MousePoint.X <= VisibleGraphArea.Right) &&
			(MousePoint.Y >= VisibleGraphArea.Y) &&
			(MousePoint.Y <= VisibleGraphArea.Bottom))
			{
				withinVisibleArea = true;
			}

			return withinVisibleArea;
		}

        /// <summary>
        /// Draws the zoom selection rectangle onscreen
        /// </summary>
        /// <param name="p1">The first corner of the selection box</param>
        /// <param name="p2">The second corner of the selection box</param>
		private void DrawSelectionRectangle(Point p1, Point p2)
		{
			Rectangle myRect = new Rectangle();

			// convert to screen positions
			p1 = this.PointToScreen(p1);
			p2 = this.PointToScreen(p2);

			// The rectangle is normalised so width and height are never negative, whatever the
			// drag direction.
			if (p1.X < p2.X)
			{
				myRect.X = p1.X;
				myRect.Width = p2.X - p1.X;
			}
			else
			{
				myRect.X = p2.X;
				myRect.Width = p1.X - p2.X;
			}
			if (p1.Y < p2.Y)
			{
				myRect.Y = p1.Y;
				myRect.Height = p2.Y - p1.Y;
			}
			else
			{
				myRect.Y = p2.Y;
				myRect.Height = p1.Y - p2.Y;
			}

			// DrawReversibleFrame works in screen coordinates and picks a frame colour that
			// contrasts with BackColor.
			ControlPaint.DrawReversibleFrame(myRect, this.BackColor, FrameStyle.Dashed);
		}

        /// <summary>
        /// Determines what to do when the user has finished zooming/panning,
        /// and updates the state appropriately
        /// </summary>
        /// <param name="sender">THe source of the event</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
		private void GraphControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (IsZooming == true)
			{
				ZoomToRectangleOnMouseUp(e);
			}
			else if (IsPanning == true)
			{
				CompletePanOnMouseUp();
			}
		}

        /// <summary>
        /// Called when the user has finished drag-panning the graph
        /// </summary>
		private void CompletePanOnMouseUp()
		{
			IsPanning = false;
			this.Cursor = Cursors.Default;

			// The committed pan adds the live drag offset to the stack's pan. The offsets are
			// cleared only after the entry is pushed, so the view does not jump and the drag is
			// not counted twice. A click with no movement still pushes an entry identical to the
			// current view.
			ZoomStackItem item = new ZoomStackItem(ZoomPanStack.CurrentZoomX,
			 ZoomPanStack.CurrentZoomY,
			 VisibleGraphArea.Width,
			 VisibleGraphArea.Height);

			item.PanX = (CurrentXOffset + ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width));
			item.PanY = (CurrentYOffset + ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height));
			ZoomPanStack.Add(item);

			this.undoZoomPanToolStripMenuItem.Enabled = ZoomPanStack.IsZoomed;

			CurrentXOffset = 0;
			CurrentYOffset = 0;

		}

        /// <summary>
        /// Called when the user has finished determining where they want to zoom in on the graph
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data</param>
		private void ZoomToRectangleOnMouseUp(MouseEventArgs e)
		{
			IsZooming = false;
			this.Cursor = Cursors.Default;

			if (LastSelectionPoint.X != -1)
			{
				Point NewSelectionPoint = new Point(e.X, e.Y);

				//Don't actually want current drawing becase we are about to zoom in
				DrawSelectionRectangle(OriginalSelectionPoint, LastSelectionPoint);

				//Only zoom if at least 10 pixels worth of drag happened
				if ((Math.Abs(NewSelectionPoint.X - OriginalSelectionPoint.X) >= 10) &&
					(Math.Abs(NewSelectionPoint.Y - OriginalSelectionPoint.Y) >= 10))
				{
					double OriginalDrawXAsPercent;
					double OriginalDrawYAsPercent;
					double EndDrawXAsPercent;
					double EndDrawYAsPercent;
					ReverseCalculatePoint(out OriginalDrawXAsPercent, out OriginalDrawYAsPercent, OriginalSelectionPoint);
					ReverseCalculatePoint(out EndDrawXAsPercent, out EndDrawYAsPercent, LastSelectionPoint);

					double holding;
					//Work out which coord is lowest
					if (OriginalDrawXAsPercent > EndDrawXAsPercent)
					{
						holding = EndDrawXAsPercent;
						EndDrawXAsPercent = OriginalDrawXAsPercent;
						OriginalDrawXAsPercent = holding;
					}
					if (OriginalDrawYAsPercent > EndDrawYAsPercent)
					{
						holding = EndDrawYAsPercent;
						EndDrawYAsPercent = OriginalDrawYAsPercent;
						OriginalDrawYAsPercent = holding;
					}

					float NewXZoom;
					float NewYZoom;

					//Work out the new zoom level
					if (XAxisType == AxisType.Linear)
					{
						// New zoom is the full range over the selected range. Example: range
						// 0..100 with a selection of 20..45 gives 4. On a log axis the ratio is
						// taken in decades: 1..1000 with a selection of 10..100 gives 3.
						NewXZoom = (float)((xRangeEnd - xRangeStart) / (EndDrawXAsPercent - OriginalDrawXAsPercent));
					}
					else
					{
						NewXZoom = (float)((Math.Log10(xRangeEnd) - Math.Log10(xRangeStart)) / (Math.Log10(EndDrawXAsPercent) - Math.Log10(OriginalDrawXAsPercent)));
					}

					if (YAxisType == AxisType.Linear)
					{
						NewYZoom = (float)((yRangeEnd - yRangeStart) / (EndDrawYAsPercent - OriginalDrawYAsPercent));
					}
					else
					{
						NewYZoom = (float)((Math.Log10(yRangeEnd) - Math.Log10(yRangeStart)) / (Math.Log10(EndDrawYAsPercent) - Math.Log10(OriginalDrawYAsPercent)));
					}

					//Don't zoom past the maximum zoom level
					if (NewXZoom <= MAX_ZOOM && NewYZoom <= MAX_ZOOM)
					{
						ZoomStackItem newZoomItem = new ZoomStackItem(NewXZoom, NewYZoom, VisibleGraphArea.Width, VisibleGraphArea.Height);

						//this work out the starting position of the zoom
						//Say the user is zooming into something near the bottom left corner
						//then the new position can't really be it.
						//what I have to work out is what the zoom should START at so when the user has
						//zoom into the rectangle..the rectange is the same place as defined
						Int32 OriginalDrawXOffsetPixels;
						Int32 OriginalDrawYOffsetPixels;

						if (OriginalSelectionPoint.X < LastSelectionPoint.X)
						{
							OriginalDrawXOffsetPixels = (Int32)(OriginalSelectionPoint.X - VisibleGraphArea.Left);
						}
						else
						{
							OriginalDrawXOffsetPixels = (Int32)(LastSelectionPoint.X - VisibleGraphArea.Left);
						}

						// Y data grows upward, so the corner with the larger pixel Y, the lower
						// one, anchors the zoom. Its offset from Bottom is zero or negative.
						if (OriginalSelectionPoint.Y > LastSelectionPoint.Y)
						{
							OriginalDrawYOffsetPixels = (Int32)(OriginalSelectionPoint.Y - VisibleGraphArea.Bottom);
						}
						else
						{
							OriginalDrawYOffsetPixels = (Int32)(LastSelectionPoint.Y - VisibleGraphArea.Bottom);
						}

						PointF CalculatedPan = CalculatePanBeforeApplyingZoom(OriginalDrawXOffsetPixels, OriginalDrawYOffsetPixels, NewXZoom, NewYZoom);

						newZoomItem.PanX = CalculatedPan.X;
						newZoomItem.PanY = CalculatedPan.Y;

						ZoomPanStack.Add(newZoomItem);

						this.undoZoomPanToolStripMenuItem.Enabled = ZoomPanStack.IsZoomed;
					}

					this.Refresh();
				}
			}


			// -1 marks the selection as inactive.
			LastSelectionPoint.X = -1;
			LastSelectionPoint.Y = -1;
			OriginalSelectionPoint.X = -1;
			OriginalSelectionPoint.Y = -1;
		}

        /// <summary>
        /// Returns a Point to pan the graph by so when the zoom occurs the drawn areas from this 
        /// non-integer zoom now lie on top of their previous pixels before this zoom would moves them,
        /// to avoid a problem with antialiasing causing them to be drawn an extra time if they move
        /// too much from non-integer pixel/zoom movement
        /// </summary>
        /// <param name="xPanPixels">the x pan </param>
        /// <param name="yPanPixels">the y pan</param>
        /// <param name="NewXZoom">The new x zoom</param>
        /// <param name="NewYZoom">The new y zoom</param>
        /// <returns>A point to pan the graph by</returns>
		private PointF CalculatePanBeforeApplyingZoom(float xPanPixels, float yPanPixels, float NewXZoom, float NewYZoom)
		{
			float MultiplyFactor;
			PointF PanToApply = new PointF();

			//Work out the resulting size of the draw size If the new zoom were applied
			//first, then work out where the draw area should begin In order for null
			//space to not leak into the graph At that zoom level
			MultiplyFactor = (float)(NewXZoom / ZoomPanStack.CurrentZoomX);
			// Example at zoom 1 with no pan: a selection starting 200 px from the left, zoomed 4×,
			// gives PanX = -800. The old 200 px point now lies 800 px in and is shifted to the
			// left edge.
			PanToApply.X = -1 * (Math.Abs((float)(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width)) + xPanPixels) * MultiplyFactor);

			MultiplyFactor = (float)(NewYZoom / ZoomPanStack.CurrentZoomY);
			// Example at zoom 1 with no pan: a lower corner 100 px above the bottom (offset -100)
			// at zoom 4 gives PanY = 400. Data moves down so that corner lands on the bottom edge.
			PanToApply.Y = (Math.Abs(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height)) - yPanPixels) * MultiplyFactor;
			return PanToApply;

		}

        /// <summary>
        /// Find the nearest point to a given pixel position
        /// </summary>
        /// <param name="Coords">The pixel position</param>
        /// <param name="NearestLine">(out) The Line that our point belongs to</param>
        /// <param name="PointIndex">(out) The array index of the point on the selected line</param>
        /// <returns>True if a point was found, false otherwise</returns>
		public bool FindNearestPoint(Point Coords, out LineItem NearestLine, out Int32 PointIndex)
		{
			NearestLine = null;
			PointIndex = -1;
			bool found;

			double x;
			double y;
			ReverseCalculatePoint(out x, out y, Coords);

			PointF NearestPoint = new PointF((float)x, (float)y);

			double ClosestPointSoFar = Double.PositiveInfinity;

			foreach (LineItem line in this.Lines)
			{
				for (Int32 i = 0; i < line.Points.Count; i++)
				{
					double Distance = CalculateDistanceFromOrigin(((System.Drawing.PointF)(line.Points[i])), NearestPoint);
					// Distance is measured in data units after the reverse transform, so the limit
					// of 10 is in axis units and its reach on screen changes with the ranges and
					// zoom. Hidden lines are searched too. On a tie, the first point found wins.
					if (Distance < ClosestPointSoFar && Distance < 10)
					{
						ClosestPointSoFar = Distance;
						NearestLine = line;
						PointIndex = i;
					}
				}
			}
			if (NearestLine == null)
			{
				found = false;
			}
			else
			{
				found = true;
			}
			return found;

		}

        /// <summary>
        /// Finds the nearest point to the cursor position
        /// </summary>
        /// <param name="CursorPosition">The current mouse coordinates</param>
        /// <param name="NearestLine">(out) The line our point belongs to</param>
        /// <param name="NearestPoint">(out) The pixel position of the given point</param>
        /// <returns>True if the point was found otherwise false</returns>
		private bool FindNearestPointToCursor(System.Drawing.Point CursorPosition, out LineItem NearestLine, out PointF NearestPoint)
		{
			bool found = false;
			NearestPoint = PointF.Empty;
			Int32 SelectedIndex;

			if (FindNearestPoint(CursorPosition, out NearestLine, out SelectedIndex))
			{
				// NearestPoint holds the point's data values, not pixels. The tooltip shows these
				// values.
				NearestPoint = (System.Drawing.PointF)(NearestLine.Points[SelectedIndex]);
				found = true;
			}
			return found;
		}

        /// <summary>
        /// Calculates the distance of a point away from our origin
        /// </summary>
        /// <param name="Point">The point in pixels</param>
        /// <param name="Origin">The location to measure the distance to</param>
        /// <returns></returns>
		private double CalculateDistanceFromOrigin(System.Drawing.PointF Point, System.Drawing.PointF Origin)
		{
			double xDifference = (Origin.X - Point.X);
			double yDifference = (Origin.Y - Point.Y);
			return System.Math.Sqrt(System.Math.Pow(xDifference, 2) + System.Math.Pow(yDifference, 2));
		}

        /// <summary>
        /// Called when the user taps on the Copy menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Copy();
		}

        /// <summary>
        /// Called when the user taps on the Save As Image menu item
        /// </summary>
        /// <param name="sender">THe source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void saveImageAsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			SaveImageAs();
		}

        /// <summary>
        /// Called when the user taps on the Page Setup menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void pageSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			PageSetup();
		}

        /// <summary>
        /// Called when the user taps on the Print menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void printToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Prints straight to the document's current printer without a dialog, unlike Print().
			PrintDocument.Print();
		}

        /// <summary>
        /// Called when the user taps on the Undo Zoom/Pan menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void undoZoomPanToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ZoomPanStack.RemoveLastZoomItem();
			// The undo entry is removed first; Undo stays enabled only while the stack reports a
			// zoom.
			this.undoZoomPanToolStripMenuItem.Enabled = ZoomPanStack.IsZoomed;
			this.Refresh();
		}

        /// <summary>
        /// Called when the user taps on the Default Zoom/Pan menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void defaultViewToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Default View fits the data to the window; it does not call SetScaleToDefault.
			this.AutoSizeChartToFitData();
		}

        /// <summary>
        /// Called when the user taps on the Show Nearest Point To Cursor menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void showNearestPointToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Clicking the item that is already checked does nothing, so exactly one of the three
			// stays checked.
			if (showNearestPointToolStripMenuItem.Checked == false)
			{
				showNearestPointToolStripMenuItem.Checked = true;
				this.showMouseCoordinatesToolStripMenuItem.Checked = false;
				this.hideTooltipsToolStripMenuItem.Checked = false;
				this.ToolTipStyle = GraphControl.TooltipStyle.NearestPoint;
			}
		}

        /// <summary>
        /// Called when the user taps on the Show Mouse Coordinates menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void showMouseCoordinatesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (showMouseCoordinatesToolStripMenuItem.Checked == false)
			{
				this.showNearestPointToolStripMenuItem.Checked = false;
				this.showMouseCoordinatesToolStripMenuItem.Checked = true;
				this.hideTooltipsToolStripMenuItem.Checked = false;
				this.ToolTipStyle = GraphControl.TooltipStyle.CurrentCoordinates;
			}
		}

        /// <summary>
        /// Called when the user taps on the Hide Tooltips menu item
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void hideTooltipsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (hideTooltipsToolStripMenuItem.Checked == false)
			{
				this.showNearestPointToolStripMenuItem.Checked = false;
				this.showMouseCoordinatesToolStripMenuItem.Checked = false;
				this.hideTooltipsToolStripMenuItem.Checked = true;
				this.ToolTipStyle = GraphControl.TooltipStyle.None;
				tip.RemoveAll();
			}
		}

        /// <summary>
        /// Figures out the best is size for a given range of data points and target number of axis labels
        /// </summary>
        /// <param name="MinAxisValue">The minimum axis value to show</param>
        /// <param name="MaxAxisValue">The maximum axis value to show</param>
        /// <param name="TargetNumSteps">The number of steps between the minimum and maximum value to aim for</param>
        /// <returns>The number to increment each step by</returns>
		private double CalculateStepSize(double MinAxisValue, double MaxAxisValue, double TargetNumSteps)
		{
			try
			{
				double range = MaxAxisValue - MinAxisValue;
				double CommonDifference = range / TargetNumSteps;
				// Produces a "nice" step of 1, 2, 5 or 10 times a power of ten near
				// span/TargetNumSteps. Example: span 73 with 10 steps gives 7.3, which rounds to 8
				// and maps to a step of 10.
				double powerOfTen = Math.Floor(Math.Log10(CommonDifference));
				double fullPower = Math.Pow(10, powerOfTen);
				// Convert.ToInt32 rounds half to even and throws OverflowException on NaN or
				// infinity. A zero or negative span, or a zero-size area, therefore lands in the
				// catch below and falls back to a step of 1.
				int TopTerm = Convert.ToInt32(CommonDifference / fullPower + 0.5);

				if (TopTerm > 5)
				{
					TopTerm = 10;
				}
				else if (TopTerm > 2)
				{
					TopTerm = 5;
				}
				else if (TopTerm > 1)
				{
					TopTerm = 2;
				}

				CommonDifference = TopTerm * fullPower;
				return CommonDifference;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				this.ResetGraphToSafeDefaults();
				return 1;
			}
		}

        /// <summary>
        /// Works out the number of ticks we will have, given our axis properties
        /// </summary>
        /// <param name="MinAxisValue">The minimum data point</param>
        /// <param name="MaxAxisValue">The maximum data point</param>
        /// <param name="StepSize">The step by which to increment by</param>
        /// <returns>The number of grid lines on the linear scale</returns>
		private int CaclulateNumberOfMajorTicsLinearScale(double MinAxisValue, double MaxAxisValue, double StepSize)
		{
			// The 0.01 absorbs floating error, so 99.9999 steps still count as 100. The minimum of
			// 1 keeps callers from dividing by zero.
			Int32 NumberOfMajorTics = (Int32)((MaxAxisValue - MinAxisValue) / StepSize + 0.01);
			if (NumberOfMajorTics < 1)
			{
				NumberOfMajorTics = 1;
			}
			return NumberOfMajorTics;
		}

        /// <summary>
        /// Resets axis values to safe values
        /// </summary>
		private void ResetGraphToSafeDefaults()
		{
			this.ClearZoomStack();
			this.xRangeStart = this.StartXAxis;
			this.xRangeEnd = this.EndXAxis;
			this.yRangeStart = this.StartYAxis;
			this.yRangeEnd = this.EndYAxis;
			this.SetGraphSize(this.ClientRectangle);
		}

		#endregion

		#region Printing/Saving Functions

        /// <summary>
        /// Shows a print preview dialog on screen
        /// </summary>
		public void PrintPreview()
		{
			try
			{
				System.Drawing.Printing.PrintDocument PrintSettings = this.PrintDocument;

				if (PrintSettings != null)
				{
					PrintPreviewDialog ppd = new PrintPreviewDialog();
					ppd.Document = PrintSettings;
					ppd.Show(this);
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// Brings up a dialog to enable printing of the graph
        /// </summary>
		public void Print()
		{
			try
			{
				System.Drawing.Printing.PrintDocument PrintSettings = this.PrintDocument;

				if (PrintSettings != null)
				{
					PrintDialog pd = new PrintDialog();
					pd.Document = PrintSettings;
					pd.UseEXDialog = true;

					if (pd.ShowDialog(this) == DialogResult.OK)
					{
						PrintDocument.Print();
					}
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// Draws the graph into a given area and then resets it back again
        /// so it can draw itself onscreen
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		public void Graph_PrintPage(System.Object sender, PrintPageEventArgs e)
		{
			// performs the actual printing

			Rectangle storedControlsize;

			//Remember control size
			storedControlsize = this.ControlSize;

			//resize control size onto printing area

			SetGraphSize(e.MarginBounds);


			//Draw the chart into a Graphics object
			DrawChart(e.Graphics);

			// Captured before the screen layout is restored, so it describes the printed page.
			_graphAreaPrintBorder = VisibleGraphArea;
			//Restore original stuffs
			Graphics gr = this.CreateGraphics();

			try
			{
				SetGraphSize(storedControlsize);
				// DrawChart overwrites shared layout fields such as VisibleGraphArea and
				// GraphArea. The screen repaint rebuilds them before the next mouse event uses
				// them.
				this.Refresh();
			}
			finally
			{
				if (gr != null)
				{
					gr.Dispose();
				}
			}



		}

        /// <summary>
        /// Brings up a page setup dialog on screen
        /// </summary>
		public void PageSetup()
		{
			System.Drawing.Printing.PrintDocument PrintSettings = PrintDocument;
			try
			{
				if (PrintSettings != null)
				{
					PageSetupDialog pageSetupDialog = new PageSetupDialog();


					pageSetupDialog.Document = PrintSettings;

					if (pageSetupDialog.ShowDialog(this) == DialogResult.OK)
					{
						// The dialog's choices are copied back so later printing uses them.
						PrintSettings.PrinterSettings = pageSetupDialog.PrinterSettings;
						PrintSettings.DefaultPageSettings = pageSetupDialog.PageSettings;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

        /// <summary>
        /// Copies graph image to the Windows Clipboard
        /// </summary>
		public void Copy()
		{
			Bitmap bmp = DrawChartToBitmap();
			Clipboard.SetImage(bmp);
			MessageBox.Show("Image copied to clipboard", "", MessageBoxButtons.OK);
		}

        /// <summary>
        /// Draws the graph into an offscreen bitmap so it Is not visible
        /// </summary>
        /// <returns>A bitmap image of the chart</returns>
		private Bitmap DrawChartToBitmap()
		{
			// DrawChart lays out from ControlSize, while the bitmap uses ClientRectangle. They
			// match after any resize; otherwise the image is cropped or padded.
			Bitmap bmp = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

			DrawChart(g);

			return bmp;
		}

        /// <summary>
        /// Used to bring up a save file dialog on screen so that the user can save the graph as an image
        /// to disk
        /// </summary>
		public void SaveImageAs()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();

			saveFileDialog.Filter = "Bitmap Format (*.bmp)|*.bmp|" +
									"Gif Format (*.gif)|*.gif|" +
									"Portable Network Graphics (*.png)|*.png";

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				Stream myStream;
				if ((myStream = saveFileDialog.OpenFile()) != null)
				{
					//save the image
					System.Drawing.Imaging.ImageFormat fmt;
					// FilterIndex is 1-based and follows the order of the filter string. The
					// extension typed by the user does not change the format.
					switch (saveFileDialog.FilterIndex)
					{
						case 1:
							fmt = System.Drawing.Imaging.ImageFormat.Bmp;
							break;
						case 2:
							fmt = System.Drawing.Imaging.ImageFormat.Gif;
							break;
						case 3:
							fmt = System.Drawing.Imaging.ImageFormat.Png;
							break;
						default:
							fmt = System.Drawing.Imaging.ImageFormat.Bmp;
							break;
					}

					DrawChartToBitmap().Save(myStream, fmt);
					myStream.Close();
				}
			}
		}

        /// <summary>
        /// Changes the graph size and zoom level to allow all the data to
        /// fit onscreen
        /// </summary>
		public void AutoSizeChartToFitData()
		{
			//Only update if some lines are in the list
			if (Lines.Count > 0)
			{
				double Max_X = double.NegativeInfinity;
				double Max_Y = double.NegativeInfinity;
				double Min_X = double.PositiveInfinity;
				double Min_Y = double.PositiveInfinity;

				//Work out the min and max values of the data
				foreach (LineItem line in Lines)
				{
					for (Int32 i = 0; i < line.Points.Count; i++)
					{
						if (line.Points[i].X < Min_X)
						{
							Min_X = line.Points[i].X;
						}
						if (line.Points[i].X > Max_X)
						{
							Max_X = line.Points[i].X;
						}
						if (line.Points[i].Y < Min_Y)
						{
							Min_Y = line.Points[i].Y;
						}
						if (line.Points[i].Y > Max_Y)
						{
							Max_Y = line.Points[i].Y;
						}
					}
				}

				float PossibleXZoom;
				float PossibleYZoom;

				// When every line is empty, the limits stay infinite and nothing is pushed.
				if (Min_X != double.NaN && Min_X != double.NegativeInfinity && Min_X != double.PositiveInfinity &&
					Max_X != double.NaN && Max_X != double.NegativeInfinity && Max_X != double.PositiveInfinity &&
					Min_Y != double.NaN && Min_Y != double.NegativeInfinity && Min_Y != double.PositiveInfinity &&
					Max_Y != double.NaN && Max_Y != double.NegativeInfinity && Max_Y != double.PositiveInfinity)
				{
					//find out what size rectangle that will be and work the zoom out based off
					//the new size in pixels
					if (XAxisType == AxisType.Linear)
					{
						// Example: range 0..100 with data spanning 20..45 gives a zoom of 4.
						PossibleXZoom = (float)((xRangeEnd - xRangeStart) / (Max_X - Min_X));

					}
					else
					{
						if (Min_X <= 0)
						{
							Min_X = xRangeStart;
						}
						// Log axes snap the data extent to decades. Example: range 1..1000 with
						// data 3..70 becomes 1..100, giving 3/2 = 1.5. A minimum of zero or below
						// is replaced by the range start.
						Min_X = Math.Pow(10, Math.Floor(Math.Log10(Min_X)));

						Max_X = Math.Pow(10, Math.Ceiling(Math.Log10(Max_X)));

						PossibleXZoom = (float)((Math.Log10(xRangeEnd) - Math.Log10(xRangeStart)) / (Math.Log10(Max_X) - Math.Log10(Min_X)));
						// Fall back to 1× when the data spans no whole decade or the result is not
						// usable (NaN, as when a zero minimum meets a range not yet laid out).
						if (PossibleXZoom <= 0 || float.IsInfinity(PossibleXZoom) || float.IsNaN(PossibleXZoom))
						{

							PossibleXZoom = 1;
						}
					}

					if (YAxisType == AxisType.Linear)
					{
						PossibleYZoom = (float)((yRangeEnd - yRangeStart) / (Max_Y - Min_Y));
					}
					else
					{
						if (Min_Y <= 0)
						{
							Min_Y = yRangeStart;
						}

						Min_Y = Math.Pow(10, Math.Floor(Math.Log10(Min_Y)));

						if (yRangeStart > Min_Y)
						{
							yRangeStart = Min_Y;
						}

						Max_Y = Math.Pow(10, Math.Ceiling(Math.Log10(Max_Y)));

						PossibleYZoom = (float)((Math.Log10(yRangeEnd) - Math.Log10(yRangeStart)) / (Math.Log10(Max_Y) - Math.Log10(Min_Y)));
						if (PossibleYZoom <= 0 || float.IsInfinity(PossibleYZoom) || float.IsNaN(PossibleYZoom))
						{
							PossibleYZoom = 1;
						}
					}

					// Pixel positions in the current view anchor the pan. The offsets are measured
					// from the left and bottom edges, as in the drag zoom.
					PointF bottomLeft = this.CalculatePoint(Min_X, Max_Y);
					PointF topRight = this.CalculatePoint(Max_X, Min_Y);

					bottomLeft.X -= VisibleGraphArea.Left;
					topRight.Y -= VisibleGraphArea.Bottom;

					PointF panSize = this.CalculatePanBeforeApplyingZoom(bottomLeft.X, topRight.Y,
						   PossibleXZoom,
						   PossibleYZoom);

					ZoomStackItem item = new ZoomStackItem(PossibleXZoom, PossibleYZoom,
						VisibleGraphArea.Width, VisibleGraphArea.Height);

					item.PanX = (panSize.X);
					item.PanY = (panSize.Y);

					ZoomPanStack.Add(item);

					this.Refresh();

				}
			}
		}

        /// <summary>
        /// Resets the graph back to how it was after being initialized, with
        /// no panning or zooming done to it
        /// </summary>
		public void SetScaleToDefault()
		{
			// Pushes a 1× entry instead of clearing the stack, so Undo can return to the previous
			// view.
			ZoomStackItem item = new ZoomStackItem(1.0F, 1.0F, VisibleGraphArea.Width, VisibleGraphArea.Height);
			ZoomPanStack.Add(item);

			CurrentXOffset = 0;
			CurrentYOffset = 0;

			this.Refresh();
		}

        /// <summary>
        /// Resets the zoom/pan information
        /// </summary>
		public void ClearZoomStack()
		{
			//Just to clear out all the garble
			ZoomPanStack.RemoveAll();
			// With an empty stack there is nothing to undo, so the menu item is disabled.
			this.undoZoomPanToolStripMenuItem.Enabled = false;
			this.CurrentXOffset = 0;
			this.CurrentYOffset = 0;

			this.Refresh();
		}

        /// <summary>
        /// Given a position of the mouse, returns the data point they are positioned on
        /// </summary>
        /// <param name="x">(out) The x data position</param>
        /// <param name="y">(out) The y data position</param>
        /// <param name="MouseX">Current x screen positoin</param>
        /// <param name="MouseY">Current y screen position</param>
		public void GetCurrentMouseCoordinates(out double x, out double y, int MouseX, int MouseY)
		{
			x = 0;
			y = 0;

			// The bounds use the full zoomed GraphArea, not the visible window. Outside it, (0,0)
			// is returned.
			if (MouseX >= this.GraphArea.Left && MouseX <= (this.GraphArea.Left + this.GraphArea.Width) &&
				MouseY >= this.GraphArea.Top && MouseY <= (this.GraphArea.Top + this.GraphArea.Height))
			{
				try
				{
					ReverseCalculatePoint(out x, out y, new Point(MouseX, MouseY));
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex.Message);
				}
			}
		}

        /// <summary>
        /// Zoom in on the centre of the chart
        /// </summary>
		public void ZoomInOnGraphCentre()
		{
			double NewXZoom = ZoomPanStack.CurrentZoomX * 1.5;
			double NewYZoom = ZoomPanStack.CurrentZoomY * 1.5;

			// At the cap, nothing is pushed, but the graph is still refreshed.
			if (NewXZoom <= MAX_ZOOM && NewYZoom <= MAX_ZOOM)
			{
				if (NewXZoom < 1)
				{
					NewXZoom = 1;
				}
				if (NewYZoom < 1)
				{
					NewYZoom = 1;
				}

				ZoomStackItem item = new ZoomStackItem((float)NewXZoom, (float)NewYZoom,
							VisibleGraphArea.Width, VisibleGraphArea.Height);

				item.ZoomX = (float)NewXZoom;
				item.ZoomY = (float)NewYZoom;

				double PanX;
				double PanY;

				// GraphArea.Width / CurrentZoomX is the visible width V. The new pan is 1.5·pan -
				// V/4, which keeps the centre fixed. Example: V 600, zoom 1, pan 0 gives PanX =
				// -150. The centre data, at 450 px after the zoom, is shifted back to 300.
				double centerDrawX = ((this.GraphArea.Width / (float)6) / ZoomPanStack.CurrentZoomX);
				double CenterDrawY = ((this.GraphArea.Height / (float)6) / ZoomPanStack.CurrentZoomY);

				PanX = Math.Round(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) - centerDrawX);
				// Y pan runs the other way (downward is positive), so the sixth is added here
				// instead of subtracted.
				PanY = Math.Round(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) + CenterDrawY);

				// Pans are rounded so they stay whole pixels.
				PanX = Math.Round(PanX * 1.5);
				PanY = Math.Round(PanY * 1.5);

				item.PanX = (float)PanX;
				item.PanY = (float)PanY;

				ZoomPanStack.Add(item);

				this.undoZoomPanToolStripMenuItem.Enabled = ZoomPanStack.IsZoomed;
			}
			this.Refresh();
		}

        /// <summary>
        /// Zoom out on the centre of the graph
        /// </summary>
		public void ZoomOutOnGraphCentre()
		{
			float NewXZoom = (float)(ZoomPanStack.CurrentZoomX / 1.5);
			float NewYZoom = (float)(ZoomPanStack.CurrentZoomY / 1.5);

			if (NewXZoom < 1)
			{
				NewXZoom = 1;
			}

			if (NewYZoom < 1)
			{
				NewYZoom = 1;
			}

			// At zoom 1 this still pushes another 1× entry onto the stack.
			ZoomStackItem item = new ZoomStackItem(NewXZoom, NewYZoom, VisibleGraphArea.Width, VisibleGraphArea.Height);

			float PanX;
			float PanY;

			double centerDrawX = ((this.GraphArea.Width / (float)6) / ZoomPanStack.CurrentZoomX);
			double CenterDrawY = ((this.GraphArea.Height / (float)6) / ZoomPanStack.CurrentZoomY);

			PanX = (float)Math.Round(ZoomPanStack.GetCurrentPanX(VisibleGraphArea.Width) + centerDrawX);
			PanY = (float)Math.Round(ZoomPanStack.GetCurrentPanY(VisibleGraphArea.Height) - CenterDrawY);

			PanX = (float)(PanX / 1.5);
			PanY = (float)(PanY / 1.5);

			//Avoid white space coming into the graph area
			double OriginalGraphAreaX = this.GraphArea.Width / 1.5;
			double OriginalGraphAreaY = this.GraphArea.Height / 1.5;

			if (PanX > 0)
			{
				PanX = 0;
			}
			else if ((VisibleGraphArea.Width - PanX) > OriginalGraphAreaX)
			{
				PanX += (float)(VisibleGraphArea.Width - PanX - OriginalGraphAreaX);
			}

			if (PanY < 0)
			{
				PanY = 0;
			}
			else if ((VisibleGraphArea.Height + PanY) > OriginalGraphAreaY)
			{
				PanY -= (float)((PanY + VisibleGraphArea.Height - OriginalGraphAreaY));
			}

			item.PanX = PanX;
			item.PanY = PanY;

			ZoomPanStack.Add(item);

			this.undoZoomPanToolStripMenuItem.Enabled = ZoomPanStack.IsZoomed;

			this.Refresh();
		}

        /// <summary>
        /// When the user taps The Add Curve button, shows how to add a line to the list to display
        /// </summary>
        /// <param name="sender">THe source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void button1_Click(object sender, System.EventArgs e)
		{
			DataSet dataset = new DataSet();

			dataset.Tables.Add("TEST");
			dataset.Tables[0].Columns.Add("xSetting", System.Type.GetType("System.Single"));
			dataset.Tables[0].Columns.Add("Time", System.Type.GetType("System.Single"));


			// Demo data: x runs from 1.02 to 20.0 in steps of 0.02.
			for (int i = 0; i < 950; i++)
			{
				System.Data.DataRow newRow = dataset.Tables[0].NewRow();
				newRow[0] = (1F) + ((float)(i + 1) * 0.02F);

				// Scaling by the line count makes each added curve a multiple of the first.
				newRow[1] = (0.0515 / (Math.Pow((float)newRow[0], 0.02f) - 1) + 0.01440F) * (Lines.Count + 1);
				dataset.Tables[0].Rows.Add(newRow);
			}

			DataSourceList source = new DataSourceList();
			source.DataSource = dataset.Tables[0];
			source.XDataColumn = "xSetting";
			source.YDataColumn = "Time";

			LineItem item = new LineItem("MyCurve", Color.Red, source);
			this.Lines.Add(item);

			this.Refresh();
		}

        /// <summary>
        /// When the user Taps The Remove Curve button, shows how to remove the first line in the list
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">A System.EventArgs that contains the event data</param>
		private void button2_Click(object sender, EventArgs e)
		{
			if (Lines.Count > 0)
			{
				this.Lines.RemoveAt(0);
				this.Refresh();
			}
		}

		#endregion

		#region Private Enums
        /// <summary>
        /// Describes how to draw and axis label
        /// </summary>
        private struct AxisLabels
        {
            /// <summary>
            /// The label
            /// </summary>
            public string Label;

            /// <summary>
            /// The position on screen the label should go on
            /// </summary>
            public float Position;

            /// <summary>
            /// the dimensions of the string being drawn onscreen
            /// </summary>
            public SizeF StringSize;

            /// <summary>
            /// Make this a bold grid line?
            /// </summary>
            public bool IsMajorTic;
        }


        /// <summary>
        /// Scale used on an axis
        /// </summary>
        public enum AxisType
        {
            /// <summary>
            /// Linear scale (x...y)
            /// </summary>
            Linear,

            /// <summary>
            /// Log scale (10^x...10^y)
            /// </summary>
            Log
        }



        /// <summary>
        /// How the graph should pop up a tooltip on screen when the user moves the mouse around
        /// </summary>
        public enum TooltipStyle
        {
            /// <summary>
            /// Display no tooltips
            /// </summary>
            None,

            /// <summary>
            /// Display the closest Point To the cursor
            /// </summary>
            NearestPoint,

            /// <summary>
            /// Display the exact coordinates at the current mouse position
            /// </summary>
            CurrentCoordinates
        }

		#endregion

	}
}
