/*
 * Wraps a project-file logic element as a diagram object. Its position lives in the logic record's
 * unsigned X and Y, and its connection points are built from the record's type. DiagramDrawing
 * supplies the geometry, measured against a throwaway Graphics, for both the bounding box and hit
 * tests. Move shifts the record and every connection point by the same offset.
 * CheckInputConnectionPoints brings a gate's input points in line with its input count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    public class BrariVikObject : DiagramObject
    {
        /// <summary>
        /// The owned record; ID, position and, for gates, the input count are read from it.
        /// </summary>
        ProjectFileLogicBase m_LogicObject;

        public override Rectangle BoundingBox
        {
            get
            {
                // A 1x1 bitmap supplies the Graphics the geometry call needs outside a paint; both
                // are disposed when the using blocks end.
                using ( Bitmap tempBitmap = new Bitmap(1, 1) )
                using ( Graphics tempG = Graphics.FromImage( tempBitmap ) )
                {
                    BrariVikGeometry ObjectGeometry = DiagramDrawing.GetBrariVikGeometry( tempG, this );
                    return ObjectGeometry.BoundingBox;
                }
            }
        }

        public ProjectFileLogicBase LogicObject
        {
            get { return m_LogicObject; }
        }

        public BrariVikObjectProperties ObjectProperties
        {
            get { return BrariVikObjectPropertiesHandler.GetObjectProperties( m_LogicObject ); }
        }

        public BrariVikObject( ProjectFileLogicBase LogicObject )
        {
            m_LogicObject = LogicObject;
            InitialiseConnectionPoints();
        }

        /// <summary>
        /// Tests the drawn shape first. The connection point squares count only when
        /// IncludeConnectionPointArea is set, so a point just outside the outline can still hit
        /// through a handle.
        /// </summary>
        public override bool Contains( Point DiagramPoint, bool IncludeConnectionPointArea )
        {
            bool ContainsPoint;
            
            using ( Bitmap tempBitmap = new Bitmap(1, 1) )
            using ( Graphics tempG = Graphics.FromImage(tempBitmap) )
            {
                BrariVikGeometry ObjectGeometry = DiagramDrawing.GetBrariVikGeometry( tempG, this );
                ContainsPoint = ObjectGeometry.Contains( DiagramPoint );
            }
            
            if ( !ContainsPoint )
            {
                if ( IncludeConnectionPointArea )
                {
                    foreach ( DiagramConnectionPoint ConnectionPoint in ConnectionPoints )
                    {
                        if ( ConnectionPoint.Contains( DiagramPoint ) )
                        {
                            ContainsPoint = true;
                            break;
                        }
                    }
                }
            }
            return ContainsPoint;
        }

        /// <summary>
        /// Every mode is reduced to a relative shift. An unknown mode leaves the shift at zero, so
        /// only snapping can then move the object.
        /// </summary>
        public override void Move( DiagramMoveOptions MoveOptions )
        {
            int XOffset = 0;
            int YOffset = 0;

            switch ( MoveOptions.ObjectOffsetMode )
            {
                case DiagramMoveOptions.eObjectOffsetMode.Absolute:
                    {
                        // Absolute mode: the target position minus the current one gives the
                        // shift.
                        XOffset = MoveOptions.XOffset - (int)m_LogicObject.X;
                        YOffset = MoveOptions.YOffset - (int)m_LogicObject.Y;
                        break;
                    }
                case DiagramMoveOptions.eObjectOffsetMode.Relative:
                    {
                        XOffset = MoveOptions.XOffset;
                        YOffset = MoveOptions.YOffset;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            if ( MoveOptions.SnapToGrid )
            {
                // The snap is worked out from the position before this move and added to the
                // shift. Example: X 13 with a closest grid X of 10 adds -3, so a relative move of
                // 20 ends at 30.
                Point SnapPoint = DiagramCanvas.GetClosestGridPoint( new Point( (int)m_LogicObject.X, (int)m_LogicObject.Y ), MoveOptions.GridSize );
                XOffset += SnapPoint.X - (int)m_LogicObject.X;
                YOffset += SnapPoint.Y - (int)m_LogicObject.Y;
            }

            // A negative offset cast to uint wraps, and unsigned addition then wraps back, so
            // moving left or up still gives the right coordinate; the offset is first limited so
            // the result stays at or above zero.
            if ( XOffset < -(int)m_LogicObject.X )
            {
                // Example: X 5 with a shift of -8 is clamped to -5, ending at 0.
                XOffset = -(int)m_LogicObject.X;
            }
            if ( YOffset < -(int)m_LogicObject.Y )
            {
                YOffset = -(int)m_LogicObject.Y;
            }
            m_LogicObject.X += (uint)XOffset;
            m_LogicObject.Y += (uint)YOffset;

            // Connection points get the same clamped shift, so they stay in step with the object.
            foreach ( DiagramConnectionPoint ConnectionPoint in ConnectionPoints )
            {
                ConnectionPoint.X += XOffset;
                ConnectionPoint.Y += YOffset;
            }
        }

        /// <summary>
        /// Only gates change their input count. Extra points are added at the end, and surplus
        /// points are removed from the end and marked invalid, so connections on them fail and
        /// BrariVikConnectionList prunes them. Working at the end leaves the input numbers of the
        /// remaining points unchanged.
        /// </summary>
        public void CheckInputConnectionPoints()
        {
            if ( m_LogicObject is ProjectFileLogicGate )
            {
                ProjectFileLogicGate GateObject = (ProjectFileLogicGate)m_LogicObject;

                while ( GateObject.Inputs != m_InputConnectionPoints.Count )
                {
                    if ( GateObject.Inputs > m_InputConnectionPoints.Count )
                    {
                        m_InputConnectionPoints.Add( new BrariVikConnectionPoint( BrariVikConnectionPoint.eBrariVikConnectionPointType.EndPoint, this ) );
                    }
                    else
                    {
                        BrariVikConnectionPoint LastConnectionPoint = (BrariVikConnectionPoint)m_InputConnectionPoints[m_InputConnectionPoints.Count - 1];
                        m_InputConnectionPoints.Remove( LastConnectionPoint );
                        LastConnectionPoint.IsValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Points per record type: an input gets one output; an output gets one input; a gate gets
        /// one output plus one input per gate input; a timer or not gate gets one of each; a
        /// counter or latch gets one output and two inputs; any other type gets none.
        /// </summary>
        private void InitialiseConnectionPoints()
        {
            BrariVikConnectionPoint.eBrariVikConnectionPointType PointType;
            BrariVikConnectionPoint.eBrariVikConnectionPointType InputPointType;

            PointType = BrariVikConnectionPoint.eBrariVikConnectionPointType.StartPoint;
            InputPointType = BrariVikConnectionPoint.eBrariVikConnectionPointType.EndPoint;

            if ( m_LogicObject is ProjectFileLogicInput )
            {
                m_OutputConnectionPoints.Add( new BrariVikConnectionPoint( PointType, this ) );
            }
            else if ( m_LogicObject is ProjectFileLogicOutput )
            {
                m_InputConnectionPoints.Add( new BrariVikConnectionPoint( InputPointType, this ) );
            }
            else if ( m_LogicObject is ProjectFileLogicGate )
            {
                ProjectFileLogicGate Gate = (ProjectFileLogicGate)m_LogicObject;
                m_OutputConnectionPoints.Add( new BrariVikConnectionPoint( PointType, this ) );
                for ( int i = 0; i < Gate.Inputs; i++)
                {
                    m_InputConnectionPoints.Add( new BrariVikConnectionPoint( InputPointType, this ) );
                }
            }
            else if ( ( m_LogicObject is ProjectFileLogicTimer ) || ( m_LogicObject is ProjectFileLogicNotGate ) )
            {
                m_OutputConnectionPoints.Add( new BrariVikConnectionPoint( PointType, this ) );
                m_InputConnectionPoints.Add( new BrariVikConnectionPoint( InputPointType, this ) );
            }
            else if ( ( m_LogicObject is ProjectFileLogicCounter ) || ( m_LogicObject is ProjectFileLogicLatch ) )
            {
                m_OutputConnectionPoints.Add( new BrariVikConnectionPoint( PointType, this ) );
                m_InputConnectionPoints.Add( new BrariVikConnectionPoint( InputPointType, this ) );
                m_InputConnectionPoints.Add( new BrariVikConnectionPoint( InputPointType, this ) );
            }
        }
    }
}
