/*
 * The caller assigns DTO, with Operation and ExistingIconNames set, shows the form, and reads DTO
 * back. The setter loads the controls and keeps the original name when the icon is being updated.
 * The buttons record the outcome in the held DTO's Operation, and the getter copies the trimmed
 * control values into that same DTO. RefreshUIState runs whenever the New Window box changes. DTO
 * must be assigned before any button or RefreshUIState is used, because they all read _dto.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System;
    using System.Windows.Forms;
    /// <summary>
    /// Edits a toolbar icon. It comes in with Operation "update" for an existing icon and leaves
    /// with "add" when OK applies the values (the caller adds or updates the icon by its CdId),
    /// "delete" when an existing icon is deleted, or "cancel".
    /// </summary>
    public class FrmIconProperties : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtImageUrl;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTooltip;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtOnClick;
        private System.Windows.Forms.CheckBox chkNewWindow;
        private System.Windows.Forms.CheckBox chkNewWindowWithToolbar;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Held from the setter to the getter; the buttons write the outcome into its Operation.
        /// </summary>
        private IconPropertiesDTO _dto;
        /// <summary>
        /// The icon's name when it is opened for "update", otherwise null, so only an existing icon
        /// may keep a name already in the list.
        /// </summary>
        private string _originalName;

        public FrmIconProperties()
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtImageUrl = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTooltip = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtOnClick = new System.Windows.Forms.TextBox();
            this.chkNewWindow = new System.Windows.Forms.CheckBox();
            this.chkNewWindowWithToolbar = new System.Windows.Forms.CheckBox();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 20;
            this.label1.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(88, 16);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(264, 20);
            this.txtName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 21;
            this.label2.Text = "Image Url";
            // 
            // txtImageUrl
            // 
            this.txtImageUrl.Location = new System.Drawing.Point(88, 44);
            this.txtImageUrl.Name = "txtImageUrl";
            this.txtImageUrl.Size = new System.Drawing.Size(264, 20);
            this.txtImageUrl.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Tool Tip";
            // 
            // txtTooltip
            // 
            this.txtTooltip.Location = new System.Drawing.Point(88, 72);
            this.txtTooltip.Name = "txtTooltip";
            this.txtTooltip.Size = new System.Drawing.Size(264, 20);
            this.txtTooltip.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 23;
            this.label4.Text = "On Click";
            // 
            // txtOnClick
            // 
            this.txtOnClick.Location = new System.Drawing.Point(88, 100);
            this.txtOnClick.Name = "txtOnClick";
            this.txtOnClick.Size = new System.Drawing.Size(264, 20);
            this.txtOnClick.TabIndex = 3;
            // 
            // chkNewWindow
            // 
            this.chkNewWindow.Location = new System.Drawing.Point(88, 128);
            this.chkNewWindow.Name = "chkNewWindow";
            this.chkNewWindow.Size = new System.Drawing.Size(96, 20);
            this.chkNewWindow.TabIndex = 4;
            this.chkNewWindow.Text = "New Window";
            // 
            // chkNewWindowWithToolbar
            // 
            this.chkNewWindowWithToolbar.Location = new System.Drawing.Point(192, 128);
            this.chkNewWindowWithToolbar.Name = "chkNewWindowWithToolbar";
            this.chkNewWindowWithToolbar.Size = new System.Drawing.Size(160, 20);
            this.chkNewWindowWithToolbar.TabIndex = 5;
            this.chkNewWindowWithToolbar.Text = "New Window Has Toolbar";
            this.chkNewWindow.CheckedChanged += new System.EventHandler(this.chkNewWindow_CheckedChanged);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(88, 168);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 6;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(176, 168);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(75, 23);
            this.DeleteButton.TabIndex = 7;
            this.DeleteButton.Text = "&Delete";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(264, 168);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 8;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // FrmIconProperties
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(362, 201);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtImageUrl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtTooltip);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOnClick);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chkNewWindow);
            this.Controls.Add(this.chkNewWindowWithToolbar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmIconProperties";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Toolbar Icon Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Deleting is offered only for an existing icon, and the new window's toolbar only for an
        /// icon that opens a new window.
        /// </summary>
        public void RefreshUIState()
        {
            DeleteButton.Enabled = (_dto.Operation == "update");
            chkNewWindowWithToolbar.Enabled = chkNewWindow.Checked;
            // Clearing New Window also clears its toolbar box, so the getter then reports no
            // toolbar.
            if (!chkNewWindow.Checked)
            {
                chkNewWindowWithToolbar.Checked = false;
            }
        }

        private void chkNewWindow_CheckedChanged(object sender, EventArgs e)
        {
            RefreshUIState();
        }

        private void UICancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _dto.Operation = "cancel";
            Close();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Delete returns OK as well, so the caller tells a delete from an add by Operation.
            DialogResult = DialogResult.OK;
            _dto.Operation = "delete";
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Trimming first means a name of only spaces counts as empty and is refused.
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("Please enter an icon name", "Icon Name Missing", MessageBoxButtons.OK);
                return;
            }
            // A name already used by another icon is refused; an existing icon may keep its own.
            if (name != _originalName && Array.IndexOf(_dto.ExistingIconNames, name) != -1)
            {
                // For example, for an update of "Home" with ExistingIconNames {"Home", "Search"},
                // keeping "Home" passes and "Search" is refused. For a new icon, "Home" is
                // refused. The match is exact and case-sensitive, so "home" passes.
                // ExistingIconNames must be non-null whenever the name differs from the original.
                MessageBox.Show("Icon name " + name + " already exists.", "Already Exists", MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
            _dto.Operation = "add";
            Close();
        }

        public IconPropertiesDTO DTO
        {
            // The getter writes the current control values on every read, so a read after Cancel
            // still carries the edited values, with Operation "cancel".
            get
            {
                _dto.TxtName = txtName.Text.Trim();
                _dto.TxtImageUrl = txtImageUrl.Text.Trim();
                _dto.TxtTooltip = txtTooltip.Text.Trim();
                _dto.TxtOnClick = txtOnClick.Text.Trim();
                _dto.ChkNewWindow = chkNewWindow.Checked;
                _dto.NewWindowWithToolbar = chkNewWindowWithToolbar.Checked;
                return _dto;
            }
            set
            {
                // _dto is assigned first because setting chkNewWindow.Checked below can raise
                // CheckedChanged, and RefreshUIState then reads _dto.Operation.
                _dto = value;
                txtName.Text = _dto.TxtName;
                txtImageUrl.Text = _dto.TxtImageUrl;
                txtTooltip.Text = _dto.TxtTooltip;
                txtOnClick.Text = _dto.TxtOnClick;
                chkNewWindow.Checked = _dto.ChkNewWindow;
                chkNewWindowWithToolbar.Checked = _dto.NewWindowWithToolbar;
                _originalName = (_dto.Operation == "update") ? _dto.TxtName : null;
            }
        }
    }
}
