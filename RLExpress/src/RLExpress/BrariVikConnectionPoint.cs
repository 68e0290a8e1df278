/*
 * Marks one end of a connection on a diagram object: an output (StartPoint) or an input
 * (EndPoint). It draws itself as a filled square or a short tick, and it hit-tests against the
 * same square. The owner and type are fixed at construction, and IsValid is cleared once the owner
 * drops the point.
 */
using System;
using System.Drawing;

using Fenlelio.Controls;

namespace RLExpress
{
    public class BrariVikConnectionPoint : DiagramConnectionPoint
    {
        /// <summary>
        /// Half the side of the square used for filling and hit testing.
        /// </summary>
        const int ConnectionPointRadius = 3;

        /// <summary>
        /// Cleared by BrariVikObject.CheckInputConnectionPoints when the point is removed, which
        /// makes any connection using it invalid.
        /// </summary>
        private bool m_IsValid = true;
        BrariVikObject m_ObjectOwner;
        eBrariVikConnectionPointType m_ConnectionPointType;

        public bool IsValid
        {
            get { return m_IsValid; }
            set { m_IsValid = value; }
        }

        public eBrariVikConnectionPointType ConnectionPointType
        {
            get { return m_ConnectionPointType; }
        }

        public BrariVikObject ObjectOwner
        {
            get { return m_ObjectOwner; }
        }

        /// <summary>
        /// A square centred on the point; for a point at (10,20) it is x 7, y 17, with width and
        /// height 6.
        /// </summary>
        public Rectangle BoundingBox
        {
            get
            {
                int BoundingBoxSize = ConnectionPointRadius * 2;
                return new Rectangle( Point.X - ConnectionPointRadius, Point.Y - ConnectionPointRadius, BoundingBoxSize, BoundingBoxSize );
            }
        }

        /// <summary>
        /// EndPoint marks inputs and StartPoint marks outputs, as BrariVikObject assigns them.
        /// </summary>
        public enum eBrariVikConnectionPointType
        {
            EndPoint,
            StartPoint
        }

        public BrariVikConnectionPoint(BrariVikConnectionPoint.eBrariVikConnectionPointType ConnectionPointType, BrariVikObject ObjectOwner)
        {
            this.m_ObjectOwner = ObjectOwner;
            this.m_ConnectionPointType = ConnectionPointType;
        }

        public override void Draw( Graphics GraphicsContext, bool Filled )
        {
            Brush TheBrush = new SolidBrush( Color.DarkBlue );
            Pen ThePen = new Pen( Color.Black );
            if ( Filled )
            {
                GraphicsContext.FillRectangle( TheBrush, BoundingBox );
            }
            else
            {
                // Unfilled, an input draws a 3-pixel tick to its left and an output draws one to
                // its right.
                int TickSize = ConnectionPointRadius;
                Point PointOne, PointTwo;

                if ( m_ConnectionPointType == eBrariVikConnectionPointType.EndPoint )
                {
                    PointOne = new Point( Point.X - TickSize, Point.Y );
                    PointTwo = Point;                    
                }
                else
                {
                    PointOne = new Point( Point.X + TickSize, Point.Y );
                    PointTwo = Point;  
                }

                GraphicsContext.DrawLine( ThePen, PointOne, PointTwo );
            }
        }

        /// <summary>
        /// Uses Rectangle.Contains, which includes the left and top edges but not the right and
        /// bottom ones.
        /// </summary>
        public override bool Contains( Point CheckPoint )
        {
            return BoundingBox.Contains( CheckPoint );
        }
    }
}
