/*
 * Abstract base for the diagram shapes: it holds the graphics context, the shape's bounding box
 * and shared black-on-grey pens and brushes. Each subclass constructor fills m_BoundingBox and the
 * owner's connection points, and overrides Draw to paint into the same context. Hit testing and
 * text measuring are shared here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RLExpress
{
    public abstract class BrariVikGeometry
    {
        protected Rectangle m_BoundingBox = new Rectangle();

        protected readonly Pen m_DefaultBorderPen;
        protected readonly Brush m_DefaultBodyBrush;
        protected readonly Brush m_DefaultTextBrush;
        protected readonly Brush m_DefaultExternalEndPointBrush;
        protected readonly Brush m_DefaultSelectedBodyBrush;
        /// <summary>
        /// The signal, gate and timer geometries replace this with a font of the same family scaled
        /// by the context's PageScale.
        /// </summary>
        protected Font m_DrawingFont = new Font(FontFamily.GenericSansSerif, 8);

        protected Graphics m_GraphicsContext;
        protected BrariVikObject m_FullObject;

        public BrariVikGeometry(Graphics GraphicsContext, BrariVikObject FullObject)
        {
            m_GraphicsContext = GraphicsContext;
            m_FullObject = FullObject;

            m_DefaultBorderPen = new Pen(Color.Black);
            m_DefaultBorderPen.EndCap = LineCap.Round;
            m_DefaultBorderPen.LineJoin = LineJoin.Round;
            m_DefaultBorderPen.MiterLimit = 10;

            m_DefaultBodyBrush = new SolidBrush(Color.FromArgb(235, 235, 240));
            m_DefaultTextBrush = new SolidBrush(m_DefaultBorderPen.Color);
            m_DefaultSelectedBodyBrush = new SolidBrush(Color.LightBlue);
            m_DefaultExternalEndPointBrush = new SolidBrush(m_DefaultBorderPen.Color);
        }

        public bool BoundingBoxContains(Point DiagramPoint)
        {
            bool Contains = false;

            // A box with zero position and size counts as empty, so a shape never laid out matches
            // no point; otherwise Contains includes the left and top edges but not the right and
            // bottom.
            if (!m_BoundingBox.IsEmpty)
            {
                Contains = m_BoundingBox.Contains(DiagramPoint);
            }

            return Contains;
        }

        public virtual bool Contains(Point DiagramPoint)
        {
            return BoundingBoxContains(DiagramPoint);
        }

        public Rectangle BoundingBox
        {
            get
            {
                return m_BoundingBox;
            }
        }

        public Font DrawingFont
        {
            get
            {
                return m_DrawingFont;
            }
        }

        /// <summary>
        /// Returns the exact text size and gives back a rounded size in BoundingBox. Each dimension
        /// is truncated to int and the width gets 10 pixels of padding. Each loop then stops once
        /// the value before its last increment is a multiple of 8, leaving one more than that
        /// multiple. A 30 x 13 string becomes 40 then 41 wide and 17 tall.
        /// </summary>
        protected SizeF MeasureString(string TheString, Font DrawingFont, out Size BoundingBox)
        {
            SizeF StringSize = m_GraphicsContext.MeasureString(TheString, DrawingFont);

            BoundingBox = new Size((int)StringSize.Width, (int)StringSize.Height);

            BoundingBox.Width += 10;

            int PreviousWidth;
            do
            {
                PreviousWidth = BoundingBox.Width;
                BoundingBox.Width = PreviousWidth + 1;
            } while (PreviousWidth % 8 != 0);

            int PreviousHeight;
            do
            {
                PreviousHeight = BoundingBox.Height;
                BoundingBox.Height = PreviousHeight + 1;
            } while ((PreviousHeight % 8) != 0);

            return StringSize;
        }

        public abstract void Draw(DrawingOptions ObjectDrawingOptions);
    }
}
