/*
 * Shows a page node's settings in a modal form and hands the edited values back as a
 * PageEditDialogDTO. The setter loads the text boxes and seven check boxes and keeps the incoming
 * role array in a field. The getter builds a new DTO from trimmed text and check states and writes
 * the role checks back into that kept array by row index. The button handlers record "ok" or
 * "cancel" for the getter to report in Operation, alongside the form's DialogResult.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Edits a page node: its name, description, URL, tool tip and flags, and the roles that may
    /// see it. The role list rows hold "1" or "0" in column 0 and the role in column 1; rows
    /// without a role are kept as they are.
    /// </summary>
    public class FrmPageEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPageName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtToolTip;
        private System.Windows.Forms.CheckBox chkNewWindow;
        private System.Windows.Forms.CheckBox chkWithToolBar;
        private System.Windows.Forms.CheckBox chkSecure;
        private System.Windows.Forms.CheckBox chkPersistantPage;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.CheckBox chkDefaultPage;
        private System.Windows.Forms.CheckBox chkDisplay;
        private System.Windows.Forms.Label labelRoles;
        private System.Windows.Forms.CheckedListBox lstRoles;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Reset to empty by the setter, so a result read after the window was closed without
        /// either button reports an empty operation.
        /// </summary>
        private string _operation;
        private string[,] _roleList;

        public FrmPageEdit()
        {
            InitializeComponent();
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.txtPageName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUrl = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtToolTip = new System.Windows.Forms.TextBox();
            this.chkNewWindow = new System.Windows.Forms.CheckBox();
            this.chkWithToolBar = new System.Windows.Forms.CheckBox();
            this.chkSecure = new System.Windows.Forms.CheckBox();
            this.chkPersistantPage = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.chkDefaultPage = new System.Windows.Forms.CheckBox();
            this.chkDisplay = new System.Windows.Forms.CheckBox();
            this.labelRoles = new System.Windows.Forms.Label();
            this.lstRoles = new System.Windows.Forms.CheckedListBox();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 20;
            this.label1.Text = "Page Name";
            // 
            // txtPageName
            // 
            this.txtPageName.Location = new System.Drawing.Point(96, 16);
            this.txtPageName.Name = "txtPageName";
            this.txtPageName.Size = new System.Drawing.Size(320, 20);
            this.txtPageName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 21;
            this.label2.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(96, 44);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(320, 20);
            this.txtDescription.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Url";
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(96, 72);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(320, 20);
            this.txtUrl.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 16);
            this.label4.TabIndex = 23;
            this.label4.Text = "Tool Tip";
            // 
            // txtToolTip
            // 
            this.txtToolTip.Location = new System.Drawing.Point(96, 100);
            this.txtToolTip.Name = "txtToolTip";
            this.txtToolTip.Size = new System.Drawing.Size(320, 20);
            this.txtToolTip.TabIndex = 3;
            // 
            // chkNewWindow
            // 
            this.chkNewWindow.Location = new System.Drawing.Point(96, 128);
            this.chkNewWindow.Name = "chkNewWindow";
            this.chkNewWindow.Size = new System.Drawing.Size(80, 20);
            this.chkNewWindow.TabIndex = 4;
            this.chkNewWindow.Text = "New Window";
            // 
            // chkWithToolBar
            // 
            this.chkWithToolBar.Location = new System.Drawing.Point(176, 128);
            this.chkWithToolBar.Name = "chkWithToolBar";
            this.chkWithToolBar.Size = new System.Drawing.Size(80, 20);
            this.chkWithToolBar.TabIndex = 5;
            this.chkWithToolBar.Text = "With Toolbar";
            // 
            // chkSecure
            // 
            this.chkSecure.Location = new System.Drawing.Point(256, 128);
            this.chkSecure.Name = "chkSecure";
            this.chkSecure.Size = new System.Drawing.Size(80, 20);
            this.chkSecure.TabIndex = 6;
            this.chkSecure.Text = "Secure";
            // 
            // chkPersistantPage
            // 
            this.chkPersistantPage.Location = new System.Drawing.Point(336, 128);
            this.chkPersistantPage.Name = "chkPersistantPage";
            this.chkPersistantPage.Size = new System.Drawing.Size(80, 20);
            this.chkPersistantPage.TabIndex = 7;
            this.chkPersistantPage.Text = "Persistent";
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(96, 152);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(80, 20);
            this.chkEnabled.TabIndex = 8;
            this.chkEnabled.Text = "Enabled";
            // 
            // chkDefaultPage
            // 
            this.chkDefaultPage.Location = new System.Drawing.Point(176, 152);
            this.chkDefaultPage.Name = "chkDefaultPage";
            this.chkDefaultPage.Size = new System.Drawing.Size(80, 20);
            this.chkDefaultPage.TabIndex = 9;
            this.chkDefaultPage.Text = "Default";
            // 
            // chkDisplay
            // 
            this.chkDisplay.Location = new System.Drawing.Point(256, 152);
            this.chkDisplay.Name = "chkDisplay";
            this.chkDisplay.Size = new System.Drawing.Size(80, 20);
            this.chkDisplay.TabIndex = 10;
            this.chkDisplay.Text = "Display";
            // 
            // labelRoles
            // 
            this.labelRoles.Location = new System.Drawing.Point(8, 184);
            this.labelRoles.Name = "labelRoles";
            this.labelRoles.Size = new System.Drawing.Size(80, 16);
            this.labelRoles.TabIndex = 30;
            this.labelRoles.Text = "Roles";
            // 
            // lstRoles
            // 
            this.lstRoles.CheckOnClick = true;
            this.lstRoles.Location = new System.Drawing.Point(96, 184);
            this.lstRoles.Name = "lstRoles";
            this.lstRoles.Size = new System.Drawing.Size(320, 94);
            this.lstRoles.TabIndex = 11;
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(216, 288);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 13;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(120, 288);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 12;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmPageEdit
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(426, 321);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.lstRoles);
            this.Controls.Add(this.labelRoles);
            this.Controls.Add(this.txtPageName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtToolTip);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chkNewWindow);
            this.Controls.Add(this.chkWithToolBar);
            this.Controls.Add(this.chkSecure);
            this.Controls.Add(this.chkPersistantPage);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.chkDefaultPage);
            this.Controls.Add(this.chkDisplay);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPageEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Page Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void UICancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _operation = "cancel";
            Close();
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            _operation = "ok";
            Close();
        }

        public PageEditDialogDTO DTO
        {
            get
            {
                PageEditDialogDTO rval = new PageEditDialogDTO();
                // Text values are trimmed, so a name of "  Home " comes back as "Home", and an
                // all-blank field comes back empty.
                rval.PageName = txtPageName.Text.Trim();
                rval.Description = txtDescription.Text.Trim();
                rval.Url = txtUrl.Text.Trim();
                rval.ToolTip = txtToolTip.Text.Trim();
                rval.NewWindow = chkNewWindow.Checked;
                rval.WithToolBar = chkWithToolBar.Checked;
                rval.Secure = chkSecure.Checked;
                rval.PersistantPage = chkPersistantPage.Checked;
                rval.Enabled = chkEnabled.Checked;
                rval.DefaultPage = chkDefaultPage.Checked;
                rval.Display = chkDisplay.Checked;
                // The role list keeps its rows; only the permission flags follow the check boxes.
                for (int i = 0; i < lstRoles.Items.Count; i++)
                {
                    // Item i matches row i only because the setter added rows in order from 0 and
                    // stopped at the first gap, so this loop never reaches the rows it skipped.
                    _roleList[i, 0] = lstRoles.GetItemChecked(i) ? "1" : "0";
                }
                // This is handed the whole kept array, including rows that were never shown in the
                // list.
                rval.SetObjRoleList(_roleList);
                rval.Operation = _operation;
                return rval;
            }
            set
            {
                PageEditDialogDTO dto = value;
                txtPageName.Text = dto.PageName;
                txtDescription.Text = dto.Description;
                txtUrl.Text = dto.Url;
                txtToolTip.Text = dto.ToolTip;
                chkNewWindow.Checked = dto.NewWindow;
                chkWithToolBar.Checked = dto.WithToolBar;
                chkSecure.Checked = dto.Secure;
                chkPersistantPage.Checked = dto.PersistantPage;
                chkEnabled.Checked = dto.Enabled;
                chkDefaultPage.Checked = dto.DefaultPage;
                chkDisplay.Checked = dto.Display;
                _roleList = dto.RoleList;
                lstRoles.Items.Clear();
                // Filling stops at the first row whose role in column 1 is null; it does not just
                // skip that row. With rows A, B, null, D, only A and B are listed, and D is
                // neither shown nor changed by the getter.
                for (int i = 0; _roleList != null && i <= _roleList.GetUpperBound(0) && _roleList[i, 1] != null; i++)
                {
                    // Column 0 must be exactly "1" for the role to show checked.
                    lstRoles.Items.Add(_roleList[i, 1], _roleList[i, 0] == "1");
                }
                // Cleared so an earlier button choice on a reused form is not reported for the
                // newly loaded data.
                _operation = "";
            }
        }
    }
}
