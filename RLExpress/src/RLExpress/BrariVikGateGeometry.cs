/*
 * Draws a logic gate as a box 24 pixels wide and 16 pixels tall per input, labelled with the
 * gate's symbol. The constructor picks the symbol from the gate's runtime type and measures it. It
 * places one input point at the centre of each 16-pixel slot on the left edge and the output at
 * mid-height on the right.
 */
using System.Drawing;
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;

namespace RLExpress
{
    class BrariVikGateGeometry : BrariVikGeometry
    {   
        protected string m_Name = string.Empty;
        protected SizeF m_NameSize;

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public SizeF NameSize
        {
            get
            {
                return m_NameSize;
            }
        }

        public BrariVikGateGeometry(ProjectFileLogicGate ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise(ProjectFileLogicGate ObjectToDraw)
        {
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 10f * m_GraphicsContext.PageScale);
            m_Name = string.Empty;
            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y, 24, 16 * ((int)ObjectToDraw.Inputs));

            // A gate of none of these three types keeps the empty name, so Draw shows only the
            // box.
            if (ObjectToDraw is ProjectFileLogicAnd)
            {
                m_Name = "&";
            }
            else if (ObjectToDraw is ProjectFileLogicOr)
            {
                m_Name = "≥";
            }
            else if (ObjectToDraw is ProjectFileLogicXOr)
            {
                m_Name = "=1";
            }

            Size BoundingSize;
            m_NameSize = MeasureString(m_Name, m_DrawingFont, out BoundingSize);
        }

        private void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            DiagramConnectionPoint[] OutputConnectionPoints = FullObject.OutputConnectionPoints;
            DiagramConnectionPoint[] InputConnectionPoitns = FullObject.InputConnectionPoints;

            OutputConnectionPoints[0].Point = new Point(m_BoundingBox.Right, m_BoundingBox.Bottom - (m_BoundingBox.Height / 2));

            // Each input is centred in its slot, 8 + 16 × i from the top: with 3 inputs the box is
            // 48 tall, inputs sit at Y + 8, Y + 24 and Y + 40, and the output at Y + 24.
            for (int i = 0; i < InputConnectionPoitns.Length; i++)
            {
                int VerticalDistance = (i * 16) + 8;
                InputConnectionPoitns[i].Point = new Point(m_BoundingBox.X, m_BoundingBox.Y + VerticalDistance);
            }
        }

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            Brush GateBackGround = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;

            PointF TextLocation = new PointF(m_BoundingBox.X + ((m_BoundingBox.Width / 2) - (m_NameSize.Width / 2)),
                m_BoundingBox.Y + ((m_BoundingBox.Height / 2) - (m_NameSize.Height / 2)));

            // The border is drawn after the fill and text so neither covers it.
            m_GraphicsContext.FillRectangle(GateBackGround, m_BoundingBox);            
            m_GraphicsContext.DrawString(m_Name, m_DrawingFont, m_DefaultTextBrush, TextLocation.X, TextLocation.Y);
            m_GraphicsContext.DrawRectangle(m_DefaultBorderPen, m_BoundingBox);
        }
    }
}
