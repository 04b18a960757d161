namespace Midebex.Enterprise.PortalFramework
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mnuNew;
		private System.Windows.Forms.ToolStripMenuItem mnuOpen;
		private System.Windows.Forms.ToolStripMenuItem mnuSave;
		private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
		private System.Windows.Forms.ToolStripMenuItem mnuExport;
		private System.Windows.Forms.ToolStripMenuItem mnuImport;
		private System.Windows.Forms.ToolStripMenuItem mnuExit;
		private System.Windows.Forms.ToolStrip toolBar1;
		private System.Windows.Forms.ToolStripButton btnOpentoolStripButton;
		private System.Windows.Forms.ToolStripButton btnSaveToolStripButton;
		private System.Windows.Forms.ToolStripButton btnDeleteToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnNewTabToolStripButton;
		private System.Windows.Forms.ToolStripButton btnMenuToolStripButton;
		private System.Windows.Forms.ToolStripButton btnToolBarToolStripButton;
		private System.Windows.Forms.ToolStripButton btnNewPageToolStripButton;
		private System.Windows.Forms.ToolStripButton btnExternalnodeToolStripButton;
		private System.Windows.Forms.GroupBox PortalDefgroupBox;
		private System.Windows.Forms.TreeView tvPortalDefinition;
		private System.Windows.Forms.GroupBox PermissionsGroupBox;
		private System.Windows.Forms.GroupBox RoleGroupBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtRoleStartPage;
		private System.Windows.Forms.ComboBox cmbRole;
		private System.Windows.Forms.Button btnDeleteRole;
		private System.Windows.Forms.Button btnNewRole;
		private System.Windows.Forms.OpenFileDialog commonDialog1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TreeView treeRoleCode;
		private System.Windows.Forms.DataGridView MSFlexGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn Description;
		private System.Windows.Forms.DataGridViewTextBoxColumn CdID;

		private System.Windows.Forms.ListBox lstIcon;
		private System.Windows.Forms.Label lblPortal;
		private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem releaseNotesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewXMLToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewPermissionTreeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewPermissionGridToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton btnUparrowToolStripButton;
		private System.Windows.Forms.ToolStripButton downArrowToolStripButton;
		private System.Windows.Forms.ToolStripButton btnLeftToolStripButton;
		private System.Windows.Forms.ToolStripButton btnRightToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem viewPermissionGridTreeToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton btnPropertiesToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem exportTabsToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton btnCancelToolStripButton;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStripButton btnNewToolStripButton;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolStripMenuItem exportNodesToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		#region Windows Form Designer generated code

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			menuStrip1 = this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			fileToolStripMenuItem = this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuNew = this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
			mnuOpen = this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			mnuSave = this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
			mnuSaveAs = this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			mnuExport = this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
			exportTabsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			exportNodesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			mnuImport = this.mnuImport = new System.Windows.Forms.ToolStripMenuItem();
			mnuExit = this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			viewToolStripMenuItem = this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			viewXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			viewPermissionTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			viewPermissionGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			viewPermissionGridTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			helpToolStripMenuItem = this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			releaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolBar1 = this.toolBar1 = new System.Windows.Forms.ToolStrip();
			btnNewToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnOpentoolStripButton = this.btnOpentoolStripButton = new System.Windows.Forms.ToolStripButton();
			btnSaveToolStripButton = this.btnSaveToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnDeleteToolStripButton = this.btnDeleteToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnCancelToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnPropertiesToolStripButton = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator1 = this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			btnNewTabToolStripButton = this.btnNewTabToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnMenuToolStripButton = this.btnMenuToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnToolBarToolStripButton = this.btnToolBarToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnNewPageToolStripButton = this.btnNewPageToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnExternalnodeToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnUparrowToolStripButton = new System.Windows.Forms.ToolStripButton();
			downArrowToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnLeftToolStripButton = new System.Windows.Forms.ToolStripButton();
			btnRightToolStripButton = new System.Windows.Forms.ToolStripButton();
			PortalDefgroupBox = this.PortalDefgroupBox = new System.Windows.Forms.GroupBox();
			lstIcon = this.lstIcon = new System.Windows.Forms.ListBox();
			lblPortal = this.lblPortal = new System.Windows.Forms.Label();
			tvPortalDefinition = this.tvPortalDefinition = new System.Windows.Forms.TreeView();
			PermissionsGroupBox = this.PermissionsGroupBox = new System.Windows.Forms.GroupBox();
			groupBox1 = this.groupBox1 = new System.Windows.Forms.GroupBox();
			treeRoleCode = this.treeRoleCode = new System.Windows.Forms.TreeView();
			imageList1 = this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			MSFlexGrid = this.MSFlexGrid = new System.Windows.Forms.DataGridView();
			Description = this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
			CdID = this.CdID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			RoleGroupBox = this.RoleGroupBox = new System.Windows.Forms.GroupBox();
			label1 = this.label1 = new System.Windows.Forms.Label();
			txtRoleStartPage = this.txtRoleStartPage = new System.Windows.Forms.TextBox();
			cmbRole = this.cmbRole = new System.Windows.Forms.ComboBox();
			btnDeleteRole = this.btnDeleteRole = new System.Windows.Forms.Button();
			btnNewRole = this.btnNewRole = new System.Windows.Forms.Button();
			commonDialog1 = this.commonDialog1 = new System.Windows.Forms.OpenFileDialog();
			imageList2 = this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			saveFileDialog1 = this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.menuStrip1.SuspendLayout();
			this.toolBar1.SuspendLayout();
			this.PortalDefgroupBox.SuspendLayout();
			this.PermissionsGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MSFlexGrid)).BeginInit();
			this.RoleGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						fileToolStripMenuItem,
																						viewToolStripMenuItem,
																						helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
			this.menuStrip1.Size = new System.Drawing.Size(881, 26);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											mnuNew,
																											mnuOpen,
																											mnuSave,
																											mnuSaveAs,
																											mnuExport,
																											mnuImport,
																											mnuExit});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(40, 22);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// mnuNew
			// 
			this.mnuNew.Name = "mnuNew";
			this.mnuNew.Size = new System.Drawing.Size(167, 22);
			this.mnuNew.Text = "New...";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Size = new System.Drawing.Size(167, 22);
			this.mnuOpen.Text = "Open...";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// mnuSave
			// 
			this.mnuSave.Enabled = false;
			this.mnuSave.Name = "mnuSave";
			this.mnuSave.Size = new System.Drawing.Size(167, 22);
			this.mnuSave.Text = "Save...";
			this.mnuSave.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// mnuSaveAs
			// 
			this.mnuSaveAs.Enabled = false;
			this.mnuSaveAs.Name = "mnuSaveAs";
			this.mnuSaveAs.Size = new System.Drawing.Size(167, 22);
			this.mnuSaveAs.Text = "Save As...";
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			// 
			// mnuExport
			// 
			this.mnuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																								exportTabsToolStripMenuItem,
																								exportNodesToolStripMenuItem});
			this.mnuExport.Enabled = false;
			this.mnuExport.Name = "mnuExport";
			this.mnuExport.Size = new System.Drawing.Size(167, 22);
			this.mnuExport.Text = "Export...";
			// 
			// exportTabsToolStripMenuItem
			// 
			this.exportTabsToolStripMenuItem.Name = "exportTabsToolStripMenuItem";
			this.exportTabsToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.exportTabsToolStripMenuItem.Text = "Export Tabs...";
			this.exportTabsToolStripMenuItem.Click += new System.EventHandler(this.exportTabsToolStripMenuItem_Click);
			// 
			// exportNodesToolStripMenuItem
			// 
			this.exportNodesToolStripMenuItem.Name = "exportNodesToolStripMenuItem";
			this.exportNodesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.exportNodesToolStripMenuItem.Text = "Export Nodes...";
			this.exportNodesToolStripMenuItem.Click += new System.EventHandler(this.exportNodesToolStripMenuItem_Click);
			// 
			// mnuImport
			// 
			this.mnuImport.Enabled = false;
			this.mnuImport.Name = "mnuImport";
			this.mnuImport.Size = new System.Drawing.Size(167, 22);
			this.mnuImport.Text = "Import Tab...";
			this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Size = new System.Drawing.Size(167, 22);
			this.mnuExit.Text = "Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											viewXMLToolStripMenuItem,
																											viewPermissionTreeToolStripMenuItem,
																											viewPermissionGridToolStripMenuItem,
																											viewPermissionGridTreeToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(49, 22);
			this.viewToolStripMenuItem.Text = "View";
			// 
			// viewXMLToolStripMenuItem
			// 
			this.viewXMLToolStripMenuItem.Enabled = false;
			this.viewXMLToolStripMenuItem.Name = "viewXMLToolStripMenuItem";
			this.viewXMLToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
			this.viewXMLToolStripMenuItem.Text = "View XML";
			this.viewXMLToolStripMenuItem.Click += new System.EventHandler(this.viewXMLToolStripMenuItem_Click);
			// 
			// viewPermissionTreeToolStripMenuItem
			// 
			this.viewPermissionTreeToolStripMenuItem.Enabled = false;
			this.viewPermissionTreeToolStripMenuItem.Name = "viewPermissionTreeToolStripMenuItem";
			this.viewPermissionTreeToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
			this.viewPermissionTreeToolStripMenuItem.Text = "View Permission Tree";
			this.viewPermissionTreeToolStripMenuItem.Click += new System.EventHandler(this.viewPermissionTreeToolStripMenuItem_Click);
			// 
			// viewPermissionGridToolStripMenuItem
			// 
			this.viewPermissionGridToolStripMenuItem.Enabled = false;
			this.viewPermissionGridToolStripMenuItem.Name = "viewPermissionGridToolStripMenuItem";
			this.viewPermissionGridToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
			this.viewPermissionGridToolStripMenuItem.Text = "View Permission Grid";
			this.viewPermissionGridToolStripMenuItem.Click += new System.EventHandler(this.viewPermissionGridToolStripMenuItem_Click);
			// 
			// viewPermissionGridTreeToolStripMenuItem
			// 
			this.viewPermissionGridTreeToolStripMenuItem.Enabled = false;
			this.viewPermissionGridTreeToolStripMenuItem.Name = "viewPermissionGridTreeToolStripMenuItem";
			this.viewPermissionGridTreeToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
			this.viewPermissionGridTreeToolStripMenuItem.Text = "View Permission Grid/Tree";
			this.viewPermissionGridTreeToolStripMenuItem.Click += new System.EventHandler(this.viewPermissionGridTreeToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																											contentsToolStripMenuItem,
																											releaseNotesToolStripMenuItem,
																											aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control)));
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(48, 22);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// contentsToolStripMenuItem
			// 
			this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
			this.contentsToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.contentsToolStripMenuItem.Text = "Contents...";
			this.contentsToolStripMenuItem.Click += new System.EventHandler(this.contentsToolStripMenuItem_Click);
			// 
			// releaseNotesToolStripMenuItem
			// 
			this.releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
			this.releaseNotesToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.releaseNotesToolStripMenuItem.Text = "Release Notes...";
			this.releaseNotesToolStripMenuItem.Click += new System.EventHandler(this.releaseNotesToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
			this.aboutToolStripMenuItem.Text = "About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																					btnNewToolStripButton,
																					btnOpentoolStripButton,
																					btnSaveToolStripButton,
																					btnDeleteToolStripButton,
																					btnCancelToolStripButton,
																					btnPropertiesToolStripButton,
																					toolStripSeparator1,
																					btnNewTabToolStripButton,
																					btnMenuToolStripButton,
																					btnToolBarToolStripButton,
																					btnNewPageToolStripButton,
																					btnExternalnodeToolStripButton,
																					btnUparrowToolStripButton,
																					downArrowToolStripButton,
																					btnLeftToolStripButton,
																					btnRightToolStripButton});
			this.toolBar1.Location = new System.Drawing.Point(0, 26);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.Size = new System.Drawing.Size(881, 25);
			this.toolBar1.TabIndex = 1;
			this.toolBar1.Text = "toolStrip1";
			// 
			// btnNewToolStripButton
			// 
			this.btnNewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNewToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnNewToolStripButton.Image")));
			this.btnNewToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNewToolStripButton.Name = "btnNewToolStripButton";
			this.btnNewToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnNewToolStripButton.Text = "toolStripButton1";
			this.btnNewToolStripButton.ToolTipText = "New Portal";
			this.btnNewToolStripButton.Click += new System.EventHandler(this.btnNewToolStripButton_Click);
			// 
			// btnOpentoolStripButton
			// 
			this.btnOpentoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnOpentoolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnOpentoolStripButton.Image")));
			this.btnOpentoolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnOpentoolStripButton.Name = "btnOpentoolStripButton";
			this.btnOpentoolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnOpentoolStripButton.Text = "toolStripButton1";
			this.btnOpentoolStripButton.ToolTipText = "Open";
			this.btnOpentoolStripButton.Click += new System.EventHandler(this.btnOpentoolStripButton_Click);
			// 
			// btnSaveToolStripButton
			// 
			this.btnSaveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveToolStripButton.Enabled = false;
			this.btnSaveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveToolStripButton.Image")));
			this.btnSaveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveToolStripButton.Name = "btnSaveToolStripButton";
			this.btnSaveToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnSaveToolStripButton.Text = "toolStripButton1";
			this.btnSaveToolStripButton.ToolTipText = "Save";
			this.btnSaveToolStripButton.Click += new System.EventHandler(this.btnSaveToolStripButton_Click);
			// 
			// btnDeleteToolStripButton
			// 
			this.btnDeleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDeleteToolStripButton.Enabled = false;
			this.btnDeleteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteToolStripButton.Image")));
			this.btnDeleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnDeleteToolStripButton.Name = "btnDeleteToolStripButton";
			this.btnDeleteToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnDeleteToolStripButton.Text = "toolStripButton1";
			this.btnDeleteToolStripButton.ToolTipText = "Delete";
			this.btnDeleteToolStripButton.Click += new System.EventHandler(this.btnDeleteToolStripButton_Click);
			// 
			// btnCancelToolStripButton
			// 
			this.btnCancelToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnCancelToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelToolStripButton.Image")));
			this.btnCancelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnCancelToolStripButton.Name = "btnCancelToolStripButton";
			this.btnCancelToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnCancelToolStripButton.Text = "toolStripButton1";
			this.btnCancelToolStripButton.ToolTipText = "Cancel Export";
			this.btnCancelToolStripButton.Click += new System.EventHandler(this.btnCancelToolStripButton_Click);
			// 
			// btnPropertiesToolStripButton
			// 
			this.btnPropertiesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPropertiesToolStripButton.Enabled = false;
			this.btnPropertiesToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnPropertiesToolStripButton.Image")));
			this.btnPropertiesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPropertiesToolStripButton.Name = "btnPropertiesToolStripButton";
			this.btnPropertiesToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnPropertiesToolStripButton.Text = "toolStripButton1";
			this.btnPropertiesToolStripButton.ToolTipText = "Properties";
			this.btnPropertiesToolStripButton.Click += new System.EventHandler(this.btnPropertiesToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// btnNewTabToolStripButton
			// 
			this.btnNewTabToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNewTabToolStripButton.Enabled = false;
			this.btnNewTabToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnNewTabToolStripButton.Image")));
			this.btnNewTabToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNewTabToolStripButton.Name = "btnNewTabToolStripButton";
			this.btnNewTabToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnNewTabToolStripButton.Text = "toolStripButton1";
			this.btnNewTabToolStripButton.ToolTipText = "New Tab";
			this.btnNewTabToolStripButton.Click += new System.EventHandler(this.btnNewTabToolStripButton_Click);
			// 
			// btnMenuToolStripButton
			// 
			this.btnMenuToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnMenuToolStripButton.Enabled = false;
			this.btnMenuToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnMenuToolStripButton.Image")));
			this.btnMenuToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnMenuToolStripButton.Name = "btnMenuToolStripButton";
			this.btnMenuToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnMenuToolStripButton.Text = "toolStripButton1";
			this.btnMenuToolStripButton.ToolTipText = "New Menu";
			this.btnMenuToolStripButton.Click += new System.EventHandler(this.btnMenuToolStripButton_Click);
			// 
			// btnToolBarToolStripButton
			// 
			this.btnToolBarToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnToolBarToolStripButton.Enabled = false;
			this.btnToolBarToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnToolBarToolStripButton.Image")));
			this.btnToolBarToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnToolBarToolStripButton.Name = "btnToolBarToolStripButton";
			this.btnToolBarToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnToolBarToolStripButton.Text = "toolStripButton1";
			this.btnToolBarToolStripButton.ToolTipText = "Toolbar";
			this.btnToolBarToolStripButton.Click += new System.EventHandler(this.btnToolBarToolStripButton_Click);
			// 
			// btnNewPageToolStripButton
			// 
			this.btnNewPageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNewPageToolStripButton.Enabled = false;
			this.btnNewPageToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnNewPageToolStripButton.Image")));
			this.btnNewPageToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNewPageToolStripButton.Name = "btnNewPageToolStripButton";
			this.btnNewPageToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnNewPageToolStripButton.Text = "toolStripButton1";
			this.btnNewPageToolStripButton.ToolTipText = "New Page";
			this.btnNewPageToolStripButton.Click += new System.EventHandler(this.btnNewPageToolStripButton_Click);
			// 
			// btnExternalnodeToolStripButton
			// 
			this.btnExternalnodeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnExternalnodeToolStripButton.Enabled = false;
			this.btnExternalnodeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnExternalnodeToolStripButton.Image")));
			this.btnExternalnodeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnExternalnodeToolStripButton.Name = "btnExternalnodeToolStripButton";
			this.btnExternalnodeToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnExternalnodeToolStripButton.Text = "toolStripButton1";
			this.btnExternalnodeToolStripButton.ToolTipText = "External Node";
			this.btnExternalnodeToolStripButton.Click += new System.EventHandler(this.btnExternalnodeToolStripButton_Click);
			// 
			// btnUparrowToolStripButton
			// 
			this.btnUparrowToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnUparrowToolStripButton.Enabled = false;
			this.btnUparrowToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnUparrowToolStripButton.Image")));
			this.btnUparrowToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnUparrowToolStripButton.Name = "btnUparrowToolStripButton";
			this.btnUparrowToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnUparrowToolStripButton.Text = "toolStripButton1";
			this.btnUparrowToolStripButton.ToolTipText = "Move Item Up";
			this.btnUparrowToolStripButton.Click += new System.EventHandler(this.btnUparrowToolStripButton_Click);
			// 
			// downArrowToolStripButton
			// 
			this.downArrowToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.downArrowToolStripButton.Enabled = false;
			this.downArrowToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("downArrowToolStripButton.Image")));
			this.downArrowToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.downArrowToolStripButton.Name = "downArrowToolStripButton";
			this.downArrowToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.downArrowToolStripButton.Text = "toolStripButton1";
			this.downArrowToolStripButton.ToolTipText = "Move Item Down";
			this.downArrowToolStripButton.Click += new System.EventHandler(this.downArrowToolStripButton_Click);
			// 
			// btnLeftToolStripButton
			// 
			this.btnLeftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLeftToolStripButton.Enabled = false;
			this.btnLeftToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnLeftToolStripButton.Image")));
			this.btnLeftToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLeftToolStripButton.Name = "btnLeftToolStripButton";
			this.btnLeftToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnLeftToolStripButton.Text = "toolStripButton1";
			this.btnLeftToolStripButton.ToolTipText = "Remove From Permission";
			this.btnLeftToolStripButton.Click += new System.EventHandler(this.btnLeftToolStripButton_Click);
			// 
			// btnRightToolStripButton
			// 
			this.btnRightToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnRightToolStripButton.Enabled = false;
			this.btnRightToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("btnRightToolStripButton.Image")));
			this.btnRightToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRightToolStripButton.Name = "btnRightToolStripButton";
			this.btnRightToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.btnRightToolStripButton.Text = "toolStripButton1";
			this.btnRightToolStripButton.ToolTipText = "Add to Permission";
			this.btnRightToolStripButton.Click += new System.EventHandler(this.btnRightToolStripButton_Click);
			// 
			// PortalDefgroupBox
			// 
			this.PortalDefgroupBox.BackColor = System.Drawing.SystemColors.Control;
			this.PortalDefgroupBox.Controls.Add(lstIcon);
			this.PortalDefgroupBox.Controls.Add(lblPortal);
			this.PortalDefgroupBox.Controls.Add(tvPortalDefinition);
			this.PortalDefgroupBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.PortalDefgroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PortalDefgroupBox.ForeColor = System.Drawing.Color.DodgerBlue;
			this.PortalDefgroupBox.Location = new System.Drawing.Point(0, 51);
			this.PortalDefgroupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.PortalDefgroupBox.Name = "PortalDefgroupBox";
			this.PortalDefgroupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.PortalDefgroupBox.Size = new System.Drawing.Size(431, 606);
			this.PortalDefgroupBox.TabIndex = 2;
			this.PortalDefgroupBox.TabStop = false;
			this.PortalDefgroupBox.Text = "Portal Definition";
			// 
			// lstIcon
			// 
			this.lstIcon.FormattingEnabled = true;
			this.lstIcon.ItemHeight = 17;
			this.lstIcon.Location = new System.Drawing.Point(105, 75);
			this.lstIcon.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lstIcon.Name = "lstIcon";
			this.lstIcon.Size = new System.Drawing.Size(159, 106);
			this.lstIcon.TabIndex = 3;
			this.lstIcon.Visible = false;
			// 
			// lblPortal
			// 
			this.lblPortal.AutoSize = true;
			this.lblPortal.Enabled = false;
			this.lblPortal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPortal.Location = new System.Drawing.Point(344, 361);
			this.lblPortal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblPortal.Name = "lblPortal";
			this.lblPortal.Size = new System.Drawing.Size(46, 17);
			this.lblPortal.TabIndex = 1;
			this.lblPortal.Text = "label2";
			this.lblPortal.Visible = false;
			// 
			// tvPortalDefinition
			// 
			this.tvPortalDefinition.AllowDrop = true;
			this.tvPortalDefinition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvPortalDefinition.Location = new System.Drawing.Point(4, 20);
			this.tvPortalDefinition.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tvPortalDefinition.Name = "tvPortalDefinition";
			this.tvPortalDefinition.Size = new System.Drawing.Size(423, 582);
			this.tvPortalDefinition.TabIndex = 0;
			this.tvPortalDefinition.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvPortalDefinition_BeforeCollapse);
			this.tvPortalDefinition.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvPortalDefinition_BeforeExpand);
			this.tvPortalDefinition.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvPortalDefinition_NodeMouseClick);
			this.tvPortalDefinition.Click += new System.EventHandler(this.tvPortalDefinition_Click);
			this.tvPortalDefinition.DoubleClick += new System.EventHandler(this.tvPortalDefinition_DoubleClick);
			this.tvPortalDefinition.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvPortalDefinition_MouseDown);
			// 
			// PermissionsGroupBox
			// 
			this.PermissionsGroupBox.Controls.Add(groupBox1);
			this.PermissionsGroupBox.Controls.Add(RoleGroupBox);
			this.PermissionsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PermissionsGroupBox.ForeColor = System.Drawing.Color.DodgerBlue;
			this.PermissionsGroupBox.Location = new System.Drawing.Point(431, 51);
			this.PermissionsGroupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.PermissionsGroupBox.Name = "PermissionsGroupBox";
			this.PermissionsGroupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.PermissionsGroupBox.Size = new System.Drawing.Size(450, 606);
			this.PermissionsGroupBox.TabIndex = 0;
			this.PermissionsGroupBox.TabStop = false;
			this.PermissionsGroupBox.Text = "Permissions";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(treeRoleCode);
			this.groupBox1.Controls.Add(MSFlexGrid);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(4, 129);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.groupBox1.Size = new System.Drawing.Size(442, 473);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// treeRoleCode
			// 
			this.treeRoleCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeRoleCode.ImageIndex = 0;
			this.treeRoleCode.ImageList = imageList1;
			this.treeRoleCode.Location = new System.Drawing.Point(4, 158);
			this.treeRoleCode.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.treeRoleCode.Name = "treeRoleCode";
			this.treeRoleCode.SelectedImageIndex = 0;
			this.treeRoleCode.Size = new System.Drawing.Size(434, 311);
			this.treeRoleCode.TabIndex = 1;
			this.treeRoleCode.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeRoleCode_DragDrop);
			this.treeRoleCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeRoleCode_MouseDown);
			// 
			// imageList1
			// 
			for (int i = 0; i < 7; i++) this.imageList1.Images.Add((System.Drawing.Image)resources.GetObject("imageList1.Image" + i));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Root");
			this.imageList1.Images.SetKeyName(1, "Tab");
			this.imageList1.Images.SetKeyName(2, "Menu");
			this.imageList1.Images.SetKeyName(3, "Page");
			this.imageList1.Images.SetKeyName(4, "InsertNodes");
			this.imageList1.Images.SetKeyName(5, "Icon");
			this.imageList1.Images.SetKeyName(6, "Toolbar");
			// 
			// MSFlexGrid
			// 
			this.MSFlexGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.MSFlexGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.MSFlexGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.MSFlexGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
																							   Description,
																							   CdID});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.DodgerBlue;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.MSFlexGrid.DefaultCellStyle = dataGridViewCellStyle2;
			this.MSFlexGrid.Dock = System.Windows.Forms.DockStyle.Top;
			this.MSFlexGrid.Location = new System.Drawing.Point(4, 19);
			this.MSFlexGrid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MSFlexGrid.Name = "MSFlexGrid";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.MSFlexGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.MSFlexGrid.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			this.MSFlexGrid.RowTemplate.Height = 24;
			this.MSFlexGrid.Size = new System.Drawing.Size(434, 139);
			this.MSFlexGrid.TabIndex = 1;
			this.MSFlexGrid.Visible = false;
			this.MSFlexGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.MSFlexGrid_DragDrop);
			this.MSFlexGrid.Leave += new System.EventHandler(this.MSFlexGrid_Leave);
			this.MSFlexGrid.MouseHover += new System.EventHandler(this.MSFlexGrid_MouseHover);
			// 
			// Description
			// 
			this.Description.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Description.HeaderText = "Description";
			this.Description.Name = "Description";
			// 
			// CdID
			// 
			this.CdID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.CdID.HeaderText = "CdID";
			this.CdID.Name = "CdID";
			// 
			// RoleGroupBox
			// 
			this.RoleGroupBox.Controls.Add(label1);
			this.RoleGroupBox.Controls.Add(txtRoleStartPage);
			this.RoleGroupBox.Controls.Add(cmbRole);
			this.RoleGroupBox.Controls.Add(btnDeleteRole);
			this.RoleGroupBox.Controls.Add(btnNewRole);
			this.RoleGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.RoleGroupBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.RoleGroupBox.Location = new System.Drawing.Point(4, 19);
			this.RoleGroupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.RoleGroupBox.Name = "RoleGroupBox";
			this.RoleGroupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.RoleGroupBox.Size = new System.Drawing.Size(442, 110);
			this.RoleGroupBox.TabIndex = 0;
			this.RoleGroupBox.TabStop = false;
			this.RoleGroupBox.Text = "Roles";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 68);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(142, 17);
			this.label1.TabIndex = 4;
			this.label1.Text = "Start Page (Optional)";
			// 
			// txtRoleStartPage
			// 
			this.txtRoleStartPage.Enabled = false;
			this.txtRoleStartPage.Location = new System.Drawing.Point(220, 68);
			this.txtRoleStartPage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.txtRoleStartPage.Name = "txtRoleStartPage";
			this.txtRoleStartPage.Size = new System.Drawing.Size(160, 22);
			this.txtRoleStartPage.TabIndex = 3;
			this.txtRoleStartPage.Leave += new System.EventHandler(this.txtRoleStartPage_Leave);
			// 
			// cmbRole
			// 
			this.cmbRole.FormattingEnabled = true;
			this.cmbRole.Location = new System.Drawing.Point(220, 22);
			this.cmbRole.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cmbRole.Name = "cmbRole";
			this.cmbRole.Size = new System.Drawing.Size(160, 24);
			this.cmbRole.TabIndex = 2;
			this.cmbRole.SelectedIndexChanged += new System.EventHandler(this.cmbRole_SelectedIndexChanged);
			// 
			// btnDeleteRole
			// 
			this.btnDeleteRole.Enabled = false;
			this.btnDeleteRole.Location = new System.Drawing.Point(112, 20);
			this.btnDeleteRole.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnDeleteRole.Name = "btnDeleteRole";
			this.btnDeleteRole.Size = new System.Drawing.Size(100, 28);
			this.btnDeleteRole.TabIndex = 1;
			this.btnDeleteRole.Text = "Delete";
			this.btnDeleteRole.UseVisualStyleBackColor = true;
			this.btnDeleteRole.Click += new System.EventHandler(this.btnDeleteRole_Click);
			// 
			// btnNewRole
			// 
			this.btnNewRole.Enabled = false;
			this.btnNewRole.Location = new System.Drawing.Point(4, 20);
			this.btnNewRole.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnNewRole.Name = "btnNewRole";
			this.btnNewRole.Size = new System.Drawing.Size(100, 28);
			this.btnNewRole.TabIndex = 0;
			this.btnNewRole.Text = "Add";
			this.btnNewRole.UseVisualStyleBackColor = true;
			this.btnNewRole.Click += new System.EventHandler(this.btnNewRole_Click);
			// 
			// commonDialog1
			// 
			this.commonDialog1.FileName = "openFileDialog1";
			// 
			// imageList2
			// 
			for (int i = 0; i < 16; i++) this.imageList2.Images.Add((System.Drawing.Image)resources.GetObject("imageList2.Image" + i));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "DELETE.BMP");
			this.imageList2.Images.SetKeyName(1, "OPEN.BMP");
			this.imageList2.Images.SetKeyName(2, "PROP.BMP");
			this.imageList2.Images.SetKeyName(3, "SAVE.BMP");
			this.imageList2.Images.SetKeyName(4, "DELETE.BMP");
			this.imageList2.Images.SetKeyName(5, "npadtab2.bmp");
			this.imageList2.Images.SetKeyName(6, "TBMenu.bmp");
			this.imageList2.Images.SetKeyName(7, "arrowdown.bmp");
			this.imageList2.Images.SetKeyName(8, "arrowleft.bmp");
			this.imageList2.Images.SetKeyName(9, "arrowright.bmp");
			this.imageList2.Images.SetKeyName(10, "arrowup.bmp");
			this.imageList2.Images.SetKeyName(11, "docsingl2.bmp");
			this.imageList2.Images.SetKeyName(12, "TBExNode.bmp");
			this.imageList2.Images.SetKeyName(13, "Page_Clear.png");
			this.imageList2.Images.SetKeyName(14, "Books.png");
			this.imageList2.Images.SetKeyName(15, "Node.png");
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8, 16);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(881, 657);
			this.Controls.Add(PermissionsGroupBox);
			this.Controls.Add(PortalDefgroupBox);
			this.Controls.Add(toolBar1);
			this.Controls.Add(menuStrip1);
			this.MainMenuStrip = menuStrip1;
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximumSize = new System.Drawing.Size(13277, 10276);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Portal Definition Facility";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolBar1.ResumeLayout(false);
			this.toolBar1.PerformLayout();
			this.PortalDefgroupBox.ResumeLayout(false);
			this.PortalDefgroupBox.PerformLayout();
			this.PermissionsGroupBox.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MSFlexGrid)).EndInit();
			this.RoleGroupBox.ResumeLayout(false);
			this.RoleGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
