/*
 * Hosts a diagram made of logic objects and their connections, and passes the object list, the
 * connection list and the page sizes to the base canvas through the overrides. Dragging a
 * BrariVikNewDragDropEvent over the canvas puts a preview object under the cursor in a separate
 * list, which the draw event paints. A drop adds a real object to the main list, and leaving or
 * dropping clears the preview. Dragging from one connection point to another adds a connection.
 * Moving the mouse shows a tooltip that describes the logic object under the cursor.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Fenlelio.Controls;
using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;
using Fenlelio.BrariVik.Global;
using Fenlelio;

namespace RLExpress
{
	public class BrariVikDiagramCanvas : DiagramCanvas
	{
		/// <summary>
		/// The size and page overrides below read from this object, so assigning a new one through
		/// the setter changes the extent the canvas reports at once.
		/// </summary>
		private RldProperties m_DiagramProperties = new RldProperties();
		private BrariVikObjectList m_ObjectList = new BrariVikObjectList();
		private BrariVikConnectionList m_ConnectionList = new BrariVikConnectionList();
		/// <summary>
		/// Only DragOver adds to this list, and it clears the list first, so the list holds at most
		/// one preview object. DragLeave and DragDrop clear it too.
		/// </summary>
		private BrariVikObjectList m_DragDropTentativeObjectList = new BrariVikObjectList();
		/// <summary>
		/// One tooltip serves the whole canvas, and each mouse move over an object replaces its
		/// title and text.
		/// </summary>
		private ToolTip m_ToolTip = new ToolTip();

		public RldProperties DiagramProperties
		{
			get { return m_DiagramProperties; }
			set { m_DiagramProperties = value;}
		}

		public BrariVikObjectList BrariVikObjects
		{
			get { return m_ObjectList; }
		}

		public BrariVikConnectionList BrariVikConnections
		{
			get { return m_ConnectionList; }
		}

		/// <summary>
		/// The same list as BrariVikObjects, exposed under the base type so the base canvas draws
		/// and hit-tests these objects.
		/// </summary>
		public override DiagramObjectList DrawableObjects
		{
			get { return m_ObjectList;	}
		}

		public override DiagramConnectionList ConnectionList
		{
			get { return m_ConnectionList; }
		}

		public override int TotalWidth
		{
			get { return m_DiagramProperties.TotalWidth; }
		}

		public override int TotalHeight
		{
			get { return m_DiagramProperties.TotalHeight; }
		}

		public override int PageHeight
		{
			get { return m_DiagramProperties.PageHeight; }
		}

		public override int PageWidth
		{
			get { return m_DiagramProperties.PageWidth; }
		}

		public override int PagesAcross
		{
			get { return m_DiagramProperties.PagesAcross; }
		}

		public override int PagesDown
		{
			get { return m_DiagramProperties.PagesDown; }
		}

		public BrariVikDiagramCanvas()
		{
			// WinForms raises the drag events wired below only when AllowDrop is true.
			this.AllowDrop = true;
			this.DrawEvent += new DrawingCanvas.DrawingCanvasDrawEventHandler(BrariVikDiagramCanvas_DiagramDrawEvent);
			this.DraggedCpToCp += new DiagramCanvas.DraggedCpToCpEventHandler(BrariVikDiagramCanvas_DraggedCpToCp);
			this.DragEnter += new DragEventHandler(BrariVikDiagramCanvas_DragEnter);
			this.DragOver += new DragEventHandler(BrariVikDiagramCanvas_DragOver);
			this.DragLeave += new System.EventHandler(BrariVikDiagramCanvas_DragLeave);
			this.DragDrop += new DragEventHandler(BrariVikDiagramCanvas_DragDrop);
			this.MouseMove += new MouseEventHandler(BrariVikDiagramCanvas_MouseMove);
		}

		/// <summary>
		/// Both connection points are cast to BrariVikConnectionPoint, so a point of any other type
		/// makes the cast throw.
		/// </summary>
		private void BrariVikDiagramCanvas_DraggedCpToCp(object sender, DiagramCanvasDraggedCpToCpEventArgs e)
		{
			BrariVikConnection Conn;

			Conn = new BrariVikConnection((BrariVikConnectionPoint)e.ConnectionPoint1, (BrariVikConnectionPoint)e.ConnectionPoint2, this.m_ObjectList);
			m_ConnectionList.Add(Conn);

			return;
		}

		private void BrariVikDiagramCanvas_DragDrop(object sender, DragEventArgs e)
		{
			// Data of any other type skips the add, and the handler still clears the preview and
			// repaints.
			if (e.Data.GetDataPresent(typeof(BrariVikNewDragDropEvent)))
			{
				e.Effect = DragDropEffects.Copy;
				BrariVikNewDragDropEvent DaDEvent = (BrariVikNewDragDropEvent)e.Data.GetData(typeof(BrariVikNewDragDropEvent));
				BrariVikObject NewObject;

                ProjectFileLogicBase NewLogicObject = (ProjectFileLogicBase)DaDEvent.Data;

				NewObject = CreateNewObject(NewLogicObject);

				// DragEventArgs gives screen coordinates, so they go through ScreenToDiagram,
				// while MouseMove uses ClientToDiagram.
				Point DropPoint = this.ScreenToDiagram(new Point(e.X, e.Y));
				// Unlike the preview placement in DragOver, this add also passes the canvas
				// GridSize, narrowed to UInt16. A GridSize above 65535 would wrap.
				m_ObjectList.Add(NewObject, new DiagramMoveOptions(DropPoint.X, DropPoint.Y, DiagramMoveOptions.eObjectOffsetMode.Absolute, true, (UInt16)this.GridSize));
			}

			m_DragDropTentativeObjectList.Clear();

			this.Invalidate();
		}

		private void BrariVikDiagramCanvas_DragLeave(object sender, EventArgs e)
		{
			m_DragDropTentativeObjectList.Clear();
			this.Invalidate();
		}

		private void BrariVikDiagramCanvas_DragOver(object sender, DragEventArgs e)
		{
			// Clearing first means each DragOver builds a new preview object at the current cursor
			// position instead of moving the old one.
			m_DragDropTentativeObjectList.Clear();
			if (e.Data.GetDataPresent(typeof(BrariVikNewDragDropEvent)))
			{
				e.Effect = DragDropEffects.Copy;
				BrariVikNewDragDropEvent DaDEvent = (BrariVikNewDragDropEvent)e.Data.GetData(typeof(BrariVikNewDragDropEvent));
				BrariVikObject NewObject;
				ProjectFileLogicBase NewLogicObject = (ProjectFileLogicBase)DaDEvent.Data;

				NewObject = CreateNewObject(NewLogicObject);

				Point DropPoint = this.ScreenToDiagram(new Point(e.X, e.Y));
				m_DragDropTentativeObjectList.Add(NewObject, new DiagramMoveOptions(DropPoint.X, DropPoint.Y, DiagramMoveOptions.eObjectOffsetMode.Absolute));

				// Don't allow it to be dropped if it's outside the border.
				if (!NewObject.InRectangle(new Rectangle(0, 0, this.TotalWidth, this.TotalHeight)))
				{
					// A None effect shows the no-drop cursor, and when it is the last effect set
					// during the drag it keeps the drop from happening.
					e.Effect = DragDropEffects.None;
					m_DragDropTentativeObjectList.Clear();
				}
			}

			// The repaint draws the preview at its new place, or removes it once it is cleared.
			this.Invalidate();
		}

		/// <summary>
		/// DragOver and DragDrop both build their objects here, so the preview and the dropped
		/// object come from the same logic object in the same way.
		/// </summary>
		private BrariVikObject CreateNewObject(ProjectFileLogicBase NewType)
		{
            BrariVikObject NewObject = new BrariVikObject(NewType);
			return NewObject;
		}

		
		/// <summary>
		/// Accepts only BrariVikNewDragDropEvent data. Any other data keeps the default effect,
		/// which refuses the drop.
		/// </summary>
		private void BrariVikDiagramCanvas_DragEnter(object sender, DragEventArgs e)
		{
			// Are we a valid client?
			if (e.Data.GetDataPresent(typeof(BrariVikNewDragDropEvent)))
			{
				BrariVikNewDragDropEvent Daded = (BrariVikNewDragDropEvent)e.Data.GetData(typeof(BrariVikNewDragDropEvent));

				Type DataType = Daded.Data.GetType();

				e.Effect = DragDropEffects.Copy;
			}
		}


		/// <summary>
		/// This handler paints only the preview list.
		/// </summary>
		private void BrariVikDiagramCanvas_DiagramDrawEvent(object sender, DrawingCanvasDrawEventArgs e)
		{
			// Draw our objects now.  The objects must be transparent.
			m_DragDropTentativeObjectList.Draw(e.GraphicsContext);
		}

		private void BrariVikDiagramCanvas_MouseMove(object sender, MouseEventArgs e)
		{
			string oTitle, oMessage;
			oTitle = oMessage = string.Empty;

			DiagramObject oObject;
			DiagramConnection oConnection;
			DiagramConnectionPoint oConnectionPoint;

			// MouseEventArgs gives client coordinates, so they go through ClientToDiagram. Only
			// the object found here is used.
			GetObjectConnectionPointAndConnection(ClientToDiagram(new Point(e.X, e.Y)), out oObject, out oConnectionPoint, out oConnection);

			// Any exception in the block, not only the cast, is swallowed, and the tooltip then
			// stays as it was.
			try
			{
			if (oObject != null)
			{
				// Assumes every hit object is a BrariVikObject. If it is not, the cast throws into
				// the empty catch and no tooltip is shown.
				BrariVikObject Roblet = (BrariVikObject)oObject;
				// The type tests run in order and the first match wins. A logic type that matches
				// none gets an empty title and message, but its comment is still appended.
				if (Roblet.LogicObject is ProjectFileLogicInputOutput)
				{
					ProjectFileLogicInputOutput LOInputOutput = (ProjectFileLogicInputOutput)Roblet.LogicObject;
					oTitle = string.Format("Signal: {0}", ((ProjectFileLogicUserBase)LOInputOutput).UserName);
					// An input/output class other than device or user leaves the message empty.
					if (LOInputOutput.InputOutputClass == eInputOutputClass.device)
					{
						oMessage = "Device signal.";
					}
					else if (LOInputOutput.InputOutputClass == eInputOutputClass.user)
					{
						oMessage = "This signal is internal to the logic scheme.";
					}
				}
				else if (Roblet.LogicObject is ProjectFileLogicGate)
				{
					ProjectFileLogicGate LOGate = (ProjectFileLogicGate)Roblet.LogicObject;
					// The title is always "Logic Gate". The message gives the input count, so a
					// gate with 3 inputs shows "3 Inputs".
					oTitle = string.Format("{0} Gate", "Logic");
					oMessage = string.Format("{0} Inputs", LOGate.Inputs);
				}
				else if (Roblet.LogicObject is ProjectFileLogicNotGate)
				{
					oTitle = string.Format("{0} Gate", "Not Gate");
					oMessage = "Inverts a signal";
				}
				else if (Roblet.LogicObject is ProjectFileLogicTimer)
				{
					ProjectFileLogicTimer LOTimer = (ProjectFileLogicTimer)Roblet.LogicObject;
					oTitle = string.Format("Pickup/Dropoff Timer: {0}", ((ProjectFileLogicUserBase)LOTimer).UserName);
					// For example, PickupTime 100 and DropoffTime 250 give "Pickup: 100ms" and
					// "Dropoff: 250ms" on two lines.
					oMessage = string.Format("Pickup: {0}ms\n", LOTimer.PickupTime);
					oMessage += string.Format("Dropoff: {0}ms", LOTimer.DropoffTime);
				}
				else if (Roblet.LogicObject is ProjectFileLogicCounter)
				{
					ProjectFileLogicCounter LOCounter = (ProjectFileLogicCounter)Roblet.LogicObject;
					oTitle = string.Format("Counter: {0}", ((ProjectFileLogicUserBase)LOCounter).UserName);
					oMessage = string.Format("Threshold: {0}\n{1}", LOCounter.Threshold, LOCounter.Persistent ? "Persistent" : "Not persistent");
				}
				else if (Roblet.LogicObject is ProjectFileLogicLatch)
				{
					ProjectFileLogicLatch LOLatch = (ProjectFileLogicLatch)Roblet.LogicObject;
					oTitle = string.Format("Latch: {0}", ((ProjectFileLogicUserBase)LOLatch).UserName);
					oMessage = string.Format("{0}", LOLatch.Persistent ? "Persistent" : "Not Persistent");
				}
				else
				{
					oTitle = string.Empty;
					oMessage = string.Empty;
				}
				

				// The comment goes after a newline, below the type text. When the type message is
				// empty, the tooltip text starts with that newline.
				if (Roblet.LogicObject.Comment != "")
				{
					oMessage += "\n" + Roblet.LogicObject.Comment;
				}

				m_ToolTip.ToolTipIcon = ToolTipIcon.Info;
				m_ToolTip.ToolTipTitle = oTitle;
				// ShowAlways lets the tooltip appear even when the form holding the canvas is not
				// active.
				m_ToolTip.ShowAlways = true;
				m_ToolTip.SetToolTip(this, oMessage);
			}
			else
			{
				// When no object is under the cursor, RemoveAll clears the text so the previous
				// object's tooltip does not linger.
				m_ToolTip.RemoveAll();
			}
			}
			catch
			{
			}
		}
	}


	/// <summary>
	/// The canvas drag handlers look for this exact type in the drag data, so a drag source must
	/// put an instance of it there. Its Data is read back as a ProjectFileLogicBase.
	/// </summary>
	public class BrariVikNewDragDropEvent : DiagramCanvasBaseDaDEvent
	{
		public BrariVikNewDragDropEvent(ProjectFileLogicBase Data, object Source) : base(Data, Source)
		{
		}
	}


}
