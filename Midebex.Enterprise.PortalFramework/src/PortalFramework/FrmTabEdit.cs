/*
 * Shows a tab node's settings in a modal form and hands them back as a TabEditDialogDTO, including
 * a per-role grid of access flags and start pages. The setter fills the text boxes, check boxes
 * and grid, and keeps the role array and the style sheet in fields. The getter builds a new DTO
 * from trimmed text and check states, copies the style sheet through unchanged, and writes the
 * grid's column 0 and 2 values back into the kept array by row. The OK handler commits any pending
 * grid edit before recording the result.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Edits a tab node: its name, description, start page, include file frame and flags, and for
    /// each role whether it may see the tab and its start page on this tab. The role list rows hold
    /// "1" or "0" in column 0, the role in column 1 and the start page in column 2.
    /// </summary>
    public class FrmTabEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTabName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTabDescription;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDefaultStartPage;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtTabMenuImageUrl;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtIncludeFile;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtLeftOffSet;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtIframeTop;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtSourceWidth;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtIframeHeight;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.CheckBox chkTabDefault;
        private System.Windows.Forms.CheckBox chkDisplay;
        private System.Windows.Forms.DataGridView gridRoles;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colAllow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRole;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStartPage;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private string _operation;
        /// <summary>
        /// Not shown in any control; it is only carried from the loaded DTO to the returned one.
        /// </summary>
        private string _styleSheet;
        /// <summary>
        /// Grid row i maps to array row i. The grid forbids adding or deleting rows, so the two
        /// counts stay equal while the form is open.
        /// </summary>
        private string[,] _roleList;

        public FrmTabEdit()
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
            this.txtTabName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTabDescription = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDefaultStartPage = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTabMenuImageUrl = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIncludeFile = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtLeftOffSet = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtIframeTop = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSourceWidth = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtIframeHeight = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.chkTabDefault = new System.Windows.Forms.CheckBox();
            this.chkDisplay = new System.Windows.Forms.CheckBox();
            this.gridRoles = new System.Windows.Forms.DataGridView();
            this.colAllow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colRole = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStartPage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridRoles)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 20;
            this.label1.Text = "Tab Name";
            // 
            // txtTabName
            // 
            this.txtTabName.Location = new System.Drawing.Point(104, 16);
            this.txtTabName.Name = "txtTabName";
            this.txtTabName.Size = new System.Drawing.Size(312, 20);
            this.txtTabName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 21;
            this.label2.Text = "Description";
            // 
            // txtTabDescription
            // 
            this.txtTabDescription.Location = new System.Drawing.Point(104, 44);
            this.txtTabDescription.Name = "txtTabDescription";
            this.txtTabDescription.Size = new System.Drawing.Size(312, 20);
            this.txtTabDescription.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Start Page";
            // 
            // txtDefaultStartPage
            // 
            this.txtDefaultStartPage.Location = new System.Drawing.Point(104, 72);
            this.txtDefaultStartPage.Name = "txtDefaultStartPage";
            this.txtDefaultStartPage.Size = new System.Drawing.Size(312, 20);
            this.txtDefaultStartPage.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 16);
            this.label4.TabIndex = 23;
            this.label4.Text = "Menu Image";
            // 
            // txtTabMenuImageUrl
            // 
            this.txtTabMenuImageUrl.Location = new System.Drawing.Point(104, 100);
            this.txtTabMenuImageUrl.Name = "txtTabMenuImageUrl";
            this.txtTabMenuImageUrl.Size = new System.Drawing.Size(312, 20);
            this.txtTabMenuImageUrl.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 128);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(88, 16);
            this.label5.TabIndex = 24;
            this.label5.Text = "Include File";
            // 
            // txtIncludeFile
            // 
            this.txtIncludeFile.Location = new System.Drawing.Point(104, 128);
            this.txtIncludeFile.Name = "txtIncludeFile";
            this.txtIncludeFile.Size = new System.Drawing.Size(312, 20);
            this.txtIncludeFile.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 156);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(88, 16);
            this.label6.TabIndex = 25;
            this.label6.Text = "Left Offset";
            // 
            // txtLeftOffSet
            // 
            this.txtLeftOffSet.Location = new System.Drawing.Point(104, 156);
            this.txtLeftOffSet.Name = "txtLeftOffSet";
            this.txtLeftOffSet.Size = new System.Drawing.Size(312, 20);
            this.txtLeftOffSet.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 184);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 16);
            this.label7.TabIndex = 26;
            this.label7.Text = "IFrame Top";
            // 
            // txtIframeTop
            // 
            this.txtIframeTop.Location = new System.Drawing.Point(104, 184);
            this.txtIframeTop.Name = "txtIframeTop";
            this.txtIframeTop.Size = new System.Drawing.Size(312, 20);
            this.txtIframeTop.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 212);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(88, 16);
            this.label8.TabIndex = 27;
            this.label8.Text = "Width";
            // 
            // txtSourceWidth
            // 
            this.txtSourceWidth.Location = new System.Drawing.Point(104, 212);
            this.txtSourceWidth.Name = "txtSourceWidth";
            this.txtSourceWidth.Size = new System.Drawing.Size(312, 20);
            this.txtSourceWidth.TabIndex = 7;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 240);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(88, 16);
            this.label9.TabIndex = 28;
            this.label9.Text = "IFrame Height";
            // 
            // txtIframeHeight
            // 
            this.txtIframeHeight.Location = new System.Drawing.Point(104, 240);
            this.txtIframeHeight.Name = "txtIframeHeight";
            this.txtIframeHeight.Size = new System.Drawing.Size(312, 20);
            this.txtIframeHeight.TabIndex = 8;
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(104, 268);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(96, 20);
            this.chkEnable.TabIndex = 9;
            this.chkEnable.Text = "Enable";
            // 
            // chkTabDefault
            // 
            this.chkTabDefault.Location = new System.Drawing.Point(208, 268);
            this.chkTabDefault.Name = "chkTabDefault";
            this.chkTabDefault.Size = new System.Drawing.Size(96, 20);
            this.chkTabDefault.TabIndex = 10;
            this.chkTabDefault.Text = "Default";
            // 
            // chkDisplay
            // 
            this.chkDisplay.Location = new System.Drawing.Point(312, 268);
            this.chkDisplay.Name = "chkDisplay";
            this.chkDisplay.Size = new System.Drawing.Size(96, 20);
            this.chkDisplay.TabIndex = 11;
            this.chkDisplay.Text = "Display";
            // 
            // gridRoles
            // 
            this.gridRoles.AllowUserToAddRows = false;
            this.gridRoles.AllowUserToDeleteRows = false;
            this.gridRoles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAllow,
            this.colRole,
            this.colStartPage});
            this.gridRoles.Location = new System.Drawing.Point(8, 300);
            this.gridRoles.Name = "gridRoles";
            this.gridRoles.RowHeadersVisible = false;
            this.gridRoles.Size = new System.Drawing.Size(408, 120);
            this.gridRoles.TabIndex = 12;
            // 
            // colAllow
            // 
            this.colAllow.HeaderText = "Allowed";
            this.colAllow.Name = "colAllow";
            this.colAllow.Width = 60;
            // 
            // colRole
            // 
            this.colRole.HeaderText = "Role";
            this.colRole.Name = "colRole";
            this.colRole.ReadOnly = true;
            this.colRole.Width = 120;
            // 
            // colStartPage
            // 
            this.colStartPage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStartPage.HeaderText = "Start Page";
            this.colStartPage.Name = "colStartPage";
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(216, 428);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 14;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(120, 428);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 13;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmTabEdit
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(426, 461);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.gridRoles);
            this.Controls.Add(this.txtTabName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTabDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDefaultStartPage);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtTabMenuImageUrl);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtIncludeFile);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtLeftOffSet);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtIframeTop);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtSourceWidth);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtIframeHeight);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.chkTabDefault);
            this.Controls.Add(this.chkDisplay);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTabEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tab Properties";
            ((System.ComponentModel.ISupportInitialize)(this.gridRoles)).EndInit();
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
            // Commits a cell still in edit mode, such as a start page being typed or a box just
            // clicked. Without this, the getter would read the cell's old value.
            gridRoles.EndEdit();
            DialogResult = DialogResult.OK;
            _operation = "ok";
            Close();
        }

        public TabEditDialogDTO DTO
        {
            get
            {
                TabEditDialogDTO rval = new TabEditDialogDTO();
                rval.TabName = txtTabName.Text.Trim();
                rval.TabDescription = txtTabDescription.Text.Trim();
                rval.DefaultStartPage = txtDefaultStartPage.Text.Trim();
                rval.TabMenuImageUrl = txtTabMenuImageUrl.Text.Trim();
                rval.IncludeFile = txtIncludeFile.Text.Trim();
                // The offset and size fields are returned as trimmed text; nothing here checks
                // that they are numbers.
                rval.LeftOffSet = txtLeftOffSet.Text.Trim();
                rval.IframeTop = txtIframeTop.Text.Trim();
                rval.SourceWidth = txtSourceWidth.Text.Trim();
                rval.IframeHeight = txtIframeHeight.Text.Trim();
                rval.Enable = chkEnable.Checked;
                rval.TabDefault = chkTabDefault.Checked;
                rval.Display = chkDisplay.Checked;
                rval.StyleSheet = _styleSheet;
                // The role list keeps its rows; the permission flags and start pages follow the grid.
                for (int i = 0; i < gridRoles.Rows.Count; i++)
                {
                    // Convert.ToBoolean accepts the check box cell's bool. A null cell value gives
                    // false, so that role comes back as "0".
                    _roleList[i, 0] = System.Convert.ToBoolean(gridRoles.Rows[i].Cells[0].Value) ? "1" : "0";
                    // A null start page cell becomes an empty string through Convert.ToString
                    // before trimming. The role name in column 1 is read-only in the grid and is
                    // not written back.
                    _roleList[i, 2] = System.Convert.ToString(gridRoles.Rows[i].Cells[2].Value).Trim();
                }
                rval.SetObjRoleList(_roleList);
                rval.Operation = _operation;
                return rval;
            }
            set
            {
                TabEditDialogDTO dto = value;
                txtTabName.Text = dto.TabName;
                txtTabDescription.Text = dto.TabDescription;
                txtDefaultStartPage.Text = dto.DefaultStartPage;
                txtTabMenuImageUrl.Text = dto.TabMenuImageUrl;
                txtIncludeFile.Text = dto.IncludeFile;
                txtLeftOffSet.Text = dto.LeftOffSet;
                txtIframeTop.Text = dto.IframeTop;
                txtSourceWidth.Text = dto.SourceWidth;
                txtIframeHeight.Text = dto.IframeHeight;
                chkEnable.Checked = dto.Enable;
                chkTabDefault.Checked = dto.TabDefault;
                chkDisplay.Checked = dto.Display;
                _styleSheet = dto.StyleSheet;
                // The cast throws if RtRoleList holds something other than a two-dimensional
                // string array. A null passes and leaves the grid empty.
                _roleList = (string[,])dto.RtRoleList;
                gridRoles.Rows.Clear();
                for (int i = 0; _roleList != null && i <= _roleList.GetUpperBound(0); i++)
                {
                    // Each row needs at least three columns, and column 0 must be exactly "1" for
                    // the row to start ticked.
                    gridRoles.Rows.Add(_roleList[i, 0] == "1", _roleList[i, 1], _roleList[i, 2]);
                }
                // Reset so a reused form does not report an earlier button choice.
                _operation = "";
            }
        }
    }
}
