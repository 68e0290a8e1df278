/*
 * Draws a timer as a 16-pixel-tall box labelled with its pickup and dropoff times in milliseconds,
 * with a small bracket-like line along the bottom. The constructor builds the label and sizes the
 * box to the label's rounded width. It puts the input and output connection points at mid-height
 * on the left and right edges.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;

namespace RLExpress
{
    class BrariVikTimerGeometry : BrariVikGeometry
    {
        protected string m_Name = string.Empty;
        protected SizeF m_NameSize;
        protected Size m_NameRoundedSize;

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

        public Size NameRoundedSize
        {
            get
            {
                return m_NameRoundedSize;
            }
        }

        public BrariVikTimerGeometry(ProjectFileLogicTimer ObjectToDraw, Graphics GraphicsContext, BrariVikObject FullObject)
            : base(GraphicsContext, FullObject)
        {
            Initialise(ObjectToDraw);
            SetConnectionPointPositions(FullObject);
        }

        private void Initialise(ProjectFileLogicTimer ObjectToDraw)
        {
            m_DrawingFont = new Font(m_DrawingFont.FontFamily, 8f * m_GraphicsContext.PageScale);
            // The label is the two times joined by a slash, so 1500 and 200 give "1500/200"; both
            // are cast to int first.
            m_Name = string.Format("{0}/{1}", CreateTimeString((int)ObjectToDraw.PickupTime), CreateTimeString((int)ObjectToDraw.DropoffTime));
            m_NameSize = MeasureString(m_Name, m_DrawingFont, out m_NameRoundedSize);
            m_BoundingBox = new Rectangle((int)ObjectToDraw.X, (int)ObjectToDraw.Y, m_NameRoundedSize.Width, 16);
        }

        private void SetConnectionPointPositions(BrariVikObject FullObject)
        {
            int ConnectionPointsY = m_BoundingBox.Bottom - (m_BoundingBox.Height / 2);
            FullObject.InputConnectionPoints[0].Point = new Point(m_BoundingBox.X, ConnectionPointsY);
            FullObject.OutputConnectionPoints[0].Point = new Point(m_BoundingBox.Right, ConnectionPointsY);
        }

        /// <summary>
        /// Wrapping the value in a TimeSpan and reading TotalMilliseconds back returns the same
        /// count, so the text is the number of milliseconds in the current culture's number format.
        /// </summary>
        private string CreateTimeString(int TimeMs)
        {
            TimeSpan SpanToFormat = new TimeSpan(0, 0, 0, 0, TimeMs);
            string FormattedSpan = string.Empty;
            FormattedSpan = string.Format("{0}", SpanToFormat.TotalMilliseconds);
            return FormattedSpan;
        }

        public override void Draw(DrawingOptions ObjectDrawingOptions)
        {
            int TimerDrawingWidth = 4;
            int TimerDrawingHeight = 4;
            // Half the glyph height, 2 pixels, sets how far each end tick extends above and below
            // the horizontal line.
            int TimerDrawingWidthPerpend = TimerDrawingHeight / 2;

            Pen TimerPen = new Pen(m_DefaultBorderPen.Color);
            Brush TimerBackground = ObjectDrawingOptions.Selected ? m_DefaultSelectedBodyBrush : m_DefaultBodyBrush;
            TimerPen.EndCap = TimerPen.StartCap = LineCap.Round;
            PointF TimerNameLocation = new PointF(m_BoundingBox.X + ((m_BoundingBox.Width / 2) - (m_NameSize.Width / 2)),
                m_BoundingBox.Y + ((m_BoundingBox.Height / 2) - (m_NameSize.Height / 2)));

            m_GraphicsContext.FillRectangle(TimerBackground, m_BoundingBox);        
            // The horizontal line runs 4 pixels in from each side at 4 pixels above the bottom;
            // the next two lines are the ticks at its ends, spanning Bottom - 6 to Bottom - 2.
            m_GraphicsContext.DrawLine(TimerPen, new Point(m_BoundingBox.X + TimerDrawingWidth, m_BoundingBox.Bottom - TimerDrawingWidth), new Point(m_BoundingBox.Right - TimerDrawingWidth, m_BoundingBox.Bottom - TimerDrawingWidth));
            m_GraphicsContext.DrawLine(TimerPen, new Point(m_BoundingBox.X + TimerDrawingWidth, m_BoundingBox.Bottom - (TimerDrawingWidth + TimerDrawingWidthPerpend)), new Point(m_BoundingBox.X + TimerDrawingWidth, m_BoundingBox.Bottom - (TimerDrawingWidth - TimerDrawingWidthPerpend)));
            m_GraphicsContext.DrawLine(TimerPen, new Point(m_BoundingBox.Right - TimerDrawingWidth, m_BoundingBox.Bottom - (TimerDrawingWidth + TimerDrawingWidthPerpend)), new Point(m_BoundingBox.Right - TimerDrawingWidth, m_BoundingBox.Bottom - (TimerDrawingWidth - TimerDrawingWidthPerpend)));

            // Text and border come after the fill and glyph so they are painted on top.
            m_GraphicsContext.DrawString(m_Name, m_DrawingFont, m_DefaultTextBrush, TimerNameLocation.X, TimerNameLocation.Y);
            m_GraphicsContext.DrawRectangle(m_DefaultBorderPen, m_BoundingBox);
        }
    }
}
