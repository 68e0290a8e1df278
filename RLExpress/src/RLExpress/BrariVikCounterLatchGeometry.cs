/*
 * Lays out and draws the block shared by latches and counters: a fixed 24x32 box with two labelled
 * inputs on the left and one labelled output on the right. The constructor has to run Initialise
 * before SetConnectionPointPositions, because the points are placed from the bounding box that
 * Initialise builds. Initialise picks the first input label from the runtime type of the project
 * object and measures all three labels. Draw uses those sizes to centre each label on its
 * connection point row.
 */
using System.Drawing;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    abstract class BrariVikCounterLatchGeometry : BrariVikGeometry      // Abstract Because the Latch and Counter main elements are so similar
    {

        #region PROTECTED MEMBERS

        protected string m_Input1Name;
        protected string m_Input2Name;
        protected string m_OutputName;
        protected SizeF m_Input1NameSize;
        protected SizeF m_Input2NameSize;
        protected SizeF m_OutputNameSize;

        #endregion

        #region PROPERTIES

        public string Input1Name
        {
            get { return m_Input1Name; }
        }

        public string Input2Name
        {
            get { return m_Input2Name; }
        }

        public string OutputName
        {
            get { return m_OutputName; }
        }

        public SizeF Input1NameSize
        {
            get { return m_Input1NameSize; }
        }

        public SizeF Input2NameSize
        {
            get { return m_Input2NameSize; }
        }

        public SizeF OutputNameSize
        {
            get { return m_OutputNameSize; }
        }

        #endregion

        #region CONTRUCTOR AND INITIALISATION

        public BrariVikCounterLatchGeometry(ProjectFileLogicBase ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise(ProjectFileLogicBase ObjectToDraw)
        {
            // Keeps the inherited font family but replaces its size with 8 scaled by the graphics
            // context's PageScale.
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 8 * m_GraphicsContext.PageScale);
            // Starts empty, so an object that is neither a latch nor a counter gets no first input
            // label. The second input and output labels are the same for both kinds.
            m_Input1Name = string.Empty;
            m_Input2Name = "R";
            m_OutputName = "Q";
            if (ObjectToDraw is ProjectFileLogicLatch)
            {
                m_Input1Name = "S";
            }
            else if (ObjectToDraw is ProjectFileLogicCounter)
            {
                m_Input1Name = "C";
            }

            // The position is the project object's coordinates cut to int. The fixed 24x32 size
            // holds two input rows 16 pixels apart.
            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y, 24, 32);
            Size TextBoundingBox;
            // The out box from each call is overwritten and not used afterwards. Only the returned
            // SizeF is kept.
            m_Input1NameSize = MeasureString(m_Input1Name, m_DrawingFont, out TextBoundingBox);
            m_Input2NameSize = MeasureString(m_Input2Name, m_DrawingFont, out TextBoundingBox);
            m_OutputNameSize = MeasureString(m_OutputName, m_DrawingFont, out TextBoundingBox);
        }

        #endregion

        private void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            DiagramConnectionPoint[] OutputConnnectionPoints = FullObject.OutputConnectionPoints;
            DiagramConnectionPoint[] InputConnnectionPoints = FullObject.InputConnectionPoints;
            // The output sits halfway down the right edge. With Y=0 and height 32, Bottom - 16
            // gives 16.
            OutputConnnectionPoints[0].Point = new Point(m_BoundingBox.Right, m_BoundingBox.Bottom - m_BoundingBox.Height / 2);

            for (int i = 0; i < InputConnnectionPoints.Length; i++)
            {
                // Each input is centred in a 16-pixel row: i=0 gives Y+8 and i=1 gives Y+24, the
                // same offsets Draw uses for the input labels.
                int YOffset = i * 16 + 8;
                InputConnnectionPoints[i].Point = new Point(m_BoundingBox.X, m_BoundingBox.Y + YOffset);
            }
        }

        #region DRAWING METHODS

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            Brush bodyBrush = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;
            m_GraphicsContext.FillRectangle(bodyBrush, m_BoundingBox);

            // The Y offsets 8, 24 and 16 match the connection points. Subtracting half the
            // measured text height centres each label on its point, and the output label is
            // right-aligned with a 1-pixel margin.
            PointF DrawingLocation1 = new PointF(m_BoundingBox.X + 1, m_BoundingBox.Y + 8 - m_Input1NameSize.Height / 2);
            PointF DrawingLocation2 = new PointF(m_BoundingBox.X + 1, m_BoundingBox.Y + 24 - m_Input2NameSize.Height / 2);
            PointF DrawingLocation3 = new PointF(m_BoundingBox.Right - 1 - m_OutputNameSize.Width, m_BoundingBox.Y + 16 - m_OutputNameSize.Height / 2);
            m_GraphicsContext.DrawString(m_Input1Name, m_DrawingFont, m_DefaultTextBrush, DrawingLocation1);
            m_GraphicsContext.DrawString(m_Input2Name, m_DrawingFont, m_DefaultTextBrush, DrawingLocation2);
            m_GraphicsContext.DrawString(m_OutputName, m_DrawingFont, m_DefaultTextBrush, DrawingLocation3);

            // The border is drawn last so the fill and the text do not cover it.
            m_GraphicsContext.DrawRectangle(m_DefaultBorderPen, m_BoundingBox);
        }

        #endregion

    }
}
