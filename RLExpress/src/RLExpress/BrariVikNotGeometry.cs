/*
 * Lays out and draws a NOT gate as a 16x16 square followed by an 8x8 inversion circle, inside a
 * 24x16 bounding box. The constructor builds these rectangles first and then places the single
 * input and output connection points from the bounding box.
 */
using System.Drawing;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    class BrariVikNotGeometry : BrariVikGeometry
    {

        #region PROTECTED MEMBERS

        protected Rectangle m_InvertCircle;
        protected Rectangle m_NotBox;

        #endregion

        #region CONTRUCTOR AND INITIALISATION

        public BrariVikNotGeometry(ProjectFileLogicNotGate ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise(ProjectFileLogicNotGate ObjectToDraw)
        {
            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y, 24, 16);
            // The circle starts at X+16, where the square ends. It starts at Y+4 so that its
            // 8-pixel height is centred in the 16-pixel box.
            m_InvertCircle = new Rectangle(m_BoundingBox.X + 16, m_BoundingBox.Y + 4, 8, 8);
            m_NotBox = new Rectangle(m_BoundingBox.X, m_BoundingBox.Y, 16, 16);
        }

        #endregion

        private void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            // Both points share the vertical midpoint; with Y=0 that is 16 - 8 = 8. The input sits
            // on the left edge and the output on the right edge at X+24.
            int YOffset = m_BoundingBox.Bottom - m_BoundingBox.Height / 2;
            FullObject.InputConnectionPoints[0].Point = new Point(m_BoundingBox.X, YOffset);
            FullObject.OutputConnectionPoints[0].Point = new Point(m_BoundingBox.Right, YOffset);
        }

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            Brush bodyBrush = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;
            // The circle is drawn before the square, and their edges meet at X+16.
            m_GraphicsContext.FillEllipse(bodyBrush, m_InvertCircle);
            m_GraphicsContext.DrawEllipse(m_DefaultBorderPen, m_InvertCircle);
            m_GraphicsContext.FillRectangle(bodyBrush, m_NotBox);
            m_GraphicsContext.DrawRectangle(m_DefaultBorderPen, m_NotBox);
        }
    }
}
