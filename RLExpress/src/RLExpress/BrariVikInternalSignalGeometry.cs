/*
 * Draws a named signal as a label box with an 8 x 16 arrow point on its right. The constructor
 * measures the user name and sizes the body to the name's rounded width. It sets the owner's
 * connection point on the right tip or the left edge, depending on whether the logic object is an
 * input or an output. The external input geometry builds on this, so SetConnectionPointPositions
 * is protected and Draw accepts a name offset.
 */
using System.Drawing;
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;

namespace RLExpress
{
    class BrariVikInternalSignalGeometry : BrariVikGeometry
    {        
        protected SizeF m_NameSize;
        protected Size m_NameRoundedSize;
        protected string m_Name = string.Empty;
        protected Rectangle m_PointedEnd;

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

        public Rectangle PointedEnd
        {
            get
            {
                return m_PointedEnd;
            }
        }

        public BrariVikInternalSignalGeometry(ProjectFileLogicInputOutput ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        protected void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            DiagramConnectionPoint[] InputConnectionPoints = FullObject.InputConnectionPoints;
            DiagramConnectionPoint[] OutputConnectionPoints = FullObject.OutputConnectionPoints;

            // An object that is neither an input nor an output gets no connection point from here.
            if (FullObject.LogicObject is ProjectFileLogicInput)
            {
                OutputConnectionPoints[0].Point = new Point(m_BoundingBox.Right, m_BoundingBox.Bottom - (m_BoundingBox.Height / 2));
            }
            else if (FullObject.LogicObject is ProjectFileLogicOutput)
            {
                InputConnectionPoints[0].Point = new Point(m_BoundingBox.Left, m_BoundingBox.Bottom - (m_BoundingBox.Height / 2));
            }
        }

        private void Initialise(ProjectFileLogicInputOutput ObjectToDraw)
        {
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 8f * m_GraphicsContext.PageScale);
            m_Name = ObjectToDraw.UserName;
            m_NameSize = MeasureString(m_Name, m_DrawingFont, out m_NameRoundedSize);

            // The arrow starts where the rounded name width ends; with X = 0 and a rounded width
            // of 41 it spans 41 to 49, giving a 49 x 16 bounding box.
            Point PointedEndPoint = new Point(((int)ObjectToDraw.X) + m_NameRoundedSize.Width, (int)ObjectToDraw.Y);
            m_PointedEnd = new Rectangle(PointedEndPoint, new Size(8, 16));            

            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y,
                m_PointedEnd.Right - ((int)ObjectToDraw.X),
                m_PointedEnd.Bottom - ((int)ObjectToDraw.Y));
        }

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            Draw(0, ObjectDrawingOptions);
        }

        public void Draw(float NameXOffset, DrawingOptions ObjectDrawingOptions)
        {
            Brush SignalBackGround = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;

            // Five points trace the body's top-left, the arrow's base top, the tip at mid-height,
            // the arrow's base bottom and the body's bottom-left; the closing edge back up the
            // left side is implied by the polygon.
            Point[] Outline = new Point[] { 
                new Point(m_BoundingBox.Left, m_BoundingBox.Top), 
                new Point(m_PointedEnd.Left, m_PointedEnd.Top),
                new Point(m_PointedEnd.Right, m_PointedEnd.Bottom - (m_PointedEnd.Height / 2)), 
                new Point(m_PointedEnd.Left, m_PointedEnd.Bottom), 
                new Point(m_BoundingBox.Left, m_BoundingBox.Bottom)
            };

            // The name is centred within the rounded name width, not the whole box, so the arrow
            // stays clear; NameXOffset moves it right, as the external input does by its bar
            // width.
            PointF TextLocation = new PointF(
                (NameXOffset + m_BoundingBox.Left) + ((m_NameRoundedSize.Width / 2) - (m_NameSize.Width / 2)), 
                m_BoundingBox.Top + ((m_BoundingBox.Height / 2) - (m_NameSize.Height / 2)));

            m_GraphicsContext.FillPolygon(SignalBackGround, Outline);
            m_GraphicsContext.DrawString(m_Name, m_DrawingFont, m_DefaultTextBrush, TextLocation);
            m_GraphicsContext.DrawPolygon(m_DefaultBorderPen, Outline);
        }
    }
}
