/*
 * A modal Windows Forms dialog that gathers how a portal is saved: a format from three radio
 * buttons, option checkboxes, and a base output directory, with a read-only preview of the
 * resulting file paths. The caller assigns the DTO property to pass in the portal caption,
 * frameset availability and banner display-name flags, then reads DTO after the dialog closes to
 * get a fresh SaveTypeDTO built from the fields and live control states. RefreshUIState enables or
 * disables options for the chosen format and sets _versionType, then calls RefreshOutputUI, which
 * rebuilds the preview paths from the base path, portal name and extension choices. Most change
 * handlers end in one of these two methods, so control state and previews stay in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Closing through OK or Cancel sets both _operation and DialogResult; closing any other way
    /// leaves _operation at whatever it held before.
    /// </summary>
    public class FrmSaveType : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.RadioButton radProductionFormat;
        private System.Windows.Forms.RadioButton radRoleBasedHTML;
        private System.Windows.Forms.RadioButton radDeveloperFormat;
        private System.Windows.Forms.CheckBox chkFrameset;
        private System.Windows.Forms.CheckBox chkCreateBannerHTML;
        private System.Windows.Forms.CheckBox chkCreateMenuHTML;
        private System.Windows.Forms.CheckBox chkRemoveDirReferences;
        private System.Windows.Forms.CheckBox chkCreatePortalStartPage;
        private System.Windows.Forms.CheckBox chkASPStartPage;
        private System.Windows.Forms.CheckBox chkCreateASPVersion;
        private System.Windows.Forms.CheckBox chkCreatePortalFramesets;
        private System.Windows.Forms.Button UICancel;

        /// <summary>
        /// Holds "ok" or "cancel" once a button closes the dialog; until then it is null, the
        /// string default.
        /// </summary>
        private string _operation;
        /// <summary>
        /// Set to "Prod" for production and role-based formats and "Dev" for developer format, in
        /// SetInitialUIState and RefreshUIState.
        /// </summary>
        private string _versionType;
        /// <summary>
        /// Assigned only in SetInitialUIState and copied unchanged into every DTO the getter
        /// builds.
        /// </summary>
        private string _portalType;
        private System.Windows.Forms.Button buttonPickBaseOutputDir;
        private System.Windows.Forms.TextBox textBoxBasePath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxFilesGenerated;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxDefinition;
        private System.Windows.Forms.TextBox textBoxMain;
        private System.Windows.Forms.TextBox textBoxMenu;
        private System.Windows.Forms.TextBox textBoxBanner;
        private System.Windows.Forms.GroupBox groupBoxOptions;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogBaseOutputPath;
        private System.Windows.Forms.Label labelRole;
        private System.Windows.Forms.TextBox textBoxRolePath;
        /// <summary>
        /// Copied from the incoming DTO; if this or the next flag is true, OK refuses to close
        /// while production format is selected.
        /// </summary>
        private bool _nodePropsDisplayNameFile;
        private bool _nodePropsDisplayNameVirtual;
        /// <summary>
        /// The initial value appears in every previewed file name until the DTO setter supplies the
        /// caption.
        /// </summary>
        private string _portalName = "????";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmSaveType()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Must follow InitializeComponent, because the controls and their CheckedChanged
            // handlers must already exist.
            SetInitialUIState();
        }
        /// <summary>
        /// Checking the production radio here raises its CheckedChanged handler, so RefreshUIState
        /// and RefreshOutputUI already run during construction, using the placeholder portal name.
        /// </summary>
        private void SetInitialUIState()
        {
            this.radProductionFormat.Checked = true;
            this.chkRemoveDirReferences.Enabled = false;
            this.chkCreateMenuHTML.Enabled = false;
            this.chkCreateMenuHTML.Checked = true;
            this.chkCreateBannerHTML.Enabled = false;
            this.chkCreateBannerHTML.Checked = true;
            this.chkCreatePortalStartPage.Enabled = false;
            this.chkCreatePortalStartPage.Checked = true;
            this.chkCreatePortalFramesets.Checked = true;
            this.chkCreatePortalFramesets.Checked = true;
            _portalType = "Portal";
            _versionType = "Prod";
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmSaveType));
            this.radProductionFormat = new System.Windows.Forms.RadioButton();
            this.radRoleBasedHTML = new System.Windows.Forms.RadioButton();
            this.radDeveloperFormat = new System.Windows.Forms.RadioButton();
            this.chkFrameset = new System.Windows.Forms.CheckBox();
            this.chkCreateBannerHTML = new System.Windows.Forms.CheckBox();
            this.chkCreateMenuHTML = new System.Windows.Forms.CheckBox();
            this.chkRemoveDirReferences = new System.Windows.Forms.CheckBox();
            this.chkCreatePortalStartPage = new System.Windows.Forms.CheckBox();
            this.chkASPStartPage = new System.Windows.Forms.CheckBox();
            this.chkCreateASPVersion = new System.Windows.Forms.CheckBox();
            this.chkCreatePortalFramesets = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.UICancel = new System.Windows.Forms.Button();
            this.buttonPickBaseOutputDir = new System.Windows.Forms.Button();
            this.textBoxBasePath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxFilesGenerated = new System.Windows.Forms.GroupBox();
            this.textBoxRolePath = new System.Windows.Forms.TextBox();
            this.labelRole = new System.Windows.Forms.Label();
            this.textBoxBanner = new System.Windows.Forms.TextBox();
            this.textBoxMenu = new System.Windows.Forms.TextBox();
            this.textBoxMain = new System.Windows.Forms.TextBox();
            this.textBoxDefinition = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.folderBrowserDialogBaseOutputPath = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBoxFilesGenerated.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.SuspendLayout();
            // radProductionFormat
            this.radProductionFormat.Location = new System.Drawing.Point(16, 16);
            this.radProductionFormat.Name = "radProductionFormat";
            this.radProductionFormat.Size = new System.Drawing.Size(280, 24);
            this.radProductionFormat.TabIndex = 0;
            this.radProductionFormat.Text = "Save In Production Format (Role-Based Portal)";
            this.radProductionFormat.CheckedChanged += new System.EventHandler(this.radProductionFormat_CheckedChanged);
            // radRoleBasedHTML
            this.radRoleBasedHTML.Location = new System.Drawing.Point(16, 40);
            this.radRoleBasedHTML.Name = "radRoleBasedHTML";
            this.radRoleBasedHTML.Size = new System.Drawing.Size(280, 24);
            this.radRoleBasedHTML.TabIndex = 1;
            this.radRoleBasedHTML.Text = "Save In Role Based HTML Format";
            this.radRoleBasedHTML.CheckedChanged += new System.EventHandler(this.radRoleBasedHTML_CheckedChanged);
            // radDeveloperFormat
            this.radDeveloperFormat.Location = new System.Drawing.Point(16, 64);
            this.radDeveloperFormat.Name = "radDeveloperFormat";
            this.radDeveloperFormat.Size = new System.Drawing.Size(280, 24);
            this.radDeveloperFormat.TabIndex = 2;
            this.radDeveloperFormat.Text = "Save In Developer Format (Non Role-Based Portal";
            this.radDeveloperFormat.CheckedChanged += new System.EventHandler(this.radDeveloperFormat_CheckedChanged);
            // chkFrameset
            this.chkFrameset.Location = new System.Drawing.Point(16, 144);
            this.chkFrameset.Name = "chkFrameset";
            this.chkFrameset.Size = new System.Drawing.Size(176, 16);
            this.chkFrameset.TabIndex = 6;
            this.chkFrameset.Text = "Create Frameset File";
            this.chkFrameset.CheckedChanged += new System.EventHandler(this.chkFrameset_CheckedChanged);
            // chkCreateBannerHTML
            this.chkCreateBannerHTML.Checked = true;
            this.chkCreateBannerHTML.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreateBannerHTML.Location = new System.Drawing.Point(16, 128);
            this.chkCreateBannerHTML.Name = "chkCreateBannerHTML";
            this.chkCreateBannerHTML.Size = new System.Drawing.Size(176, 16);
            this.chkCreateBannerHTML.TabIndex = 5;
            this.chkCreateBannerHTML.Text = "Create Banner File";
            this.chkCreateBannerHTML.CheckedChanged += new System.EventHandler(this.chkCreateBannerHTML_CheckedChanged);
            // chkCreateMenuHTML
            this.chkCreateMenuHTML.Checked = true;
            this.chkCreateMenuHTML.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreateMenuHTML.Location = new System.Drawing.Point(16, 112);
            this.chkCreateMenuHTML.Name = "chkCreateMenuHTML";
            this.chkCreateMenuHTML.Size = new System.Drawing.Size(176, 16);
            this.chkCreateMenuHTML.TabIndex = 4;
            this.chkCreateMenuHTML.Text = "Create Menu File";
            this.chkCreateMenuHTML.CheckedChanged += new System.EventHandler(this.chkCreateMenuHTML_CheckedChanged);
            // chkRemoveDirReferences
            this.chkRemoveDirReferences.Location = new System.Drawing.Point(16, 96);
            this.chkRemoveDirReferences.Name = "chkRemoveDirReferences";
            this.chkRemoveDirReferences.Size = new System.Drawing.Size(176, 16);
            this.chkRemoveDirReferences.TabIndex = 3;
            this.chkRemoveDirReferences.Text = "Remove Directory References";
            // chkCreatePortalStartPage
            this.chkCreatePortalStartPage.Checked = true;
            this.chkCreatePortalStartPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreatePortalStartPage.Location = new System.Drawing.Point(200, 144);
            this.chkCreatePortalStartPage.Name = "chkCreatePortalStartPage";
            this.chkCreatePortalStartPage.Size = new System.Drawing.Size(152, 16);
            this.chkCreatePortalStartPage.TabIndex = 10;
            this.chkCreatePortalStartPage.Text = "Create Portal Start Page";
            this.chkCreatePortalStartPage.CheckedChanged += new System.EventHandler(this.chkCreatePortalStartPage_CheckedChanged);
            // chkASPStartPage
            this.chkASPStartPage.Location = new System.Drawing.Point(200, 128);
            this.chkASPStartPage.Name = "chkASPStartPage";
            this.chkASPStartPage.Size = new System.Drawing.Size(176, 16);
            this.chkASPStartPage.TabIndex = 9;
            this.chkASPStartPage.Text = "ASP Portal Start Page Only";
            this.chkASPStartPage.CheckedChanged += new System.EventHandler(this.chkASPStartPage_CheckedChanged);
            // chkCreateASPVersion
            this.chkCreateASPVersion.Location = new System.Drawing.Point(200, 112);
            this.chkCreateASPVersion.Name = "chkCreateASPVersion";
            this.chkCreateASPVersion.Size = new System.Drawing.Size(152, 16);
            this.chkCreateASPVersion.TabIndex = 8;
            this.chkCreateASPVersion.Text = "ASP Version - All Files";
            this.chkCreateASPVersion.CheckedChanged += new System.EventHandler(this.chkCreateASPVersion_CheckedChanged);
            // chkCreatePortalFramesets
            this.chkCreatePortalFramesets.Checked = true;
            this.chkCreatePortalFramesets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreatePortalFramesets.Location = new System.Drawing.Point(200, 96);
            this.chkCreatePortalFramesets.Name = "chkCreatePortalFramesets";
            this.chkCreatePortalFramesets.Size = new System.Drawing.Size(184, 16);
            this.chkCreatePortalFramesets.TabIndex = 7;
            this.chkCreatePortalFramesets.Text = "Create Portal Page (Frameset)";
            this.chkCreatePortalFramesets.CheckedChanged += new System.EventHandler(this.chkCreatePortalFramesets_CheckedChanged);
            // OKButton
            this.OKButton.Location = new System.Drawing.Point(184, 351);
            this.OKButton.Name = "OKButton";
            this.OKButton.TabIndex = 11;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // UICancel
            this.UICancel.Location = new System.Drawing.Point(304, 351);
            this.UICancel.Name = "UICancel";
            this.UICancel.TabIndex = 12;
            this.UICancel.Text = "&Cancel";
            this.UICancel.Click += new System.EventHandler(this.UICancel_Click);
            // buttonPickBaseOutputDir
            this.buttonPickBaseOutputDir.Location = new System.Drawing.Point(511, 16);
            this.buttonPickBaseOutputDir.Name = "buttonPickBaseOutputDir";
            this.buttonPickBaseOutputDir.Size = new System.Drawing.Size(64, 23);
            this.buttonPickBaseOutputDir.TabIndex = 15;
            this.buttonPickBaseOutputDir.Text = "Browse";
            this.buttonPickBaseOutputDir.Click += new System.EventHandler(this.buttonPickBaseOutputDir_Click);
            // textBoxBasePath
            this.textBoxBasePath.Location = new System.Drawing.Point(106, 16);
            this.textBoxBasePath.Name = "textBoxBasePath";
            this.textBoxBasePath.Size = new System.Drawing.Size(400, 20);
            this.textBoxBasePath.TabIndex = 14;
            this.textBoxBasePath.Text = @"C:\Project Area\DynamicPortal\";
            // label1
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 23);
            this.label1.TabIndex = 13;
            this.label1.Text = "Base output path";
            // groupBoxFilesGenerated
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxRolePath);
            this.groupBoxFilesGenerated.Controls.Add(this.labelRole);
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxBanner);
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxMenu);
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxMain);
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxDefinition);
            this.groupBoxFilesGenerated.Controls.Add(this.label5);
            this.groupBoxFilesGenerated.Controls.Add(this.label4);
            this.groupBoxFilesGenerated.Controls.Add(this.label3);
            this.groupBoxFilesGenerated.Controls.Add(this.label2);
            this.groupBoxFilesGenerated.Controls.Add(this.buttonPickBaseOutputDir);
            this.groupBoxFilesGenerated.Controls.Add(this.textBoxBasePath);
            this.groupBoxFilesGenerated.Controls.Add(this.label1);
            this.groupBoxFilesGenerated.Location = new System.Drawing.Point(8, 176);
            this.groupBoxFilesGenerated.Name = "groupBoxFilesGenerated";
            this.groupBoxFilesGenerated.Size = new System.Drawing.Size(584, 168);
            this.groupBoxFilesGenerated.TabIndex = 16;
            this.groupBoxFilesGenerated.TabStop = false;
            this.groupBoxFilesGenerated.Text = "Files Generated";
            // textBoxRolePath
            this.textBoxRolePath.BackColor = System.Drawing.Color.PapayaWhip;
            this.textBoxRolePath.Enabled = false;
            this.textBoxRolePath.Location = new System.Drawing.Point(106, 136);
            this.textBoxRolePath.Name = "textBoxRolePath";
            this.textBoxRolePath.ReadOnly = true;
            this.textBoxRolePath.Size = new System.Drawing.Size(400, 20);
            this.textBoxRolePath.TabIndex = 25;
            this.textBoxRolePath.Text = "";
            // labelRole
            this.labelRole.Location = new System.Drawing.Point(8, 136);
            this.labelRole.Name = "labelRole";
            this.labelRole.Size = new System.Drawing.Size(96, 23);
            this.labelRole.TabIndex = 24;
            this.labelRole.Text = "Role(s)";
            // textBoxBanner
            this.textBoxBanner.BackColor = System.Drawing.Color.PapayaWhip;
            this.textBoxBanner.Enabled = false;
            this.textBoxBanner.Location = new System.Drawing.Point(106, 112);
            this.textBoxBanner.Name = "textBoxBanner";
            this.textBoxBanner.ReadOnly = true;
            this.textBoxBanner.Size = new System.Drawing.Size(400, 20);
            this.textBoxBanner.TabIndex = 23;
            this.textBoxBanner.Text = "";
            // textBoxMenu
            this.textBoxMenu.BackColor = System.Drawing.Color.PapayaWhip;
            this.textBoxMenu.Enabled = false;
            this.textBoxMenu.Location = new System.Drawing.Point(106, 88);
            this.textBoxMenu.Name = "textBoxMenu";
            this.textBoxMenu.ReadOnly = true;
            this.textBoxMenu.Size = new System.Drawing.Size(400, 20);
            this.textBoxMenu.TabIndex = 22;
            this.textBoxMenu.Text = "";
            // textBoxMain
            this.textBoxMain.BackColor = System.Drawing.Color.PapayaWhip;
            this.textBoxMain.Enabled = false;
            this.textBoxMain.Location = new System.Drawing.Point(106, 64);
            this.textBoxMain.Name = "textBoxMain";
            this.textBoxMain.ReadOnly = true;
            this.textBoxMain.Size = new System.Drawing.Size(400, 20);
            this.textBoxMain.TabIndex = 21;
            this.textBoxMain.Text = "";
            // textBoxDefinition
            this.textBoxDefinition.BackColor = System.Drawing.Color.PapayaWhip;
            this.textBoxDefinition.Enabled = false;
            this.textBoxDefinition.Location = new System.Drawing.Point(106, 40);
            this.textBoxDefinition.Name = "textBoxDefinition";
            this.textBoxDefinition.ReadOnly = true;
            this.textBoxDefinition.Size = new System.Drawing.Size(400, 20);
            this.textBoxDefinition.TabIndex = 20;
            this.textBoxDefinition.Text = "";
            // label5
            this.label5.Location = new System.Drawing.Point(8, 112);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 23);
            this.label5.TabIndex = 19;
            this.label5.Text = "Banner";
            // label4
            this.label4.Location = new System.Drawing.Point(8, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 23);
            this.label4.TabIndex = 18;
            this.label4.Text = "Menu";
            // label3
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 23);
            this.label3.TabIndex = 17;
            this.label3.Text = "Main";
            // label2
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 23);
            this.label2.TabIndex = 16;
            this.label2.Text = "Definition";
            // groupBoxOptions
            this.groupBoxOptions.Controls.Add(this.radRoleBasedHTML);
            this.groupBoxOptions.Controls.Add(this.radDeveloperFormat);
            this.groupBoxOptions.Controls.Add(this.chkFrameset);
            this.groupBoxOptions.Controls.Add(this.chkCreateBannerHTML);
            this.groupBoxOptions.Controls.Add(this.radProductionFormat);
            this.groupBoxOptions.Controls.Add(this.chkCreateMenuHTML);
            this.groupBoxOptions.Controls.Add(this.chkRemoveDirReferences);
            this.groupBoxOptions.Controls.Add(this.chkCreatePortalStartPage);
            this.groupBoxOptions.Controls.Add(this.chkASPStartPage);
            this.groupBoxOptions.Controls.Add(this.chkCreateASPVersion);
            this.groupBoxOptions.Controls.Add(this.chkCreatePortalFramesets);
            this.groupBoxOptions.Location = new System.Drawing.Point(6, 2);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(586, 168);
            this.groupBoxOptions.TabIndex = 17;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // folderBrowserDialogBaseOutputPath
            this.folderBrowserDialogBaseOutputPath.Description = "Select Base Path";
            // FrmSaveType
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(600, 381);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.groupBoxFilesGenerated);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.UICancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSaveType";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Save Type";
            this.groupBoxFilesGenerated.ResumeLayout(false);
            this.groupBoxOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Marks the result as cancelled; the DTO getter still works afterwards and reports
        /// Operation as "cancel".
        /// </summary>
        private void UICancel_Click(object sender, System.EventArgs e)
        {
            _operation = "cancel";
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Validates the choice, refreshes the previews, then closes with DialogResult.OK.
        /// </summary>
        private void OKButton_Click(object sender, System.EventArgs e)
        {
            if (this.radProductionFormat.Checked)
            {
                // Banner display-name options can't be combined with production format; the dialog
                // stays open so the user can pick another format.
                if (_nodePropsDisplayNameFile || _nodePropsDisplayNameVirtual)
                {
                    System.Windows.Forms.MessageBox.Show("Cannot Use Banner Display Name Option with Role-Based Portals.", "Cannot Use Banner Option", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
            }
            // Recomputes the preview paths so the file names read by the DTO getter match the
            // final control states.
            RefreshOutputUI();
            _operation = "ok";
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// The setter pushes portal data into the form; the getter reads the result back, and each
        /// read builds a new object from current state.
        /// </summary>
        public SaveTypeDTO DTO
        {
            get
            {
                // now read all fields
                SaveTypeDTO dto = new SaveTypeDTO();
                // Values are read from live controls, so the result reflects whatever the form
                // holds at the moment of the read.
                dto.Operation = _operation;
                dto.PortalType = _portalType;
                dto.VersionType = _versionType;
                dto.RemoveDirReferences = chkRemoveDirReferences.Checked;
                dto.CreateMenuHtml = chkCreateMenuHTML.Checked;
                dto.CreateBannerHtml = chkCreateBannerHTML.Checked;
                dto.Frameset = chkFrameset.Checked;
                dto.CreatePortalFramesets = chkCreatePortalFramesets.Checked;
                dto.CreateAspVersion = chkCreateASPVersion.Checked;
                dto.AspStartPage = chkASPStartPage.Checked;
                dto.CreatePortalStartPage = chkCreatePortalStartPage.Checked;
                dto.RadRoleBasedHtml = radRoleBasedHTML.Checked;
                dto.RadDeveloperFormat = radDeveloperFormat.Checked;
                dto.RadProductionFormat = radProductionFormat.Checked;
                dto.LblPortalCaption = PortalName;
                // These output names come from the preview textboxes filled by RefreshOutputUI; a
                // banner or menu name is an empty string when that file isn't produced.
                dto.OutputPortalDefintionFn = this.textBoxDefinition.Text;
                dto.OutputBannerFn = this.textBoxBanner.Text;
                dto.OutputMenuFn = this.textBoxMenu.Text;
                dto.OutputPortalMainFn = this.textBoxMain.Text;
                return dto;
            }
            set
            {
                SaveTypeDTO dto = value;
                // The caption is stored before any checkbox changes, because those changes trigger
                // path refreshes that embed the name.
                this.PortalName = dto.LblPortalCaption;
                // The frameset file option is offered only when the DTO reports at least one URL;
                // for example, a length of 0 disables and clears it.
                if (0 < dto.URLArrayLength)
                {
                    chkFrameset.Enabled = true;
                    chkFrameset.Checked = true;
                }
                else
                {
                    chkFrameset.Enabled = false;
                    chkFrameset.Checked = false;
                }
                _nodePropsDisplayNameFile = dto.NodePropsDisplayNameFile;
                _nodePropsDisplayNameVirtual = dto.NodePropsDisplayNameVirtual;
                // Runs last so the enabled states and previews reflect the new caption and flags.
                RefreshUIState();
            }
        }
        /// <summary>
        /// Tests the radios in a fixed order (production, role-based, developer) and reads them
        /// rather than the sender, so whichever handler calls it, the currently checked format
        /// decides the state.
        /// </summary>
        private void RefreshUIState()
        {
            if (this.radProductionFormat.Checked)
            {
                _versionType = "Prod";
                this.radProductionFormat.Checked = true;
                this.chkRemoveDirReferences.Enabled = false;
                this.chkCreateMenuHTML.Enabled = false;
                this.chkCreateBannerHTML.Enabled = false;
                this.chkCreatePortalStartPage.Enabled = false;
                this.chkCreateASPVersion.Enabled = false;
                this.chkASPStartPage.Enabled = false;
                this.chkCreatePortalFramesets.Enabled = true;
            }
            else if (this.radRoleBasedHTML.Checked)
            {
                _versionType = "Prod";
                this.radProductionFormat.Checked = false;
                this.radDeveloperFormat.Checked = false;
                this.chkRemoveDirReferences.Enabled = false;
                this.chkCreateMenuHTML.Enabled = false;
                this.chkCreateBannerHTML.Enabled = false;
                // Role-based output always includes the portal frameset page, so the box is forced
                // on and locked.
                this.chkCreatePortalFramesets.Checked = true;
                this.chkCreatePortalFramesets.Enabled = false;
                this.chkCreatePortalStartPage.Enabled = false;
                this.chkCreateASPVersion.Enabled = false;
                this.chkASPStartPage.Enabled = false;
            }
            else if (this.radDeveloperFormat.Checked)
            {
                // Only developer format unlocks the individual file options and the ASP choices.
                _versionType = "Dev";
                this.chkRemoveDirReferences.Enabled = true;
                this.chkCreateMenuHTML.Enabled = true;
                this.chkCreateBannerHTML.Enabled = true;
                this.chkCreatePortalStartPage.Enabled = true;
                this.chkCreateASPVersion.Enabled = true;
                this.chkASPStartPage.Enabled = true;
            }
            RefreshOutputUI();
        }
        /// <summary>
        /// Example: base C:\Out, name Sales, developer format with the ASP version box checked
        /// gives C:\Out\bin\xml\SalesPortalDefinition.xml, a banner at
        /// C:\Out\web\SalesPortalBanner.asp and a main page at C:\Out\web\SalesPortalMain.asp;
        /// Path.Combine adds the separator when the base lacks one.
        /// </summary>
        private void RefreshOutputUI()
        {
            // Writes the effective base path back into the textbox, which replaces any typed text
            // once a folder has been picked.
            this.textBoxBasePath.Text = GetBaseOutputPath();

            this.textBoxDefinition.Text =
                System.IO.Path.Combine(this.GetBaseOutputPath(),@"bin\xml\" + this.PortalName + "PortalDefinition.xml");

            // The banner and menu extension depends only on the ASP version checkbox; the main
            // page uses GetBuildPortalFramesetsExtension instead.
            string htmlFileExtension = chkCreateASPVersion.Checked ? ".asp" : ".html";
            // Clearing first leaves banner and menu empty in non-developer formats, or when their
            // checkbox is off.
            textBoxBanner.Text = "";
            textBoxMenu.Text = "";
            if (radDeveloperFormat.Checked)
            {
                if (chkASPStartPage.Checked)
                {
                    if (chkCreateBannerHTML.Checked)
                    {
                        textBoxBanner.Text =
                            System.IO.Path.Combine(this.GetBaseOutputPath(),@"web\" + PortalName + "PortalBanner" + htmlFileExtension);
                    }
                    if (chkCreateMenuHTML.Checked)
                    {
                        textBoxMenu.Text =
                            System.IO.Path.Combine(this.GetBaseOutputPath(),@"web\" + PortalName + "PortalMenu" + htmlFileExtension);
                    }
                }
                else
                {
                    if (chkCreateBannerHTML.Checked)
                    {
                        textBoxBanner.Text =
                            System.IO.Path.Combine(this.GetBaseOutputPath(), @"web\" + PortalName + "PortalBanner" + htmlFileExtension);
                    }
                    if (chkCreateMenuHTML.Checked)
                    {
                        textBoxMenu.Text =
                            System.IO.Path.Combine(this.GetBaseOutputPath(),@"web\" + PortalName + "PortalMenu" + htmlFileExtension);
                    }
                }
            }
             // The main page path is filled in for every format and option set.
             textBoxMain.Text = System.IO.Path.Combine(this.GetBaseOutputPath(), @"web\" + PortalName + "PortalMain" + GetBuildPortalFramesetsExtension());
        }
        /// <summary>
        ///   Calculate and return the file extension for the portal Main page.
        /// </summary>
        /// <returns>a string with the portal file extension</returns>
        public string GetBuildPortalFramesetsExtension()
        {
            if (this.radDeveloperFormat.Checked)
            {
                if (this.chkASPStartPage.Checked || this.chkCreateASPVersion.Checked)
                {
                    return ".asp";
                }
                else
                {
                    return ".html";
                }
            }
            else
            {
                return ".asp";
            }
        }

        private string PortalName
        {
            get
            {
                return _portalName;
            }
            set
            {
                _portalName = value;
            }
        }
        /// <summary>
        /// ASP start page and ASP version are exclusive: checking the start page clears and locks
        /// the ASP version box and also forces the portal frameset page on.
        /// </summary>
        private void chkASPStartPage_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkASPStartPage.Checked)
            {
                chkCreatePortalFramesets.Checked = true;
                chkCreateASPVersion.Checked = false;
                chkCreateASPVersion.Enabled = false;
            }
            else
            {
                chkCreateASPVersion.Enabled = true;
            }
            RefreshOutputUI();
        }
        /// <summary>
        /// The mirror rule: checking ASP version clears and locks the start page option; unchecking
        /// it unlocks the option again.
        /// </summary>
        private void chkCreateASPVersion_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCreateASPVersion.Checked)
            {
                chkASPStartPage.Enabled = false;
                chkASPStartPage.Checked = false;
            }
            else
            {
                chkASPStartPage.Enabled = true;
            }
            RefreshOutputUI();
        }
        /// <summary>
        /// Without the frameset portal page, the ASP start page and the frameset file are cleared;
        /// each clear raises that checkbox's own handler before the refresh below.
        /// </summary>
        private void chkCreatePortalFramesets_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!chkCreatePortalFramesets.Checked)
            {
                chkASPStartPage.Checked = false;
                chkFrameset.Checked = false;
            }
            RefreshOutputUI();
        }
        /// <summary>
        /// Radio changes rerun the full state logic, not just the path preview.
        /// </summary>
        private void radProductionFormat_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshUIState();
        }
        private void radRoleBasedHTML_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshUIState();
        }
        private void radDeveloperFormat_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshUIState();
        }

        /// <summary>
        /// The dialog opens at the path currently shown; only an OK result refreshes the previews
        /// with the chosen folder.
        /// </summary>
        private void buttonPickBaseOutputDir_Click(object sender, System.EventArgs e)
        {
            this.folderBrowserDialogBaseOutputPath.SelectedPath = this.textBoxBasePath.Text;

            DialogResult drResult = this.folderBrowserDialogBaseOutputPath.ShowDialog();
            if (DialogResult.OK == drResult)
            {
                RefreshOutputUI();
            }
        }
        /// <summary>
        /// A non-empty folder-dialog selection takes priority over the textbox; the textbox text is
        /// used only while no selection exists.
        /// </summary>
        private string GetBaseOutputPath()
        {
            string s = this.folderBrowserDialogBaseOutputPath.SelectedPath;
            if ((s == null) || (s.Length == 0))
            {
                return this.textBoxBasePath.Text;
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// Menu, banner, frameset file and start page changes alter only file names, so a preview
        /// refresh is enough.
        /// </summary>
        private void chkCreateMenuHTML_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshOutputUI();
        }

        private void chkCreateBannerHTML_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshOutputUI();
        }

        private void chkFrameset_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshOutputUI();
        }

        private void chkCreatePortalStartPage_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshOutputUI();
        }
    }
}
