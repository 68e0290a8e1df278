/*
 * Draws an input signal as the pointed internal-signal shape with a solid 8-pixel bar on its left.
 * The base constructor lays out the name, arrow and box first; Initialise then widens the box by 8
 * and moves the arrow right by 8, so connection points are placed again.
 */
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;
using System.Drawing;

namespace RLExpress
{
    class BrariVikExternalInputGeometry : BrariVikInternalSignalGeometry
    {
        protected Rectangle m_EndPoint;

        public Rectangle EndPoint
        {
            get
            {
                return m_EndPoint;
            }
        }
        public BrariVikExternalInputGeometry(ProjectFileLogicInput ObjectToDraw, 
            Graphics GraphicsContext, 
            BrariVikObject FullObject)
            : base(ObjectToDraw, GraphicsContext, FullObject)
        {
            Initialise();
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise()
        {
            m_EndPoint = new Rectangle(m_BoundingBox.X, m_BoundingBox.Y, 8, m_BoundingBox.Height);
            m_BoundingBox.Width += m_EndPoint.Width;
            m_PointedEnd.X += m_EndPoint.Width;
        }

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            // Shifting the name by the bar width keeps it clear of the bar, which is painted last
            // over the polygon's left end.
            Draw(m_EndPoint.Width, ObjectDrawingOptions);
            m_GraphicsContext.FillRectangle(m_DefaultExternalEndPointBrush, m_EndPoint);
        }
    }
}
