using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fenlelio.Controls
{
    /// <summary>
    /// The base class for highlights, the class that draws the highlight itself.
    /// </summary>
    internal abstract class DiagramCanvasHighlights
    {
        /// <summary>
        /// Abstract Draw method, the user should override this to allow drawing.
        /// </summary>
        public abstract void Draw(Graphics GraphicsContext);
    }

    /// <summary>
    /// The class used to highlight new connections, used when creating connections.
    /// </summary>
    internal class DiagramCanvasNewConnectionHighlight : DiagramCanvasHighlights
    {
        private Point m_StartPoint;
        private Point m_EndPont;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="StartPoint">start point</param>
        /// <param name="EndPoint">End Point</param>
        public DiagramCanvasNewConnectionHighlight(Point StartPoint, Point EndPoint)
        {
            m_StartPoint = StartPoint;
            m_EndPont = EndPoint;
        }

        public override void Draw(Graphics GraphicsContext)
        {
            // A blue dashed line drawn straight between the two points, like a rubber band, while
            // the connection is still being made.
            Pen LinePen = new Pen(Color.Blue);
            LinePen.DashStyle = DashStyle.Dash;
            GraphicsContext.DrawLine(LinePen, m_StartPoint, m_EndPont);
        }

    }

    /// <summary>
    /// The class used to high light connection points, used when creating connections to indicate where the mouse is to connect to.
    /// </summary>
    internal class DiagramCanvasConnectionPointHighlight : DiagramCanvasHighlights
    {
        private DiagramConnectionPoint m_DrawConnectionPoint;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DrawConnectionPoint">The point to highlight</param>
        public DiagramCanvasConnectionPointHighlight(DiagramConnectionPoint DrawConnectionPoint)
        {
            m_DrawConnectionPoint = DrawConnectionPoint;
        }

        public override void Draw(Graphics GraphicsContext)
        {
            // Passing true asks the connection point to draw itself in its highlighted form.
            m_DrawConnectionPoint.Draw(GraphicsContext, true);
        }
    }

    /// <summary>
    /// The class used to highlight new selections, used when selecting a region.
    /// </summary>
    internal class DiagramCanvasNewSelectionHighlight : DiagramCanvasHighlights
    {
        private Rectangle m_DrawRectangle;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="StartPoint">Start Point</param>
        /// <param name="EndPoint">End Point</param>
        public DiagramCanvasNewSelectionHighlight(Point StartPoint, Point EndPoint)
            : this(DiagramCanvasMouseHandler.CreateRectangleFromPoints(StartPoint, EndPoint))
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="DrawRectangle">The rectangle</param>
        public DiagramCanvasNewSelectionHighlight(Rectangle DrawRectangle)
        {
            m_DrawRectangle = DrawRectangle;
        }

        /// <summary>
        /// Draw the Highlight
        /// </summary>
        public override void Draw(Graphics GraphicsContext)
        {
            // Saved so the smoothing change below does not last beyond this highlight.
            SmoothingMode PreviousSmoothingMode = GraphicsContext.SmoothingMode;

            // Alpha 50 out of 255 gives about 20% opacity, so the diagram stays visible under the
            // selection.
            SolidBrush HighLightRectBrush = new SolidBrush(Color.FromArgb(50, Color.Blue));
            Pen HighLightBorderPen = new Pen(Color.Blue, 1.0F);
            // Undoes the page scale for the pen width, so the border stays about one pixel wide at
            // any zoom. For example, at PageScale 2 the pen is scaled by 0.5.
            HighLightBorderPen.ScaleTransform(1.0f / GraphicsContext.PageScale, 1.0f / GraphicsContext.PageScale);

            // Anti-aliasing is turned off so the fill and border edges stay sharp and line up with
            // each other.
            GraphicsContext.SmoothingMode = SmoothingMode.None;
            GraphicsContext.FillRectangle(HighLightRectBrush, m_DrawRectangle);
            GraphicsContext.DrawRectangle(HighLightBorderPen, m_DrawRectangle);
            // Restored after drawing because other drawing on the canvas shares this Graphics.
            GraphicsContext.SmoothingMode = PreviousSmoothingMode;
        }
    }
}
