/*
 * Sizes and draws a free text label. Its bounding box is the measured size of the text in a font
 * of 10 scaled by PageScale, placed at the project object's coordinates.
 */
using System.Drawing;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    class BrariVikLabelGeometry : BrariVikGeometry
    {

        #region PROTECTED MEMBERS

        protected string m_Label;
        protected SizeF m_LabelSize;

        #endregion

        #region CONTRUCTOR AND INITIALISATION

        public BrariVikLabelGeometry(ProjectFileLogicLabel ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 10 * m_GraphicsContext.PageScale);
            m_Label = ObjectToDraw.Text;
            m_LabelSize = m_GraphicsContext.MeasureString(m_Label, m_DrawingFont);
            // Width and height are cut to int, so the box can be up to a pixel smaller than the
            // measured text.
            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y, (int)m_LabelSize.Width, (int)m_LabelSize.Height);
        }

        #endregion

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            // A selected label is drawn in blue instead of the default text brush. No body or
            // border is drawn in either case.
            Brush TextBrush = ObjectDrawingOptions.Selected ? new SolidBrush(Color.Blue) : m_DefaultTextBrush;
            m_GraphicsContext.DrawString(m_Label, m_DrawingFont, TextBrush, m_BoundingBox.X, m_BoundingBox.Y);
        }
    }
}
