using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SplashScreen;



namespace CommsEditor
{
	public partial class EditorForm : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorForm));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();

			this.MenuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
			this.importDNP3MenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.enableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.relayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.getDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.restartRelayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resetRelayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.themeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.checkRelayOnLoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.saveOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.binoutDataGrid = new System.Windows.Forms.DataGridView();
			this.DNP3_BOut_Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_Class = new System.Windows.Forms.DataGridViewImageColumn();
			this.DNP3_BOut_ClassVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_StatVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BOut_EventVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BOut_FUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_INF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_Invert = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BOut_Crob = new System.Windows.Forms.DataGridViewImageColumn();
			this.DNP3_BOut_CrobVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_CrobOpts = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DNP3_BOut_Comment = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BOut_LineNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.ToolStrip = new System.Windows.Forms.ToolStrip();
			this.openToolStrip = new System.Windows.Forms.ToolStripButton();
			this.saveToolStrip = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.GetDataButton = new System.Windows.Forms.ToolStripButton();
			this.SendDataButton = new System.Windows.Forms.ToolStripButton();
			this.DNP3TabControl = new System.Windows.Forms.TabControl();
			this.binoutTabPage = new System.Windows.Forms.TabPage();
			this.bininpTabPage = new System.Windows.Forms.TabPage();
			this.bininpDataGrid = new System.Windows.Forms.DataGridView();
			this.DNP3_BInp_Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BInp_Class = new System.Windows.Forms.DataGridViewImageColumn();
			this.DNP3_BInp_ClassVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BInp_StatVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BInp_EventVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BInp_FUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BInp_INF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BInp_Invert = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_BInp_Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DNP3_BInp_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_BInp_LineNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.anainpTabPage = new System.Windows.Forms.TabPage();
			this.anainpDataGrid = new System.Windows.Forms.DataGridView();
			this.ModbusPanel = new System.Windows.Forms.Panel();
			this.ModbusTabControl = new System.Windows.Forms.TabControl();
			this.CoilsTabPage = new System.Windows.Forms.TabPage();
			this.CoilsDataGrid = new System.Windows.Forms.DataGridView();
			this.Coils_MBAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_C_IECFUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_C_IECINF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_C_Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_C_FileLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.InputsTabPage = new System.Windows.Forms.TabPage();
			this.InputsDataGrid = new System.Windows.Forms.DataGridView();
			this.MB_I_Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_I_IECFUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_I_IECINF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_I_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_I_FileLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.InputRegTabPage = new System.Windows.Forms.TabPage();
			this.InputRegDataGrid = new System.Windows.Forms.DataGridView();
			this.MB_IR_Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_IR_Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_IR_InstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_IR_InstFormat = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.MB_IR_NumReg = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_IR_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_IR_FileLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.HoldingRegTabPage = new System.Windows.Forms.TabPage();
			this.HoldingRegDataGrid = new System.Windows.Forms.DataGridView();
			this.MB_H_Address = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_H_Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_H_InstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_H_InstFormat = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.MB_H_NumReg = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_H_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MB_H_FileLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.HelpProvider = new System.Windows.Forms.HelpProvider();
			this.EVTDataGridView = new System.Windows.Forms.DataGridView();
			this.EVTName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_FUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.VET_IECREY = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.EVT_INF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_COT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_Direction = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_GI = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_StartRelative = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.EVT_DisplayText = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.EVT_FileLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FontDialog = new System.Windows.Forms.FontDialog();
			this.StatusStrip = new System.Windows.Forms.StatusStrip();
			this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.CompatibilityEditLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.ConnectionLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.SideBar = new System.Windows.Forms.ToolStrip();
			this.DNP3StripButton = new System.Windows.Forms.ToolStripButton();
			this.EVTStripButton = new System.Windows.Forms.ToolStripButton();
			this.ModbusStripButton = new System.Windows.Forms.ToolStripButton();
			this.EVTPanel = new System.Windows.Forms.Panel();
			this.EVTTabControl = new System.Windows.Forms.TabControl();
			this.EVTTab = new System.Windows.Forms.TabPage();
			this.DNP3_AInp_Num = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_Class = new System.Windows.Forms.DataGridViewImageColumn();
			this.DNP3_AInp_ClassVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_StatVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_AInp_EventVar = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_AInp_Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_InstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_Multiplier = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_Deadband = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_Percent = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.DNP3_AInp_FUN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_INF = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_Enabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.DNP3_AInp_Comments = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DNP3_AInp_LineNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.MenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.binoutDataGrid)).BeginInit();
			this.ToolStrip.SuspendLayout();
			this.DNP3TabControl.SuspendLayout();
			this.binoutTabPage.SuspendLayout();
			this.bininpTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bininpDataGrid)).BeginInit();
			this.anainpTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.anainpDataGrid)).BeginInit();
			this.ModbusPanel.SuspendLayout();
			this.ModbusTabControl.SuspendLayout();
			this.CoilsTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CoilsDataGrid)).BeginInit();
			this.InputsTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.InputsDataGrid)).BeginInit();
			this.InputRegTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.InputRegDataGrid)).BeginInit();
			this.HoldingRegTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HoldingRegDataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.EVTDataGridView)).BeginInit();
			this.StatusStrip.SuspendLayout();
			this.SideBar.SuspendLayout();
			this.EVTPanel.SuspendLayout();
			this.EVTTabControl.SuspendLayout();
			this.EVTTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// MenuStrip
			// 
			this.MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.relayToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.MenuStrip.Location = new System.Drawing.Point(0, 0);
			this.MenuStrip.Name = "MenuStrip";
			this.MenuStrip.Size = new System.Drawing.Size(1061, 24);
			this.MenuStrip.TabIndex = 1;
			this.MenuStrip.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripMenuItem3,
            this.connectToolStripMenuItem,
            this.toolStripMenuItem8,
            this.importDNP3MenuItem,
            this.toolStripMenuItem1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Image = global::CommsEditor.Properties.Resources.FM_RPDC;
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.newToolStripMenuItem.Text = "&New";
			this.newToolStripMenuItem.ToolTipText = "Creates a new RPDC file";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.NewMenuItem_Click);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.openToolStripMenuItem.Text = "&Open";
			this.openToolStripMenuItem.ToolTipText = "Open a Comms file";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(189, 6);
			// 
			// connectToolStripMenuItem
			// 
			this.connectToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("connectToolStripMenuItem.Image")));
			this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
			this.connectToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.connectToolStripMenuItem.Text = "&Connect";
			this.connectToolStripMenuItem.ToolTipText = "Connect to the relay";
			this.connectToolStripMenuItem.Click += new System.EventHandler(this.ConnectMenuItem_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(189, 6);
			// 
			// importDNP3MenuItem
			// 
			this.importDNP3MenuItem.Image = global::CommsEditor.Properties.Resources.FM_DNP31;
			this.importDNP3MenuItem.Name = "importDNP3MenuItem";
			this.importDNP3MenuItem.Size = new System.Drawing.Size(192, 22);
			this.importDNP3MenuItem.Text = "&Import DNP3";
			this.importDNP3MenuItem.Click += new System.EventHandler(this.importDNP3MenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Enabled = false;
			this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.saveToolStripMenuItem.Text = "&Save";
			this.saveToolStripMenuItem.ToolTipText = "Save the current file";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Enabled = false;
			this.saveAsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAsToolStripMenuItem.Image")));
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
						| System.Windows.Forms.Keys.S)));
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.saveAsToolStripMenuItem.Text = "Save &As";
			this.saveAsToolStripMenuItem.ToolTipText = "Save the file and provide a location";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(189, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.ToolTipText = "Exit the application";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.toolStripMenuItem7,
            this.enableAllToolStripMenuItem,
            this.disableAllToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// undoToolStripMenuItem
			// 
			this.undoToolStripMenuItem.Enabled = false;
			this.undoToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("undoToolStripMenuItem.Image")));
			this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
			this.undoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.undoToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.undoToolStripMenuItem.Text = "&Undo";
			this.undoToolStripMenuItem.ToolTipText = "Undo the last change";
			this.undoToolStripMenuItem.Click += new System.EventHandler(this.UndoMenuItem_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(145, 6);
			// 
			// enableAllToolStripMenuItem
			// 
			this.enableAllToolStripMenuItem.Name = "enableAllToolStripMenuItem";
			this.enableAllToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.enableAllToolStripMenuItem.Text = "Enable All";
			this.enableAllToolStripMenuItem.ToolTipText = "Enable all rows";
			this.enableAllToolStripMenuItem.Click += new System.EventHandler(this.EnableAllMenuItem_Click);
			// 
			// disableAllToolStripMenuItem
			// 
			this.disableAllToolStripMenuItem.Name = "disableAllToolStripMenuItem";
			this.disableAllToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.disableAllToolStripMenuItem.Text = "Disable All";
			this.disableAllToolStripMenuItem.ToolTipText = "Disable all rows";
			this.disableAllToolStripMenuItem.Click += new System.EventHandler(this.DisableAllMenuItem_Click);
			// 
			// relayToolStripMenuItem
			// 
			this.relayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getDataToolStripMenuItem,
            this.sendDataToolStripMenuItem,
            this.toolStripMenuItem4,
            this.restartRelayToolStripMenuItem,
            this.resetRelayToolStripMenuItem});
			this.relayToolStripMenuItem.Enabled = false;
			this.relayToolStripMenuItem.Name = "relayToolStripMenuItem";
			this.relayToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
			this.relayToolStripMenuItem.Text = "&Relay";
			// 
			// getDataToolStripMenuItem
			// 
			this.getDataToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("getDataToolStripMenuItem.Image")));
			this.getDataToolStripMenuItem.Name = "getDataToolStripMenuItem";
			this.getDataToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.getDataToolStripMenuItem.Text = "&Get Data";
			this.getDataToolStripMenuItem.ToolTipText = "Get data from the connected relay";
			this.getDataToolStripMenuItem.Click += new System.EventHandler(this.GetDataMenuItem_Click);
			// 
			// sendDataToolStripMenuItem
			// 
			this.sendDataToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("sendDataToolStripMenuItem.Image")));
			this.sendDataToolStripMenuItem.Name = "sendDataToolStripMenuItem";
			this.sendDataToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.sendDataToolStripMenuItem.Text = "&Send Data";
			this.sendDataToolStripMenuItem.ToolTipText = "Send the current file to the connected relay";
			this.sendDataToolStripMenuItem.Click += new System.EventHandler(this.SendAllMenuItem_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(161, 6);
			// 
			// restartRelayToolStripMenuItem
			// 
			this.restartRelayToolStripMenuItem.Name = "restartRelayToolStripMenuItem";
			this.restartRelayToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.restartRelayToolStripMenuItem.Text = "&Restart Relay";
			this.restartRelayToolStripMenuItem.ToolTipText = "Restart the relay";
			this.restartRelayToolStripMenuItem.Click += new System.EventHandler(this.RestartRelayMenuItem_Click);
			// 
			// resetRelayToolStripMenuItem
			// 
			this.resetRelayToolStripMenuItem.Name = "resetRelayToolStripMenuItem";
			this.resetRelayToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
			this.resetRelayToolStripMenuItem.Text = "Get Default Files";
			this.resetRelayToolStripMenuItem.ToolTipText = "Get the default files from the relays SYSTEM folder";
			this.resetRelayToolStripMenuItem.Click += new System.EventHandler(this.GetDefaultFiles_Click);
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontToolStripMenuItem,
            this.themeToolStripMenuItem,
            this.toolStripMenuItem12,
            this.checkRelayOnLoadToolStripMenuItem,
            this.toolStripMenuItem5,
            this.saveOptionsToolStripMenuItem});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
			this.optionsToolStripMenuItem.Text = "&Options";
			// 
			// fontToolStripMenuItem
			// 
			this.fontToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("fontToolStripMenuItem.Image")));
			this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
			this.fontToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.fontToolStripMenuItem.Text = "&Font";
			this.fontToolStripMenuItem.ToolTipText = "Change the Grid Font";
			this.fontToolStripMenuItem.Click += new System.EventHandler(this.FontMenuItem_Click);
			// 
			// themeToolStripMenuItem
			// 
			this.themeToolStripMenuItem.Name = "themeToolStripMenuItem";
			this.themeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.themeToolStripMenuItem.Text = "&Properties";
			this.themeToolStripMenuItem.Click += new System.EventHandler(this.PropertiesMenuItem_Click);
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			this.toolStripMenuItem12.Size = new System.Drawing.Size(182, 6);
			// 
			// checkRelayOnLoadToolStripMenuItem
			// 
			this.checkRelayOnLoadToolStripMenuItem.CheckOnClick = true;
			this.checkRelayOnLoadToolStripMenuItem.Name = "checkRelayOnLoadToolStripMenuItem";
			this.checkRelayOnLoadToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.checkRelayOnLoadToolStripMenuItem.Text = "Check Relay on Load";
			this.checkRelayOnLoadToolStripMenuItem.Click += new System.EventHandler(this.CheckRelayOnLoadMenuItem_Click);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(182, 6);
			// 
			// saveOptionsToolStripMenuItem
			// 
			this.saveOptionsToolStripMenuItem.Name = "saveOptionsToolStripMenuItem";
			this.saveOptionsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
			this.saveOptionsToolStripMenuItem.Text = "&Save Options";
			this.saveOptionsToolStripMenuItem.ToolTipText = "Save the current display options";
			this.saveOptionsToolStripMenuItem.Click += new System.EventHandler(this.SaveOptionsMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentToolStripMenuItem,
            this.toolStripMenuItem6,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// contentToolStripMenuItem
			// 
			this.contentToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("contentToolStripMenuItem.Image")));
			this.contentToolStripMenuItem.Name = "contentToolStripMenuItem";
			this.contentToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
			this.contentToolStripMenuItem.Text = "&Contents";
			this.contentToolStripMenuItem.ToolTipText = "Help with the Comms Editor";
			this.contentToolStripMenuItem.Click += new System.EventHandler(this.ContentMenuItem_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(126, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aboutToolStripMenuItem.Image")));
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.ToolTipText = "About the Comms Editor";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutMenuItem_Click);
			// 
			// binoutDataGrid
			// 
			this.binoutDataGrid.AllowUserToAddRows = false;
			this.binoutDataGrid.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.binoutDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.binoutDataGrid.ColumnHeadersHeight = 40;
			this.binoutDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DNP3_BOut_Num,
            this.DNP3_BOut_Class,
            this.DNP3_BOut_ClassVal,
            this.DNP3_BOut_StatVar,
            this.DNP3_BOut_EventVar,
            this.DNP3_BOut_FUN,
            this.DNP3_BOut_INF,
            this.DNP3_BOut_Invert,
            this.DNP3_BOut_Crob,
            this.DNP3_BOut_CrobVal,
            this.DNP3_BOut_CrobOpts,
            this.DNP3_BOut_Enabled,
            this.DNP3_BOut_Comment,
            this.DNP3_BOut_LineNum});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.NullValue = null;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.binoutDataGrid.DefaultCellStyle = dataGridViewCellStyle2;
			this.binoutDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.binoutDataGrid, "BinaryOutput.htm");
			this.HelpProvider.SetHelpNavigator(this.binoutDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpProvider.SetHelpString(this.binoutDataGrid, "");
			this.binoutDataGrid.Location = new System.Drawing.Point(3, 3);
			this.binoutDataGrid.Name = "binoutDataGrid";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.binoutDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.HelpProvider.SetShowHelp(this.binoutDataGrid, true);
			this.binoutDataGrid.Size = new System.Drawing.Size(906, 551);
			this.binoutDataGrid.TabIndex = 2;
			this.binoutDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.CellBeginEdit);
			this.binoutDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellEditEnd);
			this.binoutDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AnyGrid_CellClick);
			this.binoutDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGrid_DataError);
			this.binoutDataGrid.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.AllGrid_ColumnWidthChanged);
			// 
			// DNP3_BOut_Num
			// 
			dataGridViewCellStyle4.Format = "N0";
			dataGridViewCellStyle4.NullValue = null;
			this.DNP3_BOut_Num.DefaultCellStyle = dataGridViewCellStyle4;
			this.DNP3_BOut_Num.HeaderText = "DNP3 #";
			this.DNP3_BOut_Num.Name = "DNP3_BOut_Num";
			this.DNP3_BOut_Num.Width = 50;
			// 
			// DNP3_BOut_Class
			// 
			this.DNP3_BOut_Class.HeaderText = "CLASS";
			this.DNP3_BOut_Class.Name = "DNP3_BOut_Class";
			this.DNP3_BOut_Class.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_Class.Width = 110;
			// 
			// DNP3_BOut_ClassVal
			// 
			this.DNP3_BOut_ClassVal.HeaderText = "Class Value";
			this.DNP3_BOut_ClassVal.Name = "DNP3_BOut_ClassVal";
			this.DNP3_BOut_ClassVal.Visible = false;
			// 
			// DNP3_BOut_StatVar
			// 
			this.DNP3_BOut_StatVar.HeaderText = "Static Obj10.VAR";
			this.DNP3_BOut_StatVar.Items.AddRange(new object[] {
            "1",
            "2"});
			this.DNP3_BOut_StatVar.Name = "DNP3_BOut_StatVar";
			this.DNP3_BOut_StatVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_StatVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BOut_StatVar.Width = 70;
			// 
			// DNP3_BOut_EventVar
			// 
			this.DNP3_BOut_EventVar.HeaderText = "Event Obj11.VAR";
			this.DNP3_BOut_EventVar.Items.AddRange(new object[] {
            "1",
            "2"});
			this.DNP3_BOut_EventVar.Name = "DNP3_BOut_EventVar";
			this.DNP3_BOut_EventVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_EventVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BOut_EventVar.Width = 70;
			// 
			// DNP3_BOut_FUN
			// 
			this.DNP3_BOut_FUN.HeaderText = "IEC FUN";
			this.DNP3_BOut_FUN.Name = "DNP3_BOut_FUN";
			this.DNP3_BOut_FUN.ReadOnly = true;
			this.DNP3_BOut_FUN.Visible = false;
			this.DNP3_BOut_FUN.Width = 40;
			// 
			// DNP3_BOut_INF
			// 
			this.DNP3_BOut_INF.HeaderText = "IEC INF";
			this.DNP3_BOut_INF.Name = "DNP3_BOut_INF";
			this.DNP3_BOut_INF.ReadOnly = true;
			this.DNP3_BOut_INF.Visible = false;
			this.DNP3_BOut_INF.Width = 40;
			// 
			// DNP3_BOut_Invert
			// 
			this.DNP3_BOut_Invert.HeaderText = "INVERT";
			this.DNP3_BOut_Invert.Items.AddRange(new object[] {
            "True",
            "False"});
			this.DNP3_BOut_Invert.Name = "DNP3_BOut_Invert";
			this.DNP3_BOut_Invert.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_Invert.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BOut_Invert.Width = 70;
			// 
			// DNP3_BOut_Crob
			// 
			this.DNP3_BOut_Crob.HeaderText = "CROB MASK";
			this.DNP3_BOut_Crob.Name = "DNP3_BOut_Crob";
			this.DNP3_BOut_Crob.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_Crob.Width = 250;
			// 
			// DNP3_BOut_CrobVal
			// 
			this.DNP3_BOut_CrobVal.HeaderText = "Crob Value";
			this.DNP3_BOut_CrobVal.Name = "DNP3_BOut_CrobVal";
			this.DNP3_BOut_CrobVal.Visible = false;
			// 
			// DNP3_BOut_CrobOpts
			// 
			this.DNP3_BOut_CrobOpts.HeaderText = "Crob Options";
			this.DNP3_BOut_CrobOpts.Name = "DNP3_BOut_CrobOpts";
			this.DNP3_BOut_CrobOpts.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BOut_CrobOpts.Visible = false;
			// 
			// DNP3_BOut_Enabled
			// 
			this.DNP3_BOut_Enabled.HeaderText = "Enabled";
			this.DNP3_BOut_Enabled.Name = "DNP3_BOut_Enabled";
			// 
			// DNP3_BOut_Comment
			// 
			this.DNP3_BOut_Comment.HeaderText = "Description";
			this.DNP3_BOut_Comment.Name = "DNP3_BOut_Comment";
			this.DNP3_BOut_Comment.ReadOnly = true;
			// 
			// DNP3_BOut_LineNum
			// 
			this.DNP3_BOut_LineNum.HeaderText = "LineNumber";
			this.DNP3_BOut_LineNum.Name = "DNP3_BOut_LineNum";
			this.DNP3_BOut_LineNum.ReadOnly = true;
			this.DNP3_BOut_LineNum.Visible = false;
			// 
			// OpenFileDialog
			// 
			this.OpenFileDialog.Filter = "Comms Files (RPDC) | *RPDC";
			// 
			// SaveFileDialog
			// 
			this.SaveFileDialog.DefaultExt = "RPDC";
			this.SaveFileDialog.Filter = "Comms Files (.RPDC) | *.RPDC";
			// 
			// ToolStrip
			// 
			this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStrip,
            this.saveToolStrip,
            this.toolStripSeparator2,
            this.GetDataButton,
            this.SendDataButton});
			this.ToolStrip.Location = new System.Drawing.Point(0, 24);
			this.ToolStrip.Name = "ToolStrip";
			this.ToolStrip.Size = new System.Drawing.Size(1061, 25);
			this.ToolStrip.TabIndex = 4;
			this.ToolStrip.Text = "toolStrip1";
			// 
			// openToolStrip
			// 
			this.openToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("openToolStrip.Image")));
			this.openToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.openToolStrip.Name = "openToolStrip";
			this.openToolStrip.Size = new System.Drawing.Size(23, 22);
			this.openToolStrip.ToolTipText = "Open a Comms File";
			this.openToolStrip.Click += new System.EventHandler(this.OpenMenuItem_Click);
			// 
			// saveToolStrip
			// 
			this.saveToolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.saveToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveToolStrip.Enabled = false;
			this.saveToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStrip.Image")));
			this.saveToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveToolStrip.Name = "saveToolStrip";
			this.saveToolStrip.Size = new System.Drawing.Size(23, 22);
			this.saveToolStrip.Text = "toolStripButton1";
			this.saveToolStrip.ToolTipText = "Save Current File";
			this.saveToolStrip.Click += new System.EventHandler(this.SaveMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// GetDataButton
			// 
			this.GetDataButton.Enabled = false;
			this.GetDataButton.Image = ((System.Drawing.Image)(resources.GetObject("GetDataButton.Image")));
			this.GetDataButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.GetDataButton.Name = "GetDataButton";
			this.GetDataButton.Size = new System.Drawing.Size(70, 22);
			this.GetDataButton.Text = "Get Data";
			this.GetDataButton.ToolTipText = "Get Data from the relay";
			this.GetDataButton.Click += new System.EventHandler(this.GetDataMenuItem_Click);
			// 
			// SendDataButton
			// 
			this.SendDataButton.Enabled = false;
			this.SendDataButton.Image = ((System.Drawing.Image)(resources.GetObject("SendDataButton.Image")));
			this.SendDataButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.SendDataButton.Name = "SendDataButton";
			this.SendDataButton.Size = new System.Drawing.Size(77, 22);
			this.SendDataButton.Text = "&Send Data";
			this.SendDataButton.ToolTipText = "Send Data to the relay";
			this.SendDataButton.Click += new System.EventHandler(this.SendAllMenuItem_Click);
			// 
			// DNP3TabControl
			// 
			this.DNP3TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.DNP3TabControl.Controls.Add(this.binoutTabPage);
			this.DNP3TabControl.Controls.Add(this.bininpTabPage);
			this.DNP3TabControl.Controls.Add(this.anainpTabPage);
			this.DNP3TabControl.Location = new System.Drawing.Point(0, 49);
			this.DNP3TabControl.Name = "DNP3TabControl";
			this.DNP3TabControl.SelectedIndex = 0;
			this.DNP3TabControl.Size = new System.Drawing.Size(920, 583);
			this.DNP3TabControl.TabIndex = 5;
			// 
			// binoutTabPage
			// 
			this.binoutTabPage.Controls.Add(this.binoutDataGrid);
			this.binoutTabPage.Location = new System.Drawing.Point(4, 22);
			this.binoutTabPage.Name = "binoutTabPage";
			this.binoutTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.binoutTabPage.Size = new System.Drawing.Size(912, 557);
			this.binoutTabPage.TabIndex = 0;
			this.binoutTabPage.Text = "Binary Output";
			this.binoutTabPage.UseVisualStyleBackColor = true;
			// 
			// bininpTabPage
			// 
			this.bininpTabPage.Controls.Add(this.bininpDataGrid);
			this.bininpTabPage.Location = new System.Drawing.Point(4, 22);
			this.bininpTabPage.Name = "bininpTabPage";
			this.bininpTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.bininpTabPage.Size = new System.Drawing.Size(912, 557);
			this.bininpTabPage.TabIndex = 1;
			this.bininpTabPage.Text = "Binary Input";
			this.bininpTabPage.UseVisualStyleBackColor = true;
			// 
			// bininpDataGrid
			// 
			this.bininpDataGrid.AllowUserToAddRows = false;
			this.bininpDataGrid.AllowUserToDeleteRows = false;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.bininpDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.bininpDataGrid.ColumnHeadersHeight = 40;
			this.bininpDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DNP3_BInp_Num,
            this.DNP3_BInp_Class,
            this.DNP3_BInp_ClassVal,
            this.DNP3_BInp_StatVar,
            this.DNP3_BInp_EventVar,
            this.DNP3_BInp_FUN,
            this.DNP3_BInp_INF,
            this.DNP3_BInp_Invert,
            this.DNP3_BInp_Enabled,
            this.DNP3_BInp_Comments,
            this.DNP3_BInp_LineNum});
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.bininpDataGrid.DefaultCellStyle = dataGridViewCellStyle6;
			this.bininpDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.bininpDataGrid, "BinaryInput.htm");
			this.HelpProvider.SetHelpNavigator(this.bininpDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.bininpDataGrid.Location = new System.Drawing.Point(3, 3);
			this.bininpDataGrid.Name = "bininpDataGrid";
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.bininpDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.HelpProvider.SetShowHelp(this.bininpDataGrid, true);
			this.bininpDataGrid.Size = new System.Drawing.Size(906, 551);
			this.bininpDataGrid.TabIndex = 0;
			this.bininpDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.CellBeginEdit);
			this.bininpDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellEditEnd);
			this.bininpDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AnyGrid_CellClick);
			this.bininpDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGrid_DataError);
			this.bininpDataGrid.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.AllGrid_ColumnWidthChanged);
			// 
			// DNP3_BInp_Num
			// 
			this.DNP3_BInp_Num.HeaderText = "DNP3 #";
			this.DNP3_BInp_Num.Name = "DNP3_BInp_Num";
			this.DNP3_BInp_Num.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BInp_Num.Width = 50;
			// 
			// DNP3_BInp_Class
			// 
			this.DNP3_BInp_Class.HeaderText = "CLASS";
			this.DNP3_BInp_Class.Name = "DNP3_BInp_Class";
			this.DNP3_BInp_Class.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BInp_Class.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BInp_Class.Width = 110;
			// 
			// DNP3_BInp_ClassVal
			// 
			this.DNP3_BInp_ClassVal.HeaderText = "Class Value";
			this.DNP3_BInp_ClassVal.Name = "DNP3_BInp_ClassVal";
			this.DNP3_BInp_ClassVal.Visible = false;
			// 
			// DNP3_BInp_StatVar
			// 
			this.DNP3_BInp_StatVar.HeaderText = "Static Obj1.VAR";
			this.DNP3_BInp_StatVar.Items.AddRange(new object[] {
            "1",
            "2"});
			this.DNP3_BInp_StatVar.Name = "DNP3_BInp_StatVar";
			this.DNP3_BInp_StatVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BInp_StatVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BInp_StatVar.Width = 70;
			// 
			// DNP3_BInp_EventVar
			// 
			this.DNP3_BInp_EventVar.HeaderText = "Event Obj2.VAR";
			this.DNP3_BInp_EventVar.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
			this.DNP3_BInp_EventVar.Name = "DNP3_BInp_EventVar";
			this.DNP3_BInp_EventVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BInp_EventVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BInp_EventVar.Width = 70;
			// 
			// DNP3_BInp_FUN
			// 
			this.DNP3_BInp_FUN.HeaderText = "IEC FUN";
			this.DNP3_BInp_FUN.Name = "DNP3_BInp_FUN";
			this.DNP3_BInp_FUN.ReadOnly = true;
			this.DNP3_BInp_FUN.Visible = false;
			this.DNP3_BInp_FUN.Width = 40;
			// 
			// DNP3_BInp_INF
			// 
			this.DNP3_BInp_INF.HeaderText = "IEC INF";
			this.DNP3_BInp_INF.Name = "DNP3_BInp_INF";
			this.DNP3_BInp_INF.ReadOnly = true;
			this.DNP3_BInp_INF.Visible = false;
			this.DNP3_BInp_INF.Width = 40;
			// 
			// DNP3_BInp_Invert
			// 
			this.DNP3_BInp_Invert.HeaderText = "Invert";
			this.DNP3_BInp_Invert.Items.AddRange(new object[] {
            "True",
            "False"});
			this.DNP3_BInp_Invert.Name = "DNP3_BInp_Invert";
			this.DNP3_BInp_Invert.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_BInp_Invert.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_BInp_Invert.Width = 70;
			// 
			// DNP3_BInp_Enabled
			// 
			this.DNP3_BInp_Enabled.HeaderText = "Enabled";
			this.DNP3_BInp_Enabled.Name = "DNP3_BInp_Enabled";
			// 
			// DNP3_BInp_Comments
			// 
			this.DNP3_BInp_Comments.HeaderText = "Description";
			this.DNP3_BInp_Comments.Name = "DNP3_BInp_Comments";
			this.DNP3_BInp_Comments.ReadOnly = true;
			// 
			// DNP3_BInp_LineNum
			// 
			this.DNP3_BInp_LineNum.HeaderText = "LINE #";
			this.DNP3_BInp_LineNum.Name = "DNP3_BInp_LineNum";
			this.DNP3_BInp_LineNum.ReadOnly = true;
			this.DNP3_BInp_LineNum.Visible = false;
			// 
			// anainpTabPage
			// 
			this.anainpTabPage.Controls.Add(this.anainpDataGrid);
			this.anainpTabPage.Location = new System.Drawing.Point(4, 22);
			this.anainpTabPage.Name = "anainpTabPage";
			this.anainpTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.anainpTabPage.Size = new System.Drawing.Size(912, 557);
			this.anainpTabPage.TabIndex = 2;
			this.anainpTabPage.Text = "Analogue Input";
			this.anainpTabPage.UseVisualStyleBackColor = true;
			// 
			// anainpDataGrid
			// 
			this.anainpDataGrid.AllowUserToAddRows = false;
			this.anainpDataGrid.AllowUserToDeleteRows = false;
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.anainpDataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
			this.anainpDataGrid.ColumnHeadersHeight = 40;
			this.anainpDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DNP3_AInp_Num,
            this.DNP3_AInp_Class,
            this.DNP3_AInp_ClassVal,
            this.DNP3_AInp_StatVar,
            this.DNP3_AInp_EventVar,
            this.DNP3_AInp_Offset,
            this.DNP3_AInp_InstName,
            this.DNP3_AInp_Multiplier,
            this.DNP3_AInp_Deadband,
            this.DNP3_AInp_Percent,
            this.DNP3_AInp_FUN,
            this.DNP3_AInp_INF,
            this.DNP3_AInp_Enabled,
            this.DNP3_AInp_Comments,
            this.DNP3_AInp_LineNum});
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.anainpDataGrid.DefaultCellStyle = dataGridViewCellStyle9;
			this.anainpDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.anainpDataGrid, "AnalogueInput.htm");
			this.HelpProvider.SetHelpNavigator(this.anainpDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.anainpDataGrid.Location = new System.Drawing.Point(3, 3);
			this.anainpDataGrid.Name = "anainpDataGrid";
			dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.anainpDataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle10;
			this.HelpProvider.SetShowHelp(this.anainpDataGrid, true);
			this.anainpDataGrid.Size = new System.Drawing.Size(906, 551);
			this.anainpDataGrid.TabIndex = 0;
			this.anainpDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.CellBeginEdit);
			this.anainpDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellEditEnd);
			this.anainpDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.AnyGrid_CellClick);
			this.anainpDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGrid_DataError);
			this.anainpDataGrid.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.AllGrid_ColumnWidthChanged);
			// 
			// ModbusPanel
			// 
			this.ModbusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.ModbusPanel.Controls.Add(this.ModbusTabControl);
			this.ModbusPanel.Location = new System.Drawing.Point(0, 49);
			this.ModbusPanel.Name = "ModbusPanel";
			this.ModbusPanel.Size = new System.Drawing.Size(920, 583);
			this.ModbusPanel.TabIndex = 9;
			this.ModbusPanel.Visible = false;
			// 
			// ModbusTabControl
			// 
			this.ModbusTabControl.Controls.Add(this.CoilsTabPage);
			this.ModbusTabControl.Controls.Add(this.InputsTabPage);
			this.ModbusTabControl.Controls.Add(this.InputRegTabPage);
			this.ModbusTabControl.Controls.Add(this.HoldingRegTabPage);
			this.ModbusTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ModbusTabControl.Location = new System.Drawing.Point(0, 0);
			this.ModbusTabControl.Name = "ModbusTabControl";
			this.ModbusTabControl.SelectedIndex = 0;
			this.ModbusTabControl.Size = new System.Drawing.Size(920, 583);
			this.ModbusTabControl.TabIndex = 0;
			// 
			// CoilsTabPage
			// 
			this.CoilsTabPage.Controls.Add(this.CoilsDataGrid);
			this.CoilsTabPage.Location = new System.Drawing.Point(4, 22);
			this.CoilsTabPage.Name = "CoilsTabPage";
			this.CoilsTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.CoilsTabPage.Size = new System.Drawing.Size(912, 557);
			this.CoilsTabPage.TabIndex = 0;
			this.CoilsTabPage.Text = "Coils";
			this.CoilsTabPage.UseVisualStyleBackColor = true;
			// 
			// CoilsDataGrid
			// 
			this.CoilsDataGrid.AllowUserToAddRows = false;
			this.CoilsDataGrid.AllowUserToDeleteRows = false;
			this.CoilsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.CoilsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Coils_MBAddress,
            this.MB_C_IECFUN,
            this.MB_C_IECINF,
            this.MB_C_Description,
            this.MB_C_FileLine});
			this.CoilsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.CoilsDataGrid, "MODBUSDefinitions.htm");
			this.HelpProvider.SetHelpNavigator(this.CoilsDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.CoilsDataGrid.Location = new System.Drawing.Point(3, 3);
			this.CoilsDataGrid.Name = "CoilsDataGrid";
			this.HelpProvider.SetShowHelp(this.CoilsDataGrid, true);
			this.CoilsDataGrid.Size = new System.Drawing.Size(906, 551);
			this.CoilsDataGrid.TabIndex = 0;
			this.CoilsDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.CoilsOrInputs_CellBeginEdit);
			this.CoilsDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CoilsOrInputs_CellEndEdit);
			// 
			// Coils_MBAddress
			// 
			this.Coils_MBAddress.HeaderText = "MODBUS Address";
			this.Coils_MBAddress.Name = "Coils_MBAddress";
			// 
			// MB_C_IECFUN
			// 
			this.MB_C_IECFUN.HeaderText = "IEC FUN";
			this.MB_C_IECFUN.Name = "MB_C_IECFUN";
			this.MB_C_IECFUN.ReadOnly = true;
			this.MB_C_IECFUN.Visible = false;
			// 
			// MB_C_IECINF
			// 
			this.MB_C_IECINF.HeaderText = "IEC INF";
			this.MB_C_IECINF.Name = "MB_C_IECINF";
			this.MB_C_IECINF.ReadOnly = true;
			this.MB_C_IECINF.Visible = false;
			// 
			// MB_C_Description
			// 
			this.MB_C_Description.HeaderText = "Description";
			this.MB_C_Description.Name = "MB_C_Description";
			this.MB_C_Description.ReadOnly = true;
			// 
			// MB_C_FileLine
			// 
			this.MB_C_FileLine.HeaderText = "FileLine";
			this.MB_C_FileLine.Name = "MB_C_FileLine";
			this.MB_C_FileLine.ReadOnly = true;
			this.MB_C_FileLine.Visible = false;
			// 
			// InputsTabPage
			// 
			this.InputsTabPage.Controls.Add(this.InputsDataGrid);
			this.InputsTabPage.Location = new System.Drawing.Point(4, 22);
			this.InputsTabPage.Name = "InputsTabPage";
			this.InputsTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.InputsTabPage.Size = new System.Drawing.Size(912, 557);
			this.InputsTabPage.TabIndex = 1;
			this.InputsTabPage.Text = "Inputs";
			this.InputsTabPage.UseVisualStyleBackColor = true;
			// 
			// InputsDataGrid
			// 
			this.InputsDataGrid.AllowUserToAddRows = false;
			this.InputsDataGrid.AllowUserToDeleteRows = false;
			this.InputsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.InputsDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MB_I_Address,
            this.MB_I_IECFUN,
            this.MB_I_IECINF,
            this.MB_I_Comments,
            this.MB_I_FileLine});
			this.InputsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.InputsDataGrid, "MODBUSDefinitions.htm");
			this.HelpProvider.SetHelpNavigator(this.InputsDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.InputsDataGrid.Location = new System.Drawing.Point(3, 3);
			this.InputsDataGrid.Name = "InputsDataGrid";
			this.HelpProvider.SetShowHelp(this.InputsDataGrid, true);
			this.InputsDataGrid.Size = new System.Drawing.Size(906, 551);
			this.InputsDataGrid.TabIndex = 0;
			this.InputsDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.CoilsOrInputs_CellBeginEdit);
			this.InputsDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CoilsOrInputs_CellEndEdit);
			// 
			// MB_I_Address
			// 
			this.MB_I_Address.HeaderText = "MODBUS Address";
			this.MB_I_Address.Name = "MB_I_Address";
			// 
			// MB_I_IECFUN
			// 
			this.MB_I_IECFUN.HeaderText = "IEC FUN";
			this.MB_I_IECFUN.Name = "MB_I_IECFUN";
			this.MB_I_IECFUN.ReadOnly = true;
			this.MB_I_IECFUN.Visible = false;
			// 
			// MB_I_IECINF
			// 
			this.MB_I_IECINF.HeaderText = "IEC INF";
			this.MB_I_IECINF.Name = "MB_I_IECINF";
			this.MB_I_IECINF.ReadOnly = true;
			this.MB_I_IECINF.Visible = false;
			// 
			// MB_I_Comments
			// 
			this.MB_I_Comments.HeaderText = "Description";
			this.MB_I_Comments.Name = "MB_I_Comments";
			this.MB_I_Comments.ReadOnly = true;
			// 
			// MB_I_FileLine
			// 
			this.MB_I_FileLine.HeaderText = "FileLine";
			this.MB_I_FileLine.Name = "MB_I_FileLine";
			this.MB_I_FileLine.ReadOnly = true;
			this.MB_I_FileLine.Visible = false;
			// 
			// InputRegTabPage
			// 
			this.InputRegTabPage.Controls.Add(this.InputRegDataGrid);
			this.InputRegTabPage.Location = new System.Drawing.Point(4, 22);
			this.InputRegTabPage.Name = "InputRegTabPage";
			this.InputRegTabPage.Size = new System.Drawing.Size(912, 557);
			this.InputRegTabPage.TabIndex = 2;
			this.InputRegTabPage.Text = "Input Registers";
			this.InputRegTabPage.UseVisualStyleBackColor = true;
			// 
			// InputRegDataGrid
			// 
			this.InputRegDataGrid.AllowUserToAddRows = false;
			this.InputRegDataGrid.AllowUserToDeleteRows = false;
			this.InputRegDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.InputRegDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MB_IR_Address,
            this.MB_IR_Offset,
            this.MB_IR_InstName,
            this.MB_IR_InstFormat,
            this.MB_IR_NumReg,
            this.MB_IR_Comments,
            this.MB_IR_FileLine});
			this.InputRegDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.InputRegDataGrid, "MODBUSDefinitions.htm");
			this.HelpProvider.SetHelpNavigator(this.InputRegDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.InputRegDataGrid.Location = new System.Drawing.Point(0, 0);
			this.InputRegDataGrid.Name = "InputRegDataGrid";
			this.HelpProvider.SetShowHelp(this.InputRegDataGrid, true);
			this.InputRegDataGrid.Size = new System.Drawing.Size(912, 557);
			this.InputRegDataGrid.TabIndex = 0;
			this.InputRegDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.InputRegOrHolding_CellBeginEdit);
			this.InputRegDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.InputRegOrHolding_CellEndEdit);
			this.InputRegDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError_Event);
			// 
			// MB_IR_Address
			// 
			this.MB_IR_Address.HeaderText = "MODBUS Address";
			this.MB_IR_Address.Name = "MB_IR_Address";
			// 
			// MB_IR_Offset
			// 
			this.MB_IR_Offset.HeaderText = "Offset";
			this.MB_IR_Offset.Name = "MB_IR_Offset";
			this.MB_IR_Offset.Visible = false;
			// 
			// MB_IR_InstName
			// 
			this.MB_IR_InstName.HeaderText = "Instrument Name";
			this.MB_IR_InstName.Name = "MB_IR_InstName";
			this.MB_IR_InstName.ReadOnly = true;
			// 
			// MB_IR_InstFormat
			// 
			this.MB_IR_InstFormat.AutoComplete = false;
			this.MB_IR_InstFormat.HeaderText = "Instrument Format";
			this.MB_IR_InstFormat.Items.AddRange(new object[] {
            "FLOAT_IEEE_754",
            "FP_32BITS_3DP",
            "UINT16",
            "UINT32",
            "STR32",
            "STR64"});
			this.MB_IR_InstFormat.MaxDropDownItems = 20;
			this.MB_IR_InstFormat.Name = "MB_IR_InstFormat";
			this.MB_IR_InstFormat.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.MB_IR_InstFormat.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.MB_IR_InstFormat.Width = 150;
			// 
			// MB_IR_NumReg
			// 
			this.MB_IR_NumReg.HeaderText = "Number of Registers";
			this.MB_IR_NumReg.Name = "MB_IR_NumReg";
			this.MB_IR_NumReg.ReadOnly = true;
			this.MB_IR_NumReg.Visible = false;
			// 
			// MB_IR_Comments
			// 
			this.MB_IR_Comments.HeaderText = "Description";
			this.MB_IR_Comments.Name = "MB_IR_Comments";
			this.MB_IR_Comments.ReadOnly = true;
			// 
			// MB_IR_FileLine
			// 
			this.MB_IR_FileLine.HeaderText = "FileLine";
			this.MB_IR_FileLine.Name = "MB_IR_FileLine";
			this.MB_IR_FileLine.ReadOnly = true;
			this.MB_IR_FileLine.Visible = false;
			// 
			// HoldingRegTabPage
			// 
			this.HoldingRegTabPage.Controls.Add(this.HoldingRegDataGrid);
			this.HoldingRegTabPage.Location = new System.Drawing.Point(4, 22);
			this.HoldingRegTabPage.Name = "HoldingRegTabPage";
			this.HoldingRegTabPage.Size = new System.Drawing.Size(912, 557);
			this.HoldingRegTabPage.TabIndex = 3;
			this.HoldingRegTabPage.Text = "Holding Registers";
			this.HoldingRegTabPage.UseVisualStyleBackColor = true;
			// 
			// HoldingRegDataGrid
			// 
			this.HoldingRegDataGrid.AllowUserToAddRows = false;
			this.HoldingRegDataGrid.AllowUserToDeleteRows = false;
			this.HoldingRegDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.HoldingRegDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MB_H_Address,
            this.MB_H_Offset,
            this.MB_H_InstName,
            this.MB_H_InstFormat,
            this.MB_H_NumReg,
            this.MB_H_Comments,
            this.MB_H_FileLine});
			this.HoldingRegDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.HoldingRegDataGrid, "MODBUSDefinitions.htm");
			this.HelpProvider.SetHelpNavigator(this.HoldingRegDataGrid, System.Windows.Forms.HelpNavigator.Topic);
			this.HoldingRegDataGrid.Location = new System.Drawing.Point(0, 0);
			this.HoldingRegDataGrid.Name = "HoldingRegDataGrid";
			this.HelpProvider.SetShowHelp(this.HoldingRegDataGrid, true);
			this.HoldingRegDataGrid.Size = new System.Drawing.Size(912, 557);
			this.HoldingRegDataGrid.TabIndex = 0;
			this.HoldingRegDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.InputRegOrHolding_CellBeginEdit);
			this.HoldingRegDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.InputRegOrHolding_CellEndEdit);
			this.HoldingRegDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError_Event);
			// 
			// MB_H_Address
			// 
			this.MB_H_Address.HeaderText = "MODBUS Address";
			this.MB_H_Address.Name = "MB_H_Address";
			// 
			// MB_H_Offset
			// 
			this.MB_H_Offset.HeaderText = "Offset";
			this.MB_H_Offset.Name = "MB_H_Offset";
			this.MB_H_Offset.Visible = false;
			// 
			// MB_H_InstName
			// 
			this.MB_H_InstName.HeaderText = "Instrument Name";
			this.MB_H_InstName.Name = "MB_H_InstName";
			this.MB_H_InstName.ReadOnly = true;
			// 
			// MB_H_InstFormat
			// 
			this.MB_H_InstFormat.HeaderText = "Instrument Format";
			this.MB_H_InstFormat.Items.AddRange(new object[] {
            "TIME_METER"});
			this.MB_H_InstFormat.Name = "MB_H_InstFormat";
			this.MB_H_InstFormat.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.MB_H_InstFormat.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.MB_H_InstFormat.Width = 150;
			// 
			// MB_H_NumReg
			// 
			this.MB_H_NumReg.HeaderText = "Number of Registers";
			this.MB_H_NumReg.Name = "MB_H_NumReg";
			this.MB_H_NumReg.ReadOnly = true;
			this.MB_H_NumReg.Visible = false;
			// 
			// MB_H_Comments
			// 
			this.MB_H_Comments.HeaderText = "Description";
			this.MB_H_Comments.Name = "MB_H_Comments";
			this.MB_H_Comments.ReadOnly = true;
			// 
			// MB_H_FileLine
			// 
			this.MB_H_FileLine.HeaderText = "FileLine";
			this.MB_H_FileLine.Name = "MB_H_FileLine";
			this.MB_H_FileLine.ReadOnly = true;
			this.MB_H_FileLine.Visible = false;
			// 
			// EVTDataGridView
			// 
			this.EVTDataGridView.AllowUserToAddRows = false;
			this.EVTDataGridView.AllowUserToDeleteRows = false;
			this.EVTDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.EVTDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EVTName,
            this.EVT_FUN,
            this.VET_IECREY,
            this.EVT_INF,
            this.EVT_COT,
            this.EVT_Type,
            this.EVT_Direction,
            this.EVT_GI,
            this.EVT_StartRelative,
            this.EVT_Enabled,
            this.EVT_DisplayText,
            this.EVT_Comments,
            this.EVT_FileLine});
			this.EVTDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HelpProvider.SetHelpKeyword(this.EVTDataGridView, "EVTDefinitions.htm");
			this.HelpProvider.SetHelpNavigator(this.EVTDataGridView, System.Windows.Forms.HelpNavigator.Topic);
			this.EVTDataGridView.Location = new System.Drawing.Point(3, 3);
			this.EVTDataGridView.Name = "EVTDataGridView";
			this.HelpProvider.SetShowHelp(this.EVTDataGridView, true);
			this.EVTDataGridView.Size = new System.Drawing.Size(906, 551);
			this.EVTDataGridView.TabIndex = 0;
			this.EVTDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.EVTDataGridView_CellBeginEdit);
			this.EVTDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.EVTDataGridView_CellEndEdit);
			// 
			// EVTName
			// 
			this.EVTName.HeaderText = "Name";
			this.EVTName.Name = "EVTName";
			this.EVTName.ReadOnly = true;
			// 
			// EVT_FUN
			// 
			this.EVT_FUN.HeaderText = "FUN";
			this.EVT_FUN.Name = "EVT_FUN";
			// 
			// VET_IECREY
			// 
			this.VET_IECREY.HeaderText = "IEC/PRINORO";
			this.VET_IECREY.Items.AddRange(new object[] {
            "IEC",
            "PRINORO"});
			this.VET_IECREY.Name = "VET_IECREY";
			this.VET_IECREY.Visible = false;
			// 
			// EVT_INF
			// 
			this.EVT_INF.HeaderText = "INF";
			this.EVT_INF.Name = "EVT_INF";
			// 
			// EVT_COT
			// 
			this.EVT_COT.HeaderText = "COT";
			this.EVT_COT.Name = "EVT_COT";
			this.EVT_COT.Visible = false;
			// 
			// EVT_Type
			// 
			this.EVT_Type.HeaderText = "Type";
			this.EVT_Type.Name = "EVT_Type";
			this.EVT_Type.Visible = false;
			// 
			// EVT_Direction
			// 
			this.EVT_Direction.HeaderText = "Direction";
			this.EVT_Direction.Name = "EVT_Direction";
			this.EVT_Direction.Visible = false;
			// 
			// EVT_GI
			// 
			this.EVT_GI.HeaderText = "GI";
			this.EVT_GI.Name = "EVT_GI";
			this.EVT_GI.Visible = false;
			// 
			// EVT_StartRelative
			// 
			this.EVT_StartRelative.HeaderText = "Start Relative";
			this.EVT_StartRelative.Name = "EVT_StartRelative";
			this.EVT_StartRelative.Visible = false;
			// 
			// EVT_Enabled
			// 
			this.EVT_Enabled.HeaderText = "Enabled";
			this.EVT_Enabled.Name = "EVT_Enabled";
			this.EVT_Enabled.Width = 50;
			// 
			// EVT_DisplayText
			// 
			this.EVT_DisplayText.HeaderText = "Display Text";
			this.EVT_DisplayText.MaxInputLength = 30;
			this.EVT_DisplayText.Name = "EVT_DisplayText";
			// 
			// EVT_Comments
			// 
			this.EVT_Comments.HeaderText = "Description";
			this.EVT_Comments.Name = "EVT_Comments";
			// 
			// EVT_FileLine
			// 
			this.EVT_FileLine.HeaderText = "File Line";
			this.EVT_FileLine.Name = "EVT_FileLine";
			this.EVT_FileLine.ReadOnly = true;
			this.EVT_FileLine.Visible = false;
			// 
			// StatusStrip
			// 
			this.StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel,
            this.CompatibilityEditLabel,
            this.ConnectionLabel});
			this.StatusStrip.Location = new System.Drawing.Point(0, 632);
			this.StatusStrip.Name = "StatusStrip";
			this.StatusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.StatusStrip.Size = new System.Drawing.Size(1061, 25);
			this.StatusStrip.TabIndex = 6;
			this.StatusStrip.Text = "statusStrip1";
			// 
			// StatusLabel
			// 
			this.StatusLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
			this.StatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this.StatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(546, 20);
			this.StatusLabel.Spring = true;
			this.StatusLabel.Text = "Ready";
			this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.StatusLabel.ToolTipText = "The current activity of the Comms Editor";
			// 
			// CompatibilityEditLabel
			// 
			this.CompatibilityEditLabel.AutoSize = false;
			this.CompatibilityEditLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
			this.CompatibilityEditLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this.CompatibilityEditLabel.Image = global::CommsEditor.Properties.Resources.close;
			this.CompatibilityEditLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.CompatibilityEditLabel.Name = "CompatibilityEditLabel";
			this.CompatibilityEditLabel.Size = new System.Drawing.Size(250, 20);
			this.CompatibilityEditLabel.Text = "Compatibility : Not Compatible";
			this.CompatibilityEditLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.CompatibilityEditLabel.ToolTipText = "Click to Check Compatibilty.";
			this.CompatibilityEditLabel.Click += new System.EventHandler(this.CompatibilityEditLabel_Click);
			// 
			// ConnectionLabel
			// 
			this.ConnectionLabel.AutoSize = false;
			this.ConnectionLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
			this.ConnectionLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this.ConnectionLabel.Image = ((System.Drawing.Image)(resources.GetObject("ConnectionLabel.Image")));
			this.ConnectionLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ConnectionLabel.Name = "ConnectionLabel";
			this.ConnectionLabel.Size = new System.Drawing.Size(250, 20);
			this.ConnectionLabel.Text = "Connection Status : Not Connected";
			this.ConnectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ConnectionLabel.ToolTipText = "The current connection status to a Siemens Protected Device.";
			// 
			// SideBar
			// 
			this.SideBar.AllowItemReorder = true;
			this.SideBar.AutoSize = false;
			this.SideBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.SideBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.SideBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DNP3StripButton,
            this.EVTStripButton,
            this.ModbusStripButton});
			this.SideBar.Location = new System.Drawing.Point(923, 49);
			this.SideBar.Name = "SideBar";
			this.SideBar.Size = new System.Drawing.Size(138, 583);
			this.SideBar.TabIndex = 7;
			this.SideBar.Text = "toolStrip2";
			// 
			// DNP3StripButton
			// 
			this.DNP3StripButton.AutoToolTip = false;
			this.DNP3StripButton.Checked = true;
			this.DNP3StripButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DNP3StripButton.Image = global::CommsEditor.Properties.Resources.FM_DNP31;
			this.DNP3StripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DNP3StripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.DNP3StripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.DNP3StripButton.Name = "DNP3StripButton";
			this.DNP3StripButton.Size = new System.Drawing.Size(136, 44);
			this.DNP3StripButton.Text = "DNP3";
			this.DNP3StripButton.ToolTipText = "View the DNP3 Data Grids";
			this.DNP3StripButton.Click += new System.EventHandler(this.DNP3StripButton_Click);
			// 
			// EVTStripButton
			// 
			this.EVTStripButton.AutoToolTip = false;
			this.EVTStripButton.Image = global::CommsEditor.Properties.Resources.FM_EVT;
			this.EVTStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.EVTStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.EVTStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.EVTStripButton.Name = "EVTStripButton";
			this.EVTStripButton.Size = new System.Drawing.Size(136, 44);
			this.EVTStripButton.Text = "IEC60870-5-103";
			this.EVTStripButton.ToolTipText = "View the EVT Data Grid";
			this.EVTStripButton.Click += new System.EventHandler(this.EVTStripButton_Click);
			// 
			// ModbusStripButton
			// 
			this.ModbusStripButton.AutoToolTip = false;
			this.ModbusStripButton.Image = global::CommsEditor.Properties.Resources.FM_Modbus;
			this.ModbusStripButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ModbusStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ModbusStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ModbusStripButton.Name = "ModbusStripButton";
			this.ModbusStripButton.Size = new System.Drawing.Size(136, 44);
			this.ModbusStripButton.Text = "MODBUS";
			this.ModbusStripButton.ToolTipText = "View the Modbus Data Grids";
			this.ModbusStripButton.Click += new System.EventHandler(this.ModbusStripButton_Click);
			// 
			// EVTPanel
			// 
			this.EVTPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.EVTPanel.Controls.Add(this.EVTTabControl);
			this.EVTPanel.Location = new System.Drawing.Point(0, 49);
			this.EVTPanel.Name = "EVTPanel";
			this.EVTPanel.Size = new System.Drawing.Size(920, 583);
			this.EVTPanel.TabIndex = 8;
			this.EVTPanel.Visible = false;
			// 
			// EVTTabControl
			// 
			this.EVTTabControl.Controls.Add(this.EVTTab);
			this.EVTTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EVTTabControl.Location = new System.Drawing.Point(0, 0);
			this.EVTTabControl.Name = "EVTTabControl";
			this.EVTTabControl.SelectedIndex = 0;
			this.EVTTabControl.Size = new System.Drawing.Size(920, 583);
			this.EVTTabControl.TabIndex = 1;
			// 
			// EVTTab
			// 
			this.EVTTab.Controls.Add(this.EVTDataGridView);
			this.EVTTab.Location = new System.Drawing.Point(4, 22);
			this.EVTTab.Name = "EVTTab";
			this.EVTTab.Padding = new System.Windows.Forms.Padding(3);
			this.EVTTab.Size = new System.Drawing.Size(912, 557);
			this.EVTTab.TabIndex = 0;
			this.EVTTab.Text = "IEC60870-5-103 Event";
			this.EVTTab.UseVisualStyleBackColor = true;
			// 
			// DNP3_AInp_Num
			// 
			this.DNP3_AInp_Num.HeaderText = "DNP3 #";
			this.DNP3_AInp_Num.Name = "DNP3_AInp_Num";
			this.DNP3_AInp_Num.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_Num.Width = 50;
			// 
			// DNP3_AInp_Class
			// 
			this.DNP3_AInp_Class.HeaderText = "CLASS";
			this.DNP3_AInp_Class.Name = "DNP3_AInp_Class";
			this.DNP3_AInp_Class.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_Class.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_AInp_Class.Width = 110;
			// 
			// DNP3_AInp_ClassVal
			// 
			this.DNP3_AInp_ClassVal.HeaderText = "Class Value";
			this.DNP3_AInp_ClassVal.Name = "DNP3_AInp_ClassVal";
			this.DNP3_AInp_ClassVal.Visible = false;
			// 
			// DNP3_AInp_StatVar
			// 
			this.DNP3_AInp_StatVar.HeaderText = "Static Obj30.VAR";
			this.DNP3_AInp_StatVar.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
			this.DNP3_AInp_StatVar.Name = "DNP3_AInp_StatVar";
			this.DNP3_AInp_StatVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_StatVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_AInp_StatVar.Width = 70;
			// 
			// DNP3_AInp_EventVar
			// 
			this.DNP3_AInp_EventVar.HeaderText = "Event Obj32.VAR";
			this.DNP3_AInp_EventVar.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "7"});
			this.DNP3_AInp_EventVar.Name = "DNP3_AInp_EventVar";
			this.DNP3_AInp_EventVar.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_EventVar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_AInp_EventVar.Width = 70;
			// 
			// DNP3_AInp_Offset
			// 
			this.DNP3_AInp_Offset.HeaderText = "OFFSET";
			this.DNP3_AInp_Offset.Name = "DNP3_AInp_Offset";
			this.DNP3_AInp_Offset.ReadOnly = true;
			this.DNP3_AInp_Offset.Visible = false;
			this.DNP3_AInp_Offset.Width = 60;
			// 
			// DNP3_AInp_InstName
			// 
			this.DNP3_AInp_InstName.HeaderText = "INST NAME";
			this.DNP3_AInp_InstName.Name = "DNP3_AInp_InstName";
			this.DNP3_AInp_InstName.ReadOnly = true;
			this.DNP3_AInp_InstName.Visible = false;
			// 
			// DNP3_AInp_Multiplier
			// 
			this.DNP3_AInp_Multiplier.HeaderText = "Multiplier";
			this.DNP3_AInp_Multiplier.Name = "DNP3_AInp_Multiplier";
			this.DNP3_AInp_Multiplier.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_Multiplier.Width = 60;
			// 
			// DNP3_AInp_Deadband
			// 
			this.DNP3_AInp_Deadband.HeaderText = "DEADBAND";
			this.DNP3_AInp_Deadband.Name = "DNP3_AInp_Deadband";
			this.DNP3_AInp_Deadband.Width = 70;
			// 
			// DNP3_AInp_Percent
			// 
			this.DNP3_AInp_Percent.HeaderText = "%";
			this.DNP3_AInp_Percent.Items.AddRange(new object[] {
            "True",
            "False"});
			this.DNP3_AInp_Percent.Name = "DNP3_AInp_Percent";
			this.DNP3_AInp_Percent.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DNP3_AInp_Percent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.DNP3_AInp_Percent.Width = 75;
			// 
			// DNP3_AInp_FUN
			// 
			this.DNP3_AInp_FUN.HeaderText = "FUN";
			this.DNP3_AInp_FUN.Name = "DNP3_AInp_FUN";
			this.DNP3_AInp_FUN.ReadOnly = true;
			this.DNP3_AInp_FUN.Visible = false;
			// 
			// DNP3_AInp_INF
			// 
			this.DNP3_AInp_INF.HeaderText = "INF";
			this.DNP3_AInp_INF.Name = "DNP3_AInp_INF";
			this.DNP3_AInp_INF.ReadOnly = true;
			this.DNP3_AInp_INF.Visible = false;
			// 
			// DNP3_AInp_Enabled
			// 
			this.DNP3_AInp_Enabled.HeaderText = "Enabled";
			this.DNP3_AInp_Enabled.Name = "DNP3_AInp_Enabled";
			// 
			// DNP3_AInp_Comments
			// 
			this.DNP3_AInp_Comments.HeaderText = "Description";
			this.DNP3_AInp_Comments.Name = "DNP3_AInp_Comments";
			this.DNP3_AInp_Comments.ReadOnly = true;
			// 
			// DNP3_AInp_LineNum
			// 
			this.DNP3_AInp_LineNum.HeaderText = "LINE #";
			this.DNP3_AInp_LineNum.Name = "DNP3_AInp_LineNum";
			this.DNP3_AInp_LineNum.ReadOnly = true;
			this.DNP3_AInp_LineNum.Visible = false;
			// 
			// EditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1061, 657);
			this.Controls.Add(this.SideBar);
			this.Controls.Add(this.StatusStrip);
			this.Controls.Add(this.ToolStrip);
			this.Controls.Add(this.MenuStrip);
			this.Controls.Add(this.EVTPanel);
			this.Controls.Add(this.DNP3TabControl);
			this.Controls.Add(this.ModbusPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.MenuStrip;
			this.MinimumSize = new System.Drawing.Size(550, 400);
			this.Name = "EditorForm";
			this.Text = "Comms Editor";
			this.Load += new System.EventHandler(this.EditorForm_Load);
			this.Shown += new System.EventHandler(this.EditorForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditorForm_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditorForm_FormClosing);
			this.MenuStrip.ResumeLayout(false);
			this.MenuStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.binoutDataGrid)).EndInit();
			this.ToolStrip.ResumeLayout(false);
			this.ToolStrip.PerformLayout();
			this.DNP3TabControl.ResumeLayout(false);
			this.binoutTabPage.ResumeLayout(false);
			this.bininpTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bininpDataGrid)).EndInit();
			this.anainpTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.anainpDataGrid)).EndInit();
			this.ModbusPanel.ResumeLayout(false);
			this.ModbusTabControl.ResumeLayout(false);
			this.CoilsTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.CoilsDataGrid)).EndInit();
			this.InputsTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.InputsDataGrid)).EndInit();
			this.InputRegTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.InputRegDataGrid)).EndInit();
			this.HoldingRegTabPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HoldingRegDataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.EVTDataGridView)).EndInit();
			this.StatusStrip.ResumeLayout(false);
			this.StatusStrip.PerformLayout();
			this.SideBar.ResumeLayout(false);
			this.SideBar.PerformLayout();
			this.EVTPanel.ResumeLayout(false);
			this.EVTTabControl.ResumeLayout(false);
			this.EVTTab.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
