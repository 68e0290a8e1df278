/*
 * Ties one project diagram to a tree node and to the editor window that shows it. The constructor
 * creates the window and subscribes to the window's closing event and to the editor object list's
 * change and selection events, then loads the diagram. Any event raised while loading therefore
 * reaches the handlers. The list properties copy the editor's objects and connections out into new
 * lists. The handlers pass changes on as property grid notifications and user signal update
 * requests. When the user closes the window it is only minimised, so the node keeps its window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fenlelio.LogicProjectFile;
using Fenlelio.Controls;
using Fenlelio.Notification;
using Fenlelio.BrariVik.Global;

namespace RLExpress.ProjectTree
{
    #region LOGIC DIAGRAM TREE NODE

    public class TreeNodeLogicDiagram : TreeNode
    {

        #region INTERNAL MEMBERS

        private FormBrariVikExpress m_DiagramWindow;
        private ProjectFileDiagram m_LoadedDiagram;

        #endregion

        #region PROPERTIES

        public string DiagramName
        {
            // The name is held in the window title, not in the node's own Text, so setting it does
            // not rename the tree node.
            get { return m_DiagramWindow.Text; }
            set { m_DiagramWindow.Text = value; }
        }

        public FormBrariVikExpress DiagramWindow {get {return m_DiagramWindow;}}

        public string DiagramPrefix {get{return m_LoadedDiagram.Prefix;}}

        public List<BrariVikObject> AllObjects
        {
            get
            {
                // Builds a new list on each call, so callers can change it without touching the
                // editor's list.
                List<BrariVikObject> ObjectList = new List<BrariVikObject>();
                foreach (BrariVikObject logicObject in m_DiagramWindow.DiagramEditor.BrariVikObjects)
                {
                    ObjectList.Add(logicObject);
                }
                return ObjectList;
            }
        }

        public List<ProjectFileLogicBase> ProjectObjects
        {
            get
            {
                List<ProjectFileLogicBase> ObjectList = new List<ProjectFileLogicBase>();
                BrariVikObjectList objects = m_DiagramWindow.DiagramEditor.BrariVikObjects;
                // Sorts the editor's own list in place before copying. The returned project
                // objects follow that order, and the editor's list stays sorted afterwards.
                objects.Sort();
                foreach (BrariVikObject logicObject in objects)
                {
                    ObjectList.Add(logicObject.LogicObject);
                }
                return ObjectList;
            }
        }

        public List<ProjectFileConnection> ProjectConnections
        {
            get
            {
                List<ProjectFileConnection> ConnectionList = new List<ProjectFileConnection>();
                foreach (BrariVikConnection logicConnection in m_DiagramWindow.DiagramEditor.BrariVikConnections)
                {
                    ConnectionList.Add(logicConnection.LogicConnection);
                }
                return ConnectionList;
            }
        }

        #endregion

        #region CONSTRUCTOR AND INITIALISATION

        public TreeNodeLogicDiagram(ProjectFileDiagram ProjectDiagram, string NewImageKey)
        {
            m_LoadedDiagram = ProjectDiagram;
            this.Text = ProjectDiagram.Name;
            this.ImageKey = this.SelectedImageKey = NewImageKey;
            m_DiagramWindow = new FormBrariVikExpress();
            BrariVikObjectList ObjectList = m_DiagramWindow.DiagramEditor.BrariVikObjects;


            m_DiagramWindow.FormClosing += new FormClosingEventHandler(m_DiagramWindow_FormClosing);
            ObjectList.DiagramObjectListChangedEvent += new DiagramObjectListChangedEventHandler(ObjectList_DiagramObjectListChangedEvent);
            ObjectList.DiagramObjectListSelectionChangedEvent += new DiagramObjectListSelectionChangedEventHandler(ObjectList_DiagramObjectListSelectionChangedEvent);

            m_DiagramWindow.LoadDiagram(m_LoadedDiagram);
            m_DiagramWindow.Text = ProjectDiagram.Name;
        }

        #endregion

        #region NODE METHODS

        public void HighlightAndCenterAroundObject(int ObjectID)
        {
            // Any exception from the lookup, selection or zoom is caught and ignored, so this
            // method never throws to its caller.
            try
            {
                DiagramObject diagramObject = m_DiagramWindow.DiagramEditor.BrariVikObjects.GetObject(ObjectID);
                if (diagramObject != null)
                {
                    Rectangle bounding = diagramObject.BoundingBox;
                    // Centre of the object's box; for example X=100 and width 24 give 112.
                    Point targetPoint = new Point(bounding.X + bounding.Width / 2, bounding.Y + bounding.Height / 2);

                    // Clears any earlier selection first, so ZoomPanToShowSelection sees only this
                    // object.
                    m_DiagramWindow.DiagramEditor.BrariVikObjects.DeselectObjects();
                    m_DiagramWindow.DiagramEditor.BrariVikObjects.SelectObjects(diagramObject);
                    m_DiagramWindow.DiagramEditor.ZoomPanToShowSelection();
                    m_DiagramWindow.DiagramEditor.DoResetZoomAroundDiagramPoint(targetPoint);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region EVENTS AND EVENT HANDLING

        private void PutSelectionInPropertyGrid()
        {
            NotificationUpdatePropertyGrid notification = new NotificationUpdatePropertyGrid(this);
            NotificationManager.GlobalNotificationManagerMakeNotification(notification);
        }

        /// <summary>
        /// A change to the object list refreshes the property grid and also asks for the user
        /// signals to be updated. A selection change only refreshes the grid.
        /// </summary>
        void ObjectList_DiagramObjectListChangedEvent(object sender, EventArgs e)
        {
            PutSelectionInPropertyGrid();
            BrariVikRequests.UpdateUserSignalsRequest(this);
        }

        void ObjectList_DiagramObjectListSelectionChangedEvent(object sender, EventArgs e)
        {
            PutSelectionInPropertyGrid();
        }

        void m_DiagramWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form FormWindow = (Form)sender;

            // Only a user close is cancelled and turned into a minimise. Any other close reason
            // lets the window close.
            switch (e.CloseReason)
            {
                case CloseReason.UserClosing:
                    e.Cancel = true;
                    FormWindow.WindowState = FormWindowState.Minimized;
                    break;
            }
        }

        #endregion
    }

    #endregion
}
