/*
 * Keeps the diagram's objects with unique record IDs. Add renumbers a clashing object to the
 * smallest free ID before handing it to the base list, and GetObject finds objects by that ID when
 * connections resolve their ends. Drawing follows the touch order, while Sort orders the main list
 * by ID. Deleting the selection raises the list-changed event only when something was removed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;

namespace RLExpress
{
    public class BrariVikObjectList : DiagramObjectList
    {
        /// <summary>
        /// Returns a new list built through Add.
        /// </summary>
        public override DiagramObjectList SelectedObjects
        {
            get
            {
                BrariVikObjectList TheObjects = new BrariVikObjectList();
                foreach ( BrariVikObject TheObject in m_SelectedObjects )
                {
                    TheObjects.Add( TheObject );
                }

                return TheObjects;
            }
        }

        /// <summary>
        /// The renumbering changes the object's own record ID; connections pick up the new ID
        /// through BrariVikConnection.UpdateObjectIds.
        /// </summary>
        public override void Add( DiagramObject NewObject, DiagramMoveOptions AddOptions )
        {
            if ( !m_ObjectList.Contains( NewObject ) )
            {
                {
                    BrariVikObject TestObject = GetObject( (int)( (BrariVikObject)NewObject ).LogicObject.ID );
                    if ( TestObject != null )
                    {
                        ( (BrariVikObject)NewObject ).LogicObject.ID = GetNextUniqueID();
                    }
                }

                base.Add( NewObject, AddOptions );
            }
        }

        public void Add( BrariVikObject TheObject )
        {
            Add( TheObject, new DiagramMoveOptions() );
        }

        public override void Draw( Graphics GraphicsContext )
        {
            // Objects later in the touch order are drawn later, so they paint over earlier ones.
            foreach ( BrariVikObject ThisObject in m_ObjectListTouchOrdered )
            {
                DrawingOptions Options = new DrawingOptions();
                Options.Selected = IsSelected( ThisObject );
                DiagramDrawing.DrawObject( GraphicsContext, ThisObject, Options );
            }
        }

        public void Sort()
        {
            m_ObjectList.Sort( delegate( DiagramObject Obj1, DiagramObject Obj2 )
            {
                BrariVikObject LogicObject1 = (BrariVikObject)Obj1;
                BrariVikObject LogicObject2 = (BrariVikObject)Obj2;
                // Ascending by record ID. It affects m_ObjectList only, not the touch order used
                // for drawing.
                return LogicObject1.LogicObject.ID.CompareTo( LogicObject2.LogicObject.ID );
            } );
        }

        public BrariVikObjectList DeleteSelectedObjects()
        {
            BrariVikObjectList RemovedObjects = new BrariVikObjectList();
            
            foreach ( DiagramObject SelectedObject in m_SelectedObjects )
            {
                if ( m_ObjectList.Contains( SelectedObject ) )
                {
                    m_ObjectList.Remove( SelectedObject );
                    RemovedObjects.Add( (BrariVikObject)SelectedObject );
                }
            }

            m_SelectedObjects.Clear();

            if ( RemovedObjects.Count > 0 )
            {
                OnDiagramObjectListChangedEvent();
            }

            return RemovedObjects;
        }

        /// <summary>
        /// The uint record ID is compared with an int, which C# does as long, so a negative ID
        /// never matches. Returns the first match, or null.
        /// </summary>
        public BrariVikObject GetObject( int ID )
        {
            BrariVikObject TheObject = null;

            foreach ( BrariVikObject Object in m_ObjectList )
            {
                if ( Object.LogicObject.ID == ID )
                {
                    TheObject = Object;
                    break;
                }
            }

            return TheObject;
        }

        /// <summary>
        /// Smallest unused ID from 0 up, e.g. 2 when 0, 1 and 3 are taken.
        /// </summary>
        private uint GetNextUniqueID()
        {
            uint i = 0;
            while ( GetObject( (int)i ) != null )
            {
                i++;
            }
            return i;
        }
    }
}
