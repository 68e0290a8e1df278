/*
 * A diagram object's base class supplies its connection points and hit testing, leaving bounds and
 * movement to subclasses. Input points are listed before output points, so lookups that scan all
 * points check inputs first. Numbers exposed to callers are 1-based, and snapping goes through
 * Move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Fenlelio.Controls
{

    public abstract class DiagramObject
    {
        // A diagram object that is dependent on the underlying diagram framework.

        public abstract Rectangle BoundingBox { get; }

        /// <summary>
        /// Snaps the object to the grid.
        /// </summary>
        /// <param name="GridSize"></param>
        public void SnapToGrid(uint GridSize)
        {
            //Forces the object to snap to the grid – pulls the origin of the object to the nearest point on the grid.

            //See Move.

            DiagramMoveOptions MoveDetails = new DiagramMoveOptions(0, 0, DiagramMoveOptions.eObjectOffsetMode.NoMove, true, Convert.ToUInt16(GridSize));

            // Passes a NoMove offset with snapping enabled, so the subclass's Move does the
            // snapping. Convert.ToUInt16 throws OverflowException for a grid size above 65535.
            Move(MoveDetails);
        }

        public abstract void Move(DiagramMoveOptions MoveOptions);

        protected List<DiagramConnectionPoint> m_OutputConnectionPoints = new List<DiagramConnectionPoint>();
        protected List<DiagramConnectionPoint> m_InputConnectionPoints = new List<DiagramConnectionPoint>();



        /// <summary>
        /// ToArray returns a new array each call, so callers cannot add or remove points in the
        /// object's lists.
        /// </summary>
        public DiagramConnectionPoint[] OutputConnectionPoints
        {
            get { return m_OutputConnectionPoints.ToArray(); }
        }

        public DiagramConnectionPoint[] InputConnectionPoints
        {
            get { return m_InputConnectionPoints.ToArray(); }
        }

        public DiagramConnectionPoint[] ConnectionPoints
        {
            get
            {
                // The array is filled with inputs first and outputs after, so with 2 inputs the
                // first output lands at index 2.
                DiagramConnectionPoint[] AllCPs = new DiagramConnectionPoint[m_InputConnectionPoints.Count + m_OutputConnectionPoints.Count];
                m_InputConnectionPoints.CopyTo(AllCPs);
                m_OutputConnectionPoints.CopyTo(AllCPs, m_InputConnectionPoints.Count);

                return AllCPs;
            }
        }

        public bool InRectangle(Rectangle BoundingRectangle)
        {
            bool InRectangle;

            Rectangle OurRect = BoundingBox;

            // Rectangle.Contains excludes the right and bottom edges, so an object fits only with
            // a strict margin there. For example, in a 0,0,100,100 area an object whose Right is
            // 100 fails.
            InRectangle = BoundingRectangle.Contains(OurRect.X, OurRect.Y);

            InRectangle = InRectangle & BoundingRectangle.Contains(OurRect.Right, OurRect.Bottom);

            return InRectangle;
        }

        public bool Contains(Point DiagramPoint)
        {
            return Contains(DiagramPoint, true);
        }

        public abstract bool Contains(Point DiagramPoint, bool IncludeConnectionPointArea);

        /// <summary>
        /// Returns the first point whose Contains matches, checking inputs before outputs, or null
        /// when none matches.
        /// </summary>
        public DiagramConnectionPoint GetConnectionPoint(Point DiagramPoint)
        {
            DiagramConnectionPoint FoundPoint = null;

            foreach (DiagramConnectionPoint ConPoint in ConnectionPoints)
            {
                if (ConPoint.Contains(DiagramPoint) == true)
                {
                    FoundPoint = ConPoint;
                    break;
                }
            }
            return FoundPoint;
        }

        /// <summary>
        /// Only the first output point is returned, or null when the object has no outputs.
        /// </summary>
        public DiagramConnectionPoint GetOutputConnectionPoint()
        {
            DiagramConnectionPoint Con = null;

            if (m_OutputConnectionPoints.Count > 0)
            {
                Con = m_OutputConnectionPoints[0];
            }

            return Con;
        }

        public DiagramConnectionPoint GetInputConnectionPoint(ushort ConnectionPointNumber)
        {
            DiagramConnectionPoint Con = null;

            //The underlying arrays are zero based, ConnectionPointNUMBER is 1+
            ConnectionPointNumber -= Convert.ToUInt16(1);


            // Numbers from 1 up to Count map to indexes 0 to Count-1, and anything past the end
            // returns null. A number of 0 wraps to 65535 in an unchecked context and normally
            // returns null too.
            if (ConnectionPointNumber < m_InputConnectionPoints.Count)
            {
                Con = m_InputConnectionPoints[ConnectionPointNumber];
            }
            return Con;
        }

        public int GetInputConnectionPointNumber(DiagramConnectionPoint InputPoint)
        {
            return GetConnectionPointNumber(InputPoint, m_InputConnectionPoints);
        }

        public int GetOutputConnectionPointNumber(DiagramConnectionPoint OutputPoint)
        {
            return GetConnectionPointNumber(OutputPoint, m_OutputConnectionPoints);
        }

        /// <summary>
        /// Matches by reference, returns the 1-based position, and returns -1 when the point is not
        /// in the list.
        /// </summary>
        private int GetConnectionPointNumber(DiagramConnectionPoint ConnectionPoint, List<DiagramConnectionPoint> ConnectionPointList)
        {
            int ReturnValue = -1;

            int Count = 0;

            foreach (DiagramConnectionPoint Con in ConnectionPointList)
            {
                if (Con == ConnectionPoint)
                {
                    //Connection point numbering is 1 based
                    ReturnValue = Count + 1;
                    break;
                }
                Count += 1;
            }

            return ReturnValue;
        }
    }
}
