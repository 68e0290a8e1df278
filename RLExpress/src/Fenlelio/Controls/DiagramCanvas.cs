/*
 * Turns mouse and drag-and-drop input on a zoomable, pannable drawing surface into diagram edits.
 * A derived class supplies the object list, the connection list and the page sizes. A left press
 * hit-tests the diagram and starts one of four drag kinds, packing a DiagramCanvasDaDEvent into
 * DoDragDrop. DragOver and DragDrop unpack that payload and route it to the overridable Dragging
 * and Dropped methods, which move objects, rubber-band a selection, slide a connection or report a
 * connection-point drop. Those methods fill a highlight list that the draw handler paints last,
 * above the grid, page borders, objects and connections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public abstract class DiagramCanvas : Fenlelio.Controls.DrawingCanvas
    //A semi-abstract class for creating diagrammatic type applications with flow charts as objects.
    //Requires lists of objects and connections in both drawable and non-drawable forms.
    //Connecting objects handled in this class. Each object's position stored in the object itself.
    //Does little with the objects it contains
    {

        /// <summary>
        /// Raised only by DroppedConnectionPoint, when a connection point from this same canvas is
        /// dropped onto a connection point. Handlers receive both points, and this class creates no
        /// connection itself.
        /// </summary>
        public event DraggedCpToCpEventHandler DraggedCpToCp;
        public delegate void DraggedCpToCpEventHandler(object sender, DiagramCanvasDraggedCpToCpEventArgs e);

        /// <summary>
        /// Every hit test, selection change, move and draw in this class goes through these two
        /// collections. They are read through the properties on each use.
        /// </summary>
        public abstract DiagramObjectList DrawableObjects { get; }
        public abstract DiagramConnectionList ConnectionList { get; }
        /// <summary>
        /// TotalWidth and TotalHeight bound the diagram: DraggingObjects refuses moves that reach
        /// them and CenterDiagram fits them. The page sizes and counts are used only for the dashed
        /// page borders.
        /// </summary>
        public abstract int TotalWidth { get; }
        public abstract int TotalHeight { get; }
        public abstract int PageWidth { get; }
        public abstract int PageHeight { get; }
        public abstract int PagesDown { get; }
        public abstract int PagesAcross { get; }

        /// <summary>
        /// A derived override can react to a completed connection-point drop, but it must call this
        /// base method or the event stops firing.
        /// </summary>
        protected virtual void OnDraggedCpToCp(DiagramCanvasDraggedCpToCpEventArgs e)
        {
            //Use a temporary variable to avoid two threads simulataneously
            //coiming to the same decision about null value between test for null and use.
            DraggedCpToCpEventHandler handler;
            handler = DraggedCpToCp;
            if ((handler != null))
            {
                handler(this, e);
            }
        }

        private bool m_ShowGrid = true;
        private int m_GridSize = 10;
        private Color m_GridColour = Color.Silver;
        /// <summary>
        /// A distance in client pixels from any control edge; a drag within it pans the view in
        /// PanAtEdgeOfClientArea.
        /// </summary>
        private int m_PanEdgeThreshold = 20;
        /// <summary>
        /// Rebuilt on each DragOver of a connection point or a new selection. Cleared when
        /// MouseDown returns and on DragLeave. Drawn before the mouse-move highlights.
        /// </summary>
        private List<DiagramCanvasHighlights> m_DragAndDropHightlights = new List<DiagramCanvasHighlights>();
        /// <summary>
        /// Holds at most one connection-point highlight, replaced on every MouseMove.
        /// </summary>
        private List<DiagramCanvasHighlights> m_MouseMoveHighlights = new List<DiagramCanvasHighlights>();

        /// <summary>
        /// Set in HandleMouseDownOnObject from the selection area's top-left and the click
        /// position, just before the object drag starts. DraggingObjects combines it with the live
        /// offset so the objects move relative to where they were grabbed.
        /// </summary>
        private System.Drawing.Point m_ObjectDragDropStartOffset;

        private const bool DEFAULT_SHOW_GRID = true;
        private const int DEFAULT_GRID_SIZE = 10;
        private const int DEFAULT_PAN_EDGE_THRESHOLD = 20;

        /// <summary>
        /// The class subscribes to its own base-class and control events, so all input and painting
        /// below runs through these handlers rather than through overridden On methods.
        /// </summary>
        public DiagramCanvas() : base()
        {
            this.ZoomEvent += this.GenericDiagramCanvas_DiagramZoomEvent;
            this.DrawEvent += this.GenericDiagramCanvas_DiagramDrawEvent;

            this.MouseMove += this.GenericDiagramCanvas_MouseMove;
            this.MouseDown += this.GenericDiagramCanvas_MouseDown;
            this.DragEnter += this.GenericDiagramCanvas_DragEnter;
            this.DragOver += this.GenericDiagramCanvas_DragOver;
            this.DragDrop += this.GenericDiagramCanvas_DragDrop;
            this.DragLeave += this.GenericDiagramCanvas_DragLeave;
        }


        /// <summary>
        /// MouseEventArgs carries client coordinates, hence ClientToDiagram. A connection point
        /// under the cursor wins over a connection, and a connection only changes the cursor when
        /// the cursor is within 5 units of its vertical line.
        /// </summary>
        private void GenericDiagramCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            //Get mouse position
            var DiagramMousePos = this.ClientToDiagram(new Point(e.X, e.Y));
            GetObjectConnectionPointAndConnection(DiagramMousePos, out var ClickedObject, out var ClickedConnectionPoint,
                out var ClickedConnection);

            // Repaints only when an old highlight existed, so moving over empty canvas does not
            // trigger a repaint on every event.
            if (m_MouseMoveHighlights.Count > 0)
            {
                m_MouseMoveHighlights.Clear();
                this.Invalidate();
            }

            if ((ClickedConnectionPoint != null))
            {
                m_MouseMoveHighlights.Add(new DiagramCanvasConnectionPointHighlight(ClickedConnectionPoint));
                this.Invalidate();
            }
            else if ((ClickedConnection != null))
            {
                //Mouse is over the connection
                if ((ClickedConnection.VerticalLineIsAtPoint(DiagramMousePos, Convert.ToSingle(5))))
                {
                    // Cursor.Current lasts only until the cursor is next updated, so it is set
                    // again on each qualifying move.
                    Cursor.Current = Cursors.VSplit;
                }
            }
        }

        public void CenterDiagram()
        {
            // Fits the whole canvas, from 0,0 to TotalWidth by TotalHeight; ZoomPanToShowObjects
            // fits only the objects.
            this.ZoomPanToShowRectangle(new Rectangle(0, 0, TotalWidth, TotalHeight), 5);
        }

        public void ZoomPanToShowSelection()
        {
            var SelectedObjects = DrawableObjects.SelectedObjects;
            // With an empty selection nothing happens, so the view is never fitted to an empty
            // area.
            if (SelectedObjects.Count > 0)
            {
                var Region = SelectedObjects.DiagramVisibleArea;
                this.ZoomPanToShowRectangle(Region, 5);
            }
        }

        public void ZoomPanToShowObjects()
        {
            if (DrawableObjects.Count > 0)
            {
                this.ZoomPanToShowRectangle(DrawableObjects.DiagramVisibleArea, 5);
            }
        }

        public void ClearDiagram()
        {
            DrawableObjects.Clear();
            ConnectionList.Clear();
        }

        public void AddObjectToDiagram(DiagramObject NewObject, DiagramMoveOptions AddOptions)
        {
            DrawableObjects.Add(NewObject, AddOptions);
            this.Invalidate();
        }

        public void Undo()
        {
        }

        public void Redo()
        {
        }

        /// <summary>
        /// Uses this canvas's GridSize. In an unchecked context the cast keeps only the low 16
        /// bits, so a size above 65535 or below zero snaps to a different size.
        /// </summary>
        public Point GetClosetGridPoint(Point DiagramPoint)
        {
            return GetClosestGridPoint(DiagramPoint, (ushort)m_GridSize);
        }

        public static Point GetClosestGridPoint(Point DiagramPoint, ushort GridSize)
        {
            int RoundedX;
            int RoundedY;
            Point GridPoint = new Point(0, 0);

            // Rounds half to even: with GridSize 10, X=15 gives 1.5, which rounds to 2, and X=25
            // gives 2.5, which also rounds to 2, so both map to 20. X=35 gives 3.5, which rounds
            // to 4, so it maps to 40.
            RoundedX = (int)Math.Round(DiagramPoint.X / (double)GridSize, 0, MidpointRounding.ToEven) * GridSize;
            RoundedY = (int)Math.Round(DiagramPoint.Y / (double)GridSize, 0, MidpointRounding.ToEven) * GridSize;

            GridPoint = new Point(RoundedX, RoundedY);

            return GridPoint;
        }

        /// <summary>
        /// DragEventArgs X and Y are screen coordinates, hence ScreenToClient for panning and
        /// ScreenToDiagram for hit testing. A drag that came from another canvas is ignored.
        /// </summary>
        protected virtual void DraggingConnectionPoint(DiagramConnectionPoint DragPoint, bool Internal,
                                                       DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            if ((Internal))
            {
                PanAtEdgeOfClientArea(this.ScreenToClient(new Point(e.X, e.Y)));
                DiagramObject o;
                DiagramConnectionPoint p;
                DiagramConnection c;
                GetObjectConnectionPointAndConnection(this.ScreenToDiagram(new Point(e.X, e.Y)), out o, out p, out c);

                // Rebuilt on every DragOver so only the current target shows. The list holds the
                // point that was picked up, a line from it to the cursor, and the target point
                // when one is under the cursor. DragOver repaints afterwards.
                m_DragAndDropHightlights.Clear();

                //Add highlight for original connection point so you know what you picked up
                m_DragAndDropHightlights.Add(new DiagramCanvasConnectionPointHighlight(DragPoint));
                m_DragAndDropHightlights.Add(
                    new DiagramCanvasNewConnectionHighlight(DragPoint.Point, ScreenToDiagram(new Point(e.X, e.Y))));

                if ((p != null))
                {
                    //hightlight found connection point so you know what you will join to
                    m_DragAndDropHightlights.Add(new DiagramCanvasConnectionPointHighlight(p));
                }

                Cursor.Current = Cursors.Cross;
            }
        }

        /// <summary>
        /// Acts only on drops from this canvas and only when a connection point lies under the drop
        /// position. Both points are passed on as found, without being compared.
        /// </summary>
        protected virtual void DroppedConnectionPoint(DiagramConnectionPoint DragPoint, bool Internal,
                                                      DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            if ((Internal))
            {
                DiagramObject ClickedObject;
                DiagramConnectionPoint ClickedConnectionPoint;
                DiagramConnection ClickedConnection;

                GetObjectConnectionPointAndConnection(this.ScreenToDiagram(new Point(e.X, e.Y)), out ClickedObject,
                    out ClickedConnectionPoint, out ClickedConnection);

                if ((ClickedConnectionPoint != null))
                {
                    OnDraggedCpToCp(new DiagramCanvasDraggedCpToCpEventArgs(DragPoint, ClickedConnectionPoint));
                }
            }
        }

        /// <summary>
        /// The payload is the selection captured at mouse-down. DragPosition is re-read from the
        /// objects on every DragOver, so each call works out a fresh shift from where the objects
        /// now are, and shifts do not pile up from the start position.
        /// </summary>
        protected virtual void DraggingObjects(DiagramObjectList DragObjects, bool Internal,
                                               DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            //Get the position of the start point of the selected object
            var DragPosition = DragObjects.DiagramObjectsArea;

            var DragOffset = OffsetOfPoints(new Point(DragPosition.X, DragPosition.Y),
                ScreenToDiagram(new Point(e.X, e.Y)));

            if ((Internal))
            {
                PanAtEdgeOfClientArea(this.ScreenToClient(new Point(e.X, e.Y)));

                //Offset the offset by where we picked it up.
                var FinalOffset = OffsetOfPoints(m_ObjectDragDropStartOffset, DragOffset);

                //Check we're not moving off the canvas
                if (DragPosition.X + FinalOffset.X <= 0 || DragPosition.Y + FinalOffset.Y <= 0 ||
                    DragPosition.Right + FinalOffset.X >= TotalWidth || DragPosition.Bottom + FinalOffset.Y >= TotalHeight)
                {
                    // The move is refused when the shifted area would touch or cross any canvas
                    // edge. For example, with the area at X=5 an offset of -5 gives 0 and is
                    // refused, and so is a Right that reaches TotalWidth. Nothing is moved in that
                    // case, so the group stays together and the next DragOver tries again.
                    Cursor.Current = Cursors.No;
                    return;
                }

                //Drag&Drop the objects
                Cursor.Current = Cursors.SizeAll;
                // Every object gets the same relative offset. Each object's routes are regenerated
                // right after it moves, so the lines follow during the drag and not only on drop.
                foreach (DiagramObject o in DragObjects)
                {
                    o.Move(new DiagramMoveOptions(FinalOffset.X, FinalOffset.Y,
                        DiagramMoveOptions.eObjectOffsetMode.Relative, false, 0));
                    ConnectionList.RegenerateRoutes(o);
                }
            }
        }

        protected virtual void DroppedObjects(DiagramObjectList DragObjects, bool Internal, DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            if ((Internal))
            {
                // Snapping happens only on drop, so objects move freely while being dragged.
                // Snapping moves them again, so their routes are regenerated afterwards. GridSize
                // is cast to uint here.
                DragObjects.SnapToGrid((uint)GridSize);

                //Regenerate rotues to connections
                foreach (DiagramObject o in DragObjects)
                {
                    ConnectionList.RegenerateRoutes(o);
                }
            }
        }

        protected virtual void DraggingNewSelection(Point DiagramStartPoint, bool Internal,
                                                    DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            // The rubber band runs from the press point, stored in diagram coordinates at
            // mouse-down, to the current mouse position.
            var MousePos = this.ScreenToDiagram(new Point(e.X, e.Y));
            var PossibleSelection = DiagramCanvasMouseHandler.CreateRectangleFromPoints(DiagramStartPoint, MousePos);

            if ((Internal))
            {
                PanAtEdgeOfClientArea(this.ScreenToClient(new Point(e.X, e.Y)));

                m_DragAndDropHightlights.Clear();
                m_DragAndDropHightlights.Add(new DiagramCanvasNewSelectionHighlight(PossibleSelection));

                Cursor.Current = Cursors.Cross;
                this.Invalidate();
            }
        }

        protected virtual void DroppedNewSelection(Point SelectionStartPoint, Point SelectionEndPoint, bool Internal,
                                                   DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            if ((Internal))
            {
                //Works out which way the user dragged the mouse and creates a suitable
                //normal Rectnagle (i.e. Width and Height are positive)

                var StartPoint = new Point(Math.Min(SelectionStartPoint.X, SelectionEndPoint.X),
                    Math.Min(SelectionStartPoint.Y, SelectionEndPoint.Y));
                // The corners are normalised whatever the drag direction. For example, a start of
                // (50,40) and an end of (10,70) give a start of (10,40) and an end of (50,70), so
                // the size is 40 by 30.
                var EndPoint = new Point(Math.Max(SelectionStartPoint.X, SelectionEndPoint.X),
                    Math.Max(SelectionStartPoint.Y, SelectionEndPoint.Y));
                var NewSelectionArea = new Rectangle(StartPoint, new Size(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y));

                //Select all the objects in the selection area
                bool DeselectAllFirst = ((e.KeyState & 8) == 8) ? false : true;


                // In DragEventArgs.KeyState, bit 8 is the Ctrl key, so holding Ctrl at release
                // adds to the current selection instead of replacing it. This matches MouseDown,
                // which skips its deselect while Ctrl is held.
                DrawableObjects.SelectObjects(NewSelectionArea, DeselectAllFirst);
            }
        }

        /// <summary>
        /// Sets VPassThrough to the mouse's diagram X on every DragOver, so the vertical segment
        /// follows the mouse. DragDrop has no slider case, so the last value set here remains after
        /// release. This drag does not pan.
        /// </summary>
        protected virtual void DraggingConnectionSlider(DiagramConnection TheConnection, bool Internal,
                                                        DiagramCanvasDaDEvent EventData, DragEventArgs e)
        {
            if ((Internal))
            {
                var DragPoint = this.ScreenToDiagram(new Point(e.X, e.Y));

                Cursor.Current = Cursors.VSplit;

                TheConnection.VPassThrough = DragPoint.X;
            }
        }

        /// <summary>
        /// Only the left button starts anything, with the priority connection point, then
        /// connection, then object, then empty canvas. DoDragDrop does not return until the drag
        /// ends, so the highlight clear at the end runs after the drop and removes whatever the
        /// last DragOver left behind.
        /// </summary>
        private void GenericDiagramCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            var ClickPosition = this.ClientToDiagram(new Point(e.X, e.Y));

            DiagramObject ClickedObject;
            DiagramConnectionPoint ClickedConnectionPoint;
            DiagramConnection ClickedConnection;

            // ModifierKeys reads the live keyboard state rather than the event arguments.
            var MultiSelect = (ModifierKeys & Keys.Control) == Keys.Control;

            if (e.Button == MouseButtons.Left)
            {
                GetObjectConnectionPointAndConnection(ClickPosition, out ClickedObject, out ClickedConnectionPoint,
                    out ClickedConnection);

                //Mouse is down over a connection point so initiate a drag
                if ((ClickedConnectionPoint != null))
                {
                    // Every DragOver and DragDrop for this drag runs inside this call.
                    DoDragDrop(
                        new DiagramCanvasDaDEvent(
                            ClickedConnectionPoint, this, DiagramCanvasDaDEvent.eGenericDragDropType.ConnectionPoint),
                        DragDropEffects.Link | DragDropEffects.Scroll);
                }
                else if ((ClickedConnection != null))
                {
                    HandleMouseDownOnConnection(ClickedConnection, e);
                }
                else if ((ClickedObject != null))
                {
                    //Mouse is down over an object but not a connection point
                    HandleMouseDownOnObject(ClickedObject, e);
                }
                else
                {
                    //Mouse is down over the canvas but not on an item
                    //Assume they want to select something
                    if (!MultiSelect)
                    {
                        //Not Multi Select so deselect all objects if there is no object being clicked on
                        DrawableObjects.DeselectObjects();
                        ConnectionList.DeselectConnections();
                    }
                    // The payload is the press point in diagram coordinates. DragDrop later passes
                    // it to DroppedNewSelection as the first corner.
                    DoDragDrop(
                        new DiagramCanvasDaDEvent(
                            ClickPosition, this, DiagramCanvasDaDEvent.eGenericDragDropType.SelectionCreation),
                        DragDropEffects.Scroll);
                }
            }

            //Clear any form of dragging and dropping highlights we may have had
            m_DragAndDropHightlights.Clear();
        }

        /// <summary>
        /// Without Ctrl, clicking an unselected object makes it the only selected object, while
        /// clicking an already-selected object keeps the rest of the selection so the whole group
        /// drags. With Ctrl, the click toggles the object. Either way, a drag of everything then
        /// selected begins.
        /// </summary>
        private void HandleMouseDownOnObject(DiagramObject ClickedObject, MouseEventArgs e)
        {
            var ClickPosition = this.ClientToDiagram(new Point(e.X, e.Y));

            var MultiSelect = (ModifierKeys & Keys.Control) == Keys.Control;
            var AlreadySelected = DrawableObjects.IsSelected(ClickedObject);

            // The single & evaluates both operands. It is true only when Ctrl is up and the
            // clicked object is unselected.
            if ((!MultiSelect & !AlreadySelected))
            {
                //Not Multi Select and the item we have clikced on is not currently selected
                //so deselect everything
                DrawableObjects.DeselectObjects();
            }

            if ((MultiSelect))
            {
                //Multi select is ON so select/deselect the object we have clicked on

                if ((AlreadySelected))
                {
                    //Already selected so deselect
                    DrawableObjects.DeselectObjects(ClickedObject);
                }
                else
                {
                    //Not already selected so select
                    DrawableObjects.SelectObjects(ClickedObject);
                }
            }
            else
            {
                //Multi select is OFF so…
                //Deselect all connections
                ConnectionList.DeselectConnections();
                // Runs even when the object is already selected, so a plain click always leaves it
                // selected and clears the connection selection.
                DrawableObjects.SelectObjects(ClickedObject);
            }

            //Initiate drag of all the selected objects
            // Find the current selected objects

            var SelectedObjects = DrawableObjects.SelectedObjects;

            // The area and the grab offset cover the whole selection, not just the clicked object,
            // because every selected object moves together.
            var SelectedArea = SelectedObjects.DiagramObjectsArea;
            var SelectedAreaStart = new Point(SelectedArea.X, SelectedArea.Y);

            m_ObjectDragDropStartOffset = OffsetOfPoints(SelectedAreaStart, ClickPosition);

            var EventData = new DiagramCanvasDaDEvent(
                SelectedObjects, this, DiagramCanvasDaDEvent.eGenericDragDropType.ListOfObjects);
            // Copy and Move are both allowed here, but DragOver always sets the effect to Move for
            // object lists.
            DoDragDrop(EventData, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// Ctrl toggles only this connection and leaves the object selection alone. Without Ctrl,
        /// this connection becomes the only selected item.
        /// </summary>
        private void HandleMouseDownOnConnection(DiagramConnection ClickedConnection, MouseEventArgs e)
        {
            var MultiSelect = (ModifierKeys & Keys.Control) == Keys.Control;
            var AlreadySelected = ConnectionList.IsSelected(ClickedConnection);

            if ((MultiSelect))
            {
                //Multi select is ON so select/deselect the connection we have clicked on

                if ((AlreadySelected))
                {
                    //Already selected so deselect
                    ConnectionList.DeselectConnections(ClickedConnection);
                }
                else
                {
                    //Not already selected so select
                    ConnectionList.SelectConnections(ClickedConnection);
                }
            }
            else
            {
                //Multi select is OFF so…
                //Deselect all connections
                //Select only this one.
                ConnectionList.DeselectConnections();
                DrawableObjects.DeselectObjects();
                ConnectionList.SelectConnections(ClickedConnection);
            }

            // The hit test matched the connection within 2 units, but a slider drag starts only
            // when the press is within 5 units of its vertical line. Elsewhere on the connection
            // the click only selects.
            if ((ClickedConnection.VerticalLineIsAtPoint(
                this.ClientToDiagram(new Point(e.X, e.Y)), Convert.ToSingle(5))))
            {
                //Connection Line has been clicked on
                DoDragDrop(new DiagramCanvasDaDEvent(
                    ClickedConnection, this, DiagramCanvasDaDEvent.eGenericDragDropType.ConnectionSlider), DragDropEffects.Move);
            }


            // When a slider drag started, this runs after DoDragDrop returns, so the selection
            // state is painted once the drag ends.
            this.Invalidate();
        }

        private void GenericDiagramCanvas_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the control drops any drag highlights so they do not linger if the drag
        /// re-enters elsewhere.
        /// </summary>
        private void GenericDiagramCanvas_DragLeave(object sender, EventArgs e)
        {
            //Clear any form of dragging and dropping highlights we may have had
            m_DragAndDropHightlights.Clear();
        }

        /// <summary>
        /// Only DiagramCanvasDaDEvent payloads are handled. Internal is a reference check that the
        /// payload's Source is this canvas, so a drag started on another canvas still gets an
        /// effect, but the base Dragging methods ignore it.
        /// </summary>
        private void GenericDiagramCanvas_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DiagramCanvasDaDEvent)))
            {
                var EventData = (DiagramCanvasDaDEvent)e.Data.GetData(typeof(DiagramCanvasDaDEvent));

                switch (EventData.DataType)
                {
                    case DiagramCanvasDaDEvent.eGenericDragDropType
                        .ConnectionPoint:
                        e.Effect = DragDropEffects.Link;
                        DraggingConnectionPoint(
                            (DiagramConnectionPoint)EventData.Data, EventData.Source == (object)this, EventData, e);

                        break;
                    case DiagramCanvasDaDEvent.eGenericDragDropType.ListOfObjects:
                        e.Effect = DragDropEffects.Move;
                        DraggingObjects((DiagramObjectList)EventData.Data, EventData.Source == (object)this, EventData, e);
                        break;
                    case DiagramCanvasDaDEvent.eGenericDragDropType.SelectionCreation:
                        e.Effect = DragDropEffects.Scroll;
                        DraggingNewSelection((Point)EventData.Data, EventData.Source == (object)this, EventData, e);
                        break;
                    case DiagramCanvasDaDEvent.eGenericDragDropType.ConnectionSlider:
                        e.Effect = DragDropEffects.Move;
                        DraggingConnectionSlider((DiagramConnection)EventData.Data, EventData.Source == (object)this,
                            EventData, e);
                        break;
                }
            }
            // Repaints on every DragOver, even for foreign data, which is what makes the
            // highlights and moved objects from above visible.
            this.Invalidate();
        }

        /// <summary>
        /// There is no ConnectionSlider case because the slider position is already applied during
        /// DragOver. For SelectionCreation, the drop point converted from screen to diagram
        /// coordinates is the second corner.
        /// </summary>
        private void GenericDiagramCanvas_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DiagramCanvasDaDEvent)))
            {
                var EventData = (DiagramCanvasDaDEvent)e.Data.GetData(typeof(DiagramCanvasDaDEvent));

                switch (EventData.DataType)
                {
                    case DiagramCanvasDaDEvent.eGenericDragDropType
                        .ConnectionPoint:
                        DroppedConnectionPoint(
                            (DiagramConnectionPoint)EventData.Data, EventData.Source == (object)this, EventData, e);

                        break;
                    case DiagramCanvasDaDEvent.eGenericDragDropType.ListOfObjects:
                        DroppedObjects((DiagramObjectList)EventData.Data, EventData.Source == (object)this, EventData, e);
                        break;
                    case DiagramCanvasDaDEvent.eGenericDragDropType.SelectionCreation:
                        DroppedNewSelection((Point)EventData.Data, this.ScreenToDiagram(new Point(e.X, e.Y)),
                            EventData.Source == (object)this, EventData, e);
                        break;
                }
            }
        }

        private void GenericDiagramCanvas_DiagramDrawEvent(object sender, DrawingCanvasDrawEventArgs e)
        {
            var GC = e.GraphicsContext;
            var ZoomFont = e.FontScaling;

            var BoxFillBrush = new SolidBrush(Color.FromArgb(20, Color.Blue));
            var BoxBorder = new Pen(Color.FromArgb(60, Color.Blue));
            var LineBorder = new Pen(new SolidBrush(Color.FromArgb(90, Color.Blue)));

            BoxBorder.ScaleTransform(Convert.ToSingle(ZoomRatio), Convert.ToSingle(ZoomRatio));

            if ((ZoomFont))
            {
                var Text = ZoomLevel;
            }

            // The order sets the layering: the grid first, then page borders and objects, then
            // connections over the objects, with highlights on top.
            DrawGrid(GC);
            DrawPageBorders(GC);
            DrawableObjects.Draw(GC);
            ConnectionList.Draw(GC);
            DrawDiagramHighlights(GC);
        }

        /// <summary>
        /// Drag highlights are painted first, so a mouse-move highlight draws over them.
        /// </summary>
        private void DrawDiagramHighlights(System.Drawing.Graphics GraphicsContext)
        {
            foreach (DiagramCanvasHighlights h in m_DragAndDropHightlights)
            {
                h.Draw(GraphicsContext);
            }

            foreach (DiagramCanvasHighlights h in m_MouseMoveHighlights)
            {
                h.Draw(GraphicsContext);
            }
        }

        private void GenericDiagramCanvas_DiagramZoomEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Expects client coordinates. Each edge is tested on its own, so a cursor in a corner pans
        /// on both axes in one call. The step scales with zoom: at a ZoomRatio of 2 each call pans
        /// by 10. All three Internal Dragging methods except the connection slider call this.
        /// </summary>
        protected void PanAtEdgeOfClientArea(Point ClientPoint)
        {
            //Make sure pan amount is scaled with zoom so user gets uniform 
            //moving across the screen with a constant time to the right/left of screen

            var Delta = 5 * ZoomRatio;

            // Near the right edge PanX decreases and near the left edge it increases. The checks
            // for the bottom and top edges change PanY with the same signs.
            if (ClientPoint.X > (Width - m_PanEdgeThreshold))
            {
                //Mouse within 20 pixels of the right hand edge
                SetPan(PanX - Delta, PanY);
            }

            if ((ClientPoint.X < m_PanEdgeThreshold))
            {
                //Mouse within 20 pixels of the left hand edge
                SetPan(PanX + Delta, PanY);
            }

            if ((ClientPoint.Y > (Height - m_PanEdgeThreshold)))
            {
                //Mouse within 20 pixels of the bottom edge
                SetPan(PanX, PanY - Delta);
            }

            if ((ClientPoint.Y < m_PanEdgeThreshold))
            {
                //Mouse within 20 pixels of the top edge
                SetPan(PanX, PanY + Delta);
            }
        }

        /// <summary>
        /// Both lookups always run, so one position can yield a connection, an object and a
        /// connection point at once; callers choose which one wins. Connections match within 2
        /// diagram units, and the object lookup returns through its out parameter the connection
        /// point under the position, if any.
        /// </summary>
        protected void GetObjectConnectionPointAndConnection(Point DiagramPosition, out DiagramObject ClickedObject,
                                                             out DiagramConnectionPoint ClickedConnectionPoint,
                                                             out DiagramConnection ClickedConnection)
        {
            //Find what the cursor is over
            //If over a connection, find what is over it

            ClickedConnection = ConnectionList.GetConnection(DiagramPosition, Convert.ToSingle(2));

            ClickedObject = DrawableObjects.GetObject(DiagramPosition, out ClickedConnectionPoint);
        }

        private void DrawPageBorders(System.Drawing.Graphics GraphicsContext)
        {
            int X;
            int Y;
            var vEdDashValues = new float[] { 10, 10 };
            var OutlinePen = new Pen(Color.FromArgb(90, Color.Blue));

            OutlinePen.DashStyle = DashStyle.Custom;

            OutlinePen.DashPattern = vEdDashValues;

            X = PageWidth;
            Y = PageHeight;

            // Draws PagesAcross minus 1 dashed lines, 10 units on and 10 off. With PageWidth 800
            // and 3 pages across, lines sit at X=800 and X=1600 and span TotalHeight. The outer
            // canvas edges get none, and one page draws nothing.
            for (int HCount = 0; HCount < PagesAcross - 1; HCount++)
            {
                GraphicsContext.DrawLine(OutlinePen, X, 0, X, TotalHeight);
                X += PageWidth;
            }

            for (int VCount = 0; VCount < PagesDown - 1; VCount++)
            {
                GraphicsContext.DrawLine(OutlinePen, 0, Y, TotalWidth, Y);
                Y += PageHeight;
            }
        }

        private void DrawGrid(System.Drawing.Graphics GraphicsContext)
        {
            double SX;
            double SY;
            double Xs;
            double Ys;
            double Xe;
            double Ye;
            Pen GridPen;
            var Mode = GraphicsContext.SmoothingMode;

            // The grid is drawn only while ShowGrid is on and ZoomLevel is above 0.4.
            if ((DrawGridPredicate()))
            {
                // The caller's smoothing mode is saved, grid lines are drawn without antialiasing,
                // and the saved mode is restored at the end.
                GraphicsContext.SmoothingMode = SmoothingMode.None;

                //Draw the grid
                GridPen = new Pen(GridColour);
                GridPen.ScaleTransform(Convert.ToSingle(ZoomRatio), Convert.ToSingle(ZoomRatio));
                // The control's client corners are converted to diagram coordinates to get the
                // visible diagram area.
                var TL = ClientToDiagram(new Point(0, 0));
                var BR = ClientToDiagram(new Point(Width, Height));

                //Get Drawing area on screen

                //Get Edges of the paint area either side of the actual edge (snapped to grid lines)
                Xs = TL.X;
                Xe = BR.X;
                Ys = TL.Y;
                Ye = BR.Y;

                //Snap edges to within visible area of canvas
                Xs = Math.Max(Xs, ClipRegion.Left);
                // The area is narrowed to ClipRegion so only the part being repainted gets grid
                // lines.
                Ys = Math.Max(Ys, ClipRegion.Top);
                Xe = Math.Min(Xe, ClipRegion.Right);
                Ye = Math.Min(Ye, ClipRegion.Bottom);

                //Snap edges to nearest grid intersection point in direction outside the visible area
                Xs = FindNextGridTickLine(Xs, GridSize, false);
                // Steps the start back past the visible edge. For example, with grid 10 a start of
                // 23 rounds to 20 and then steps to 10.
                Ys = FindNextGridTickLine(Ys, GridSize, false);

                Ye += GridSize;
                // Extends the end by one step so partial cells at the far edges are covered. For
                // example, an end of 87 becomes 97, so lines run from 10 up to 90.
                Xe += GridSize;

                for (SX = Xs; SX < Xe; SX += GridSize)
                {
                    GraphicsContext.DrawLine(GridPen, Convert.ToSingle(SX), Convert.ToSingle(Ys),
                        Convert.ToSingle(SX), Convert.ToSingle(Ye));
                }

                for (SY = Ys; SY < Ye; SY += GridSize)
                {
                    GraphicsContext.DrawLine(GridPen, Convert.ToSingle(Xs), Convert.ToSingle(SY),
                        Convert.ToSingle(Xe), Convert.ToSingle(SY));
                }

                // restore the old smoothing mode
                GraphicsContext.SmoothingMode = Mode;
            }
        }

        /// <summary>
        /// Rounds half away from zero to the nearest multiple, then moves one Divisor up or down.
        /// For example, 25 with 10 rounds to 30 and then steps down to 20, while 23 gives 20 and
        /// then 10. Going down, the result is therefore always at least half a Divisor below the
        /// input.
        /// </summary>
        private double FindNextGridTickLine(double InputNumber, double Divisor, bool Up)
        {
            InputNumber = Math.Round(InputNumber / Divisor, 0, MidpointRounding.AwayFromZero) * Divisor;

            if ((Up))
            {
                InputNumber += Divisor;
            }
            else
            {
                InputNumber -= Divisor;
            }
            return InputNumber;
        }

        private bool DrawGridPredicate()
        {
            return (m_ShowGrid && ZoomLevel > 0.4);
        }

        /// <summary>
        /// Returns the object list's own selection view, so it always matches DrawableObjects.
        /// </summary>
        public DiagramObjectList SelectedObjects { get { return DrawableObjects.SelectedObjects; } }

        public bool ShowGrid
        {
            get { return m_ShowGrid; }
            set
            {
                m_ShowGrid = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// GridSize drives grid drawing, snapping on drop (cast to uint) and GetClosetGridPoint
        /// (cast to ushort). The setter repaints but does not move objects that are already placed.
        /// </summary>
        public int GridSize
        {
            get { return m_GridSize; }
            set
            {
                m_GridSize = value;
                this.Invalidate();
            }
        }

        public Color GridColour
        {
            get { return m_GridColour; }
            set
            {
                m_GridColour = value;
                this.Invalidate();
            }
        }
    }
}
