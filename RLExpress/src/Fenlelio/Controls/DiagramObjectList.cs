/*
 * Holds the objects and connections of a diagram and answers hit tests on them. DiagramObjectList
 * keeps three lists: all objects, the selected subset, and a touch order in which added or
 * selected objects move to the end. Hit testing walks the touch order backwards, so the most
 * recently touched object under a point wins. Membership and selection changes raise two events,
 * but only when something actually changed. DiagramConnection tests whether a point lies on its
 * axis-aligned route, and DiagramConnectionList returns the first connection that passes through a
 * point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public delegate void DiagramObjectListSelectionChangedEventHandler(object Sender, EventArgs e);
    public delegate void DiagramObjectListChangedEventHandler(object Sender, EventArgs e);

    public abstract class DiagramObjectList : System.Collections.IEnumerable
    {
        #region MemberVariables
        /// <summary>
        /// Master list of objects. IsSelected and the touch-ordered view both filter the other two
        /// lists against this one.
        /// </summary>
        protected List<DiagramObject> m_ObjectList = new List<DiagramObject>();
        protected List<DiagramObject> m_SelectedObjects = new List<DiagramObject>();
        /// <summary>
        /// Records the order in which objects were added or selected, oldest first. Selecting
        /// removes an object before appending it again, which moves it to the end.
        /// </summary>
        private List<DiagramObject> m_TouchedObjectList = new List<DiagramObject>();
        #endregion
        #region Events
        private DiagramObjectListSelectionChangedEventHandler DiagramObjectListSelectionChangedEventEvent;
        public event DiagramObjectListSelectionChangedEventHandler DiagramObjectListSelectionChangedEvent
        {
            add { DiagramObjectListSelectionChangedEventEvent += value; }
            remove { DiagramObjectListSelectionChangedEventEvent -= value; }
        }

        private DiagramObjectListChangedEventHandler DiagramObjectListChangedEventEvent;
        public event DiagramObjectListChangedEventHandler DiagramObjectListChangedEvent
        {
            add { DiagramObjectListChangedEventEvent += value; }
            remove { DiagramObjectListChangedEventEvent -= value; }
        }

        protected virtual void OnDiagramObjectListSelectionChangedEvent()
        {
            // Skipped when no handler is subscribed, because invoking a null delegate would throw.
            if (DiagramObjectListSelectionChangedEventEvent != null)
            {
                DiagramObjectListSelectionChangedEventEvent(this, new EventArgs());
            }
        }

        protected virtual void OnDiagramObjectListChangedEvent()
        {
            if (DiagramObjectListChangedEventEvent != null)
            {
                DiagramObjectListChangedEventEvent(this, new EventArgs());
            }
        }
        #endregion
        #region Constructors
        protected DiagramObjectList() { }
        #endregion
        #region Pubilc Properties
        /// <summary>
        /// Builds a new list on each call. Touched objects that are still in the master list come
        /// first, in touch order, followed by the remaining objects in master-list order. For
        /// example, master [A, B, C] with touches [C, A] gives [C, A, B]. Callers may reorder the
        /// copy freely.
        /// </summary>
        protected List<DiagramObject> m_ObjectListTouchOrdered
        {
            get
            {
                List<DiagramObject> theList = new List<DiagramObject>();

                //First add the touched objects that exist in the acctual object list
                foreach (DiagramObject theObject in m_TouchedObjectList)
                {
                    if (m_ObjectList.Contains(theObject))
                    {
                        theList.Add(theObject);
                    }
                }

                //Now add all the other objects
                foreach (DiagramObject theObject in m_ObjectList)
                {
                    if (!theList.Contains(theObject))
                    {
                        theList.Add(theObject);
                    }
                }
                return theList;
            }
        }

        /// <summary>
        /// Returns the union of all bounding boxes, or an empty Rectangle when there are no
        /// objects. Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero, so a
        /// box like that is replaced by the next one rather than unioned.
        /// </summary>
        public Rectangle DiagramObjectsArea
        {
            get
            {
                Rectangle retArea = new Rectangle();
                foreach (DiagramObject theObject in m_ObjectList)
                {
                    if (retArea.IsEmpty)
                    {
                        retArea = theObject.BoundingBox;
                    }
                    else
                    {
                        retArea = Rectangle.Union(retArea, theObject.BoundingBox);
                    }
                }
                return retArea;
            }
        }

        /// <summary>
        /// Computes the same union as DiagramObjectsArea.
        /// </summary>
        public Rectangle DiagramVisibleArea
        {
            get
            {
                Rectangle retArea = new Rectangle();
                foreach (DiagramObject theObject in m_ObjectList)
                {
                    if (retArea.IsEmpty)
                    {
                        retArea = theObject.BoundingBox;
                    }
                    else
                    {
                        retArea = Rectangle.Union(retArea, theObject.BoundingBox);
                    }
                }
                return retArea;
            }
        }

        public int Count { get { return m_ObjectList.Count; } }
        #endregion
        #region Public Indexer
        /// <summary>
        /// Indexes the master list in insertion order, not touch order. An out-of-range index
        /// throws ArgumentOutOfRangeException from List.
        /// </summary>
        public DiagramObject this[int Index] { get { return m_ObjectList[Index]; } }
        #endregion
        #region Public Methods
        public bool Contains(DiagramObject CheckObject)
        {
            return m_ObjectList.Contains(CheckObject);
        }

        /// <summary>
        /// Ignores an object that is already present, so a duplicate causes no move and no event. A
        /// new object goes on the end of both the master list and the touch list, which makes it
        /// the first hit when objects overlap. It is moved with AddOptions before the change event
        /// fires, so handlers see its final position.
        /// </summary>
        public virtual void Add(DiagramObject NewObject, DiagramMoveOptions AddOptions)
        {
            if (!m_ObjectList.Contains(NewObject))
            {
                m_ObjectList.Add(NewObject);
                m_TouchedObjectList.Add(NewObject);
                NewObject.Move(AddOptions);
                OnDiagramObjectListChangedEvent();
            }
        }

        public void Clear()
        {
            // Captured before clearing, so the change event fires only if the list held objects.
            int oldCount = this.Count;
            //Clear the selected first. Run this first or events will fire when the object list references disapear!
            if (m_SelectedObjects.Count > 0)
            {
                m_SelectedObjects.Clear();
                OnDiagramObjectListSelectionChangedEvent(); //Fire the event here, since we don't call DeselectObjects
            }

            //Now clear the master list.
            m_ObjectList.Clear();
            m_TouchedObjectList.Clear();

            if (oldCount > 0)
            {
                OnDiagramObjectListChangedEvent();
            }
        }

        /// <summary>
        /// Walks the touch order from newest to oldest and stops at the first object that contains
        /// the point. For example, if C was touched after A, a point inside both returns C. The
        /// connection point is looked up only on that object and stays null when nothing is hit.
        /// </summary>
        public DiagramObject GetObject(Point DiagramPosition, out DiagramConnectionPoint ConnectionPointAtPosition)
        {
            DiagramObject theObject = null;
            ConnectionPointAtPosition = null;
            
            //Lets get the most recently touched objects and put them at the front of the loop.
            List<DiagramObject> theOrderedList = this.m_ObjectListTouchOrdered;
            // Reverse acts on the fresh copy, so the stored touch order is unchanged.
            theOrderedList.Reverse();

            foreach (DiagramObject D in theOrderedList)
            {
                if (D.Contains(DiagramPosition))
                {
                    theObject = D;
                    break;
                }
            }
            if (theObject != null)
            {
                ConnectionPointAtPosition = theObject.GetConnectionPoint(DiagramPosition);
            }
            return theObject;
        }

        /// <summary>
        /// Passes GridSize to each object unchanged, including zero. No change event fires here.
        /// </summary>
        public void SnapToGrid(uint GridSize)
        {
            foreach (DiagramObject theObject in m_ObjectList)
            {
                theObject.SnapToGrid(GridSize);
            }
        }
        #endregion
        #region Selection Methods
        public abstract DiagramObjectList SelectedObjects { get; }
        /// <summary>
        /// The non-short-circuit &amp; searches both lists every time; the object must be in both.
        /// </summary>
        public bool IsSelected(DiagramObject ObjectToCheck) { return m_ObjectList.Contains(ObjectToCheck) & m_SelectedObjects.Contains(ObjectToCheck); }

        /// <summary>
        /// Adds to the existing selection unless DeselectAllFirst is set. Each newly selected
        /// object raises its own selection event, so selecting three objects fires three events,
        /// plus one for the clear if anything was selected before.
        /// </summary>
        public void SelectObjects(Rectangle InRange, bool DeselectAllFirst)
        {
            if (DeselectAllFirst)
                DeselectObjects();
            foreach (DiagramObject theObject in m_ObjectList)
            {
                if (theObject.InRectangle(InRange) && !IsSelected(theObject))
                    SelectObjects(theObject);
            }
        }
        /// <summary>
        /// Takes only objects that are in the master list and not yet selected. Selecting also
        /// moves the object to the end of the touch order, which makes it the preferred hit in
        /// GetObject.
        /// </summary>
        public void SelectObjects(DiagramObject ObjectToSelect)
        {
            if (m_ObjectList.Contains(ObjectToSelect) && !m_SelectedObjects.Contains(ObjectToSelect))
            {
                m_SelectedObjects.Add(ObjectToSelect);
                if (m_TouchedObjectList.Contains(ObjectToSelect))
                    m_TouchedObjectList.Remove(ObjectToSelect);
                m_TouchedObjectList.Add(ObjectToSelect);
                OnDiagramObjectListSelectionChangedEvent();
            }
        }

        /// <summary>
        /// Raises one selection event for each object that was not already selected.
        /// </summary>
        public void SelectObjects()
        {
            foreach (DiagramObject theObject in m_ObjectList)
            {
                SelectObjects(theObject);
            }
        }
        /// <summary>
        /// Fires the event only if the selection was non-empty. The touch order is left unchanged.
        /// </summary>
        public void DeselectObjects()
        {
            if (m_SelectedObjects.Count > 0)
            {
                m_SelectedObjects.Clear();
                OnDiagramObjectListSelectionChangedEvent();
            }
        }
        /// <summary>
        /// Deselecting does not change the touch order, so the object keeps its priority in hit
        /// testing.
        /// </summary>
        public void DeselectObjects(DiagramObject ObjectToDeselect)
        {
            if (m_SelectedObjects.Contains(ObjectToDeselect))
            {
                m_SelectedObjects.Remove(ObjectToDeselect);
                OnDiagramObjectListSelectionChangedEvent();
            }
        }
        #endregion
        #region Abstract Methods
        public abstract void Draw(System.Drawing.Graphics GraphicsContext);
        #endregion
        #region IEnumerable Members

        /// <summary>
        /// Enumerates the master list directly. Adding objects during a foreach therefore makes
        /// List's enumerator throw InvalidOperationException.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.m_ObjectList.GetEnumerator();
        }

        #endregion
    }

    #region DiagramConnection
    /// <summary>
    /// Subclasses supply the route as a point array, and the hit tests treat consecutive points as
    /// segments.
    /// </summary>
    public abstract class DiagramConnection
    {
        #region Constructors
        protected DiagramConnection()
        {
        }
        #endregion
        #region Public Properties
        public abstract Point[] ConnectionPoints { get; }
        public abstract int? VPassThrough { get; set; }
        #endregion
        #region PublicMethods

        /// <summary>
        /// True only when the match is on a vertical segment; a hit on a horizontal segment gives
        /// false.
        /// </summary>
        public bool VerticalLineIsAtPoint(Point DiagramPoint, float Width)
        {
            bool theSamePoint;
            bool theRetVal = this.PassesThrough(DiagramPoint, Width, out theSamePoint);
            return theRetVal && theSamePoint;
        }
        public bool PassesThrough(Point DiagramPoint, float Width)
        {
            bool theVerticalLine;
            return PassesThrough(DiagramPoint, Width, out theVerticalLine);
        }
        /// <summary>
        /// A point is on the connection when it lies within Width/2 of an axis-aligned segment and
        /// inside that segment's span. For example, with Width 4 a vertical segment at X=10 matches
        /// X from 8 to 12. Diagonal and zero-length segments never match. Vertical reports whether
        /// the segment that matched is vertical.
        /// </summary>
        public bool PassesThrough(Point DiagramPoint, float Width, out bool Vertical)
        {
            bool retVal = false;
            float fWidthOver2 = Width / 2;
            float fDelta = 0.0f;
            Vertical = false;
            Point[] PointArray = this.ConnectionPoints;
            // The bound of Length - 1 pairs each point with the next one. A route of zero or one
            // point has no segments and returns false.
            for (int theSegmentStart = 0; theSegmentStart < PointArray.Length - 1; theSegmentStart++)
            {
                PointF start = PointArray[theSegmentStart];
                PointF end = PointArray[theSegmentStart + 1];
                if ((start.X == end.X) && (start.Y != end.Y))
                {
                    // The span bounds are inclusive, so a point exactly at an end of the segment
                    // counts.
                    retVal = (DiagramPoint.Y >= Math.Min(start.Y, end.Y));
                    retVal &= (DiagramPoint.Y <= Math.Max(start.Y, end.Y));
                    fDelta = Math.Abs(start.X - DiagramPoint.X);
                    retVal &= (fDelta <= fWidthOver2);
                    Vertical = retVal;
                }
                else if ((start.Y == end.Y) && (start.X != end.X))
                {
                    retVal = (DiagramPoint.X >= Math.Min(start.X, end.X));
                    retVal &= (DiagramPoint.X <= Math.Max(start.X, end.X));
                    fDelta = Math.Abs(start.Y - DiagramPoint.Y);
                    retVal &= (fDelta <= fWidthOver2);
                }
                if (retVal)
                    break;
            }
            return retVal;
        }
        #endregion
    }
    /// <summary>
    /// Keeps connections and their selection. Unlike DiagramObjectList, it raises no events.
    /// </summary>
    public abstract class DiagramConnectionList
    {
        #region MemberStorage
        protected List<DiagramConnection> m_SelectedConnections = new List<DiagramConnection>();
        protected List<DiagramConnection> m_ConnectionList = new List<DiagramConnection>();
        #endregion
        #region Constructors
        protected DiagramConnectionList() { }
        #endregion
        #region PublicProperties
        public int Count { get { return m_ConnectionList.Count; } }
        #endregion
        #region PublicMethods
        public void Clear()
        {
            m_ConnectionList.Clear();
        }
        public void RegenerateRoutes()
        {
        }
        public void RegenerateRoutes(DiagramObject ForObject)
        {
        }

        public abstract void Draw(Graphics GraphicsContext);

        /// <summary>
        /// Returns the first connection in list order whose route passes within ConnectionWidth/2
        /// of the point, or null if none does. Overlapping connections resolve to the earliest one
        /// in the list.
        /// </summary>
        public DiagramConnection GetConnection(Point DiagramPoint, float ConnectionWidth)
        {
            DiagramConnection retConnection = null;
            foreach (DiagramConnection connection in m_ConnectionList)
            {
                if (connection.PassesThrough(DiagramPoint, ConnectionWidth))
                {
                    retConnection = connection;
                    break;
                }
            }
            return retConnection;
        }

        public bool IsSelected(DiagramConnection ConnectionToCheck) { return m_ConnectionList.Contains(ConnectionToCheck) & m_SelectedConnections.Contains(ConnectionToCheck); }
        /// <summary>
        /// Ignores connections that are not in the list or are already selected, so the selection
        /// holds no duplicates.
        /// </summary>
        public void SelectConnections(DiagramConnection ConnectionToSelect)
        {
            if (m_ConnectionList.Contains(ConnectionToSelect) && !m_SelectedConnections.Contains(ConnectionToSelect))
                m_SelectedConnections.Add(ConnectionToSelect);
        }
        public void DeselectConnections() { m_SelectedConnections.Clear(); }
        public void DeselectConnections(DiagramConnection ConnectionToDeselect)
        {
            if (m_SelectedConnections.Contains(ConnectionToDeselect))
                m_SelectedConnections.Remove(ConnectionToDeselect);
        }

        public abstract DiagramConnectionList GetConnections(DiagramObjectList TheObject, bool OnlyBetween);

        #endregion
    }
    #endregion
}
