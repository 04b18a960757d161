/*
 * Shows a menu node's settings in a modal form and hands the edited values back. A caller assigns
 * DTO to load the controls, shows the form, and reads DTO afterwards. The getter builds a fresh
 * MenuPropertiesDTO on each read, while the role array loaded by the setter is kept in a field and
 * updated in place. The OK and Cancel handlers set DialogResult and a text marker that the getter
 * copies into Operation.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Edits a menu node: its name, description and flags, and the roles that may see it. The role
    /// list rows hold "1" or "0" in column 0 and the role in column 1.
    /// </summary>
    public class FrmMenuEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMenuName;
        private System.Windows.Forms.TextBox txtMenuDescription;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.CheckBox chkExpand;
        private System.Windows.Forms.CheckBox chkDisplay;
        private System.Windows.Forms.CheckedListBox lstRoles;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Empty after the setter, and "ok" or "cancel" after the matching button; closing the
        /// window any other way leaves it empty.
        /// </summary>
        private string _operation;
        /// <summary>
        /// Holds the array the setter received. Item i of lstRoles shows row i, which is what lets
        /// the getter write checks back by index.
        /// </summary>
        private string[,] _roleList;

        public FrmMenuEdit()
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
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMenuName = new System.Windows.Forms.TextBox();
            this.txtMenuDescription = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.chkExpand = new System.Windows.Forms.CheckBox();
            this.chkDisplay = new System.Windows.Forms.CheckBox();
            this.lstRoles = new System.Windows.Forms.CheckedListBox();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "Menu Name";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Description";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = "Roles";
            // 
            // txtMenuName
            // 
            this.txtMenuName.Location = new System.Drawing.Point(88, 16);
            this.txtMenuName.Name = "txtMenuName";
            this.txtMenuName.Size = new System.Drawing.Size(232, 20);
            this.txtMenuName.TabIndex = 0;
            // 
            // txtMenuDescription
            // 
            this.txtMenuDescription.Location = new System.Drawing.Point(88, 48);
            this.txtMenuDescription.Name = "txtMenuDescription";
            this.txtMenuDescription.Size = new System.Drawing.Size(232, 20);
            this.txtMenuDescription.TabIndex = 1;
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(88, 80);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(72, 20);
            this.chkEnable.TabIndex = 2;
            this.chkEnable.Text = "Enable";
            // 
            // chkExpand
            // 
            this.chkExpand.Location = new System.Drawing.Point(168, 80);
            this.chkExpand.Name = "chkExpand";
            this.chkExpand.Size = new System.Drawing.Size(72, 20);
            this.chkExpand.TabIndex = 3;
            this.chkExpand.Text = "Expand";
            // 
            // chkDisplay
            // 
            this.chkDisplay.Location = new System.Drawing.Point(248, 80);
            this.chkDisplay.Name = "chkDisplay";
            this.chkDisplay.Size = new System.Drawing.Size(72, 20);
            this.chkDisplay.TabIndex = 4;
            this.chkDisplay.Text = "Display";
            // 
            // lstRoles
            // 
            this.lstRoles.CheckOnClick = true;
            this.lstRoles.Location = new System.Drawing.Point(88, 112);
            this.lstRoles.Name = "lstRoles";
            this.lstRoles.Size = new System.Drawing.Size(232, 94);
            this.lstRoles.TabIndex = 5;
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(184, 216);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 7;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(88, 216);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 6;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmMenuEdit
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(330, 249);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.lstRoles);
            this.Controls.Add(this.chkDisplay);
            this.Controls.Add(this.chkExpand);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.txtMenuDescription);
            this.Controls.Add(this.txtMenuName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMenuEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Menu Properties";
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

        public MenuPropertiesDTO DTO
        {
            get
            {
                MenuPropertiesDTO rval = new MenuPropertiesDTO();
                rval.MenuName = txtMenuName.Text.Trim();
                rval.MenuDescription = txtMenuDescription.Text.Trim();
                rval.Enable = chkEnable.Checked;
                rval.Expand = chkExpand.Checked;
                rval.Display = chkDisplay.Checked;
                // The role list keeps its rows; only the permission flags follow the check boxes.
                for (int i = 0; i < lstRoles.Items.Count; i++)
                {
                    // Only column 0 is rewritten. A row that held anything other than "1", such as
                    // "true" or null, showed unchecked and comes back as "0" unless the user
                    // ticked it.
                    _roleList[i, 0] = lstRoles.GetItemChecked(i) ? "1" : "0";
                }
                // If DTO is read before it was ever set, the list is empty, the loop does nothing
                // and this passes null.
                rval.SetRoleList(_roleList);
                rval.Operation = _operation;
                return rval;
            }
            set
            {
                MenuPropertiesDTO dto = value;
                txtMenuName.Text = dto.MenuName;
                txtMenuDescription.Text = dto.MenuDescription;
                chkEnable.Checked = dto.Enable;
                chkExpand.Checked = dto.Expand;
                chkDisplay.Checked = dto.Display;
                _roleList = dto.RoleList;
                lstRoles.Items.Clear();
                // A null role list leaves the box empty instead of failing. A 3-row array gives
                // GetUpperBound(0) = 2, so items 0 to 2 are added.
                for (int i = 0; _roleList != null && i <= _roleList.GetUpperBound(0); i++)
                {
                    lstRoles.Items.Add(_roleList[i, 1], _roleList[i, 0] == "1");
                }
                // Cleared so an earlier button choice on a reused form is not reported for the
                // newly loaded data.
                _operation = "";
            }
        }
    }
}
