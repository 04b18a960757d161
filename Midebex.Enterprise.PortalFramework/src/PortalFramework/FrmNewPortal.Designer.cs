namespace Midebex.Enterprise.PortalFramework
{
    using System;
    using System.Windows.Forms;
    /// <summary>
    /// Initializes the form prototype for the Portal Filesystem builder
    /// </summary>
    public class FrmNewPortal : System.Windows.Forms.Form
    {

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtMaxSubPortals;
        private System.Windows.Forms.TextBox txtDefaultPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtThemeTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPortalDisplayName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPortalName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkSubOpenFull;
        private System.Windows.Forms.CheckBox chkSubPortal;
        private System.Windows.Forms.TextBox txtContainers;
        private System.Windows.Forms.TextBox txtSubPortalFileName;
        private System.Windows.Forms.TextBox txtParentPortal;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtRoleCode;
        private System.Windows.Forms.CheckBox chkOverrideRoleCode;
        private System.Windows.Forms.CheckBox chkUserProfiles;
        private System.Windows.Forms.CheckBox chkLockNavigation;
        private System.Windows.Forms.CheckBox chkMultipleDomains;
        private System.Windows.Forms.CheckBox chkSaveLogonData;
        private System.Windows.Forms.CheckBox chkLDAP;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Label lblContainers;
        private System.Windows.Forms.Label lblSubPortalFileName;
        private System.Windows.Forms.Label lblParentPortal;
        private System.Windows.Forms.Label lblMaxSubPortals;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        public FrmNewPortal()
        {
            InitializeComponent();

            RefreshUIState();
        }

        #region my properties

        public NewPortalDTO DTO
        {
            get
            {
                NewPortalDTO rval = new NewPortalDTO();
                rval.MaxSubPortals = DataScrubbingServices.GetPositiveNonZeroIntegerString(txtMaxSubPortals.Text);
                rval.DefaultPage = txtDefaultPage.Text;
                rval.ThemeTitle = txtThemeTitle.Text;
                rval.PortalDisplayName = txtPortalDisplayName.Text;
                rval.PortalName = txtPortalName.Text;
                rval.SubOpenFull = chkSubOpenFull.Checked;
                rval.SubPortal = chkSubPortal.Checked;
                rval.Containers = txtContainers.Text;
                rval.SubPortalFileName = txtSubPortalFileName.Text;
                rval.ParentPortal = txtParentPortal.Text;
                rval.RoleCode = txtRoleCode.Text;
                rval.OverrideRoleCode = chkOverrideRoleCode.Checked;
                rval.UserProfiles = chkUserProfiles.Checked;
                rval.LockNavigation = chkLockNavigation.Checked;
                rval.MultipleDomains = chkMultipleDomains.Checked;
                rval.SaveLogonData = chkSaveLogonData.Checked;
                rval.Ldap = chkLDAP.Checked;
                return rval;
            }
            set
            {
                NewPortalDTO o = value;
                txtMaxSubPortals.Text = o.MaxSubPortals;
                txtDefaultPage.Text = o.DefaultPage;
                txtThemeTitle.Text = o.ThemeTitle;
                txtPortalDisplayName.Text = o.PortalDisplayName;
                txtPortalName.Text = o.PortalName;
                chkSubOpenFull.Checked = o.SubOpenFull;
                chkSubPortal.Checked = o.SubPortal;
                txtContainers.Text = o.Containers;
                txtSubPortalFileName.Text = o.SubPortalFileName;
                txtParentPortal.Text = o.ParentPortal;
                txtRoleCode.Text = o.RoleCode;
                chkOverrideRoleCode.Checked = o.OverrideRoleCode;
                chkUserProfiles.Checked = o.UserProfiles;
                chkLockNavigation.Checked = o.LockNavigation;
                chkMultipleDomains.Checked = o.MultipleDomains;
                chkSaveLogonData.Checked = o.SaveLogonData;
            }
        }

        #endregion

        #region auto-generated code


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


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FrmNewPortal));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtMaxSubPortals = new System.Windows.Forms.TextBox();
            this.lblMaxSubPortals = new System.Windows.Forms.Label();
            this.txtDefaultPage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtThemeTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPortalDisplayName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPortalName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtContainers = new System.Windows.Forms.TextBox();
            this.txtSubPortalFileName = new System.Windows.Forms.TextBox();
            this.txtParentPortal = new System.Windows.Forms.TextBox();
            this.lblContainers = new System.Windows.Forms.Label();
            this.lblSubPortalFileName = new System.Windows.Forms.Label();
            this.lblParentPortal = new System.Windows.Forms.Label();
            this.chkSubOpenFull = new System.Windows.Forms.CheckBox();
            this.chkSubPortal = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtRoleCode = new System.Windows.Forms.TextBox();
            this.chkOverrideRoleCode = new System.Windows.Forms.CheckBox();
            this.chkUserProfiles = new System.Windows.Forms.CheckBox();
            this.chkLockNavigation = new System.Windows.Forms.CheckBox();
            this.chkMultipleDomains = new System.Windows.Forms.CheckBox();
            this.chkSaveLogonData = new System.Windows.Forms.CheckBox();
            this.chkLDAP = new System.Windows.Forms.CheckBox();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtMaxSubPortals);
            this.groupBox2.Controls.Add(this.lblMaxSubPortals);
            this.groupBox2.Controls.Add(this.txtDefaultPage);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtThemeTitle);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.txtPortalDisplayName);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.txtPortalName);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(400, 144);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            // 
            // txtMaxSubPortals
            // 
            this.txtMaxSubPortals.Location = new System.Drawing.Point(128, 112);
            this.txtMaxSubPortals.Name = "txtMaxSubPortals";
            this.txtMaxSubPortals.Size = new System.Drawing.Size(72, 20);
            this.txtMaxSubPortals.TabIndex = 4;
            // 
            // lblMaxSubPortals
            // 
            this.lblMaxSubPortals.Location = new System.Drawing.Point(8, 112);
            this.lblMaxSubPortals.Name = "lblMaxSubPortals";
            this.lblMaxSubPortals.Size = new System.Drawing.Size(128, 16);
            this.lblMaxSubPortals.TabIndex = 22;
            this.lblMaxSubPortals.Text = "Max SubPortals Open";
            // 
            // txtDefaultPage
            // 
            this.txtDefaultPage.Location = new System.Drawing.Point(128, 64);
            this.txtDefaultPage.Name = "txtDefaultPage";
            this.txtDefaultPage.Size = new System.Drawing.Size(264, 20);
            this.txtDefaultPage.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 16);
            this.label3.TabIndex = 20;
            this.label3.Text = "Default Page (optional)";
            // 
            // txtThemeTitle
            // 
            this.txtThemeTitle.Location = new System.Drawing.Point(128, 88);
            this.txtThemeTitle.Name = "txtThemeTitle";
            this.txtThemeTitle.Size = new System.Drawing.Size(264, 20);
            this.txtThemeTitle.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "Theme Title";
            // 
            // txtPortalDisplayName
            // 
            this.txtPortalDisplayName.Location = new System.Drawing.Point(128, 40);
            this.txtPortalDisplayName.Name = "txtPortalDisplayName";
            this.txtPortalDisplayName.Size = new System.Drawing.Size(264, 20);
            this.txtPortalDisplayName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 16);
            this.label1.TabIndex = 16;
            this.label1.Text = "Portal Display Name";
            // 
            // txtPortalName
            // 
            this.txtPortalName.Location = new System.Drawing.Point(128, 16);
            this.txtPortalName.Name = "txtPortalName";
            this.txtPortalName.Size = new System.Drawing.Size(264, 20);
            this.txtPortalName.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(128, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Portal Name";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtContainers);
            this.groupBox1.Controls.Add(this.txtSubPortalFileName);
            this.groupBox1.Controls.Add(this.txtParentPortal);
            this.groupBox1.Controls.Add(this.lblContainers);
            this.groupBox1.Controls.Add(this.lblSubPortalFileName);
            this.groupBox1.Controls.Add(this.lblParentPortal);
            this.groupBox1.Controls.Add(this.chkSubOpenFull);
            this.groupBox1.Controls.Add(this.chkSubPortal);
            this.groupBox1.Location = new System.Drawing.Point(8, 160);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 120);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // txtContainers
            // 
            this.txtContainers.Location = new System.Drawing.Point(168, 88);
            this.txtContainers.Name = "txtContainers";
            this.txtContainers.ReadOnly = true;
            this.txtContainers.Size = new System.Drawing.Size(224, 20);
            this.txtContainers.TabIndex = 9;
            // 
            // txtSubPortalFileName
            // 
            this.txtSubPortalFileName.Location = new System.Drawing.Point(168, 64);
            this.txtSubPortalFileName.Name = "txtSubPortalFileName";
            this.txtSubPortalFileName.ReadOnly = true;
            this.txtSubPortalFileName.Size = new System.Drawing.Size(224, 20);
            this.txtSubPortalFileName.TabIndex = 8;
            // 
            // txtParentPortal
            // 
            this.txtParentPortal.Location = new System.Drawing.Point(168, 40);
            this.txtParentPortal.Name = "txtParentPortal";
            this.txtParentPortal.ReadOnly = true;
            this.txtParentPortal.Size = new System.Drawing.Size(224, 20);
            this.txtParentPortal.TabIndex = 7;
            // 
            // lblContainers
            // 
            this.lblContainers.Enabled = false;
            this.lblContainers.Location = new System.Drawing.Point(8, 88);
            this.lblContainers.Name = "lblContainers";
            this.lblContainers.Size = new System.Drawing.Size(160, 16);
            this.lblContainers.TabIndex = 20;
            this.lblContainers.Text = "Container(s) to Copy (optional)";
            // 
            // lblSubPortalFileName
            // 
            this.lblSubPortalFileName.Enabled = false;
            this.lblSubPortalFileName.Location = new System.Drawing.Point(8, 64);
            this.lblSubPortalFileName.Name = "lblSubPortalFileName";
            this.lblSubPortalFileName.Size = new System.Drawing.Size(160, 16);
            this.lblSubPortalFileName.TabIndex = 19;
            this.lblSubPortalFileName.Text = "SubPortal Filename (optional)";
            // 
            // lblParentPortal
            // 
            this.lblParentPortal.Enabled = false;
            this.lblParentPortal.Location = new System.Drawing.Point(8, 40);
            this.lblParentPortal.Name = "lblParentPortal";
            this.lblParentPortal.Size = new System.Drawing.Size(96, 16);
            this.lblParentPortal.TabIndex = 18;
            this.lblParentPortal.Text = "Parental Portal";
            // 
            // chkSubOpenFull
            // 
            this.chkSubOpenFull.Location = new System.Drawing.Point(168, 16);
            this.chkSubOpenFull.Name = "chkSubOpenFull";
            this.chkSubOpenFull.Size = new System.Drawing.Size(128, 16);
            this.chkSubOpenFull.TabIndex = 6;
            this.chkSubOpenFull.Text = "Launch Full Screen";
            // 
            // chkSubPortal
            // 
            this.chkSubPortal.Location = new System.Drawing.Point(16, 16);
            this.chkSubPortal.Name = "chkSubPortal";
            this.chkSubPortal.Size = new System.Drawing.Size(96, 16);
            this.chkSubPortal.TabIndex = 5;
            this.chkSubPortal.Text = "Sub Portal";
            this.chkSubPortal.CheckedChanged += new System.EventHandler(this.chkSubPortal_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtRoleCode);
            this.groupBox3.Controls.Add(this.chkOverrideRoleCode);
            this.groupBox3.Controls.Add(this.chkUserProfiles);
            this.groupBox3.Controls.Add(this.chkLockNavigation);
            this.groupBox3.Controls.Add(this.chkMultipleDomains);
            this.groupBox3.Controls.Add(this.chkSaveLogonData);
            this.groupBox3.Controls.Add(this.chkLDAP);
            this.groupBox3.Location = new System.Drawing.Point(8, 288);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(400, 96);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Options";
            // 
            // txtRoleCode
            // 
            this.txtRoleCode.Location = new System.Drawing.Point(304, 64);
            this.txtRoleCode.Name = "txtRoleCode";
            this.txtRoleCode.ReadOnly = true;
            this.txtRoleCode.Size = new System.Drawing.Size(88, 20);
            this.txtRoleCode.TabIndex = 16;
            // 
            // chkOverrideRoleCode
            // 
            this.chkOverrideRoleCode.Location = new System.Drawing.Point(200, 64);
            this.chkOverrideRoleCode.Name = "chkOverrideRoleCode";
            this.chkOverrideRoleCode.Size = new System.Drawing.Size(104, 16);
            this.chkOverrideRoleCode.TabIndex = 15;
            this.chkOverrideRoleCode.Text = "Set Role Code";
            this.chkOverrideRoleCode.CheckedChanged += new System.EventHandler(this.chkOverrideRoleCode_CheckedChanged);
            // 
            // chkUserProfiles
            // 
            this.chkUserProfiles.Location = new System.Drawing.Point(200, 16);
            this.chkUserProfiles.Name = "chkUserProfiles";
            this.chkUserProfiles.Size = new System.Drawing.Size(112, 16);
            this.chkUserProfiles.TabIndex = 13;
            this.chkUserProfiles.Text = "User Profiles";
            // 
            // chkLockNavigation
            // 
            this.chkLockNavigation.Location = new System.Drawing.Point(16, 64);
            this.chkLockNavigation.Name = "chkLockNavigation";
            this.chkLockNavigation.Size = new System.Drawing.Size(112, 16);
            this.chkLockNavigation.TabIndex = 12;
            this.chkLockNavigation.Text = "Lock Navigation";
            // 
            // chkMultipleDomains
            // 
            this.chkMultipleDomains.Location = new System.Drawing.Point(16, 40);
            this.chkMultipleDomains.Name = "chkMultipleDomains";
            this.chkMultipleDomains.Size = new System.Drawing.Size(112, 16);
            this.chkMultipleDomains.TabIndex = 11;
            this.chkMultipleDomains.Text = "Crosses Domains";
            // 
            // chkSaveLogonData
            // 
            this.chkSaveLogonData.Location = new System.Drawing.Point(200, 40);
            this.chkSaveLogonData.Name = "chkSaveLogonData";
            this.chkSaveLogonData.Size = new System.Drawing.Size(112, 16);
            this.chkSaveLogonData.TabIndex = 14;
            this.chkSaveLogonData.Text = "Web State";
            this.chkSaveLogonData.CheckedChanged += new System.EventHandler(this.chkSaveLogonData_CheckedChanged);
            // 
            // chkLDAP
            // 
            this.chkLDAP.Checked = true;
            this.chkLDAP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLDAP.Location = new System.Drawing.Point(16, 16);
            this.chkLDAP.Name = "chkLDAP";
            this.chkLDAP.Size = new System.Drawing.Size(112, 16);
            this.chkLDAP.TabIndex = 10;
            this.chkLDAP.Text = "LDAP";
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(232, 392);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 18;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(112, 392);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 17;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmNewPortal
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 421);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNewPortal";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Portal";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
#endregion

        private void UICancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void chkOverrideRoleCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshUIState();
        }

        private void RefreshUIState()
        {
            if (chkOverrideRoleCode.Checked)
            {
                EnableControlPair(txtRoleCode, true);
            }
            else
            {
                txtRoleCode.Text = "";
                EnableControlPair(txtRoleCode, false);
            }

            if (chkSubPortal.Checked)
            {
                EnableControlPair(txtParentPortal, true);
                EnableControlPair(txtSubPortalFileName, true);
                chkSubOpenFull.Enabled = true;
                EnableControlPair(txtMaxSubPortals, false);
                chkLDAP.Enabled = false;
                chkLDAP.Checked = false; //false because you do not need to authorise user when portal is going to be opened as subportal from host portal.
                chkUserProfiles.Enabled = false;

                if (chkSaveLogonData.Checked)
                {
                    EnableControlPair(txtContainers, true);
                }
                else
                {
                    EnableControlPair(txtContainers, false);
                }
            }
            else
            {
                EnableControlPair(txtParentPortal, false);
                EnableControlPair(txtSubPortalFileName,false);
                EnableControlPair(txtContainers,false);
                chkSubOpenFull.Enabled = false;
                EnableControlPair(txtMaxSubPortals,true);
                chkLDAP.Enabled = true;
                chkLDAP.Checked = true;
                chkUserProfiles.Enabled = true;
            }
        }

        private void EnableControlPair(object obj, bool enable)
        {
            if (obj == txtContainers)
            {
                lblContainers.Enabled = enable;
                txtContainers.Enabled = enable;
                txtContainers.ReadOnly = !enable;
            }
            else if (obj == txtMaxSubPortals)
            {
                lblMaxSubPortals.Enabled = enable;
                txtMaxSubPortals.Enabled = enable;
                txtMaxSubPortals.ReadOnly = !enable;
            }
            else if (obj == txtParentPortal)
            {
                lblParentPortal.Enabled = enable;
                txtParentPortal.Enabled = enable;
                txtParentPortal.ReadOnly = !enable;
            }
            else if (obj == txtRoleCode)
            {
                txtRoleCode.Enabled = enable;
                txtRoleCode.ReadOnly = !enable;
            }
            else if (obj == txtSubPortalFileName)
            {
                lblSubPortalFileName.Enabled= enable;
                txtSubPortalFileName.Enabled= enable;
                txtSubPortalFileName.ReadOnly= !enable;
            }
            else
            {
                throw new Exception("Unhandled control type: " + obj);
            }
        }

        private void chkSaveLogonData_CheckedChanged(object sender, EventArgs e)
        {
            RefreshUIState();
        }

        private void chkSubPortal_CheckedChanged(object sender, EventArgs e)
        {
            RefreshUIState();
        }

        private bool IsFieldUnusable(TextBox tb)
        {
            return (0 == tb.Text.Trim().Length);
        }

        private bool IsDataEntryValid()
        {
            if (IsFieldUnusable(txtPortalName))
            {
                MessageBox.Show("Please enter a portal name", "Portal Name Missing", MessageBoxButtons.OK);
                return false;
            }
            if (IsFieldUnusable(txtPortalDisplayName))
            {
                MessageBox.Show("Please enter a portal display name", "Portal Display Name Missing", MessageBoxButtons.OK);
                return false;
            }
            if (chkSubPortal.Checked && IsFieldUnusable(txtParentPortal))
            {
                MessageBox.Show("You must enter a parent portal name.", "Missing Parent Name", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (!IsDataEntryValid())
                return;

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
