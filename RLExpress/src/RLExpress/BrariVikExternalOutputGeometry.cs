/*
 * Draws an output signal as a stadium-shaped label: two 16-pixel circles joined by a band, with
 * the user name centred inside. The constructor measures the name and places both circles so the
 * whole box is as wide as the name's rounded width and 16 pixels tall. It then puts the single
 * input connection point at the middle of the left edge. Draw only reads the rectangles computed
 * at construction.
 */
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;
using System.Drawing;

namespace RLExpress
{
    class BrariVikExternalOutputGeometry : BrariVikGeometry
    {
        protected SizeF m_NameSize;
        protected Size m_NameRoundedSize;
        protected string m_Name = string.Empty;
        protected Rectangle m_LeftRoundedEdge;
        protected Rectangle m_RightRoundedEdge;

        public SizeF NameSize
        {
            get
            {
                return m_NameSize;
            }
        }

        public Size NameRoundedSize
        {
            get
            {
                return m_NameRoundedSize;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public Rectangle LeftRoundedEdge
        {
            get
            {
                return m_LeftRoundedEdge;
            }
        }

        public Rectangle RightRoundedEdge
        {
            get
            {
                return m_RightRoundedEdge;
            }
        }

        public BrariVikExternalOutputGeometry(ProjectFileLogicOutput ObjectToDraw,
            Graphics GraphicsContext, 
            BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise(ProjectFileLogicOutput ObjectToDraw)
        {
            // The font size is multiplied by the context's PageScale, so a PageScale of 2 gives a
            // 16-point font.
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 8f * m_GraphicsContext.PageScale);
            m_Name = ObjectToDraw.UserName;
            m_NameSize = MeasureString(m_Name, m_DrawingFont, out m_NameRoundedSize);

            m_LeftRoundedEdge = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y,
                16, 16);

            // Placing the right circle at left.Right + rounded width - 32 makes its right edge
            // land at X + rounded width: with X = 0 and a rounded width of 41, the right circle
            // starts at 25 and ends at 41, so the circles sit inside the name region rather than
            // extending past it.
            m_RightRoundedEdge = new Rectangle(m_LeftRoundedEdge.Right + m_NameRoundedSize.Width - (m_LeftRoundedEdge.Width * 2), m_LeftRoundedEdge.Y,
                16, 16);

            // The box therefore spans exactly the rounded name width across and 16 pixels down,
            // starting at the left circle's corner.
            m_BoundingBox = new Rectangle(m_LeftRoundedEdge.X, m_LeftRoundedEdge.Y, m_RightRoundedEdge.Right - m_LeftRoundedEdge.X, m_RightRoundedEdge.Bottom - m_LeftRoundedEdge.Y);
        }

        private void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            // Bottom - Height / 2 is the vertical middle, Y + 8 for the 16-pixel box, and the
            // point sits on the left edge where a wire enters.
            FullObject.InputConnectionPoints[0].Point = new Point(m_BoundingBox.X, m_BoundingBox.Bottom - (m_BoundingBox.Height / 2));
        }

        /// <summary>
        /// LeftCentreX and RightCentreX are the X centres of the left and right circles. CentreSpan
        /// is the horizontal distance between them, and the middle rectangle fills that span. The
        /// outline is two straight lines plus the outer half of each circle: the left from 90
        /// through 180 degrees, the right from 270 through 180 degrees. It is drawn after the fill
        /// and text.
        /// </summary>
        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            Brush SignalBackGround = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;

            int LeftCentreX, CentreSpan, RightCentreX;

            LeftCentreX = m_LeftRoundedEdge.Right - (m_LeftRoundedEdge.Width / 2);
            RightCentreX = m_RightRoundedEdge.Left + (m_RightRoundedEdge.Width / 2);
            CentreSpan = RightCentreX - LeftCentreX;

            m_GraphicsContext.FillEllipse(SignalBackGround, m_LeftRoundedEdge);
            m_GraphicsContext.FillEllipse(SignalBackGround, m_RightRoundedEdge);
            m_GraphicsContext.FillRectangle(SignalBackGround, LeftCentreX, m_BoundingBox.Top, CentreSpan, m_BoundingBox.Height);

            // Half the rounded width minus half the measured width centres the text horizontally,
            // because the box is exactly the rounded width; integer division drops half a pixel
            // when that width is odd, e.g. 41 / 2 = 20.
            PointF TextLocation = new PointF(m_BoundingBox.Left + ((m_NameRoundedSize.Width / 2) - (m_NameSize.Width / 2)), m_BoundingBox.Top + ((m_BoundingBox.Height / 2) - (m_NameSize.Height / 2)));
            m_GraphicsContext.DrawString(m_Name, m_DrawingFont, m_DefaultTextBrush, TextLocation);

            m_GraphicsContext.DrawLine(m_DefaultBorderPen, LeftCentreX, m_LeftRoundedEdge.Top, RightCentreX, m_RightRoundedEdge.Top);
            m_GraphicsContext.DrawLine(m_DefaultBorderPen, LeftCentreX, m_LeftRoundedEdge.Bottom, RightCentreX, m_RightRoundedEdge.Bottom);
            m_GraphicsContext.DrawArc(m_DefaultBorderPen, m_LeftRoundedEdge, 90, 180);
            m_GraphicsContext.DrawArc(m_DefaultBorderPen, m_RightRoundedEdge, 270, 180);
        }
    }
}
