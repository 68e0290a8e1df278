/*
 * Hosts the diagram canvas, forwards toolbar zoom clicks to it, keeps the scrollbars in step with
 * its pan and zoom, and implements copy, cut, paste and delete of selected objects and
 * connections. Copy builds a ProjectFile around the selection and puts its XML on the clipboard
 * under a custom key. Paste reads that XML back through LoadDiagram into fresh lists, renames
 * timers, counters and latches to project-wide unique names, then adds everything to the canvas.
 * HandlePan recalculates the scrollbar ranges whenever the canvas pans or resizes, and the
 * scrollbar handlers feed the thumb movement back into the canvas pan.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Fenlelio;
using Fenlelio.Controls;
using Fenlelio.Notification;
using Fenlelio.BrariVik.Global;
using Fenlelio.RLD;
using Fenlelio.LogicTemplateFile;
using Fenlelio.LogicProjectFile;
using RLExpress.ProjectTree;

namespace RLExpress
{
	public partial class FormBrariVikExpress : System.Windows.Forms.Form
	{
		/// <summary>
		/// Grid spacing given to the canvas in the constructor and reused as the snap size when
		/// pasting, so pasted objects stay on the same grid.
		/// </summary>
		private int m_GridSize = 8;
		public FormBrariVikExpress()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();

			//Setup the DiagramEditor
			m_DiagramEditor.GridSize = m_GridSize;
			// These values replace the ones set in InitializeComponent, which runs first; for
			// example the designer's ZoomStep of 0.5 ends up as 0.9.
			m_DiagramEditor.ZoomLevel = 1;
			m_DiagramEditor.ZoomStep = 0.9;
			m_DiagramEditor.ZoomInSteps = 20;
			m_DiagramEditor.ZoomOutSteps = 20;
			m_DiagramEditor.ShowGrid = true;
			m_DiagramEditor.GridColour = Color.FromArgb(225, 225, 230);
			m_DiagramEditor.BackColor = BrariVikResources.ColourDiagramBackground;
			// HandlePan uses the ClipRegion width and height as the lower bound for each
			// scrollbar's Maximum, so the bars always cover at least the default diagram area.
			m_DiagramEditor.ClipRegion = new System.Drawing.Rectangle(0, 0, Fenlelio.RLD.RldDefaultProperties.TotalWidth, Fenlelio.RLD.RldDefaultProperties.TotalHeight);
			// The canvas raises PanEvent only after a pan, so the next line calls HandlePan
			// directly to place the bars for the starting view.
			m_DiagramEditor.PanEvent += HandlePan;

			//Position scrollbars for current view
			HandlePan(this, new EventArgs());
		}

		private void hDiagramScroll_Scroll(System.Object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Pan moves opposite to the scroll value: dragging the thumb from 100 to 130 gives 100
			// - 130 = -30, so PanX drops by 30 and the content shifts left.
			m_DiagramEditor.SetPan(m_DiagramEditor.PanX + (e.OldValue - e.NewValue), m_DiagramEditor.PanY);
			m_DiagramEditor.Invalidate();
		}

		private void vDiagramScroll_Scroll(System.Object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			m_DiagramEditor.SetPan(m_DiagramEditor.PanX, m_DiagramEditor.PanY + (e.OldValue - e.NewValue));            
			m_DiagramEditor.Invalidate();
		}

		/// <summary>
		/// A resize changes how much of the diagram is visible, so LargeChange and both ranges must
		/// be recalculated.
		/// </summary>
		private void DiagramEditor_Resize(object sender, System.EventArgs e)
		{
			HandlePan(this, new EventArgs());
		}

		private void ToolStripZoomIn_Click(object sender, System.EventArgs e)
		{
			ZoomInAroundCenter();
		}

		private void ToolStripZoomOut_Click(object sender, System.EventArgs e)
		{
			ZoomOutAroundCenter();
		}

		private void ToolStripZoomReset_Click(object sender, System.EventArgs e)
		{
			ZoomResetAroundCenter();
		}

		private void ToolStripZoomDocument_Click(object sender, System.EventArgs e)
		{
			ZoomFitDocument();
		}

		private void ToolStripZoomSelection_Click(object sender, System.EventArgs e)
		{
			ZoomFitSelection();
		}

		private void PrintDocumentObjects_PrintPage(System.Object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

		}

		public void LoadDiagram(ProjectFileDiagram LoadedDiagram)
		{
			// Loads into the canvas's own lists so the objects appear on screen; paste calls the
			// other overload with temporary lists instead.
			LoadDiagram(LoadedDiagram, m_DiagramEditor.BrariVikObjects, m_DiagramEditor.BrariVikConnections);
		}

		public void LoadDiagram(ProjectFileDiagram LoadedDiagram, BrariVikObjectList ObjectList, BrariVikConnectionList ConnectionList)
		{
			// Every call replaces this field, including the call made during paste, which stores
			// the temporary clipboard diagram here.
			m_OpenProjectDiagram = LoadedDiagram;
			AddObjectsToDiagram(LoadedDiagram, ObjectList);
			// Objects must be added first, because each connection is built against ObjectList and
			// needs its endpoint objects to be present.
			AddConnectionsToDiagram(LoadedDiagram, ObjectList, ConnectionList);
		}

		public void CopyObjectsAndConnections()
		{
			BrariVikObjectList o;
			BrariVikConnectionList c;
			DiagramConnectionList connections;

			ProjectFile clipboard = new ProjectFile();
			ProjectFileDiagram d = new ProjectFileDiagram("COPY-PASTE-DIAGRAM", "");

			clipboard.Diagrams.Add(d);

			// With no selection the clipboard is still overwritten, holding a project with one
			// empty diagram.
			if (!(m_DiagramEditor.SelectedObjects == null))
			{
				o = (BrariVikObjectList) m_DiagramEditor.SelectedObjects;

				//Add Objects
                foreach (BrariVikObject i in o)
                {
                    // These are the canvas's own logic objects, so the XML reflects their state at
                    // the moment of copying.
                    d.Objects.Add(i.LogicObject);
                }

				//Add Objects from connections if missing
				connections = m_DiagramEditor.ConnectionList.GetConnections(o, true);
				// Connections are copied only when the result is a BrariVikConnectionList;
				// otherwise the copy holds objects alone.
				if (connections is BrariVikConnectionList)
				{
					c = (BrariVikConnectionList) connections;

                    foreach (BrariVikConnection i in c)
					{
						d.Connections.Add(i.LogicConnection);
					}
				}

			}

			// GetObjectsAndConnectionsFromClipboard reads this same key, and only a string stored
			// under it is recognised on paste.
			Clipboard.SetData(BrariVikResources.CopyPasteObjectConnectionDataKey, clipboard.XmlDoc.OuterXml);

		}

		public void PasteObjectsAndConnections()
		{
			// The project tree is obtained by raising a request notification; the handler fills
			// request.ProjectTree, which supplies names that are unique across all diagrams.
			NotificationProjectTreeRequest request = new NotificationProjectTreeRequest(this);
			NotificationManager.GlobalNotificationManagerMakeNotification(request);
			var project = request.ProjectTree;
			// Clearing the selection first means only the pasted objects end up selected.
			m_DiagramEditor.BrariVikObjects.DeselectObjects();
			BrariVikObjectList objectList;
			BrariVikConnectionList connectionList;
			// The lists are rebuilt from the clipboard XML each time, so pasting twice gives two
			// separate sets of objects.
			GetObjectsAndConnectionsFromClipboard(out objectList, out connectionList);

			//Add Objects
            foreach (BrariVikObject x in objectList)
            {
                // Timers, counters and latches get new unique names so a paste does not duplicate
                // an existing name; other object types keep the names they were copied with.
                if (x.LogicObject is Fenlelio.LogicProjectFile.ProjectFileLogicTimer)
                {
                    Fenlelio.LogicProjectFile.ProjectFileLogicTimer timer =
                        (Fenlelio.LogicProjectFile.ProjectFileLogicTimer) x.LogicObject;
                    timer.UserName = project.GenerateUniqueNameFromAllDiagrams("Timer");
                }
                if (x.LogicObject is Fenlelio.LogicProjectFile.ProjectFileLogicCounter)
                {
                    Fenlelio.LogicProjectFile.ProjectFileLogicCounter counter =
                        (Fenlelio.LogicProjectFile.ProjectFileLogicCounter) x.LogicObject;
                    counter.UserName = project.GenerateUniqueNameFromAllDiagrams("Counter");
                }
                if (x.LogicObject is Fenlelio.LogicProjectFile.ProjectFileLogicLatch)
                {
                    Fenlelio.LogicProjectFile.ProjectFileLogicLatch latch =
                        (Fenlelio.LogicProjectFile.ProjectFileLogicLatch) x.LogicObject;
                    latch.UserName = project.GenerateUniqueNameFromAllDiagrams("Latch");
                }

                // Each object is added with a relative offset of 4, 4 and the form's grid size,
                // which moves it away from the position it was copied from.
                m_DiagramEditor.BrariVikObjects.Add(x,
                    new DiagramMoveOptions(4, 4, DiagramMoveOptions.eObjectOffsetMode.Relative, true, (ushort) m_GridSize));
                m_DiagramEditor.BrariVikObjects.SelectObjects(x);
            }

			//Add Connections
            foreach (BrariVikConnection x in connectionList)
            {
                // These connections were resolved against the temporary object list, so they link
                // the pasted copies and not the originals.
                m_DiagramEditor.BrariVikConnections.Add(x);
            }

            m_DiagramEditor.Invalidate();
		}

		/// <summary>
		/// Maps an object's type to its base name; the first matching check wins, and any type
		/// outside the ten listed gets string.Empty.
		/// </summary>
		private string GetObjectBaseName(ProjectFileLogicBase TheObject)
		{
			string objectBaseName = string.Empty;
			if (TheObject is ProjectFileLogicInput)
			{
				objectBaseName = BrariVikResources.UserLogicInputBaseName;
			}
			else if (TheObject is ProjectFileLogicOutput)
			{
				objectBaseName = BrariVikResources.UserLogicOutputBaseName;
			}
			else if (TheObject is ProjectFileLogicAnd)
			{
				objectBaseName = BrariVikResources.UserLogicAndBaseName;
			}
			else if (TheObject is ProjectFileLogicCounter)
			{
				objectBaseName = BrariVikResources.UserLogicCounterBaseName;
			}
			else if (TheObject is ProjectFileLogicLabel)
			{
				objectBaseName = BrariVikResources.UserLogicLabelBaseName;
			}
			else if (TheObject is ProjectFileLogicLatch)
			{
				objectBaseName = BrariVikResources.UserLogicLatchBaseName;
			}
			else if (TheObject is ProjectFileLogicNotGate)
			{
				objectBaseName = BrariVikResources.UserLogicNotBaseName;
			}
			else if (TheObject is ProjectFileLogicOr)
			{
				objectBaseName = BrariVikResources.UserLogicOrBaseName;
			}
			else if (TheObject is ProjectFileLogicTimer)
			{
				objectBaseName = BrariVikResources.UserLogicTimerBaseName;
			}
			else if (TheObject is ProjectFileLogicXOr)
			{
				objectBaseName = BrariVikResources.UserLogicXOrBaseName;
			}
			return objectBaseName;
		}

		public void CutObjectsAndConnections()
		{
			// Copy must run before deletion, while the selection still exists.
			CopyObjectsAndConnections();
			BrariVikObjectList objectList = m_DiagramEditor.BrariVikObjects.DeleteSelectedObjects();
			// Only connections attached to the deleted objects are removed; selected connections
			// between unselected objects remain, unlike DeleteObjectsAndConnections.
			m_DiagramEditor.BrariVikConnections.DeleteConnectionsForObjects(objectList);
			m_DiagramEditor.Invalidate();
		}

		public void DeleteObjectsAndConnections()
		{
			string message = string.Empty;
			BrariVikConnectionList selectedConnections = m_DiagramEditor.BrariVikConnections.SelectedConnections;
			DiagramObjectList SelectedObjects = m_DiagramEditor.BrariVikObjects.SelectedObjects;
			// A count of 1 gives "" and 2 gives "s", so the message reads "1 selected object" or
			// "2 selected objects".
			string objectSuffix = SelectedObjects.Count > 1 ? "s" : "";
			string connectionSuffix = selectedConnections.Count > 1 ? "s" : "";
			if (SelectedObjects.Count > 0 && selectedConnections.Count > 0)
			{
				message = string.Format("Are you sure you want to delete the {0} selected object{1} and {2} selected connection{3}?", SelectedObjects.Count, objectSuffix, selectedConnections.Count, connectionSuffix);
			}
			else if (SelectedObjects.Count > 0)
			{
				message = string.Format("Are you sure you want to delete the {0} selected object{1}?", SelectedObjects.Count, objectSuffix);
			}
			else if (selectedConnections.Count > 0)
			{
				message = string.Format("Are you sure you want to delete the {0} selected connection{1}?", selectedConnections.Count, connectionSuffix);
			}
			else
			{
				// Nothing is selected, so the method returns without asking.
				return;
			}

			if (MessageBox.Show(message, "Delete Objects/Connections", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Selected connections go first; the connections still attached to the deleted
				// objects are removed afterwards.
				m_DiagramEditor.BrariVikConnections.DeleteSelectedConnections();
				BrariVikObjectList deletedObjects = m_DiagramEditor.BrariVikObjects.DeleteSelectedObjects();
				m_DiagramEditor.BrariVikConnections.DeleteConnectionsForObjects(deletedObjects);
				m_DiagramEditor.Invalidate();
			}
		}

		public void SelectAllObjects()
		{
			// SelectObjects with no argument selects every object; connections are left as they
			// are, while DeselectAllObjects clears both.
			m_DiagramEditor.BrariVikObjects.SelectObjects();
			m_DiagramEditor.Invalidate();
		}

		public void DeselectAllObjects()
		{
			m_DiagramEditor.BrariVikObjects.DeselectObjects();
			m_DiagramEditor.BrariVikConnections.DeselectConnections();
			m_DiagramEditor.Invalidate();
		}

		public void ZoomInAroundCenter()
		{
			try
			{
				// The zoom anchor is the canvas centre in client coordinates, so the point under
				// the centre stays in place; any exception is ignored.
				m_DiagramEditor.DoZoom(true, m_DiagramEditor.Width / 2, m_DiagramEditor.Height / 2);
			}
			catch (Exception)
			{
				// should not get exceptions here
			}
		}

		public void ZoomOutAroundCenter()
		{
			try
			{
				m_DiagramEditor.DoZoom(false, m_DiagramEditor.Width / 2, m_DiagramEditor.Height / 2);
			}
			catch (Exception)
			{
				// should not get exceptions here
			}
		}

		public void ZoomResetAroundCenter()
		{
			try
			{
				Point center = new Point(m_DiagramEditor.Width / 2, m_DiagramEditor.Height / 2);
				m_DiagramEditor.DoResetZoomAroundClientPoint(center);
			}
			catch (Exception)
			{
				// should not get exceptions here
			}
		}

		public void ZoomFitDocument()
		{
			m_DiagramEditor.CenterDiagram();
		}

		public void ZoomFitSelection()
		{
			m_DiagramEditor.ZoomPanToShowSelection();
		}

		public void ZoomFitObjects()
		{
			m_DiagramEditor.ZoomPanToShowObjects();
		}

		private void AddObjectsToDiagram(ProjectFileDiagram LoadedDiagram, BrariVikObjectList ObjectList)
		{
			BrariVikObject newObject;
			Graphics g;
			foreach (Fenlelio.LogicProjectFile.ProjectFileLogicBase l in LoadedDiagram.Objects)
			{
				newObject = new BrariVikObject(l);
				// A Graphics taken from a 1x1 bitmap gives GetBrariVikGeometry a surface to
				// measure the object on before it joins the list.
				g = Graphics.FromImage(new Bitmap(1, 1));
                DiagramDrawing.GetBrariVikGeometry(g, newObject);
				ObjectList.Add(newObject);
			}
		}

		private void AddConnectionsToDiagram(ProjectFileDiagram LoadedDiagram, BrariVikObjectList ObjectList, BrariVikConnectionList ConnectionList)
		{
			BrariVikConnection newConnection;
			foreach (Fenlelio.LogicProjectFile.ProjectFileConnection c in LoadedDiagram.Connections)
			{
				// A connection whose constructor throws, for example because an endpoint object is
				// not in ObjectList, is left out and the rest still load.
				try
				{
					newConnection = new BrariVikConnection(c, ObjectList);
					ConnectionList.Add(newConnection);
				}
				catch (Exception)
				{
					// skip connections that cannot be resolved
				}

			}
		}

		private void GetObjectsAndConnectionsFromClipboard(out BrariVikObjectList TempObjectList, out BrariVikConnectionList TempConnectionList)
		{
			string clipboardString = string.Empty;
			TempObjectList = new BrariVikObjectList();
			TempConnectionList = new BrariVikConnectionList();

			if (Clipboard.ContainsData(BrariVikResources.CopyPasteObjectConnectionDataKey))
			{
				clipboardString = (string) Clipboard.GetData(BrariVikResources.CopyPasteObjectConnectionDataKey);
				// ProjectFile.CreateProjectFile takes a file path, so the clipboard XML goes
				// through a temporary file that is deleted once it has been parsed.
				string FileName = Path.GetTempFileName();
				File.WriteAllText(FileName, clipboardString);
				ProjectFile ProjectFile = ProjectFile.CreateProjectFile(FileName, true);
				File.Delete(FileName);

				// Only the first diagram is loaded; if there is none, both output lists stay empty
				// and paste adds nothing.
				if (ProjectFile.Diagrams.Count > 0)
				{
					LoadDiagram(ProjectFile.Diagrams[0], TempObjectList, TempConnectionList);
				}
			}
		}

		private void HandlePan(object sender, EventArgs e)
		{
			int DiagramScrollOriginX;
			int DiagramScrollOriginY;

			// Scroll values are diagram coordinates of the view's left and top edges, found by
			// taking the visible centre and subtracting half the visible size.
			Point DiagramCenter = m_DiagramEditor.ClientToDiagram(new Point(m_DiagramEditor.Width / 2, m_DiagramEditor.Height / 2));

			try
			{

				//Horizontal scrollbar
				hDiagramScroll.LargeChange = (int) (m_DiagramEditor.Width / m_DiagramEditor.ZoomLevel);
				DiagramScrollOriginX = DiagramCenter.X;
				DiagramScrollOriginX -= hDiagramScroll.LargeChange / 2;
				hDiagramScroll.Maximum = Math.Max(DiagramScrollOriginX + hDiagramScroll.LargeChange - 1, m_DiagramEditor.ClipRegion.Width);
				// Minimum drops below zero only when the view extends left of the diagram origin,
				// so a negative Value can still be assigned.
				hDiagramScroll.Minimum = Math.Min(DiagramScrollOriginX, 0);
				hDiagramScroll.Value = DiagramScrollOriginX;

				//Vertical scrollbar
				vDiagramScroll.LargeChange = (int) (m_DiagramEditor.Height / m_DiagramEditor.ZoomLevel);
				DiagramScrollOriginY = DiagramCenter.Y;
				DiagramScrollOriginY -= vDiagramScroll.LargeChange / 2;
				vDiagramScroll.Maximum = Math.Max(DiagramScrollOriginY + vDiagramScroll.LargeChange - 1, m_DiagramEditor.ClipRegion.Height);
				vDiagramScroll.Minimum = Math.Min(DiagramScrollOriginY, 0);
				vDiagramScroll.Value = DiagramScrollOriginY;
			}
			catch (Exception)
			{
				// Nothing to do
			}
		}

		private void PrintDiagram()
		{
			// The document is printed only if the user confirms the dialog with OK.
			DialogResult dr = PrintDialogObjects.ShowDialog();
			if (dr == DialogResult.OK)
			{
				PrintDocumentObjects.Print();
			}
		}
	}

}
