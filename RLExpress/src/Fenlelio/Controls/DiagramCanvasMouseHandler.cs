/*
 * Records one mouse gesture on a diagram canvas: the point where it started, the latest point the
 * caller recorded, and whatever connection, connection point or object lay under the start.
 * MouseAction sorts the gesture by a fixed priority. The caller updates LastRecorderedMousePoint
 * as the mouse moves. MouseHasMoved and RectangleForMouseMovement then compare that point with the
 * start point. CreateRectangleFromPoints turns any two corners into a rectangle with a size that
 * is never negative.
 */
using System;
using System.Drawing;

namespace Fenlelio.Controls
{
    public class DiagramCanvasMouseHandler
    {
        #region INTERNAL VARIABLES

        private Point m_MouseStartPoint;
        private Point m_LastRecordedMousePoint;

        private DiagramObject m_ObjectAtStartPoint;
        private DiagramConnectionPoint m_ConnectionPointAtStartPoint;
        private DiagramConnection m_ConnectionAtStartPoint;

        #endregion

        #region PROPERTIES

        public DiagramConnection ConnectionAtStartPoint
        {
            get { return m_ConnectionAtStartPoint; }
        }

        public DiagramObject ObjectAtStartPoint
        {
            get { return m_ObjectAtStartPoint; }
        }

        public DiagramConnectionPoint ConnectionPointAtStartPoint
        {
            get { return m_ConnectionPointAtStartPoint; }
        }

        public Point MouseStartPoint
        {
            get { return m_MouseStartPoint; }
        }

        public Point LastRecorderedMousePoint
        {
            get { return m_LastRecordedMousePoint; }
            set { m_LastRecordedMousePoint = value; }
        }

        /// <summary>
        /// Checks run in a fixed order. If the caller passes both a connection and an object, the
        /// gesture counts as a connection action, and the background is chosen only when all three
        /// are null.
        /// </summary>
        public DiagramCanvasMousePointAction MouseAction
        {
            get
            {
                if (m_ConnectionAtStartPoint != null)
                {
                    return DiagramCanvasMousePointAction.Connection;
                }
                else if (m_ConnectionPointAtStartPoint != null)
                {
                    return DiagramCanvasMousePointAction.ConnectionPoint;
                }
                else if (m_ObjectAtStartPoint != null)
                {
                    return DiagramCanvasMousePointAction.Object;
                }
                else
                {
                    return DiagramCanvasMousePointAction.DiagramBackground;
                }
            }
        }

        public Boolean MouseHasMoved
        {
            // Only the two end points are compared, so a drag that ends back on its start point
            // reads as not moved.
            get { return ((m_MouseStartPoint != m_LastRecordedMousePoint)); }
        }

        public Rectangle RectangleForMouseMovement
        {
            get { return CreateRectangleFromPoints(m_MouseStartPoint, m_LastRecordedMousePoint); }
        }

        #endregion

        #region CONSTRUCTOR

        public DiagramCanvasMouseHandler(Point MouseStartPoint, DiagramObject ObjectAtStartPoint, DiagramConnectionPoint ConnectionPointAtStartPoint, DiagramConnection ConnectionAtStartPoint)
        {
            this.m_MouseStartPoint = MouseStartPoint;
            // The last point starts equal to the start point. Until the caller records a new
            // point, MouseHasMoved is false and RectangleForMouseMovement is 0x0 in size.
            this.m_LastRecordedMousePoint = MouseStartPoint;
            this.m_ObjectAtStartPoint = ObjectAtStartPoint;
            this.m_ConnectionPointAtStartPoint = ConnectionPointAtStartPoint;
            this.m_ConnectionAtStartPoint = ConnectionAtStartPoint;
        }

        #endregion

        #region STATIC METHODS

        public static Rectangle CreateRectangleFromPoints(Point P1, Point P2)
        {
            return CreateRectangleFromPoints(P1.X, P1.Y, P2.X, P2.Y);
        }

        /// <summary>
        /// Takes the min and max on each axis, so the result is the same whichever corner comes
        /// first. For example, (10,20) and (4,30) give upper left (4,20), width 6 and height 10.
        /// </summary>
        public static Rectangle CreateRectangleFromPoints(Int32 X, Int32 Y, Int32 X2, Int32 Y2)
        {
            Point UpperLeft;
            UpperLeft = new Point();
            Point LowerRight;
            LowerRight = new Point();
            UpperLeft.X = Math.Min(X, X2);
            UpperLeft.Y = Math.Min(Y, Y2);
            LowerRight.X = Math.Max(X, X2);
            LowerRight.Y = Math.Max(Y, Y2);
            Rectangle SelectionBox;
            Size BoxSize = new Size(LowerRight.X - UpperLeft.X, LowerRight.Y - UpperLeft.Y);
            SelectionBox = new Rectangle(UpperLeft, BoxSize);
            return SelectionBox;
        }

        #endregion

    }
}
