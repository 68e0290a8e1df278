/*
 * Links a diagram connection to the project file's connection record. The record stores the start
 * and end object IDs, an input number and an optional vertical pass-through X. The diagram side
 * holds the resolved output and input connection points. Initialise turns the record into points
 * through the object list, UpdateObjectIds writes the owners' current IDs back into the record,
 * and ConnectionPoints turns the two ends into a right-angled route for drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    public class BrariVikConnection : DiagramConnection
    {
        /// <summary>
        /// The persisted record; its Start, End and Input fields are what Initialise resolves into
        /// m_StartPoint and m_EndPoint.
        /// </summary>
        ProjectFileConnection m_LogicConnection;
        BrariVikConnectionPoint m_StartPoint;
        BrariVikConnectionPoint m_EndPoint;
        /// <summary>
        /// Used only by Initialise, to turn the record's object IDs back into objects.
        /// </summary>
        BrariVikObjectList m_ObjectList;

        /// <summary>
        /// Kept in the record's MidPoint; null means the route turns at the horizontal midpoint
        /// between the ends.
        /// </summary>
        public override System.Nullable<int> VPassThrough
        {
            get { return (int?)m_LogicConnection.MidPoint; }
            set { m_LogicConnection.MidPoint = (uint?)value; }
        }

        public override Point[] ConnectionPoints
        {
            get 
            {
                List<Point> Points = new List<Point>();

                int Diff = m_EndPoint.X - m_StartPoint.X;

                // Check that VPassThrough is ok first
                if ( VPassThrough.HasValue )
                {
                    // A pass-through outside the span between the two ends is dropped, and the
                    // getter clears it in the record too, so later reads also see null.
                    int MinX = Math.Min( m_StartPoint.X, m_EndPoint.X );
                    int MaxX = Math.Max( m_StartPoint.X, m_EndPoint.X );

                    if ( ( VPassThrough.Value < MinX ) || ( VPassThrough.Value > MaxX ) )
                    {
                        VPassThrough = null;
                    }
                }

                // Example: start (10,5), end (50,25), no pass-through: Diff is 40 and VPassPoint
                // is 30, giving (10,5),(30,5),(30,25),(50,25). A stored 70 lies outside 10..50, so
                // it is cleared and the same midpoint route results. Integer division rounds
                // toward zero, so an odd or negative Diff still lands between the ends.
                int VPassPoint = VPassThrough.HasValue ? VPassThrough.Value : m_StartPoint.X + Diff / 2;

                Points.Add( m_StartPoint.Point );

                // With equal Y the ends join by one straight segment, and the pass-through is not
                // used.
                if ( m_EndPoint.Y != m_StartPoint.Y )
                {
                    Points.Add( new Point( VPassPoint, m_StartPoint.Y ) );
                    Points.Add( new Point( VPassPoint, m_EndPoint.Y ) );
                }

                Points.Add( m_EndPoint.Point );

                return Points.ToArray();
            }
        }

        public ProjectFileConnection LogicConnection
        {
            // Refreshing here means callers, including BrariVikConnectionList's ID and input
            // checks, read Start and End from the points' current owners whenever the connection
            // is valid.
            get 
            {
                // Force update
                UpdateObjectIds();
                return m_LogicConnection; 
            }
        }

        public BrariVikObject StartObject
        {
            get { return ( m_StartPoint != null ) ? m_StartPoint.ObjectOwner : null; }
        }

        public BrariVikObject EndObject
        {
            get { return ( m_EndPoint != null ) ? m_EndPoint.ObjectOwner : null; }
        }

        public BrariVikConnectionPoint StartPoint
        {
            get { return m_StartPoint; }
        }

        public BrariVikConnectionPoint EndPoint
        {
            get { return m_EndPoint; }
        }

        /// <summary>
        /// True only when both ends resolve to points with owners, neither point has been marked
        /// invalid (as CheckInputConnectionPoints does to removed inputs), and one end is a start
        /// point while the other is an end point.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool Valid = ( m_StartPoint != null ) && ( m_EndPoint != null ) && ( StartObject != null ) && ( EndObject != null ) &&
                    m_StartPoint.IsValid && m_EndPoint.IsValid;
                
                // Cannot have connection between two end or two start points
                Valid = Valid && ( EndPoint.ConnectionPointType != StartPoint.ConnectionPointType );

                return Valid;
            }
        }

        /// <summary>
        /// Builds from an existing record. Initialise resolves the ends at once, so ObjectList must
        /// already hold the objects named in the record for the ends to be set.
        /// </summary>
        public BrariVikConnection( ProjectFileConnection LogicConnection, BrariVikObjectList ObjectList )
        {
            m_LogicConnection = LogicConnection;
            m_ObjectList = ObjectList;
            Initialise();
        }

        /// <summary>
        /// Builds a new record from two points given in either order. If they are not one start and
        /// one end, or the end point is not one of its owner's inputs, the constructor returns
        /// before creating a record or calling Initialise.
        /// </summary>
        public BrariVikConnection( BrariVikConnectionPoint Point1, BrariVikConnectionPoint Point2, BrariVikObjectList ObjectList )
        {
            BrariVikConnectionPoint StartConnectoinPoint = null, EndConnectionPoint = null;
            OrderConnectionPoints( Point1, Point2, out StartConnectoinPoint, out EndConnectionPoint );

            if ( ( StartConnectoinPoint == null ) || ( EndConnectionPoint == null ) )
            {
                return;
            }

            uint Start = StartConnectoinPoint.ObjectOwner.LogicObject.ID;
            uint End = EndConnectionPoint.ObjectOwner.LogicObject.ID;

            // The end point's position among its owner's inputs; a negative result means it was
            // not found among them.
            int Input = EndConnectionPoint.ObjectOwner.GetInputConnectionPointNumber( EndConnectionPoint );
            if ( Input < 0 )
            {
                return;
            }

            m_ObjectList = ObjectList;
            // The new record gets ID 0; BrariVikConnectionList.Add gives it a free ID if 0 is
            // already taken.
            m_LogicConnection = new ProjectFileConnection( 0, Start, End, (uint)Input );
            Initialise();
        }

        /// <summary>
        /// Copies the owners' current IDs into the record, which matters after
        /// BrariVikObjectList.Add renumbers an object. An invalid connection leaves the record
        /// untouched.
        /// </summary>
        public void UpdateObjectIds()
        {
            if ( IsValid )
            {
                m_LogicConnection.End = m_EndPoint.ObjectOwner.LogicObject.ID;
                m_LogicConnection.Start = m_StartPoint.ObjectOwner.LogicObject.ID;
            }
        }

        /// <summary>
        /// Sorts the two points by type. If both share a type, the later one takes that slot and
        /// the other out parameter stays null, which the caller treats as failure.
        /// </summary>
        private void OrderConnectionPoints( BrariVikConnectionPoint Point1, BrariVikConnectionPoint Point2, 
            out BrariVikConnectionPoint StartConnectoinPoint, out BrariVikConnectionPoint EndConnectionPoint )
        {
            StartConnectoinPoint = null;
            EndConnectionPoint = null;
            if ( Point1.ConnectionPointType == BrariVikConnectionPoint.eBrariVikConnectionPointType.StartPoint )
            {
                StartConnectoinPoint = Point1;
            }
            else if ( Point1.ConnectionPointType == BrariVikConnectionPoint.eBrariVikConnectionPointType.EndPoint )
            {
                EndConnectionPoint = Point1;
            }

            if ( Point2.ConnectionPointType == BrariVikConnectionPoint.eBrariVikConnectionPointType.StartPoint )
            {
                StartConnectoinPoint = Point2;
            }
            else if ( Point2.ConnectionPointType == BrariVikConnectionPoint.eBrariVikConnectionPointType.EndPoint )
            {
                EndConnectionPoint = Point2;
            }
        }
        
        /// <summary>
        /// Resolves both ends from the record: the start is the start object's output point, and
        /// the end is input number Input of the end object.
        /// </summary>
        public void Initialise()
        {
            BrariVikObject StartObject = m_ObjectList.GetObject( (int)m_LogicConnection.Start );
            BrariVikObject EndObject = m_ObjectList.GetObject( (int)m_LogicConnection.End );
            
            if ( StartObject != null )
            {
                m_StartPoint = (BrariVikConnectionPoint)StartObject.GetOutputConnectionPoint();
            }

            if ( EndObject != null )
            {
                // The record's input number is narrowed to ushort for the lookup.
                ushort Input = (ushort)m_LogicConnection.Input;
                m_EndPoint = (BrariVikConnectionPoint)EndObject.GetInputConnectionPoint( Input );
            }

            // Check start and end points are still valid
            if ( ( StartObject != this.StartObject ) || ( EndObject != this.EndObject ) )
            {
                // If a found object produced no point, or a point owned by another object, the
                // owner comparison fails and both ends are cleared. IsValid is then false, and the
                // connection list prunes this connection.
                m_EndPoint = null;
                m_StartPoint = null;
            }
        }
    }
}
