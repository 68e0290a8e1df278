 using System;
 using System.Drawing;
 using System.Windows.Forms;
 using Fenlelio.LogicProjectFile;

namespace RLExpress
{
	public partial class FormBrariVikExpress : System.Windows.Forms.Form
	{
//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

//Required by the Windows Form Designer

		private System.ComponentModel.IContainer components = null;
//NOTE: The following procedure is required by the Windows Form Designer
//It can be modified using the Windows Form Designer.  
//Do not modify it using the code editor.
		private System.Drawing.Printing.PrintDocument PrintDocumentObjects;
		private System.Windows.Forms.PrintDialog PrintDialogObjects;
		protected System.Windows.Forms.ToolStrip ToolStripMain;
		private System.Windows.Forms.ToolStripButton ToolStripZoomIn;
		private System.Windows.Forms.ToolStripButton ToolStripZoomOut;
		private System.Windows.Forms.ToolStripButton ToolStripZoomReset;
		private System.Windows.Forms.ToolStripButton ToolStripZoomDocument;
		private System.Windows.Forms.ToolStripButton ToolStripZoomSelection;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private BrariVikDiagramCanvas m_DiagramEditor;
		private System.Windows.Forms.VScrollBar vDiagramScroll;
		private System.Windows.Forms.HScrollBar hDiagramScroll;
		private System.Windows.Forms.Panel ContentPanel;
		private ProjectFileDiagram m_OpenProjectDiagram;

