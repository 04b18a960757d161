namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Summary description for FrmNewRole.
    /// </summary>
    public class FrmNewRole : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtStartPage;
        private System.Windows.Forms.TextBox txtNewRole;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private string _operation;

        public FrmNewRole()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNewRole));
            this.txtStartPage = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNewRole = new System.Windows.Forms.TextBox();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtStartPage
            // 
            this.txtStartPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStartPage.Location = new System.Drawing.Point(88, 48);
            this.txtStartPage.Name = "txtStartPage";
            this.txtStartPage.Size = new System.Drawing.Size(136, 20);
            this.txtStartPage.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 16;
            this.label2.Text = "Start Page";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 15;
            this.label1.Text = "Role Name";
            // 
            // txtNewRole
            // 
            this.txtNewRole.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNewRole.Location = new System.Drawing.Point(88, 16);
            this.txtNewRole.Name = "txtNewRole";
            this.txtNewRole.Size = new System.Drawing.Size(136, 20);
            this.txtNewRole.TabIndex = 0;
            this.txtNewRole.Enter += new System.EventHandler(this.txtNewRole_Enter);
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(144, 88);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 3;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(24, 88);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmNewRole
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(232, 117);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.txtStartPage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNewRole);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNewRole";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add New Role";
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

        private void txtNewRole_Enter(object sender, System.EventArgs e)
        {
            txtNewRole.SelectAll();
        }

        public NewRoleDTO DTO
        {
            get
            {
                NewRoleDTO rval = new NewRoleDTO();
                rval.RoleName = txtNewRole.Text.Trim();
                rval.RoleStartPage = txtStartPage.Text.Trim();
                rval.Operation = _operation;
                return rval;
            }
            set
            {
                NewRoleDTO dto = value;
                txtNewRole.Text = dto.RoleName;
                txtStartPage.Text = dto.RoleStartPage;
                _operation = "";
            }
        }
    }
}
