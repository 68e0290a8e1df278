using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace Fenlelio.Controls
{
    public class DrawingCanvas : UserControl
    {
        private const double DEFAULT_ZOOM_STEP = 0.5;
        private const double DEFAULT_ZOOM = 1.0;
        private const uint DEFAULT_ZOOM_OUT_STEPS = 4;
        private const uint DEFAULT_ZOOM_IN_STEPS = 4;
        private const Keys DEFAULT_ZOOM_KEY = Keys.Control;
        private const Keys DEFAULT_PANX_KEY = Keys.Shift;
        private const Keys DEFAULT_PANY_KEY = Keys.None;
        private const double DEFAULT_PAN_VALUE = 5;
        private const double DEFAULT_PAN_X = 0;
        private const double DEFAULT_PAN_Y = 0;
        private double m_ZoomStep = DEFAULT_ZOOM_STEP;
        private uint m_ZoomOutSteps = DEFAULT_ZOOM_OUT_STEPS;
        private uint m_ZoomInSteps = DEFAULT_ZOOM_IN_STEPS;
        private Keys m_ZoomKey = DEFAULT_ZOOM_KEY;
        private double m_ZoomLevel = DEFAULT_ZOOM;
        private Keys m_PanXKey = DEFAULT_PANX_KEY;
        private Keys m_PanYKey = DEFAULT_PANY_KEY;
        private double m_PanValue = DEFAULT_PAN_VALUE;
        private double m_PanX = DEFAULT_PAN_X;
        private double m_PanY = DEFAULT_PAN_Y;
        private System.Drawing.Bitmap m_DoubleBuffer;
        private System.Drawing.Rectangle m_ClipRegion = new System.Drawing.Rectangle();
        private System.ComponentModel.IContainer components = null;
        #region Events

        public delegate void DrawingCanvasPanEventHandler(object sender, EventArgs e);
        public delegate void DrawingCanvasZoomEventHandler(object sender, EventArgs e);
        public delegate void DrawingCanvasDrawEventHandler(object sender, DrawingCanvasDrawEventArgs e);

        /// <summary>
        /// Canvas Pan Event Handler
        /// </summary>
        public event DrawingCanvasPanEventHandler PanEvent;
        /// <summary>
        /// Canvas Zoom Event Handler
        /// </summary>
        public event DrawingCanvasZoomEventHandler ZoomEvent;
        /// <summary>
        /// Canvas Draw Event Handler
        /// </summary>
        public event DrawingCanvasDrawEventHandler DrawEvent;

        /// <summary>
        /// This is called whenever the Drawing Canvas is Panned.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPanEvent(EventArgs e)
        {
            if (PanEvent != null)
            {
                PanEvent(this, e);
            }
        }

        /// <summary>
        /// This is called whenever the Drawing Canvas is Zoomed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnZoomEvent(EventArgs e)
        {
            if (ZoomEvent != null)
            {
                ZoomEvent(this, e);
            }
        }

        /// <summary>
        /// This is called whenever an area of the screen needs to be redrawn.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDrawEvent(DrawingCanvasDrawEventArgs e)
        {
            if (DrawEvent != null)
            {
                DrawEvent(this, e);
            }
        }
        #endregion

        #region diagramEditorProperties

        [System.ComponentModel.Category("Zoom")]
        [System.ComponentModel.Description("Ration of zoom (1/ZoomLevel).")]
        public double ZoomRatio
        {
            get
            {
                // Diagram units per client pixel; zoom 2 gives 0.5.
                return 1 / ZoomLevel;
            }
        }

        [System.ComponentModel.Category("Zoom"), System.ComponentModel.Description("Zoom amount - This will also set MinZoom to this value")]
        public double ZoomStep
        {
            get { return m_ZoomStep; }
            set { m_ZoomStep = value; }
        }

        [System.ComponentModel.Category("Zoom"), System.ComponentModel.Description("Number of times the canvas can be zoomed in.")]
        public uint ZoomOutSteps
        {
            get { return m_ZoomOutSteps; }
            set
            {
                m_ZoomOutSteps = value;
            }
        }

        [System.ComponentModel.Category("Zoom"), System.ComponentModel.Description("Number of times the canvas can be zoomed out.")]
        public uint ZoomInSteps
        {
            get { return m_ZoomInSteps; }
            set { m_ZoomInSteps = value; }
        }

        [System.ComponentModel.Category("Zoom"), System.ComponentModel.Description("Key which key controls the zoom")]
        public Keys ZoomKey
        {
            get { return m_ZoomKey; }
            set { m_ZoomKey = value; }
        }

        [System.ComponentModel.Category("Zoom"), System.ComponentModel.Description("Current zoom value")]
        public double ZoomLevel
        {
            get { return m_ZoomLevel; }
            set
            {
                // Please note: ZoomLevel maximum amount 
                //              is dependent on display resolution
                //              and size of drawn area.
                //              Be careful!
                double ZoomOutAmount = m_ZoomOutSteps == 0 ? 1 : Math.Pow(m_ZoomStep, m_ZoomOutSteps);
                // With the default step 0.5 and four steps each way, the range is 0.5^4 = 0.0625
                // to 2^4 = 16. Zero steps pins that side at 1. Changing the step or the step
                // counts does not re-clamp the current level; only the next assignment does.
                double ZoomInAmount = m_ZoomInSteps == 0 ? 1 : Math.Pow(1 / m_ZoomStep, m_ZoomInSteps);
                m_ZoomLevel = value;
                m_ZoomLevel = Math.Min(ZoomInAmount, m_ZoomLevel);
                // The lower bound is applied last, so it wins if the two limits cross.
                m_ZoomLevel = Math.Max(ZoomOutAmount, m_ZoomLevel);
            }
        }

        [System.ComponentModel.Category("Pan"), System.ComponentModel.Description("Key which key controls the X-axis pan (Modifiers only)")]
        public Keys PanXKey
        {
            get { return m_PanXKey; }
            set { m_PanXKey = value; }
        }

        [System.ComponentModel.Category("Pan"), System.ComponentModel.Description("Key which key controls the Y-axis pan (Modifiers only)")]
        public Keys PanYKey
        {
            get { return m_PanYKey; }
            set { m_PanYKey = value; }
        }

        [System.ComponentModel.Category("Pan"), System.ComponentModel.Description("How much to pan on scroll")]
        public double PanValue
        {
            get { return m_PanValue; }
            set { m_PanValue = value; }
        }

        [System.ComponentModel.Category("Pan"), System.ComponentModel.Description("Pan value of the X axis")]
        public double PanX
        {
            get { return m_PanX; }
            set { m_PanX = value; }
        }

        [System.ComponentModel.Category("Pan"), System.ComponentModel.Description("Pan value of the Y axis")]
        public double PanY
        {
            get { return m_PanY; }
            set { m_PanY = value; }
        }

        [System.ComponentModel.Category("General"), System.ComponentModel.Description("Clipping region of the component")]
        public System.Drawing.Rectangle ClipRegion
        {
            get { return m_ClipRegion; }
            set { m_ClipRegion = value; }
        }

        #endregion

        // So, we start!
        public DrawingCanvas()
        {
            // We need to do this for visual studio designer support
            InitializeComponent();

            // Force initial doublebuffer, so that this is never null in DiagramEditor_Paint()
            m_DoubleBuffer = new System.Drawing.Bitmap(Width, Height);

            // Set some inherit paint flags
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region DiagramEditor_Events

        private void DrawingCanvas_DragEnter(object sender, DragEventArgs e)
        {
        }
        private void DrawingCanvas_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DrawingCanvasPanDragDropData)))
            {
                // make sure we are allowed to pan (e.Effect is the effect from DoDragDrop() in MouseDown, and e.AllowedEffect is the mask)
                DrawingCanvasPanDragDropData ddd = (DrawingCanvasPanDragDropData)e.Data.GetData(typeof(DrawingCanvasPanDragDropData));
                // Only drags started by this instance's MouseDown are handled. The reference check
                // ignores pan drags from other canvases, and the Scroll check matches the effect
                // passed to DoDragDrop.
                if (ddd.Source == this && e.AllowedEffect == DragDropEffects.Scroll)
                {
                    // do pan
                    Point CursorPoint = this.ScreenToDiagram(new Point(e.X, e.Y));
                    Point StartPoint = this.ClientToDiagram(ddd.InitialClientPoint);
                    // Both points are converted with the same pan, so the pan cancels. The offset
                    // is just the pixel distance from the drag start times ZoomRatio, truncated to
                    // whole diagram units. Multiplying back by ZoomLevel / 10 pans by a tenth of
                    // that pixel distance on every DragOver. It is measured from the start point
                    // rather than the last one, so holding the cursor away keeps scrolling.
                    // Example at zoom 1: a cursor 50 pixels right of the start lowers PanX by 5
                    // each time. At high zoom a short distance truncates to 0 and nothing moves.
                    Point offsetOfPoints = OffsetOfPoints(CursorPoint, StartPoint);
                    SetPan(PanX + (((offsetOfPoints.X))) * ZoomLevel / 10, PanY + (((offsetOfPoints.Y)) * ZoomLevel / 10));
                    // set cursor style
                    Cursor.Current = Cursors.NoMove2D;
                    // invalidate client
                    this.Invalidate();
                }
            }
        }

        private void DiagramEditor_Load(object sender, EventArgs e)
        {
            this.AutoScrollMinSize = new System.Drawing.Size(100, 100);
        }

        private void DiagramEditor_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // DoDragDrop does not return until the drag ends; the panning itself happens in
                // DragOver.
                DoDragDrop(new DrawingCanvasPanDragDropData(new Point(e.X, e.Y), this), DragDropEffects.Scroll);
            }
        }

        private void DiagramEditor_MouseWheel(object sender, MouseEventArgs Event)
        {
            bool DoXPan = false;
            // A key set to Keys.None always matches here, since (None & anything) == None. The
            // first three branches therefore only fire for actions bound to a real modifier, and
            // the last three let an action bound to None run when no bound modifier matched. With
            // the defaults, Shift pans X, Control zooms and a bare wheel pans Y. Holding Shift and
            // Control together pans X, because X pan is tested first.
            bool Pan = (this.PanXKey & ModifierKeys) == this.PanXKey;
            bool TiltPan = (this.PanYKey & ModifierKeys) == this.PanYKey;
            bool Zoom = (this.ZoomKey & ModifierKeys) == this.ZoomKey;
            Point MousePosition = new Point(Event.X, Event.Y);
            // A zero Delta counts as scrolling down.
            bool ScrollUp = Event.Delta > 0 ? true : false;

            if (Pan && this.PanXKey != Keys.None)
            {
                DoXPan = true;
                DoPan(DoXPan, ScrollUp);
            }
            else if (TiltPan && this.PanYKey != Keys.None)
            {
                DoXPan = false;
                DoPan(DoXPan, ScrollUp);
            }
            else if (Zoom && this.ZoomKey != Keys.None)
            {
                DoZoom(ScrollUp, MousePosition);
            }
            else if (Pan)
            {
                DoXPan = true;
                DoPan(DoXPan, ScrollUp);
            }
            else if (TiltPan)
            {
                DoXPan = false;
                DoPan(DoXPan, ScrollUp);
            }
            else if (Zoom)
            {
                DoZoom(ScrollUp, MousePosition);
            }
            this.Invalidate();
        }

        private void DiagramEditor_Paint(object sender, PaintEventArgs e)
        {
            // Get graphic context of offscreen buffer
            Graphics GraphicsContext = Graphics.FromImage(m_DoubleBuffer);
            
            // Clear canvas
            GraphicsContext.Clear(Color.FromKnownColor(KnownColor.Control));

            // The clip is set before ScaleTransform and TranslateTransform, so it is read in pixels,
            // and it is converted from diagram units here. Outside it the canvas keeps the Control
            // color from the first Clear; inside it gets BackColor from the second.
            if (!m_ClipRegion.IsEmpty)
            {
                // set graphics clip rectangle
                GraphicsContext.Clip = new System.Drawing.Region(new System.Drawing.Rectangle(
                    (int)GetClientXFromDiagramX(m_ClipRegion.Left),
                    (int)GetClientYFromDiagramY(m_ClipRegion.Top),
                    (int)(m_ClipRegion.Width * ZoomLevel),
                    (int)(m_ClipRegion.Height * ZoomLevel)
                ));
            }

            // Clear the area
            GraphicsContext.Clear(BackColor);

            // Set drawing options
            GraphicsContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            GraphicsContext.SmoothingMode = SmoothingMode.None;
            GraphicsContext.PageUnit = GraphicsUnit.Pixel;
            // Together with the translate below, this maps diagram point d to pixel (d + Pan) *
            // ZoomLevel. That is the same formula as CalculateClientPositionFromDiagramPosition,
            // so DrawEvent subscribers draw in diagram units. The zoom is a world scale: Mono
            // draws onto a bitmap without its page scale.
            GraphicsContext.ScaleTransform((float)ZoomLevel, (float)ZoomLevel);

            // Translate to Pan position (Pan Position handled in Pixels. Zoom Position handled whatver the PageUnit is, which is Pixels)
            GraphicsContext.TranslateTransform((float)PanX, (float)PanY);
            GraphicsContext.SmoothingMode = SmoothingMode.HighQuality;

            // DO PAINT
            OnDrawEvent(new DrawingCanvasDrawEventArgs(GraphicsContext, true));

            // draw to screen
            e.Graphics.DrawImage(m_DoubleBuffer, 0, 0);
            GraphicsContext.Dispose();
        }

        private void DiagramEditor_Resize(object sender, EventArgs e)
        {
            // Bitmap rejects a zero width or height, so the old buffer is kept while the control
            // is collapsed.
            if (Width != 0 && Height != 0)
            {
                // Rebuild off-screen buffer (we resized!)
                if (m_DoubleBuffer != null) m_DoubleBuffer.Dispose();
                m_DoubleBuffer = new System.Drawing.Bitmap(Width, Height);
            }
        }

        #endregion

        #region diagramEditorMethods

        public System.Drawing.Point ScreenToClient(System.Drawing.Point ScreenPosition)
        {
            return this.PointToClient(ScreenPosition);
        }

        public System.Drawing.Point ScreenToDiagram(System.Drawing.Point ScreenPosition)
        {
            return this.ClientToDiagram(this.ScreenToClient(ScreenPosition));
        }

        public System.Drawing.Point ClientToDiagram(System.Drawing.Point ClientPosition)
        {
            return new System.Drawing.Point((int)GetDiagramXFromClientX(ClientPosition.X), (int)GetDiagramYFromClientY(ClientPosition.Y));
        }

        public System.Drawing.Point ClientToScreen(System.Drawing.Point ClientPosition)
        {
            return this.PointToScreen(ClientPosition);
        }

        public System.Drawing.Point DiagramToScreen(System.Drawing.Point DiagramPosition)
        {
            return this.ClientToScreen(this.DiagramToClient(DiagramPosition));
        }

        public System.Drawing.Point DiagramToClient(System.Drawing.Point DiagramPosition)
        {
            return new System.Drawing.Point((int)GetClientXFromDiagramX(DiagramPosition.X), (int)GetClientYFromDiagramY(DiagramPosition.Y));
        }

        /// <summary>
        /// CenterAroundPoint()
        /// Used to pan the diagram round a particular point. 
        /// This sets the clients window X & Y one half points from the point. 
        /// </summary>
        /// <param name="X">X position to center around</param>
        /// <param name="Y">Y position to center around</param>
        public void CenterAroundPoint(double X, double Y)
        {
            // This is the diagram point currently at the client centre. Shifting the pan by its
            // difference from the target moves the target there. Example at zoom 1, pan 0 and
            // width 310: the centre is 155, target 400 gives pan -245, and (400 - 245) * 1 = 155.
            double OffsetX = GetDiagramXFromClientX(this.Width / 2);
            double OffsetY = GetDiagramYFromClientY(this.Height / 2);

            double DifferenceX = OffsetX - X;
            double DifferenceY = OffsetY - Y;

            // This is equivlent to SetPan(Center.X - (Width/2), Center.Y - (Height/2))
            SetPan(this.PanX + DifferenceX, this.PanY + DifferenceY);
        }

        public void ZoomPanToShowRectangle(System.Drawing.Rectangle ShowRectangle, int Padding)
        {
            // Each ratio is the zoom that fits the padded rectangle on one axis, and the smaller
            // one fits both. Example: a 310 x 260 control and a 600 x 400 rectangle give 0.517 and
            // 0.65, so 0.517. The ZoomLevel setter still clamps it, so very large or tiny
            // rectangles may not fit exactly. An empty rectangle with no padding divides by zero
            // in doubles, giving infinity, which is clamped to the maximum zoom.
            double WidthRatio = (double)this.Width / (double)(ShowRectangle.Width + (Padding * 2));
            double HeightRatio = (double)this.Height / (double)(ShowRectangle.Height + (Padding * 2));
            double SmallestRatio = Math.Min(WidthRatio, HeightRatio);
            // Zoom must be set before centring, because CenterAroundPoint converts the client
            // centre with the current zoom.
            this.ZoomLevel = SmallestRatio;

            // Calculate how much we need to pan to centre the schematic
            this.CenterAroundPoint(ShowRectangle.Width / 2 + ShowRectangle.Left, ShowRectangle.Height / 2 + ShowRectangle.Top);
        }

        public void ZoomPanToShowRectangle(System.Drawing.Rectangle ShowRectangle)
        {
            ZoomPanToShowRectangle(ShowRectangle, 0);
        }

        /// <summary>
        /// Writes debug details on screen
        /// </summary>
        /// <param name="GraphicsContext">Graphics context to write onto</param>
        public void DrawDebugInfo(Graphics GraphicsContext)
        {
            float PosX, PosY;
            Brush b;
            Pen p;
            string s;
            System.Drawing.Font Font;

            System.Drawing.Text.TextRenderingHint SaveTextHint = GraphicsContext.TextRenderingHint;

            GraphicsContext.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

            // your font size should never change
            PosX = 10;
            PosY = 10;
            b = System.Drawing.Brushes.Black;
            p = System.Drawing.Pens.Black;
            Font = new System.Drawing.Font("Courier New", 10);

            // From 0,0 map place 2 points either way (make sure this stick isn't smaller then a pixel, else it won't render)
            float StringHeight = Font.Height;
            // This is drawn with the caller's transform. With the DrawEvent context these markers
            // sit at diagram (0,0) and (100,100) and move with pan and zoom.
            GraphicsContext.DrawString("(0,0)", Font, b, 0, 0);
            GraphicsContext.DrawLine(p, new System.Drawing.Point(-1, -1), new System.Drawing.Point(1, 1));
            GraphicsContext.DrawLine(p, new System.Drawing.Point(1, -1), new System.Drawing.Point(-1, 1));

            // From 0,0 map measure out a square
            GraphicsContext.DrawString("(100,100)", Font, b, 100, 100);
            GraphicsContext.DrawLine(p, new System.Drawing.Point(99, 99), new System.Drawing.Point(101, 101));
            GraphicsContext.DrawLine(p, new System.Drawing.Point(101, 99), new System.Drawing.Point(99, 101));

            // info
            s = "";
            s += "PanX            = " + this.PanX.ToString();
            s += "\nPanY            = " + this.PanY.ToString();
            s += "\nZoomLevel       = " + this.ZoomLevel.ToString();
            s += "\nZoomStep        = " + this.ZoomStep.ToString();
            s += "\nWidth           = " + this.Width.ToString();
            s += "\nHeight          = " + this.Height.ToString();
            GraphicsContext.DrawString(s, Font, b, PosX, PosY);

            // Restores the caller's text hint changed above.
            GraphicsContext.TextRenderingHint = SaveTextHint;
        }

        protected System.Drawing.Point OffsetOfPoints(System.Drawing.Point SmallPoint, System.Drawing.Point BigPoint)
        {
            // The result is BigPoint minus SmallPoint, per axis.
            return new System.Drawing.Point(BigPoint.X - SmallPoint.X, BigPoint.Y - SmallPoint.Y);
        }

        /// <summary>
        /// The private method used by the public method for translating from Diagram Coordinates dependent on
        /// current Pan & Zoom
        /// </summary>
        /// <param name="X"></param>
        /// <returns></returns>
        private double GetDiagramXFromClientX(double X)
        {
            return CalculateDiagramPositionFromWindowPosition(this.ZoomRatio, this.PanX, X);
        }

        private double GetDiagramYFromClientY(double Y)
        {
            return CalculateDiagramPositionFromWindowPosition(this.ZoomRatio, this.PanY, Y);
        }

        private double GetClientXFromDiagramX(double X)
        {
            return CalculateClientPositionFromDiagramPosition(this.ZoomRatio, this.PanX, X);
        }

        private double GetClientYFromDiagramY(double Y)
        {
            return CalculateClientPositionFromDiagramPosition(this.ZoomRatio, this.PanY, Y);
        }

        /// <summary>
        /// Clamps the input to values a given range.
        /// </summary>
        /// <param name="Min"></param>
        /// <param name="Max"></param>
        /// <param name="InputValue"></param>
        /// <returns></returns>
        private double ClampValue(double Min, double Max, double InputValue)
        {
            InputValue = Math.Max(InputValue, Min);
            InputValue = Math.Min(InputValue, Max);
            return InputValue;
        }

        private void ZoomRelative(double MouseX, double MouseY, double PreviousZoomLevel)
        {
            // When clamping left the level unchanged, neither ZoomEvent nor PanEvent is raised.
            if (this.ZoomLevel != PreviousZoomLevel)
            {
                double ZoomAmount;

                double PanAmountX, PanAmountY;
                double ModifierX, ModifierY;
                double MouseSchematicX, MouseSchematicY;
                double PreviousZoomRatio;
                PreviousZoomRatio = 1 / PreviousZoomLevel;

                // The cursor's diagram position must be taken with the old zoom ratio, because the
                // caller has already changed ZoomLevel.
                MouseSchematicX = CalculateDiagramPositionFromWindowPosition(PreviousZoomRatio, this.PanX, MouseX);
                MouseSchematicY = CalculateDiagramPositionFromWindowPosition(PreviousZoomRatio, this.PanY, MouseY);

                ModifierX = MouseSchematicX - MouseX;
                ModifierY = MouseSchematicY - MouseY;

                ZoomAmount = this.ZoomLevel - 1;

                // calculate my maths, find out what to add&times
                PanAmountX = (MouseSchematicX * ZoomAmount) + MouseSchematicX;
                // Writing s for MouseSchematicX and m for MouseX, this works out to m - s *
                // ZoomLevel. The scaling below then makes the new pan m / ZoomLevel - s, which
                // keeps diagram point s under the cursor. Example: old zoom 1, pan 0 and mouse 100
                // give s = 100. At zoom 2 the pan becomes 50 - 100 = -50, and (100 - 50) * 2 = 100
                // again.
                PanAmountX = MouseSchematicX - PanAmountX - ModifierX;

                PanAmountY = (MouseSchematicY * ZoomAmount) + MouseSchematicY;
                PanAmountY = MouseSchematicY - PanAmountY - ModifierY;

                // compensate for non-scaled canvas mouse position
                PanAmountY *= this.ZoomRatio;
                PanAmountX *= this.ZoomRatio;

                // Zoom handlers run before SetPan, so they see the new ZoomLevel but still the old
                // pan.
                OnZoomEvent(new EventArgs());

                SetPan(PanAmountX, PanAmountY);
            }
        }

        /// <summary>
        /// Set this, this repains and call pan event
        /// </summary>
        /// <param name="X">X Position</param>
        /// <param name="Y">Y Position</param>
        public void SetPan(double X, double Y)
        {
            // There is no range check on pan. PanEvent is raised and a repaint queued even if the
            // values are unchanged.
            this.PanX = X;
            this.PanY = Y;
            this.OnPanEvent(new EventArgs());
            this.Invalidate();
        }

        /// <summary>
        /// Calculate schematic position from window position in direction X or Y dependent
        /// on parameters
        /// </summary>
        /// <param name="DisplayRatio">Ratio</param>
        /// <param name="PanOffset">Pan offset in same dimension</param>
        /// <param name="Point">Corresspond Point</param>
        /// <returns>Double value of new calculation</returns>
        private double CalculateDiagramPositionFromWindowPosition(double DisplayRatio, double PanOffset, double Point)
        {
            double Ret;

            Ret = Point * DisplayRatio;
            Ret = Ret - PanOffset;

            return Ret;
        }

        /// <summary>
        /// Calculate window position from schematic position in direction X or Y dependent
        /// on parameters
        /// </summary>
        /// <param name="DisplayRatio"></param>
        /// <param name="PanOffset"></param>
        /// <param name="Point"></param>
        /// <returns></returns>
        private double CalculateClientPositionFromDiagramPosition(double DisplayRatio, double PanOffset, double Point)
        {
            double Ret;

            // This is the inverse of the method above. With zoom 2 (ratio 0.5) and pan 10, diagram
            // 5 maps to (5 + 10) / 0.5 = 30, and 30 * 0.5 - 10 = 5 maps back.
            Ret = Point + PanOffset;
            Ret = Ret / DisplayRatio;

            return Ret;
        }

        /// <summary>
        /// Perform a zoom up/down
        /// </summary>
        /// <param name="ScrollUp">zoom in/out</param>
        /// <param name="X">Client X</param>
        /// <param name="Y">Client Y</param>
        public void DoZoom(bool ScrollUp, double X, double Y)
        {
            double OldZoomLevel = this.ZoomLevel;

            // do the zoom
            if (ScrollUp)
            {
                // Dividing by a step below 1 zooms in. With 0.5 each notch doubles or halves the
                // level, within the bounds set by the ZoomLevel setter.
                this.ZoomLevel = this.ZoomLevel / m_ZoomStep;
            }
            else
            {
                this.ZoomLevel = this.ZoomLevel * m_ZoomStep;
            }

            this.ZoomRelative(X, Y, OldZoomLevel);
        }

        public void DoZoom(bool ScrollUp, int X, int Y)
        {
            this.DoZoom(ScrollUp, (double)X, (double)Y);
        }

        public void DoZoom(bool ScrollUp, System.Drawing.Point ClientPoint)
        {
            this.DoZoom(ScrollUp, ClientPoint.X, ClientPoint.Y);
        }

        public void DoResetZoomAroundClientPoint(System.Drawing.Point ClientPoint)
        {
            double OldZoomLevel = this.ZoomLevel;
            this.ZoomLevel = 1;
            this.ZoomRelative(ClientPoint.X, ClientPoint.Y, OldZoomLevel);
        }

        public void DoResetZoomAroundDiagramPoint(System.Drawing.Point DiagramPoint)
        {
            // The diagram point is converted with the zoom before the reset, which gives the
            // client point ZoomRelative expects.
            this.DoResetZoomAroundClientPoint(this.DiagramToClient(DiagramPoint));
        }

        private void DoPan(bool XAxis, bool ScrollUp)
        {
            double AmountToPan;

            // Pan is in diagram units, so scaling by ZoomRatio keeps the on-screen step constant.
            // With PanValue 5 the step is 40 pixels at any zoom: 40 units at zoom 1, 20 units at
            // zoom 2.
            AmountToPan = 8d * this.PanValue * this.ZoomRatio;

            if (XAxis)
            {
                double Temp;

                // Scrolling up raises the pan, which moves the content right or down.
                if (ScrollUp)
                {
                    Temp = this.PanX + AmountToPan;
                }
                else
                {
                    Temp = this.PanX - AmountToPan;
                }

                // Do pan
                this.SetPan(Temp, this.PanY);
            }
            else
            {
                double Temp;

                if (ScrollUp)
                {
                    Temp = this.PanY + AmountToPan;
                }
                else
                {
                    Temp = this.PanY - AmountToPan;
                }

                // Do pan
                this.SetPan(this.PanX, Temp);
            }
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);
            // This is set after the base call so it overrides any GiveFeedback subscriber. Without
            // it the system drag cursor would replace the NoMove2D cursor set in DragOver.
            gfbevent.UseDefaultCursors = false;
        }

        #endregion

        #region Visual Studio Generated clean up
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // Allow drag/drop
            this.AllowDrop = true;

            // Set Event handlers
            this.SuspendLayout();
            //
            // DiagramEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DiagramEditor";
            this.Size = new System.Drawing.Size(310, 260);
            this.Load += new System.EventHandler(this.DiagramEditor_Load);
            this.Resize += new System.EventHandler(this.DiagramEditor_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiagramEditor_Paint);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.DiagramEditor_MouseWheel);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.DrawingCanvas_DragOver);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.DrawingCanvas_DragEnter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DiagramEditor_MouseDown);
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