		private void InitializeComponent()
		{
			Fenlelio.RLD.RldProperties rldProperties1 = new Fenlelio.RLD.RldProperties();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBrariVikExpress));
			this.PrintDocumentObjects = new System.Drawing.Printing.PrintDocument();
			this.PrintDialogObjects = new System.Windows.Forms.PrintDialog();
			this.ToolStripMain = new System.Windows.Forms.ToolStrip();
			this.ToolStripZoomOut = new System.Windows.Forms.ToolStripButton();
			this.ToolStripZoomIn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripZoomReset = new System.Windows.Forms.ToolStripButton();
			this.ToolStripZoomDocument = new System.Windows.Forms.ToolStripButton();
			this.ToolStripZoomSelection = new System.Windows.Forms.ToolStripButton();
			this.vDiagramScroll = new System.Windows.Forms.VScrollBar();
			this.hDiagramScroll = new System.Windows.Forms.HScrollBar();
			this.ContentPanel = new System.Windows.Forms.Panel();
			this.m_DiagramEditor = new RLExpress.BrariVikDiagramCanvas();
			this.ToolStripMain.SuspendLayout();
			this.ContentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// PrintDocumentObjects
			// 
			this.PrintDocumentObjects.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocumentObjects_PrintPage);
			// 
			// PrintDialogObjects
			// 
			this.PrintDialogObjects.Document = this.PrintDocumentObjects;
			this.PrintDialogObjects.UseEXDialog = true;
			// 
			// ToolStripMain
			// 
			this.ToolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.ToolStripMain.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.ToolStripMain.Items.AddRange(new ToolStripItem[] {
            this.ToolStripZoomOut,
            this.ToolStripZoomIn,
            this.toolStripSeparator7,
            this.ToolStripZoomReset,
            this.ToolStripZoomDocument,
            this.ToolStripZoomSelection});
			this.ToolStripMain.Location = new System.Drawing.Point(0, 0);
			this.ToolStripMain.Name = "ToolStripMain";
            this.ToolStripMain.RenderMode = ToolStripRenderMode.System;
			this.ToolStripMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ToolStripMain.Size = new System.Drawing.Size(534, 31);
			this.ToolStripMain.TabIndex = 4;
			this.ToolStripMain.Text = "ToolStripMain";
			// 
			// ToolStripZoomOut
			// 
			this.ToolStripZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripZoomOut.Image = global::RLExpress.Properties.Resources.ZoomOut_Button;
			this.ToolStripZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ToolStripZoomOut.Name = "ToolStripZoomOut";
			this.ToolStripZoomOut.Size = new System.Drawing.Size(28, 28);
			this.ToolStripZoomOut.Text = "Zoom Out";
			this.ToolStripZoomOut.Click += new System.EventHandler(this.ToolStripZoomOut_Click);
			// 
			// ToolStripZoomIn
			// 
			this.ToolStripZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ToolStripZoomIn.Image = global::RLExpress.Properties.Resources.ZoomIn_Button;
            this.ToolStripZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ToolStripZoomIn.Name = "ToolStripZoomIn";
			this.ToolStripZoomIn.Size = new System.Drawing.Size(28, 28);
			this.ToolStripZoomIn.Text = "Zoom In";
			this.ToolStripZoomIn.Click += new System.EventHandler(this.ToolStripZoomIn_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 31);
			// 
			// ToolStripZoomReset
			// 
			this.ToolStripZoomReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripZoomReset.Image = global::RLExpress.Properties.Resources.ZoomReset_Button;
			this.ToolStripZoomReset.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ToolStripZoomReset.Name = "ToolStripZoomReset";
			this.ToolStripZoomReset.Size = new System.Drawing.Size(28, 28);
			this.ToolStripZoomReset.Text = "Reset Zoom";
			this.ToolStripZoomReset.Click += new System.EventHandler(this.ToolStripZoomReset_Click);
			// 
			// ToolStripZoomDocument
			// 
			this.ToolStripZoomDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripZoomDocument.Image = global::RLExpress.Properties.Resources.ZoomDocument_Button;
			this.ToolStripZoomDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ToolStripZoomDocument.Name = "ToolStripZoomDocument";
			this.ToolStripZoomDocument.Size = new System.Drawing.Size(28, 28);
			this.ToolStripZoomDocument.Text = "Zoom Document";
			this.ToolStripZoomDocument.Click += new System.EventHandler(this.ToolStripZoomDocument_Click);
			// 
			// ToolStripZoomSelection
			// 
			this.ToolStripZoomSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ToolStripZoomSelection.Image = global::RLExpress.Properties.Resources.ZoomSelection_Button;
			this.ToolStripZoomSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ToolStripZoomSelection.Name = "ToolStripZoomSelection";
			this.ToolStripZoomSelection.Size = new System.Drawing.Size(28, 28);
			this.ToolStripZoomSelection.Text = "Zoom Selection";
			this.ToolStripZoomSelection.Click += new System.EventHandler(this.ToolStripZoomSelection_Click);
			// 
			// vDiagramScroll
			// 
			this.vDiagramScroll.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
			| AnchorStyles.Right)));
			this.vDiagramScroll.LargeChange = 100;
			this.vDiagramScroll.Location = new System.Drawing.Point(518, 0);
			this.vDiagramScroll.Maximum = 1000;
			this.vDiagramScroll.Name = "vDiagramScroll";
			this.vDiagramScroll.Size = new System.Drawing.Size(16, 348);
			this.vDiagramScroll.SmallChange = 10;
			this.vDiagramScroll.TabIndex = 1;
			this.vDiagramScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vDiagramScroll_Scroll);
			// 
			// hDiagramScroll
			// 
			this.hDiagramScroll.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) 
			| AnchorStyles.Right)));
			this.hDiagramScroll.LargeChange = 100;
			this.hDiagramScroll.Location = new System.Drawing.Point(0, 348);
			this.hDiagramScroll.Name = "hDiagramScroll";
			this.hDiagramScroll.Size = new System.Drawing.Size(518, 16);
			this.hDiagramScroll.TabIndex = 2;
			this.hDiagramScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hDiagramScroll_Scroll);
			// 
			// ContentPanel
			// 
			this.ContentPanel.Controls.Add(this.hDiagramScroll);
			this.ContentPanel.Controls.Add(this.vDiagramScroll);
			this.ContentPanel.Controls.Add(this.m_DiagramEditor);
			this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ContentPanel.Location = new System.Drawing.Point(0, 31);
			this.ContentPanel.Name = "ContentPanel";
			this.ContentPanel.Size = new System.Drawing.Size(534, 364);
			this.ContentPanel.TabIndex = 3;
			// 
			// m_DiagramEditor
			// 
			this.m_DiagramEditor.AllowDrop = true;
			this.m_DiagramEditor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.m_DiagramEditor.AutoScroll = true;
			this.m_DiagramEditor.AutoScrollMinSize = new System.Drawing.Size(100, 100);
			this.m_DiagramEditor.BackColor = System.Drawing.Color.White;
			this.m_DiagramEditor.ClipRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
			rldProperties1.ArticleNumber = "";
			rldProperties1.Author = "";
			rldProperties1.Company = "";
			rldProperties1.Created = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			rldProperties1.Description = "";
			rldProperties1.Filename = "";
			rldProperties1.Modified = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			rldProperties1.PageHeight = 1122;
			rldProperties1.PagesAcross = 1;
			rldProperties1.PagesDown = 1;
			rldProperties1.PageWidth = 793;
			rldProperties1.ShowGrid = true;
			rldProperties1.ShowMargins = true;
			rldProperties1.SnapToGrid = true;
			rldProperties1.StoreDiagramInOutput = true;
			rldProperties1.Title = "";
			this.m_DiagramEditor.DiagramProperties = rldProperties1;
			this.m_DiagramEditor.Location = new System.Drawing.Point(-3, 3);
			this.m_DiagramEditor.Name = "m_DiagramEditor";
			this.m_DiagramEditor.PanValue = 5D;
			this.m_DiagramEditor.PanX = 0D;
			this.m_DiagramEditor.PanXKey = System.Windows.Forms.Keys.Shift;
			this.m_DiagramEditor.PanY = 0D;
			this.m_DiagramEditor.PanYKey = System.Windows.Forms.Keys.None;
			this.m_DiagramEditor.Size = new System.Drawing.Size(518, 342);
			this.m_DiagramEditor.TabIndex = 0;
			this.m_DiagramEditor.ZoomKey = System.Windows.Forms.Keys.Control;
			this.m_DiagramEditor.ZoomLevel = 1D;
			this.m_DiagramEditor.ZoomStep = 0.5D;
			this.m_DiagramEditor.Resize += new System.EventHandler(this.DiagramEditor_Resize);
			// 
			// FormBrariVikExpress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(534, 395);
            this.Controls.Add(this.ContentPanel);
			this.Controls.Add(this.ToolStripMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormBrariVikExpress";
			this.Text = "New Diagram";
			this.ToolStripMain.ResumeLayout(false);
			this.ToolStripMain.PerformLayout();
			this.ContentPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public BrariVikDiagramCanvas DiagramEditor
		{
			get
			{
				return m_DiagramEditor;
			}
		}
	}
}
