/*
 * Holds the diagram's connections and keeps them consistent: each input point carries at most one
 * connection, record IDs stay unique, and connections whose ends no longer resolve are removed.
 * Many members first call DeleteInvalidConnections, which prunes with ConnectionIsValid, so
 * callers see a pruned list. Draw does not prune but skips invalid connections. The lists returned
 * by queries and deletions are new BrariVikConnectionList instances filled through Add, so they
 * pass the same checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Fenlelio.Controls;
using Fenlelio.LogicProjectFile;

namespace RLExpress
{
    public class BrariVikConnectionList : DiagramConnectionList, IEnumerable
    {
        /// <summary>
        /// Returns a new list, so changing it does not change the selection itself.
        /// </summary>
        public BrariVikConnectionList SelectedConnections
        {
            get
            {
                BrariVikConnectionList TheConnections = new BrariVikConnectionList();

                DeleteInvalidConnections();

                foreach ( BrariVikConnection TheConnection in m_SelectedConnections )
                {
                    TheConnections.Add( TheConnection );
                }

                return TheConnections;
            }
        }

        /// <summary>
        /// Adds only new, valid connections. An ID already used here is replaced with the smallest
        /// free one before validation, so an ID clash never blocks adding. A second connection to
        /// an input that is already in use fails validation and is silently not added.
        /// </summary>
        public void Add( BrariVikConnection TheConnection )
        {
            // Delete any invalid connections first
            DeleteInvalidConnections();

            if ( !m_ConnectionList.Contains( TheConnection ) )
            {
                {
                    BrariVikConnection TestConnection = GetConnection( TheConnection.LogicConnection.ID );
                    if ( TestConnection != null )
                    {
                        TheConnection.LogicConnection.ID = GetNextUniqueID();
                    }
                }

                if ( ConnectionIsValid( TheConnection ) )
                {
                    m_ConnectionList.Add( TheConnection );
                }
            }
        }

        /// <summary>
        /// With BetweenOnly set, a connection is included only if both ends are in Objects;
        /// otherwise either end is enough.
        /// </summary>
        public override DiagramConnectionList GetConnections( DiagramObjectList Objects, bool BetweenOnly )
        {
            BrariVikConnectionList Connections = new BrariVikConnectionList();
            // Need to make sure we're on top of destroyed objects.
            DeleteInvalidConnections();
            foreach ( BrariVikConnection TestConnection in m_ConnectionList )
            {
                bool AddConnection = false;
                if ( BetweenOnly )
                {
                    if ( Objects.Contains( TestConnection.EndObject ) && Objects.Contains( TestConnection.StartObject ) )
                    {
                        AddConnection = true;
                    }
                }
                else
                {
                    if ( Objects.Contains( TestConnection.EndObject ) || Objects.Contains( TestConnection.StartObject ) )
                    {
                        AddConnection = true;
                    }
                }

                if ( AddConnection )
                {
                    Connections.Add( TestConnection );
                }
            }

            return Connections;
        }

        /// <summary>
        /// Linear search for the first connection whose record ID matches; returns null when none
        /// does.
        /// </summary>
        public BrariVikConnection GetConnection( uint ConnectionID )
        {
            DiagramConnection TheConnection = null;

            DeleteInvalidConnections();
            foreach ( BrariVikConnection Connection in m_ConnectionList )
            {
                if ( Connection.LogicConnection.ID == ConnectionID )
                {
                    TheConnection = Connection;
                    break;
                }
            }

            return (BrariVikConnection)TheConnection;
        }

        /// <summary>
        /// Draws without pruning, but skips invalid connections, and passes each connection's
        /// selection state through DrawingOptions.
        /// </summary>
        public override void Draw( Graphics GraphicsContext )
        {
            foreach ( BrariVikConnection TheConnection in m_ConnectionList )
            {
                if ( TheConnection.IsValid )
                {
                    DiagramDrawing.DrawConnection( GraphicsContext, TheConnection, new DrawingOptions( IsSelected( TheConnection ) ) );
                }
            }
        }

        /// <summary>
        /// Removes every connection with either end on one of TheObjects, also from the selection,
        /// and returns them. Removal happens after the scan, so the list is not changed while it is
        /// being enumerated. A connection touching two of the objects is matched twice, but Add
        /// keeps one copy.
        /// </summary>
        public BrariVikConnectionList DeleteConnectionsForObjects( BrariVikObjectList TheObjects )
        {
            BrariVikConnectionList RemovedConnections = new BrariVikConnectionList();
            foreach ( DiagramConnection Connection in m_ConnectionList )
            {
                BrariVikConnection TestConnection = (BrariVikConnection)Connection;
                foreach ( BrariVikObject TheObject in TheObjects )
                {
                    if ( ( TestConnection.EndObject == TheObject ) || ( TestConnection.StartObject == TheObject ) )
                    {
                        RemovedConnections.Add( (BrariVikConnection)Connection );
                    }
                }
            }

            foreach ( DiagramConnection RemovedConnection in RemovedConnections )
            {
                m_ConnectionList.Remove( RemovedConnection );
                if ( m_SelectedConnections.Contains( RemovedConnection ) )
                {
                    m_SelectedConnections.Remove( RemovedConnection );
                }
            }

            return RemovedConnections;
        }

        /// <summary>
        /// Removes the selected connections that are still in the list, clears the whole selection,
        /// and returns what was removed.
        /// </summary>
        public BrariVikConnectionList DeleteSelectedConnections()
        {
            BrariVikConnectionList RemovedConnections = new BrariVikConnectionList();

            foreach ( DiagramConnection SelectedConnection in m_SelectedConnections )
            {
                if ( m_ConnectionList.Contains( SelectedConnection ) )
                {
                    m_ConnectionList.Remove( SelectedConnection );
                    RemovedConnections.Add( (BrariVikConnection)SelectedConnection );
                }
            }

            m_SelectedConnections.Clear();

            return RemovedConnections;
        }

        /// <summary>
        /// Smallest ID not used by any connection, counting up from 0; for IDs {0, 1, 3} it returns
        /// 2.
        /// </summary>
        private uint GetNextUniqueID()
        {
            uint i = 0;
            while ( GetConnection( i ) != null )
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// Collects first and removes afterwards, so m_ConnectionList is not modified during its
        /// own enumeration. Pruned connections are also dropped from the selection.
        /// </summary>
        private void DeleteInvalidConnections()
        {
            List<BrariVikConnection> InvalidConnections = new List<BrariVikConnection>();

            // Find invalid connections
            foreach ( BrariVikConnection Connection in m_ConnectionList )
            {
                if ( !ConnectionIsValid( Connection ) )
                {
                    InvalidConnections.Add( Connection );
                }
            }

            foreach ( BrariVikConnection InvalidConnection in InvalidConnections )
            {
                m_ConnectionList.Remove( InvalidConnection );
                if ( m_SelectedConnections.Contains( InvalidConnection ) )
                {
                    m_SelectedConnections.Remove( InvalidConnection );
                }
            }
        }

        /// <summary>
        /// Prunes before handing out the enumerator, so a foreach over this list sees only
        /// connections that passed ConnectionIsValid at that moment.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            DeleteInvalidConnections();
            return m_ConnectionList.GetEnumerator();
        }

        /// <summary>
        /// A connection must still end on the points its objects report now, so one whose stored
        /// end no longer matches its object's output or input number fails. After that, the number
        /// of listed connections sharing its end point and the number sharing its ID must each
        /// equal the expected count.
        /// </summary>
        private bool ConnectionIsValid( BrariVikConnection CheckConnection )
        {
            int ConnsWithinList = 0;
            int ExpectedConsWithinList = 0;

            int ExpectedIDMatchesWithinList = 0;
            int ExpectedEndConnectionsWithinList = 0;

            // If the connection is in the list an additional time it must match the connection that is in the list more than once
            if ( m_ConnectionList.Contains( CheckConnection ) )
            {
                // The expected count is 1 when the connection is itself listed, since it then
                // matches itself once, and 0 otherwise.
                ExpectedConsWithinList++;
                ExpectedIDMatchesWithinList++;
            }

            // check we are in the list the same number of times as endpoints are from the same objects
            bool Valid = false;

            if ( CheckConnection.IsValid )
            {
                // Points are fetched fresh from the objects rather than taken from the connection,
                // so the comparison below tests the stored ends against the current ones.
                BrariVikConnectionPoint CheckStartPoint = (BrariVikConnectionPoint)CheckConnection.StartObject.GetOutputConnectionPoint();
                BrariVikConnectionPoint CheckEndPoint = (BrariVikConnectionPoint)CheckConnection.EndObject.GetInputConnectionPoint( (ushort)CheckConnection.LogicConnection.Input );
                if ( ( CheckStartPoint == CheckConnection.StartPoint ) && ( CheckEndPoint == CheckConnection.EndPoint ) )
                {
                    foreach ( BrariVikConnection Connection in m_ConnectionList )
                    {
                        if ( Connection.EndPoint == CheckEndPoint )
                        {
                            ExpectedEndConnectionsWithinList++;
                        }
                        if ( Connection.LogicConnection.ID == CheckConnection.LogicConnection.ID )
                        {
                            ConnsWithinList++;
                        }
                    }

                    // Example: a new connection to an input already used by a listed connection
                    // counts 1 end match against an expected 0 and is rejected. A listed
                    // connection counts only itself and passes.
                    Valid = ( ExpectedEndConnectionsWithinList == ExpectedConsWithinList );
                    Valid &= ( ConnsWithinList == ExpectedIDMatchesWithinList );
                }
            }
            return Valid;
        }
    }
}
