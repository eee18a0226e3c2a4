namespace ZenraVex
{
    partial class MDIParent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIParent));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exgraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropSMMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropSMEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropSMPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropFCUToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.start_onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.start_onlinePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.start_onlineProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stop_onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pause_onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changelangToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoSeqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqNewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqEditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqAssignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.SeqStartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeqStopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.graphviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.yAxisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mouseBlickToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertCursorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visibleTitelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelsFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelsFromFileAppendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertChannelTabletoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calcChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calcUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.channelAxistoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusColortoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadViewtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scaleXtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.graphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.numberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gaugeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.legendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolMenuBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kEYMENUSETTINGSToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.kEYBASICSETTINGSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kEYMENUCOMSETTINGSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.docMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kEYMENUHELPCATALOGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.printPreviewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDeviceProp = new System.Windows.Forms.ToolStripDropDownButton();
            this.devicepropSMMToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropSMEToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropSMPToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.devicepropFCUToolStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripReadOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripStartOnline = new System.Windows.Forms.ToolStripButton();
            this.toolStripStartOnlinProject = new System.Windows.Forms.ToolStripButton();
            this.toolStripStartOnlinePoint = new System.Windows.Forms.ToolStripButton();
            this.toolStripStopOnline = new System.Windows.Forms.ToolStripButton();
            this.toolStripPauseOnline = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripViewGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripViewScope = new System.Windows.Forms.ToolStripButton();
            this.toolStripViewNumber = new System.Windows.Forms.ToolStripButton();
            this.toolStripViewGauge = new System.Windows.Forms.ToolStripButton();
            this.toolStripViewBarGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripViewTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLoadView = new System.Windows.Forms.ToolStripButton();
            this.toolStripXAxis = new System.Windows.Forms.ToolStripButton();
            this.toolStripYAxis = new System.Windows.Forms.ToolStripButton();
            this.toolStripChannelsAxis = new System.Windows.Forms.ToolStripButton();
            this.toolStripChannel = new System.Windows.Forms.ToolStripButton();
            this.toolStripInsertCalcChannel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripExpert = new System.Windows.Forms.ToolStripButton();
            this.toolStripMouseView = new System.Windows.Forms.ToolStripButton();
            this.toolStripInsertCursor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripZoom = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripNormal = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSeq1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSeq2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSeq3 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelLeft = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.StopToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.graphToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.numberToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem53 = new System.Windows.Forms.ToolStripMenuItem();
            this.barGraphToolStripContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerReadOutData = new System.Windows.Forms.Timer(this.components);
            this.toolMenuStrip = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem55 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem54 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem44 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem45 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem46 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem47 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem48 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem49 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem51 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem52 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerAutoSequence = new System.Windows.Forms.Timer(this.components);
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.toolMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.deviceToolStripMenuItem,
            this.autoSeqToolStripMenuItem,
            this.editMenu,
            this.viewMenu,
            this.kEYMENUSETTINGSToolStripMenuItem1,
            this.docMenu,
            this.windowsMenu,
            this.toolsMenu,
            this.helpMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.windowsMenu;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1016, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator3,
            this.saveToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator4,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(98, 20);
            this.fileMenu.Text = "KEY_MENU_FILE";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.openToolStripMenuItem.Text = "KEY_MENU_FILE_OPEN";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenFile);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(215, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.saveToolStripMenuItem.Text = "KEY_MENU_FILE_SAVE";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveAllToolStripMenuItem.Image")));
            this.saveAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.saveAllToolStripMenuItem.Text = "KEY_MENU_FILE_SAVE_ALL";
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.saveAllToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.saveAsToolStripMenuItem.Text = "KEY_MENU_FILE_SAVE_AS";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exgraphToolStripMenuItem,
            this.extableToolStripMenuItem});
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.exportToolStripMenuItem.Text = "KEY_MENU_FILE_EXPORT";
            // 
            // exgraphToolStripMenuItem
            // 
            this.exgraphToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ExportGrafik;
            this.exgraphToolStripMenuItem.Name = "exgraphToolStripMenuItem";
            this.exgraphToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.exgraphToolStripMenuItem.Text = "KEY_MENU_FILE_EXPORT_GRAPHIC";
            this.exgraphToolStripMenuItem.Click += new System.EventHandler(this.exgraphToolStripMenuItem_Click);
            // 
            // extableToolStripMenuItem
            // 
            this.extableToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ExportTabelle;
            this.extableToolStripMenuItem.Name = "extableToolStripMenuItem";
            this.extableToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.extableToolStripMenuItem.Text = "KEY_MENU_FILE_EXPORT_TABLE";
            this.extableToolStripMenuItem.Click += new System.EventHandler(this.extableToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.closeToolStripMenuItem.Text = "KEY_MENU_FILE_CLOSE";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(215, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.printToolStripMenuItem.Text = "KEY_MENU_FILE_PRINT";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printPreviewToolStripMenuItem.Image")));
            this.printPreviewToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.printPreviewToolStripMenuItem.Text = "KEY_MENU_FILE_PREVIEW";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(215, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.exitToolStripMenuItem.Text = "KEY_MENU_FILE_EXIT";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.devicepropToolStripMenuItem,
            this.readoutToolStripMenuItem,
            this.start_onlineToolStripMenuItem,
            this.start_onlinePointsToolStripMenuItem,
            this.start_onlineProjectToolStripMenuItem,
            this.stop_onlineToolStripMenuItem,
            this.pause_onlineToolStripMenuItem,
            this.changelangToolStripMenuItem});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            this.deviceToolStripMenuItem.Size = new System.Drawing.Size(113, 20);
            this.deviceToolStripMenuItem.Text = "KEY_MENU_DEVICE";
            this.deviceToolStripMenuItem.Click += new System.EventHandler(this.deviceToolStripMenuItem_Click);
            // 
            // devicepropToolStripMenuItem
            // 
            this.devicepropToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.devicepropSMMToolStripMenuItem,
            this.devicepropSMEToolStripMenuItem,
            this.devicepropSMPToolStripMenuItem,
            this.devicepropFCUToolStripMenuItem});
            this.devicepropToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Geraeteeinstellungen;
            this.devicepropToolStripMenuItem.Name = "devicepropToolStripMenuItem";
            this.devicepropToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.devicepropToolStripMenuItem.Text = "KEY_MENU_DEVICE_PROPERTIES";
            // 
            // devicepropSMMToolStripMenuItem
            // 
            this.devicepropSMMToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ICON_Serviceman_Plus_16x16;
            this.devicepropSMMToolStripMenuItem.Name = "devicepropSMMToolStripMenuItem";
            this.devicepropSMMToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMMToolStripMenuItem.Text = "KEY_SMM";
            this.devicepropSMMToolStripMenuItem.Click += new System.EventHandler(this.devicepropSMMToolStrip_Click);
            // 
            // devicepropSMEToolStripMenuItem
            // 
            this.devicepropSMEToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ICON_Service_Master_Easy_16x16;
            this.devicepropSMEToolStripMenuItem.Name = "devicepropSMEToolStripMenuItem";
            this.devicepropSMEToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMEToolStripMenuItem.Text = "KEY_SME";
            this.devicepropSMEToolStripMenuItem.Click += new System.EventHandler(this.devicepropSMEToolStrip_Click);
            // 
            // devicepropSMPToolStripMenuItem
            // 
            this.devicepropSMPToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ICON_Service_Master_Plus_16x16;
            this.devicepropSMPToolStripMenuItem.Name = "devicepropSMPToolStripMenuItem";
            this.devicepropSMPToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMPToolStripMenuItem.Text = "KEY_SMP";
            this.devicepropSMPToolStripMenuItem.Click += new System.EventHandler(this.devicepropSMPToolStrip_Click);
            // 
            // devicepropFCUToolStripMenuItem
            // 
            this.devicepropFCUToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ICON_Frequenzkonverter_FCU_600;
            this.devicepropFCUToolStripMenuItem.Name = "devicepropFCUToolStripMenuItem";
            this.devicepropFCUToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.devicepropFCUToolStripMenuItem.Text = "KEY_FCU";
            this.devicepropFCUToolStripMenuItem.Click += new System.EventHandler(this.devicepropFCUToolStrip_Click);
            // 
            // readoutToolStripMenuItem
            // 
            this.readoutToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.GeraetespeicherAuslesen;
            this.readoutToolStripMenuItem.Name = "readoutToolStripMenuItem";
            this.readoutToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.readoutToolStripMenuItem.Text = "KEY_MENU_DEVICE_READ_OUT";
            this.readoutToolStripMenuItem.Click += new System.EventHandler(this.readoutToolStripMenuItem_Click);
            // 
            // start_onlineToolStripMenuItem
            // 
            this.start_onlineToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.OnlineMessungStarten;
            this.start_onlineToolStripMenuItem.Name = "start_onlineToolStripMenuItem";
            this.start_onlineToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.start_onlineToolStripMenuItem.Text = "KEY_MENU_DEVICE_START_ONLINE";
            this.start_onlineToolStripMenuItem.Click += new System.EventHandler(this.start_onlineToolStripMenuItem_Click);
            // 
            // start_onlinePointsToolStripMenuItem
            // 
            this.start_onlinePointsToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Punktemessung_16x16;
            this.start_onlinePointsToolStripMenuItem.Name = "start_onlinePointsToolStripMenuItem";
            this.start_onlinePointsToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.start_onlinePointsToolStripMenuItem.Text = "KEY_MENU_DEVICE_START_ONLINE_POINTS";
            this.start_onlinePointsToolStripMenuItem.Click += new System.EventHandler(this.start_onlinePointToolStripMenuItem_Click);
            // 
            // start_onlineProjectToolStripMenuItem
            // 
            this.start_onlineProjectToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Online_Projekt_16x16;
            this.start_onlineProjectToolStripMenuItem.Name = "start_onlineProjectToolStripMenuItem";
            this.start_onlineProjectToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.start_onlineProjectToolStripMenuItem.Text = "KEY_MENU_DEVICE_START_ONLINE_PROJECT";
            this.start_onlineProjectToolStripMenuItem.Click += new System.EventHandler(this.start_onlinePrjToolStripMenuItem_Click);
            // 
            // stop_onlineToolStripMenuItem
            // 
            this.stop_onlineToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.OnlineMessungStoppen;
            this.stop_onlineToolStripMenuItem.Name = "stop_onlineToolStripMenuItem";
            this.stop_onlineToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.stop_onlineToolStripMenuItem.Text = "KEY_MENU_DEVICE_STOP_ONLINE";
            this.stop_onlineToolStripMenuItem.Click += new System.EventHandler(this.stop_onlineToolStripMenuItem_Click);
            // 
            // pause_onlineToolStripMenuItem
            // 
            this.pause_onlineToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Pause;
            this.pause_onlineToolStripMenuItem.Name = "pause_onlineToolStripMenuItem";
            this.pause_onlineToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.pause_onlineToolStripMenuItem.Text = "KEY_MENU_DEVICE_PAUSE_ONLINE";
            this.pause_onlineToolStripMenuItem.Click += new System.EventHandler(this.pause_onlineToolStripMenuItem_Click);
            // 
            // changelangToolStripMenuItem
            // 
            this.changelangToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.SpracheAendern;
            this.changelangToolStripMenuItem.Name = "changelangToolStripMenuItem";
            this.changelangToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.changelangToolStripMenuItem.Text = "KEY_MENU_DEVICE_CHANGE_LANGUAGE";
            this.changelangToolStripMenuItem.Click += new System.EventHandler(this.changelangToolStripMenuItem_Click);
            // 
            // autoSeqToolStripMenuItem
            // 
            this.autoSeqToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SeqNewMenuItem,
            this.SeqEditMenuItem,
            this.SeqAssignMenuItem,
            this.SeqDeleteMenuItem,
            this.toolStripSeparator12,
            this.SeqStartMenuItem,
            this.SeqStopMenuItem});
            this.autoSeqToolStripMenuItem.Name = "autoSeqToolStripMenuItem";
            this.autoSeqToolStripMenuItem.Size = new System.Drawing.Size(97, 20);
            this.autoSeqToolStripMenuItem.Text = "KEY_MENU_SEQ";
            // 
            // SeqNewMenuItem
            // 
            this.SeqNewMenuItem.Name = "SeqNewMenuItem";
            this.SeqNewMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqNewMenuItem.Text = "KEY_MENU_SEQ_NEW";
            this.SeqNewMenuItem.Click += new System.EventHandler(this.SeqNewMenuItem_Click);
            // 
            // SeqEditMenuItem
            // 
            this.SeqEditMenuItem.Name = "SeqEditMenuItem";
            this.SeqEditMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqEditMenuItem.Text = "KEY_MENU_SEQ_EDIT";
            this.SeqEditMenuItem.Click += new System.EventHandler(this.SeqEditMenuItem_Click);
            // 
            // SeqAssignMenuItem
            // 
            this.SeqAssignMenuItem.Name = "SeqAssignMenuItem";
            this.SeqAssignMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqAssignMenuItem.Text = "KEY_MENU_SEQ_ASSIGN";
            this.SeqAssignMenuItem.Click += new System.EventHandler(this.SeqAssignMenuItem_Click);
            // 
            // SeqDeleteMenuItem
            // 
            this.SeqDeleteMenuItem.Name = "SeqDeleteMenuItem";
            this.SeqDeleteMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqDeleteMenuItem.Text = "KEY_MENU_SEQ_DELETE";
            this.SeqDeleteMenuItem.Click += new System.EventHandler(this.SeqDeleteMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(203, 6);
            // 
            // SeqStartMenuItem
            // 
            this.SeqStartMenuItem.Name = "SeqStartMenuItem";
            this.SeqStartMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqStartMenuItem.Text = "KEY_MENU_SEQ_START";
            this.SeqStartMenuItem.Click += new System.EventHandler(this.toolStripButtonSeq_Click);
            // 
            // SeqStopMenuItem
            // 
            this.SeqStopMenuItem.Name = "SeqStopMenuItem";
            this.SeqStopMenuItem.Size = new System.Drawing.Size(206, 22);
            this.SeqStopMenuItem.Text = "KEY_MENU_SEQ_STOP";
            this.SeqStopMenuItem.Click += new System.EventHandler(this.SeqStopMenuItem_Click);
            // 
            // editMenu
            // 
            this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.graphviewToolStripMenuItem,
            this.visibleTitelToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.calcUnitToolStripMenuItem,
            this.channelToolStripMenuItem,
            this.channelAxistoolStripMenuItem,
            this.statusColortoolStripMenuItem,
            this.loadViewtoolStripMenuItem,
            this.scaleXtoolStripMenuItem});
            this.editMenu.Name = "editMenu";
            this.editMenu.Size = new System.Drawing.Size(100, 20);
            this.editMenu.Text = "KEY_MENU_EDIT";
            // 
            // graphviewToolStripMenuItem
            // 
            this.graphviewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xAxisToolStripMenuItem,
            this.yAxisToolStripMenuItem,
            this.mouseBlickToolStripMenuItem,
            this.insertCursorToolStripMenuItem});
            this.graphviewToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Kurvendarstellung1;
            this.graphviewToolStripMenuItem.Name = "graphviewToolStripMenuItem";
            this.graphviewToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.graphviewToolStripMenuItem.Text = "KEY_MENU_EDIT_GRAPHVIEW";
            // 
            // xAxisToolStripMenuItem
            // 
            this.xAxisToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.XAchse;
            this.xAxisToolStripMenuItem.Name = "xAxisToolStripMenuItem";
            this.xAxisToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.xAxisToolStripMenuItem.Text = "KEY_MENU_EDIT_GRAPHVIEW_XAXIS";
            this.xAxisToolStripMenuItem.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // yAxisToolStripMenuItem
            // 
            this.yAxisToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.YAchse;
            this.yAxisToolStripMenuItem.Name = "yAxisToolStripMenuItem";
            this.yAxisToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.yAxisToolStripMenuItem.Text = "KEY_MENU_EDIT_GRAPHVIEW_YAXIS";
            this.yAxisToolStripMenuItem.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // mouseBlickToolStripMenuItem
            // 
            this.mouseBlickToolStripMenuItem.Checked = true;
            this.mouseBlickToolStripMenuItem.CheckOnClick = true;
            this.mouseBlickToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mouseBlickToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Mausblick;
            this.mouseBlickToolStripMenuItem.Name = "mouseBlickToolStripMenuItem";
            this.mouseBlickToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.mouseBlickToolStripMenuItem.Text = "KEY_MENU_EDIT_GRAPHVIEW_MOUSE_VIEW";
            this.mouseBlickToolStripMenuItem.Click += new System.EventHandler(this.mouseBlickToolStripMenuItem_Click);
            // 
            // insertCursorToolStripMenuItem
            // 
            this.insertCursorToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Cursormenü;
            this.insertCursorToolStripMenuItem.Name = "insertCursorToolStripMenuItem";
            this.insertCursorToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.insertCursorToolStripMenuItem.Text = "KEY_MENU_EDIT_GRAPHVIEW_INSERT_CURSOR";
            this.insertCursorToolStripMenuItem.Click += new System.EventHandler(this.insertCursorToolStripMenuItem_Click);
            // 
            // visibleTitelToolStripMenuItem
            // 
            this.visibleTitelToolStripMenuItem.Checked = true;
            this.visibleTitelToolStripMenuItem.CheckOnClick = true;
            this.visibleTitelToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.visibleTitelToolStripMenuItem.Name = "visibleTitelToolStripMenuItem";
            this.visibleTitelToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.visibleTitelToolStripMenuItem.Text = "KEY_MENU_EDIT_TITEL_VISIBLE";
            this.visibleTitelToolStripMenuItem.Click += new System.EventHandler(this.visibleTitelToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.channelsFromFileToolStripMenuItem,
            this.channelsFromFileAppendToolStripMenuItem,
            this.insertChannelTabletoolStripMenuItem,
            this.calcChannelToolStripMenuItem,
            this.textToolStripMenuItem,
            this.lineToolStripMenuItem});
            this.insertToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Einfügen;
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.insertToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT";
            this.insertToolStripMenuItem.Click += new System.EventHandler(this.insertToolStripMenuItem_Click);
            // 
            // channelsFromFileToolStripMenuItem
            // 
            this.channelsFromFileToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Kanaele_aus_Datei;
            this.channelsFromFileToolStripMenuItem.Name = "channelsFromFileToolStripMenuItem";
            this.channelsFromFileToolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.channelsFromFileToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE";
            this.channelsFromFileToolStripMenuItem.Click += new System.EventHandler(this.channelsFromFileToolStripMenuItem_Click);
            // 
            // channelsFromFileAppendToolStripMenuItem
            // 
            this.channelsFromFileAppendToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.KanaeleAusDateiAnhaengen;
            this.channelsFromFileAppendToolStripMenuItem.Name = "channelsFromFileAppendToolStripMenuItem";
            this.channelsFromFileAppendToolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.channelsFromFileAppendToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE_APPEND";
            this.channelsFromFileAppendToolStripMenuItem.Click += new System.EventHandler(this.channelsFromFileAppendToolStripMenuItem_Click);
            // 
            // insertChannelTabletoolStripMenuItem
            // 
            this.insertChannelTabletoolStripMenuItem.Image = global::ZenraVex.Properties.Resources.KurveAusTabelleEinfuegen;
            this.insertChannelTabletoolStripMenuItem.Name = "insertChannelTabletoolStripMenuItem";
            this.insertChannelTabletoolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.insertChannelTabletoolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_CHANNEL_TABLE";
            this.insertChannelTabletoolStripMenuItem.Click += new System.EventHandler(this.insertChannelTabletoolStripMenuItem_Click);
            // 
            // calcChannelToolStripMenuItem
            // 
            this.calcChannelToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.RechenkanalEinfügen;
            this.calcChannelToolStripMenuItem.Name = "calcChannelToolStripMenuItem";
            this.calcChannelToolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.calcChannelToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_CALC_CHANNEL";
            this.calcChannelToolStripMenuItem.Click += new System.EventHandler(this.calcChannelToolStripMenuItem_Click);
            // 
            // textToolStripMenuItem
            // 
            this.textToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.TextEinfuegen;
            this.textToolStripMenuItem.Name = "textToolStripMenuItem";
            this.textToolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.textToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_TEXT";
            this.textToolStripMenuItem.Click += new System.EventHandler(this.textToolStripMenuItem_Click);
            // 
            // lineToolStripMenuItem
            // 
            this.lineToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.LinieEinfuegen;
            this.lineToolStripMenuItem.Name = "lineToolStripMenuItem";
            this.lineToolStripMenuItem.Size = new System.Drawing.Size(338, 22);
            this.lineToolStripMenuItem.Text = "KEY_MENU_EDIT_INSERT_LINE";
            this.lineToolStripMenuItem.Click += new System.EventHandler(this.lineToolStripMenuItem_Click);
            // 
            // calcUnitToolStripMenuItem
            // 
            this.calcUnitToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.EinheitenUmrechnen;
            this.calcUnitToolStripMenuItem.Name = "calcUnitToolStripMenuItem";
            this.calcUnitToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.calcUnitToolStripMenuItem.Text = "KEY_MENU_EDIT_CALC_UNIT";
            this.calcUnitToolStripMenuItem.Click += new System.EventHandler(this.calcUnitToolStripMenuItem_Click);
            // 
            // channelToolStripMenuItem
            // 
            this.channelToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Messkanal;
            this.channelToolStripMenuItem.Name = "channelToolStripMenuItem";
            this.channelToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.channelToolStripMenuItem.Text = "KEY_MENU_EDIT_CHANNEL";
            this.channelToolStripMenuItem.Click += new System.EventHandler(this.channelToolStripMenuItem_Click);
            // 
            // channelAxistoolStripMenuItem
            // 
            this.channelAxistoolStripMenuItem.Image = global::ZenraVex.Properties.Resources.KanaeleUndAchsenVerknuepfen;
            this.channelAxistoolStripMenuItem.Name = "channelAxistoolStripMenuItem";
            this.channelAxistoolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.channelAxistoolStripMenuItem.Text = "KEY_MENU_EDIT_CHANNEL_AXIS";
            this.channelAxistoolStripMenuItem.Click += new System.EventHandler(this.channelAxistoolStripMenuItem_Click);
            // 
            // statusColortoolStripMenuItem
            // 
            this.statusColortoolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Statusfarben;
            this.statusColortoolStripMenuItem.Name = "statusColortoolStripMenuItem";
            this.statusColortoolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.statusColortoolStripMenuItem.Text = "KEY_MENU_EDIT_STATUS_COLOR";
            this.statusColortoolStripMenuItem.Click += new System.EventHandler(this.statusColortoolStripMenuItem_Click);
            // 
            // loadViewtoolStripMenuItem
            // 
            this.loadViewtoolStripMenuItem.Image = global::ZenraVex.Properties.Resources.KurveAusDateiEinfuegen1;
            this.loadViewtoolStripMenuItem.Name = "loadViewtoolStripMenuItem";
            this.loadViewtoolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.loadViewtoolStripMenuItem.Text = "KEY_MENU_VIEW_LOAD_VIEW";
            this.loadViewtoolStripMenuItem.Click += new System.EventHandler(this.toolStripLoadView_Click);
            // 
            // scaleXtoolStripMenuItem
            // 
            this.scaleXtoolStripMenuItem.Name = "scaleXtoolStripMenuItem";
            this.scaleXtoolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.scaleXtoolStripMenuItem.Text = "KEY_MENU_EDIT_SCALE_X";
            this.scaleXtoolStripMenuItem.Click += new System.EventHandler(this.scaleXtoolStripMenuItem_Click);
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.graphToolStripMenuItem,
            this.graphScopeToolStripMenuItem,
            this.numberToolStripMenuItem,
            this.gaugeToolStripMenuItem,
            this.barGraphToolStripMenuItem,
            this.tableToolStripMenuItem,
            this.legendToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.zoomBackToolStripMenuItem,
            this.normalToolStripMenuItem,
            this.toolBarToolStripMenuItem,
            this.statusBarToolStripMenuItem,
            this.toolMenuBarToolStripMenuItem});
            this.viewMenu.Name = "viewMenu";
            this.viewMenu.Size = new System.Drawing.Size(103, 20);
            this.viewMenu.Text = "KEY_MENU_VIEW";
            // 
            // graphToolStripMenuItem
            // 
            this.graphToolStripMenuItem.Checked = true;
            this.graphToolStripMenuItem.CheckOnClick = true;
            this.graphToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.graphToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Kurvendarstellung;
            this.graphToolStripMenuItem.Name = "graphToolStripMenuItem";
            this.graphToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.graphToolStripMenuItem.Text = "KEY_MENU_VIEW_GRAPH";
            this.graphToolStripMenuItem.Click += new System.EventHandler(this.graphToolStripMenuItem_Click);
            // 
            // graphScopeToolStripMenuItem
            // 
            this.graphScopeToolStripMenuItem.Checked = true;
            this.graphScopeToolStripMenuItem.CheckOnClick = true;
            this.graphScopeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.graphScopeToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Ozilloskop_Darstellung;
            this.graphScopeToolStripMenuItem.Name = "graphScopeToolStripMenuItem";
            this.graphScopeToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.graphScopeToolStripMenuItem.Text = "KEY_MENU_VIEW_SCOPE";
            this.graphScopeToolStripMenuItem.Click += new System.EventHandler(this.graphScopeToolStripMenuItem_Click);
            // 
            // numberToolStripMenuItem
            // 
            this.numberToolStripMenuItem.CheckOnClick = true;
            this.numberToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Zahlendarstellung;
            this.numberToolStripMenuItem.Name = "numberToolStripMenuItem";
            this.numberToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.numberToolStripMenuItem.Text = "KEY_MENU_VIEW_NUMBER";
            this.numberToolStripMenuItem.Click += new System.EventHandler(this.numberToolStripMenuItem_Click);
            // 
            // gaugeToolStripMenuItem
            // 
            this.gaugeToolStripMenuItem.CheckOnClick = true;
            this.gaugeToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.View_BAR_GRAPH_16x16;
            this.gaugeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.gaugeToolStripMenuItem.Name = "gaugeToolStripMenuItem";
            this.gaugeToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.gaugeToolStripMenuItem.Text = "KEY_MENU_VIEW_GAUGE";
            this.gaugeToolStripMenuItem.Click += new System.EventHandler(this.gaugeToolStripMenuItem_Click);
            // 
            // barGraphToolStripMenuItem
            // 
            this.barGraphToolStripMenuItem.CheckOnClick = true;
            this.barGraphToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Balkendarstellung;
            this.barGraphToolStripMenuItem.Name = "barGraphToolStripMenuItem";
            this.barGraphToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.barGraphToolStripMenuItem.Text = "KEY_MENU_VIEW_BAR_GRAPH";
            this.barGraphToolStripMenuItem.Click += new System.EventHandler(this.barGraphToolStripMenuItem_Click);
            // 
            // tableToolStripMenuItem
            // 
            this.tableToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Tabellendarstellung1;
            this.tableToolStripMenuItem.Name = "tableToolStripMenuItem";
            this.tableToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.tableToolStripMenuItem.Text = "KEY_MENU_VIEW_TABLE";
            this.tableToolStripMenuItem.Click += new System.EventHandler(this.tableToolStripMenuItem_Click);
            // 
            // legendToolStripMenuItem
            // 
            this.legendToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Kanalinformationen;
            this.legendToolStripMenuItem.Name = "legendToolStripMenuItem";
            this.legendToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.legendToolStripMenuItem.Text = "KEY_MENU_VIEW_LEGEND";
            this.legendToolStripMenuItem.Click += new System.EventHandler(this.legendToolStripMenuItem_Click);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ZoomHSp;
            this.zoomToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.zoomToolStripMenuItem.Text = "KEY_MENU_VIEW_ZOOM";
            this.zoomToolStripMenuItem.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // zoomBackToolStripMenuItem
            // 
            this.zoomBackToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ZoomHSnn;
            this.zoomBackToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.zoomBackToolStripMenuItem.Name = "zoomBackToolStripMenuItem";
            this.zoomBackToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.zoomBackToolStripMenuItem.Text = "KEY_MENU_VIEW_ZOOM_BACK";
            this.zoomBackToolStripMenuItem.Click += new System.EventHandler(this.zoomBackToolStripMenuItem_Click);
            // 
            // normalToolStripMenuItem
            // 
            this.normalToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.ZoomHSn;
            this.normalToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.normalToolStripMenuItem.Name = "normalToolStripMenuItem";
            this.normalToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.normalToolStripMenuItem.Text = "KEY_MENU_VIEW_NORMAL";
            this.normalToolStripMenuItem.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
            // 
            // toolBarToolStripMenuItem
            // 
            this.toolBarToolStripMenuItem.Checked = true;
            this.toolBarToolStripMenuItem.CheckOnClick = true;
            this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
            this.toolBarToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.toolBarToolStripMenuItem.Text = "KEY_MENU_VIEW_SYMBOL_LINE";
            this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.ToolBarToolStripMenuItem_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckOnClick = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            this.statusBarToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.statusBarToolStripMenuItem.Text = "KEY_MENU_VIEW_STATUS_LINE";
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // toolMenuBarToolStripMenuItem
            // 
            this.toolMenuBarToolStripMenuItem.Checked = true;
            this.toolMenuBarToolStripMenuItem.CheckOnClick = true;
            this.toolMenuBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolMenuBarToolStripMenuItem.Name = "toolMenuBarToolStripMenuItem";
            this.toolMenuBarToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.toolMenuBarToolStripMenuItem.Text = "KEY_MENU_VIEW_TOOL_BAR";
            this.toolMenuBarToolStripMenuItem.Click += new System.EventHandler(this.toolMenuBarToolStripMenuItem_Click);
            // 
            // kEYMENUSETTINGSToolStripMenuItem1
            // 
            this.kEYMENUSETTINGSToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kEYBASICSETTINGSToolStripMenuItem,
            this.kEYMENUCOMSETTINGSToolStripMenuItem});
            this.kEYMENUSETTINGSToolStripMenuItem1.Name = "kEYMENUSETTINGSToolStripMenuItem1";
            this.kEYMENUSETTINGSToolStripMenuItem1.Size = new System.Drawing.Size(125, 20);
            this.kEYMENUSETTINGSToolStripMenuItem1.Text = "KEY_MENU_SETTINGS";
            // 
            // kEYBASICSETTINGSToolStripMenuItem
            // 
            this.kEYBASICSETTINGSToolStripMenuItem.Name = "kEYBASICSETTINGSToolStripMenuItem";
            this.kEYBASICSETTINGSToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.kEYBASICSETTINGSToolStripMenuItem.Text = "KEY_MENU_SETTINGS_BASIC";
            this.kEYBASICSETTINGSToolStripMenuItem.Click += new System.EventHandler(this.kEYBASICSETTINGSToolStripMenuItem_Click);
            // 
            // kEYMENUCOMSETTINGSToolStripMenuItem
            // 
            this.kEYMENUCOMSETTINGSToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.Kommunikation;
            this.kEYMENUCOMSETTINGSToolStripMenuItem.Name = "kEYMENUCOMSETTINGSToolStripMenuItem";
            this.kEYMENUCOMSETTINGSToolStripMenuItem.Size = new System.Drawing.Size(227, 22);
            this.kEYMENUCOMSETTINGSToolStripMenuItem.Text = "KEY_MENU_SETTINGS_COM";
            this.kEYMENUCOMSETTINGSToolStripMenuItem.Click += new System.EventHandler(this.kEYMENUCOMSETTINGSToolStripMenuItem_Click);
            // 
            // docMenu
            // 
            this.docMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem24});
            this.docMenu.Name = "docMenu";
            this.docMenu.Size = new System.Drawing.Size(99, 20);
            this.docMenu.Text = "KEY_MENU_DOC";
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Image = global::ZenraVex.Properties.Resources.KommentareZurMessung;
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(221, 22);
            this.toolStripMenuItem24.Text = "KEY_MENU_DOC_COMMENT";
            this.toolStripMenuItem24.Click += new System.EventHandler(this.commentToolStripMenuItem_Click);
            // 
            // windowsMenu
            // 
            this.windowsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileVerticalToolStripMenuItem,
            this.tileHorizontalToolStripMenuItem,
            this.closeAllToolStripMenuItem});
            this.windowsMenu.Name = "windowsMenu";
            this.windowsMenu.Size = new System.Drawing.Size(123, 20);
            this.windowsMenu.Text = "KEY_MENU_WINDOW";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.cascadeToolStripMenuItem.Text = "KEY_MENU_WINDOW_OVERLAP";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.CascadeToolStripMenuItem_Click);
            // 
            // tileVerticalToolStripMenuItem
            // 
            this.tileVerticalToolStripMenuItem.Name = "tileVerticalToolStripMenuItem";
            this.tileVerticalToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.tileVerticalToolStripMenuItem.Text = "KEY_MENU_WINDOW_HORIZ";
            this.tileVerticalToolStripMenuItem.Click += new System.EventHandler(this.TileVerticleToolStripMenuItem_Click);
            // 
            // tileHorizontalToolStripMenuItem
            // 
            this.tileHorizontalToolStripMenuItem.Name = "tileHorizontalToolStripMenuItem";
            this.tileHorizontalToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.tileHorizontalToolStripMenuItem.Text = "KEY_MENU_WINDOW_VERT";
            this.tileHorizontalToolStripMenuItem.Click += new System.EventHandler(this.TileHorizontalToolStripMenuItem_Click);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.closeAllToolStripMenuItem.Text = "KEY_MENU_WINDOW_CLOSE_ALL";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.CloseAllToolStripMenuItem_Click);
            // 
            // toolsMenu
            // 
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Size = new System.Drawing.Size(110, 20);
            this.toolsMenu.Text = "KEY_MENU_TOOLS";
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.indexToolStripMenuItem,
            this.toolStripSeparator8,
            this.aboutToolStripMenuItem,
            this.kEYMENUHELPCATALOGToolStripMenuItem,
            this.updateToolStripMenuItem});
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Size = new System.Drawing.Size(101, 20);
            this.helpMenu.Text = "KEY_MENU_HELP";
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("indexToolStripMenuItem.Image")));
            this.indexToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.indexToolStripMenuItem.Text = "KEY_MENU_HELP_CONTENT";
            this.indexToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(217, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.INFO;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.aboutToolStripMenuItem.Text = "KEY_MENU_HELP_INFO";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // kEYMENUHELPCATALOGToolStripMenuItem
            // 
            this.kEYMENUHELPCATALOGToolStripMenuItem.Image = global::ZenraVex.Properties.Resources.globe11;
            this.kEYMENUHELPCATALOGToolStripMenuItem.Name = "kEYMENUHELPCATALOGToolStripMenuItem";
            this.kEYMENUHELPCATALOGToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.kEYMENUHELPCATALOGToolStripMenuItem.Text = "KEY_MENU_HELP_CATALOG";
            this.kEYMENUHELPCATALOGToolStripMenuItem.Click += new System.EventHandler(this.kEYMENUHELPCATALOGToolStripMenuItem_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.updateToolStripMenuItem.Text = "KEY_MENU_HELP_UPDATE";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator1,
            this.printToolStripButton,
            this.printPreviewToolStripButton,
            this.toolStripSeparator2,
            this.toolStripDeviceProp,
            this.toolStripReadOut,
            this.toolStripStartOnline,
            this.toolStripStartOnlinProject,
            this.toolStripStartOnlinePoint,
            this.toolStripStopOnline,
            this.toolStripPauseOnline,
            this.toolStripSeparator6,
            this.toolStripViewGraph,
            this.toolStripViewScope,
            this.toolStripViewNumber,
            this.toolStripViewGauge,
            this.toolStripViewBarGraph,
            this.toolStripViewTable,
            this.toolStripSeparator7,
            this.toolStripLoadView,
            this.toolStripXAxis,
            this.toolStripYAxis,
            this.toolStripChannelsAxis,
            this.toolStripChannel,
            this.toolStripInsertCalcChannel,
            this.toolStripSeparator11,
            this.toolStripExpert,
            this.toolStripMouseView,
            this.toolStripInsertCursor,
            this.toolStripSeparator10,
            this.toolStripZoom,
            this.toolStripZoomBack,
            this.toolStripNormal,
            this.toolStripSeparator9,
            this.helpToolStripButton,
            this.toolStripButtonSeq1,
            this.toolStripButtonSeq2,
            this.toolStripButtonSeq3});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1016, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "ToolStrip";
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripButton.Image")));
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.openToolStripButton.Text = "KEY_MENU_FILE_OPEN";
            this.openToolStripButton.Click += new System.EventHandler(this.OpenFile);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "KEY_MENU_FILE_SAVE";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripButton.Image")));
            this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.printToolStripButton.Text = "KEY_MENU_FILE_PRINT";
            this.printToolStripButton.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripButton
            // 
            this.printPreviewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printPreviewToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printPreviewToolStripButton.Image")));
            this.printPreviewToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.printPreviewToolStripButton.Name = "printPreviewToolStripButton";
            this.printPreviewToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.printPreviewToolStripButton.Text = "KEY_MENU_FILE_PREVIEW";
            this.printPreviewToolStripButton.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDeviceProp
            // 
            this.toolStripDeviceProp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDeviceProp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.devicepropSMMToolStrip,
            this.devicepropSMEToolStrip,
            this.devicepropSMPToolStrip,
            this.devicepropFCUToolStrip});
            this.toolStripDeviceProp.Image = global::ZenraVex.Properties.Resources.Geraeteeinstellungen;
            this.toolStripDeviceProp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDeviceProp.Name = "toolStripDeviceProp";
            this.toolStripDeviceProp.Size = new System.Drawing.Size(29, 22);
            this.toolStripDeviceProp.Text = "KEY_MENU_DEVICE_PROPERTIES";
            // 
            // devicepropSMMToolStrip
            // 
            this.devicepropSMMToolStrip.Image = global::ZenraVex.Properties.Resources.ICON_Serviceman_Plus_16x16;
            this.devicepropSMMToolStrip.Name = "devicepropSMMToolStrip";
            this.devicepropSMMToolStrip.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMMToolStrip.Text = "KEY_SMM";
            this.devicepropSMMToolStrip.Click += new System.EventHandler(this.devicepropSMMToolStrip_Click);
            // 
            // devicepropSMEToolStrip
            // 
            this.devicepropSMEToolStrip.Image = global::ZenraVex.Properties.Resources.ICON_Service_Master_Easy_16x16;
            this.devicepropSMEToolStrip.Name = "devicepropSMEToolStrip";
            this.devicepropSMEToolStrip.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMEToolStrip.Text = "KEY_SME";
            this.devicepropSMEToolStrip.Click += new System.EventHandler(this.devicepropSMEToolStrip_Click);
            // 
            // devicepropSMPToolStrip
            // 
            this.devicepropSMPToolStrip.Image = global::ZenraVex.Properties.Resources.ICON_Service_Master_Plus_16x16;
            this.devicepropSMPToolStrip.Name = "devicepropSMPToolStrip";
            this.devicepropSMPToolStrip.Size = new System.Drawing.Size(131, 22);
            this.devicepropSMPToolStrip.Text = "KEY_SMP";
            this.devicepropSMPToolStrip.Click += new System.EventHandler(this.devicepropSMPToolStrip_Click);
            // 
            // devicepropFCUToolStrip
            // 
            this.devicepropFCUToolStrip.Image = global::ZenraVex.Properties.Resources.ICON_Frequenzkonverter_FCU_600;
            this.devicepropFCUToolStrip.Name = "devicepropFCUToolStrip";
            this.devicepropFCUToolStrip.Size = new System.Drawing.Size(131, 22);
            this.devicepropFCUToolStrip.Text = "KEY_FCU";
            this.devicepropFCUToolStrip.Click += new System.EventHandler(this.devicepropFCUToolStrip_Click);
            // 
            // toolStripReadOut
            // 
            this.toolStripReadOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripReadOut.Image = global::ZenraVex.Properties.Resources.GeraetespeicherAuslesen;
            this.toolStripReadOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripReadOut.Name = "toolStripReadOut";
            this.toolStripReadOut.Size = new System.Drawing.Size(23, 22);
            this.toolStripReadOut.Text = "KEY_MENU_DEVICE_READ_OUT";
            this.toolStripReadOut.Click += new System.EventHandler(this.readoutToolStripMenuItem_Click);
            // 
            // toolStripStartOnline
            // 
            this.toolStripStartOnline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStartOnline.Image = global::ZenraVex.Properties.Resources.OnlineMessungStarten;
            this.toolStripStartOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStartOnline.Name = "toolStripStartOnline";
            this.toolStripStartOnline.Size = new System.Drawing.Size(23, 22);
            this.toolStripStartOnline.Text = "KEY_MENU_DEVICE_START_ONLINE";
            this.toolStripStartOnline.Click += new System.EventHandler(this.start_onlineToolStripMenuItem_Click);
            // 
            // toolStripStartOnlinProject
            // 
            this.toolStripStartOnlinProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStartOnlinProject.Image = global::ZenraVex.Properties.Resources.Online_Projekt_16x16;
            this.toolStripStartOnlinProject.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStartOnlinProject.Name = "toolStripStartOnlinProject";
            this.toolStripStartOnlinProject.Size = new System.Drawing.Size(23, 22);
            this.toolStripStartOnlinProject.Text = "KEY_MENU_DEVICE_START_ONLINE_PROJECT";
            this.toolStripStartOnlinProject.Click += new System.EventHandler(this.start_onlinePrjToolStripMenuItem_Click);
            // 
            // toolStripStartOnlinePoint
            // 
            this.toolStripStartOnlinePoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStartOnlinePoint.Image = global::ZenraVex.Properties.Resources.Punktemessung_16x16;
            this.toolStripStartOnlinePoint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStartOnlinePoint.Name = "toolStripStartOnlinePoint";
            this.toolStripStartOnlinePoint.Size = new System.Drawing.Size(23, 22);
            this.toolStripStartOnlinePoint.Text = "KEY_MENU_DEVICE_START_ONLINE_POINTS";
            this.toolStripStartOnlinePoint.Click += new System.EventHandler(this.start_onlinePointToolStripMenuItem_Click);
            // 
            // toolStripStopOnline
            // 
            this.toolStripStopOnline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStopOnline.Image = global::ZenraVex.Properties.Resources.OnlineMessungStoppen;
            this.toolStripStopOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripStopOnline.Name = "toolStripStopOnline";
            this.toolStripStopOnline.Size = new System.Drawing.Size(23, 22);
            this.toolStripStopOnline.Text = "KEY_MENU_DEVICE_STOP_ONLINE";
            this.toolStripStopOnline.Click += new System.EventHandler(this.stop_onlineToolStripMenuItem_Click);
            // 
            // toolStripPauseOnline
            // 
            this.toolStripPauseOnline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPauseOnline.Image = global::ZenraVex.Properties.Resources.Pause;
            this.toolStripPauseOnline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPauseOnline.Name = "toolStripPauseOnline";
            this.toolStripPauseOnline.Size = new System.Drawing.Size(23, 22);
            this.toolStripPauseOnline.Text = "KEY_MENU_DEVICE_PAUSE_ONLINE";
            this.toolStripPauseOnline.Click += new System.EventHandler(this.pause_onlineToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripViewGraph
            // 
            this.toolStripViewGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewGraph.Image = global::ZenraVex.Properties.Resources.Kurvendarstellung;
            this.toolStripViewGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewGraph.Name = "toolStripViewGraph";
            this.toolStripViewGraph.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewGraph.Text = "KEY_MENU_VIEW_GRAPH";
            this.toolStripViewGraph.Click += new System.EventHandler(this.graphToolStripMenuItem_Click);
            // 
            // toolStripViewScope
            // 
            this.toolStripViewScope.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewScope.Image = global::ZenraVex.Properties.Resources.Ozilloskop_Darstellung;
            this.toolStripViewScope.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewScope.Name = "toolStripViewScope";
            this.toolStripViewScope.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewScope.Text = "KEY_MENU_VIEW_SCOPE";
            this.toolStripViewScope.Click += new System.EventHandler(this.graphScopeToolStripMenuItem_Click);
            // 
            // toolStripViewNumber
            // 
            this.toolStripViewNumber.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewNumber.Image = global::ZenraVex.Properties.Resources.Zahlendarstellung;
            this.toolStripViewNumber.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewNumber.Name = "toolStripViewNumber";
            this.toolStripViewNumber.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewNumber.Text = "KEY_MENU_VIEW_NUMBER";
            this.toolStripViewNumber.Click += new System.EventHandler(this.numberToolStripMenuItem_Click);
            // 
            // toolStripViewGauge
            // 
            this.toolStripViewGauge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewGauge.Image = global::ZenraVex.Properties.Resources.View_BAR_GRAPH_16x16;
            this.toolStripViewGauge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewGauge.Name = "toolStripViewGauge";
            this.toolStripViewGauge.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewGauge.Text = "KEY_MENU_VIEW_GAUGE";
            this.toolStripViewGauge.Click += new System.EventHandler(this.gaugeToolStripMenuItem_Click);
            // 
            // toolStripViewBarGraph
            // 
            this.toolStripViewBarGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewBarGraph.Image = global::ZenraVex.Properties.Resources.Balkendarstellung;
            this.toolStripViewBarGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewBarGraph.Name = "toolStripViewBarGraph";
            this.toolStripViewBarGraph.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewBarGraph.Text = "KEY_MENU_VIEW_BAR_GRAPH";
            this.toolStripViewBarGraph.Click += new System.EventHandler(this.barGraphToolStripMenuItem_Click);
            // 
            // toolStripViewTable
            // 
            this.toolStripViewTable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripViewTable.Image = global::ZenraVex.Properties.Resources.Tabellendarstellung;
            this.toolStripViewTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripViewTable.Name = "toolStripViewTable";
            this.toolStripViewTable.Size = new System.Drawing.Size(23, 22);
            this.toolStripViewTable.Text = "KEY_MENU_VIEW_TABLE";
            this.toolStripViewTable.Click += new System.EventHandler(this.tableToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLoadView
            // 
            this.toolStripLoadView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripLoadView.Image = global::ZenraVex.Properties.Resources.KurveAusDateiEinfuegen1;
            this.toolStripLoadView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripLoadView.Name = "toolStripLoadView";
            this.toolStripLoadView.Size = new System.Drawing.Size(23, 22);
            this.toolStripLoadView.Text = "KEY_MENU_VIEW_LOAD_VIEW";
            this.toolStripLoadView.Click += new System.EventHandler(this.toolStripLoadView_Click);
            // 
            // toolStripXAxis
            // 
            this.toolStripXAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripXAxis.Image = global::ZenraVex.Properties.Resources.XAchse;
            this.toolStripXAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripXAxis.Name = "toolStripXAxis";
            this.toolStripXAxis.Size = new System.Drawing.Size(23, 22);
            this.toolStripXAxis.Text = "KEY_MENU_EDIT_GRAPHVIEW_XAXIS";
            this.toolStripXAxis.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // toolStripYAxis
            // 
            this.toolStripYAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripYAxis.Image = global::ZenraVex.Properties.Resources.YAchse;
            this.toolStripYAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripYAxis.Name = "toolStripYAxis";
            this.toolStripYAxis.Size = new System.Drawing.Size(23, 22);
            this.toolStripYAxis.Text = "KEY_MENU_EDIT_GRAPHVIEW_YAXIS";
            this.toolStripYAxis.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // toolStripChannelsAxis
            // 
            this.toolStripChannelsAxis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripChannelsAxis.Image = global::ZenraVex.Properties.Resources.KanaeleUndAchsenVerknuepfen;
            this.toolStripChannelsAxis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripChannelsAxis.Name = "toolStripChannelsAxis";
            this.toolStripChannelsAxis.Size = new System.Drawing.Size(23, 22);
            this.toolStripChannelsAxis.Text = "KEY_MENU_EDIT_CHANNEL_AXIS";
            this.toolStripChannelsAxis.Click += new System.EventHandler(this.channelAxistoolStripMenuItem_Click);
            // 
            // toolStripChannel
            // 
            this.toolStripChannel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripChannel.Image = global::ZenraVex.Properties.Resources.Messkanal;
            this.toolStripChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripChannel.Name = "toolStripChannel";
            this.toolStripChannel.Size = new System.Drawing.Size(23, 22);
            this.toolStripChannel.Text = "KEY_MENU_EDIT_CHANNEL";
            this.toolStripChannel.Click += new System.EventHandler(this.channelToolStripMenuItem_Click);
            // 
            // toolStripInsertCalcChannel
            // 
            this.toolStripInsertCalcChannel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripInsertCalcChannel.Image = global::ZenraVex.Properties.Resources.RechenkanalEinfügen;
            this.toolStripInsertCalcChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripInsertCalcChannel.Name = "toolStripInsertCalcChannel";
            this.toolStripInsertCalcChannel.Size = new System.Drawing.Size(23, 22);
            this.toolStripInsertCalcChannel.Text = "KEY_MENU_EDIT_INSERT_CALC_CHANNEL";
            this.toolStripInsertCalcChannel.Click += new System.EventHandler(this.calcChannelToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripExpert
            // 
            this.toolStripExpert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripExpert.Image = global::ZenraVex.Properties.Resources.Einstein_modifiziert;
            this.toolStripExpert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripExpert.Name = "toolStripExpert";
            this.toolStripExpert.Size = new System.Drawing.Size(23, 22);
            this.toolStripExpert.Text = "KEY_EXPERTMODE";
            this.toolStripExpert.Click += new System.EventHandler(this.toolStripExpert_Click);
            // 
            // toolStripMouseView
            // 
            this.toolStripMouseView.Checked = true;
            this.toolStripMouseView.CheckOnClick = true;
            this.toolStripMouseView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMouseView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMouseView.Image = global::ZenraVex.Properties.Resources.Mausblick;
            this.toolStripMouseView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripMouseView.Name = "toolStripMouseView";
            this.toolStripMouseView.Size = new System.Drawing.Size(23, 22);
            this.toolStripMouseView.Text = "KEY_MENU_EDIT_GRAPHVIEW_MOUSE_VIEW";
            this.toolStripMouseView.Click += new System.EventHandler(this.mouseBlickToolStripMenuItem_Click);
            // 
            // toolStripInsertCursor
            // 
            this.toolStripInsertCursor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripInsertCursor.Image = global::ZenraVex.Properties.Resources.Cursormenü;
            this.toolStripInsertCursor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripInsertCursor.Name = "toolStripInsertCursor";
            this.toolStripInsertCursor.Size = new System.Drawing.Size(23, 22);
            this.toolStripInsertCursor.Text = "KEY_MENU_EDIT_INSERT_CURSOR";
            this.toolStripInsertCursor.Click += new System.EventHandler(this.insertCursorToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripZoom
            // 
            this.toolStripZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoom.Image = global::ZenraVex.Properties.Resources.ZoomHSp;
            this.toolStripZoom.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripZoom.Name = "toolStripZoom";
            this.toolStripZoom.Size = new System.Drawing.Size(23, 22);
            this.toolStripZoom.Text = "KEY_MENU_VIEW_ZOOM";
            this.toolStripZoom.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // toolStripZoomBack
            // 
            this.toolStripZoomBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomBack.Image = global::ZenraVex.Properties.Resources.ZoomHSnn;
            this.toolStripZoomBack.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripZoomBack.Name = "toolStripZoomBack";
            this.toolStripZoomBack.Size = new System.Drawing.Size(23, 22);
            this.toolStripZoomBack.Text = "KEY_MENU_VIEW_ZOOM_BACK";
            this.toolStripZoomBack.Click += new System.EventHandler(this.zoomBackToolStripMenuItem_Click);
            // 
            // toolStripNormal
            // 
            this.toolStripNormal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNormal.Image = global::ZenraVex.Properties.Resources.ZoomHSn;
            this.toolStripNormal.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripNormal.Name = "toolStripNormal";
            this.toolStripNormal.Size = new System.Drawing.Size(23, 22);
            this.toolStripNormal.Text = "KEY_MENU_VIEW_NORMAL";
            this.toolStripNormal.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.helpToolStripButton.Text = "KEY_MENU_HELP_CONTENT";
            this.helpToolStripButton.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
            // 
            // toolStripButtonSeq1
            // 
            this.toolStripButtonSeq1.Image = global::ZenraVex.Properties.Resources.AutoSequenz1_16x16;
            this.toolStripButtonSeq1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSeq1.Name = "toolStripButtonSeq1";
            this.toolStripButtonSeq1.Size = new System.Drawing.Size(151, 22);
            this.toolStripButtonSeq1.Text = "KEY_MENU_SEQ_BUTTON";
            this.toolStripButtonSeq1.Click += new System.EventHandler(this.toolStripButtonSeq_Click);
            // 
            // toolStripButtonSeq2
            // 
            this.toolStripButtonSeq2.Image = global::ZenraVex.Properties.Resources.AutoSequenz2_16x16;
            this.toolStripButtonSeq2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSeq2.Name = "toolStripButtonSeq2";
            this.toolStripButtonSeq2.Size = new System.Drawing.Size(151, 20);
            this.toolStripButtonSeq2.Text = "KEY_MENU_SEQ_BUTTON";
            this.toolStripButtonSeq2.Click += new System.EventHandler(this.toolStripButtonSeq_Click);
            // 
            // toolStripButtonSeq3
            // 
            this.toolStripButtonSeq3.Image = global::ZenraVex.Properties.Resources.AutoSequenz3_16x16;
            this.toolStripButtonSeq3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSeq3.Name = "toolStripButtonSeq3";
            this.toolStripButtonSeq3.Size = new System.Drawing.Size(151, 20);
            this.toolStripButtonSeq3.Text = "KEY_MENU_SEQ_BUTTON";
            this.toolStripButtonSeq3.Click += new System.EventHandler(this.toolStripButtonSeq_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabelLeft});
            this.statusStrip.Location = new System.Drawing.Point(0, 712);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripStatusLabelLeft
            // 
            this.toolStripStatusLabelLeft.Name = "toolStripStatusLabelLeft";
            this.toolStripStatusLabelLeft.Size = new System.Drawing.Size(0, 17);
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Enabled = true;
            this.helpProvider.SetHelpNavigator(this.printPreviewDialog, System.Windows.Forms.HelpNavigator.Topic);
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.helpProvider.SetShowHelp(this.printPreviewDialog, true);
            this.printPreviewDialog.ShowIcon = false;
            this.printPreviewDialog.Visible = false;
            // 
            // printDialog
            // 
            this.printDialog.UseEXDialog = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startToolStripContextMenuItem,
            this.toolStripMenuItem22,
            this.toolStripMenuItem21,
            this.StopToolStripContextMenuItem,
            this.pauseToolStripContextMenuItem,
            this.saveToolStripContextMenuItem,
            this.toolStripMenuItem1,
            this.graphToolStripContextMenuItem,
            this.toolStripMenuItem20,
            this.numberToolStripContextMenuItem,
            this.toolStripMenuItem53,
            this.barGraphToolStripContextMenuItem,
            this.toolStripMenuItem18,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem6,
            this.toolStripMenuItem2,
            this.toolStripMenuItem8,
            this.toolStripMenuItem56,
            this.toolStripMenuItem7,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem9,
            this.toolStripMenuItem19,
            this.toolStripMenuItem5});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(323, 554);
            // 
            // startToolStripContextMenuItem
            // 
            this.startToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.OnlineMessungStarten;
            this.startToolStripContextMenuItem.Name = "startToolStripContextMenuItem";
            this.startToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.startToolStripContextMenuItem.Text = "KEY_MENU_DEVICE_START_ONLINE";
            this.startToolStripContextMenuItem.Click += new System.EventHandler(this.start_onlineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Image = global::ZenraVex.Properties.Resources.Punktemessung_16x16;
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem22.Text = "KEY_MENU_DEVICE_START_ONLINE_POINTS";
            this.toolStripMenuItem22.Click += new System.EventHandler(this.start_onlinePointToolStripMenuItem_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Image = global::ZenraVex.Properties.Resources.Online_Projekt_16x16;
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem21.Text = "KEY_MENU_DEVICE_START_ONLINE_PROJECT";
            this.toolStripMenuItem21.Click += new System.EventHandler(this.start_onlinePrjToolStripMenuItem_Click);
            // 
            // StopToolStripContextMenuItem
            // 
            this.StopToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.OnlineMessungStoppen;
            this.StopToolStripContextMenuItem.Name = "StopToolStripContextMenuItem";
            this.StopToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.StopToolStripContextMenuItem.Text = "KEY_MENU_DEVICE_STOP_ONLINE";
            this.StopToolStripContextMenuItem.Click += new System.EventHandler(this.stop_onlineToolStripMenuItem_Click);
            // 
            // pauseToolStripContextMenuItem
            // 
            this.pauseToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.Pause;
            this.pauseToolStripContextMenuItem.Name = "pauseToolStripContextMenuItem";
            this.pauseToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.pauseToolStripContextMenuItem.Text = "KEY_MENU_DEVICE_PAUSE_ONLINE";
            this.pauseToolStripContextMenuItem.Click += new System.EventHandler(this.pause_onlineToolStripMenuItem_Click);
            // 
            // saveToolStripContextMenuItem
            // 
            this.saveToolStripContextMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripContextMenuItem.Image")));
            this.saveToolStripContextMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.saveToolStripContextMenuItem.Name = "saveToolStripContextMenuItem";
            this.saveToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.saveToolStripContextMenuItem.Text = "KEY_MENU_FILE_SAVE";
            this.saveToolStripContextMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem1.Image")));
            this.toolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem1.Text = "KEY_MENU_FILE_PRINT";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // graphToolStripContextMenuItem
            // 
            this.graphToolStripContextMenuItem.Checked = true;
            this.graphToolStripContextMenuItem.CheckOnClick = true;
            this.graphToolStripContextMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.graphToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.Kurvendarstellung;
            this.graphToolStripContextMenuItem.Name = "graphToolStripContextMenuItem";
            this.graphToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.graphToolStripContextMenuItem.Text = "KEY_MENU_VIEW_GRAPH";
            this.graphToolStripContextMenuItem.Click += new System.EventHandler(this.graphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Checked = true;
            this.toolStripMenuItem20.CheckOnClick = true;
            this.toolStripMenuItem20.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem20.Image = global::ZenraVex.Properties.Resources.Ozilloskop_Darstellung;
            this.toolStripMenuItem20.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem20.Text = "KEY_MENU_VIEW_SCOPE";
            this.toolStripMenuItem20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem20.Click += new System.EventHandler(this.graphScopeToolStripMenuItem_Click);
            // 
            // numberToolStripContextMenuItem
            // 
            this.numberToolStripContextMenuItem.CheckOnClick = true;
            this.numberToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.Zahlendarstellung;
            this.numberToolStripContextMenuItem.Name = "numberToolStripContextMenuItem";
            this.numberToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.numberToolStripContextMenuItem.Text = "KEY_MENU_VIEW_NUMBER";
            this.numberToolStripContextMenuItem.Click += new System.EventHandler(this.numberToolStripMenuItem_Click);
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.CheckOnClick = true;
            this.toolStripMenuItem53.Image = global::ZenraVex.Properties.Resources.View_BAR_GRAPH_16x16;
            this.toolStripMenuItem53.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem53.Text = "KEY_MENU_VIEW_GAUGE";
            this.toolStripMenuItem53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem53.Click += new System.EventHandler(this.gaugeToolStripMenuItem_Click);
            // 
            // barGraphToolStripContextMenuItem
            // 
            this.barGraphToolStripContextMenuItem.CheckOnClick = true;
            this.barGraphToolStripContextMenuItem.Image = global::ZenraVex.Properties.Resources.Balkendarstellung;
            this.barGraphToolStripContextMenuItem.Name = "barGraphToolStripContextMenuItem";
            this.barGraphToolStripContextMenuItem.Size = new System.Drawing.Size(322, 22);
            this.barGraphToolStripContextMenuItem.Text = "KEY_MENU_VIEW_BAR_GRAPH";
            this.barGraphToolStripContextMenuItem.Click += new System.EventHandler(this.barGraphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Image = global::ZenraVex.Properties.Resources.Kanalinformationen;
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem18.Text = "KEY_MENU_VIEW_LEGEND";
            this.toolStripMenuItem18.Click += new System.EventHandler(this.legendToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Image = global::ZenraVex.Properties.Resources.XAchse;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem3.Text = "KEY_MENU_EDIT_GRAPHVIEW_XAXIS";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Image = global::ZenraVex.Properties.Resources.YAchse;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem4.Text = "KEY_MENU_EDIT_GRAPHVIEW_YAXIS";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Image = global::ZenraVex.Properties.Resources.Messkanal;
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem6.Text = "KEY_MENU_EDIT_CHANNEL";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.channelToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = global::ZenraVex.Properties.Resources.Cursormenü2;
            this.toolStripMenuItem2.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem2.Text = "KEY_MENU_EDIT_GRAPHVIEW_INSERT_CURSOR";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.cursorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Image = global::ZenraVex.Properties.Resources.ZoomHSp;
            this.toolStripMenuItem8.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem8.Text = "KEY_MENU_VIEW_ZOOM";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.Image = global::ZenraVex.Properties.Resources.ZoomHSnn;
            this.toolStripMenuItem56.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem56.Text = "KEY_MENU_VIEW_ZOOM_BACK";
            this.toolStripMenuItem56.Click += new System.EventHandler(this.zoomBackToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Image = global::ZenraVex.Properties.Resources.ZoomHSn;
            this.toolStripMenuItem7.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem7.Text = "KEY_MENU_VIEW_NORMAL";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Image = global::ZenraVex.Properties.Resources.ExportGrafik;
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem10.Text = "KEY_MENU_FILE_EXPORT_GRAPHIC";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.exgraphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Image = global::ZenraVex.Properties.Resources.ExportTabelle;
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem11.Text = "KEY_MENU_FILE_EXPORT_TABLE";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.extableToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem12,
            this.toolStripMenuItem17,
            this.toolStripMenuItem13,
            this.toolStripMenuItem15,
            this.toolStripMenuItem16,
            this.toolStripMenuItem14});
            this.toolStripMenuItem9.Image = global::ZenraVex.Properties.Resources.Einfügen;
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem9.Text = "KEY_MENU_EDIT_INSERT";
            this.toolStripMenuItem9.Click += new System.EventHandler(this.toolStripMenuItem9_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Image = global::ZenraVex.Properties.Resources.Kanaele_aus_Datei;
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem12.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE";
            this.toolStripMenuItem12.Click += new System.EventHandler(this.channelsFromFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Image = global::ZenraVex.Properties.Resources.KanaeleAusDateiAnhaengen;
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem17.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE_APPEND";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.channelsFromFileAppendToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Image = global::ZenraVex.Properties.Resources.KurveAusTabelleEinfuegen;
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem13.Text = "KEY_MENU_EDIT_INSERT_CHANNEL_TABLE";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.insertChannelTabletoolStripMenuItem_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Image = global::ZenraVex.Properties.Resources.TextEinfuegen;
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem15.Text = "KEY_MENU_EDIT_INSERT_TEXT";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.textToolStripMenuItem_Click);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Image = global::ZenraVex.Properties.Resources.LinieEinfuegen;
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem16.Text = "KEY_MENU_EDIT_INSERT_LINE";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.lineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Image = global::ZenraVex.Properties.Resources.RechenkanalEinfügen;
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem14.Text = "KEY_MENU_EDIT_INSERT_CALC_CHANNEL";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.calcChannelToolStripMenuItem_Click);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Image = global::ZenraVex.Properties.Resources.EinheitenUmrechnen;
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem19.Text = "KEY_MENU_EDIT_CALC_UNIT";
            this.toolStripMenuItem19.Click += new System.EventHandler(this.calcUnitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Image = global::ZenraVex.Properties.Resources.Statusfarben;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(322, 22);
            this.toolStripMenuItem5.Text = "KEY_MENU_EDIT_STATUS_COLOR";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.statusColortoolStripMenuItem_Click);
            // 
            // timerReadOutData
            // 
            this.timerReadOutData.Tick += new System.EventHandler(this.CreateMDIChildFromReadOut);
            // 
            // toolMenuStrip
            // 
            this.toolMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem23,
            this.toolStripMenuItem25,
            this.toolStripMenuItem26,
            this.toolStripMenuItem27,
            this.toolStripMenuItem28,
            this.toolStripMenuItem29,
            this.toolStripMenuItem30,
            this.toolStripMenuItem32,
            this.toolStripMenuItem41,
            this.toolStripMenuItem33,
            this.toolStripMenuItem42,
            this.toolStripMenuItem34,
            this.toolStripMenuItem43,
            this.toolStripMenuItem35,
            this.toolStripMenuItem36,
            this.toolStripMenuItem37,
            this.toolStripMenuItem38,
            this.toolStripMenuItem39,
            this.toolStripMenuItem55,
            this.toolStripMenuItem40,
            this.toolStripMenuItem31,
            this.toolStripMenuItem54,
            this.toolStripMenuItem44,
            this.toolStripMenuItem51,
            this.toolStripMenuItem52});
            this.toolMenuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolMenuStrip.Location = new System.Drawing.Point(326, 75);
            this.toolMenuStrip.Name = "toolMenuStrip";
            this.toolMenuStrip.Size = new System.Drawing.Size(278, 506);
            this.toolMenuStrip.TabIndex = 7;
            this.toolMenuStrip.Text = "menuStrip1";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Image = global::ZenraVex.Properties.Resources.OnlineMessungStarten;
            this.toolStripMenuItem23.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem23.Text = "KEY_MENU_DEVICE_START_ONLINE";
            this.toolStripMenuItem23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem23.Click += new System.EventHandler(this.start_onlineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Image = global::ZenraVex.Properties.Resources.Punktemessung_16x16;
            this.toolStripMenuItem25.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem25.Text = "KEY_MENU_DEVICE_START_ONLINE_POINTS";
            this.toolStripMenuItem25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem25.Click += new System.EventHandler(this.start_onlinePointToolStripMenuItem_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Image = global::ZenraVex.Properties.Resources.Online_Projekt_16x16;
            this.toolStripMenuItem26.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem26.Text = "KEY_MENU_DEVICE_START_ONLINE_PROJECT";
            this.toolStripMenuItem26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem26.Click += new System.EventHandler(this.start_onlinePrjToolStripMenuItem_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Image = global::ZenraVex.Properties.Resources.OnlineMessungStoppen;
            this.toolStripMenuItem27.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem27.Text = "KEY_MENU_DEVICE_STOP_ONLINE";
            this.toolStripMenuItem27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem27.Click += new System.EventHandler(this.stop_onlineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Image = global::ZenraVex.Properties.Resources.Pause;
            this.toolStripMenuItem28.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem28.Text = "KEY_MENU_DEVICE_PAUSE_ONLINE";
            this.toolStripMenuItem28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem28.Click += new System.EventHandler(this.pause_onlineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem29.Image")));
            this.toolStripMenuItem29.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem29.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem29.Text = "KEY_MENU_FILE_SAVE";
            this.toolStripMenuItem29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem29.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem30.Image")));
            this.toolStripMenuItem30.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem30.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem30.Text = "KEY_MENU_FILE_PRINT";
            this.toolStripMenuItem30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem30.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Checked = true;
            this.toolStripMenuItem32.CheckOnClick = true;
            this.toolStripMenuItem32.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem32.Image = global::ZenraVex.Properties.Resources.Kurvendarstellung;
            this.toolStripMenuItem32.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem32.Text = "KEY_MENU_VIEW_GRAPH";
            this.toolStripMenuItem32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem32.Click += new System.EventHandler(this.graphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem41
            // 
            this.toolStripMenuItem41.Checked = true;
            this.toolStripMenuItem41.CheckOnClick = true;
            this.toolStripMenuItem41.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem41.Image = global::ZenraVex.Properties.Resources.Ozilloskop_Darstellung;
            this.toolStripMenuItem41.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem41.Text = "KEY_MENU_VIEW_SCOPE";
            this.toolStripMenuItem41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem41.Click += new System.EventHandler(this.graphScopeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.CheckOnClick = true;
            this.toolStripMenuItem33.Image = global::ZenraVex.Properties.Resources.Zahlendarstellung;
            this.toolStripMenuItem33.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem33.Text = "KEY_MENU_VIEW_NUMBER";
            this.toolStripMenuItem33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem33.Click += new System.EventHandler(this.numberToolStripMenuItem_Click);
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.CheckOnClick = true;
            this.toolStripMenuItem42.Image = global::ZenraVex.Properties.Resources.View_BAR_GRAPH_16x16;
            this.toolStripMenuItem42.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            this.toolStripMenuItem42.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem42.Text = "KEY_MENU_VIEW_GAUGE";
            this.toolStripMenuItem42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem42.Click += new System.EventHandler(this.gaugeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.CheckOnClick = true;
            this.toolStripMenuItem34.Image = global::ZenraVex.Properties.Resources.Balkendarstellung;
            this.toolStripMenuItem34.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem34.Text = "KEY_MENU_VIEW_BAR_GRAPH";
            this.toolStripMenuItem34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem34.Click += new System.EventHandler(this.barGraphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Image = global::ZenraVex.Properties.Resources.Kanalinformationen;
            this.toolStripMenuItem43.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            this.toolStripMenuItem43.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem43.Text = "KEY_MENU_VIEW_LEGEND";
            this.toolStripMenuItem43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem43.Click += new System.EventHandler(this.legendToolStripMenuItem_Click);
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.Image = global::ZenraVex.Properties.Resources.XAchse;
            this.toolStripMenuItem35.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem35.Text = "KEY_MENU_EDIT_GRAPHVIEW_XAXIS";
            this.toolStripMenuItem35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem35.Click += new System.EventHandler(this.xAxisToolStripMenuItem_Click);
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Image = global::ZenraVex.Properties.Resources.YAchse;
            this.toolStripMenuItem36.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            this.toolStripMenuItem36.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem36.Text = "KEY_MENU_EDIT_GRAPHVIEW_YAXIS";
            this.toolStripMenuItem36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem36.Click += new System.EventHandler(this.yAxisToolStripMenuItem_Click);
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Image = global::ZenraVex.Properties.Resources.Messkanal;
            this.toolStripMenuItem37.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            this.toolStripMenuItem37.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem37.Text = "KEY_MENU_EDIT_CHANNEL";
            this.toolStripMenuItem37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem37.Click += new System.EventHandler(this.channelToolStripMenuItem_Click);
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Image = global::ZenraVex.Properties.Resources.Cursormenü2;
            this.toolStripMenuItem38.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem38.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem38.Text = "KEY_MENU_EDIT_GRAPHVIEW_INSERT_CURSOR";
            this.toolStripMenuItem38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem38.Click += new System.EventHandler(this.insertCursorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Image = global::ZenraVex.Properties.Resources.ZoomHSp;
            this.toolStripMenuItem39.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem39.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            this.toolStripMenuItem39.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem39.Text = "KEY_MENU_VIEW_ZOOM";
            this.toolStripMenuItem39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem39.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem55
            // 
            this.toolStripMenuItem55.Image = global::ZenraVex.Properties.Resources.ZoomHSnn;
            this.toolStripMenuItem55.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem55.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem55.Name = "toolStripMenuItem55";
            this.toolStripMenuItem55.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem55.Text = "KEY_MENU_VIEW_ZOOM_BACK";
            this.toolStripMenuItem55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem55.Click += new System.EventHandler(this.zoomBackToolStripMenuItem_Click);
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Image = global::ZenraVex.Properties.Resources.ZoomHSn;
            this.toolStripMenuItem40.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem40.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            this.toolStripMenuItem40.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem40.Text = "KEY_MENU_VIEW_NORMAL";
            this.toolStripMenuItem40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem40.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Image = global::ZenraVex.Properties.Resources.ExportGrafik;
            this.toolStripMenuItem31.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem31.Text = "KEY_MENU_FILE_EXPORT_GRAPHIC";
            this.toolStripMenuItem31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem31.Click += new System.EventHandler(this.exgraphToolStripMenuItem_Click);
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.Image = global::ZenraVex.Properties.Resources.ExportTabelle;
            this.toolStripMenuItem54.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem54.Text = "KEY_MENU_FILE_EXPORT_TABLE";
            this.toolStripMenuItem54.Click += new System.EventHandler(this.extableToolStripMenuItem_Click);
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem45,
            this.toolStripMenuItem46,
            this.toolStripMenuItem47,
            this.toolStripMenuItem50,
            this.toolStripMenuItem48,
            this.toolStripMenuItem49});
            this.toolStripMenuItem44.Image = global::ZenraVex.Properties.Resources.Einfügen;
            this.toolStripMenuItem44.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            this.toolStripMenuItem44.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem44.Text = "KEY_MENU_EDIT_INSERT";
            this.toolStripMenuItem44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripMenuItem45
            // 
            this.toolStripMenuItem45.Image = global::ZenraVex.Properties.Resources.Kanaele_aus_Datei;
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            this.toolStripMenuItem45.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem45.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE";
            this.toolStripMenuItem45.Click += new System.EventHandler(this.channelsFromFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem46
            // 
            this.toolStripMenuItem46.Image = global::ZenraVex.Properties.Resources.Kanaele_aus_Datei;
            this.toolStripMenuItem46.Name = "toolStripMenuItem46";
            this.toolStripMenuItem46.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem46.Text = "KEY_MENU_EDIT_INSERT_CHANNELS_FILE_APPEND";
            this.toolStripMenuItem46.Click += new System.EventHandler(this.channelsFromFileAppendToolStripMenuItem_Click);
            // 
            // toolStripMenuItem47
            // 
            this.toolStripMenuItem47.Image = global::ZenraVex.Properties.Resources.KurveAusTabelleEinfuegen;
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem47.Text = "KEY_MENU_EDIT_INSERT_CHANNEL_TABLE";
            this.toolStripMenuItem47.Click += new System.EventHandler(this.insertChannelTabletoolStripMenuItem_Click);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Image = global::ZenraVex.Properties.Resources.RechenkanalEinfügen;
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem50.Text = "KEY_MENU_EDIT_INSERT_CALC_CHANNEL";
            this.toolStripMenuItem50.Click += new System.EventHandler(this.calcChannelToolStripMenuItem_Click);
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.Image = global::ZenraVex.Properties.Resources.TextEinfuegen;
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem48.Text = "KEY_MENU_EDIT_INSERT_TEXT";
            this.toolStripMenuItem48.Click += new System.EventHandler(this.textToolStripMenuItem_Click);
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.Image = global::ZenraVex.Properties.Resources.LinieEinfuegen;
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Size = new System.Drawing.Size(338, 22);
            this.toolStripMenuItem49.Text = "KEY_MENU_EDIT_INSERT_LINE";
            this.toolStripMenuItem49.Click += new System.EventHandler(this.lineToolStripMenuItem_Click);
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.Image = global::ZenraVex.Properties.Resources.EinheitenUmrechnen;
            this.toolStripMenuItem51.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem51.Text = "KEY_MENU_EDIT_CALC_UNIT";
            this.toolStripMenuItem51.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem51.Click += new System.EventHandler(this.calcUnitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.Image = global::ZenraVex.Properties.Resources.Statusfarben;
            this.toolStripMenuItem52.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Size = new System.Drawing.Size(271, 20);
            this.toolStripMenuItem52.Text = "KEY_MENU_EDIT_STATUS_COLOR";
            this.toolStripMenuItem52.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuItem52.Click += new System.EventHandler(this.statusColortoolStripMenuItem_Click);
            // 
            // timerAutoSequence
            // 
            this.timerAutoSequence.Interval = 500;
            this.timerAutoSequence.Tick += new System.EventHandler(this.timerAutoSequence_Tick);
            // 
            // MDIParent
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.toolMenuStrip);
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MDIParent";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KEY_APPLICATION_TITLE";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MDIParent_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MDIParent_FormClosed);
            this.Load += new System.EventHandler(this.MDIParent_Load);
            this.MdiChildActivate += new System.EventHandler(this.MDIParent_MdiChildActivate);
            this.Shown += new System.EventHandler(this.MDIParent_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MDIParent_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MDIParent_DragEnter);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolMenuStrip.ResumeLayout(false);
            this.toolMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exgraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicepropToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicepropFCUToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem start_onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem start_onlinePointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem start_onlineProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stop_onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pause_onlineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changelangToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoSeqToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeqNewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeqEditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeqAssignMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeqDeleteMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem SeqStartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeqStopMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem graphviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem xAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem yAxisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mouseBlickToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertCursorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem visibleTitelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelsFromFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelsFromFileAppendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertChannelTabletoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calcChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calcUnitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem channelAxistoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusColortoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadViewtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scaleXtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMenu;
        private System.Windows.Forms.ToolStripMenuItem graphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphScopeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem numberToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gaugeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem barGraphToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem legendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem normalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolMenuBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kEYMENUSETTINGSToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem kEYBASICSETTINGSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kEYMENUCOMSETTINGSToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem docMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem windowsMenu;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVerticalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kEYMENUHELPCATALOGToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton printToolStripButton;
        private System.Windows.Forms.ToolStripButton printPreviewToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDeviceProp;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMMToolStrip;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMEToolStrip;
        private System.Windows.Forms.ToolStripMenuItem devicepropSMPToolStrip;
        private System.Windows.Forms.ToolStripMenuItem devicepropFCUToolStrip;
        private System.Windows.Forms.ToolStripButton toolStripReadOut;
        private System.Windows.Forms.ToolStripButton toolStripStartOnline;
        private System.Windows.Forms.ToolStripButton toolStripStartOnlinProject;
        private System.Windows.Forms.ToolStripButton toolStripStartOnlinePoint;
        private System.Windows.Forms.ToolStripButton toolStripStopOnline;
        private System.Windows.Forms.ToolStripButton toolStripPauseOnline;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripViewGraph;
        private System.Windows.Forms.ToolStripButton toolStripViewScope;
        private System.Windows.Forms.ToolStripButton toolStripViewNumber;
        private System.Windows.Forms.ToolStripButton toolStripViewGauge;
        private System.Windows.Forms.ToolStripButton toolStripViewBarGraph;
        private System.Windows.Forms.ToolStripButton toolStripViewTable;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripLoadView;
        private System.Windows.Forms.ToolStripButton toolStripXAxis;
        private System.Windows.Forms.ToolStripButton toolStripYAxis;
        private System.Windows.Forms.ToolStripButton toolStripChannelsAxis;
        private System.Windows.Forms.ToolStripButton toolStripChannel;
        private System.Windows.Forms.ToolStripButton toolStripInsertCalcChannel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton toolStripExpert;
        private System.Windows.Forms.ToolStripButton toolStripMouseView;
        private System.Windows.Forms.ToolStripButton toolStripInsertCursor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton toolStripZoom;
        private System.Windows.Forms.ToolStripButton toolStripZoomBack;
        private System.Windows.Forms.ToolStripButton toolStripNormal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ToolStripButton toolStripButtonSeq1;
        private System.Windows.Forms.ToolStripButton toolStripButtonSeq2;
        private System.Windows.Forms.ToolStripButton toolStripButtonSeq3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLeft;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem startToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem StopToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem graphToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem numberToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem53;
        private System.Windows.Forms.ToolStripMenuItem barGraphToolStripContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem56;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.Timer timerReadOutData;
        private System.Windows.Forms.MenuStrip toolMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem28;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem32;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem41;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem33;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem42;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem34;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem43;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem35;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem36;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem37;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem38;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem39;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem55;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem40;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem54;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem44;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem45;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem46;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem47;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem48;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem49;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem51;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem52;
        private System.Windows.Forms.Timer timerAutoSequence;
    }
}
