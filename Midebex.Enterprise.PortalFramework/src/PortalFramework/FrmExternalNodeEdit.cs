/*
 * Used as a modal dialog: the caller assigns DTO to fill the two boxes, shows the form, then reads
 * DTO back. OK and Cancel each set DialogResult, record "ok" or "cancel" and close the form. The
 * getter then returns the trimmed texts together with that outcome. The texts are not checked, so
 * empty values pass through.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Edits an external node: the description shown in the tree and the URL of the file it adds.
    /// </summary>
    public class FrmExternalNodeEdit : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.TextBox txtUrl;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The outcome reported by the DTO getter. The setter resets it to empty, and it stays
        /// empty when the form is closed by neither button, for example from the title bar.
        /// </summary>
        private string _operation;

        public FrmExternalNodeEdit()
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
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtUrl = new System.Windows.Forms.TextBox();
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
            this.label1.Text = "Description";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "File to Add";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(88, 16);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(264, 20);
            this.txtDescription.TabIndex = 0;
            // 
            // txtUrl
            // 
            this.txtUrl.Location = new System.Drawing.Point(88, 48);
            this.txtUrl.Name = "txtUrl";
            this.txtUrl.Size = new System.Drawing.Size(264, 20);
            this.txtUrl.TabIndex = 1;
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(192, 88);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 3;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(96, 88);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmExternalNodeEdit
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(362, 121);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.txtUrl);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmExternalNodeEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "External Node Properties";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void UICancelButton_Click(object sender, System.EventArgs e)
        {
            // ShowDialog returns this value to the caller.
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

        /// <summary>
        /// Each read builds a new DTO. For example, a URL box holding "  page.htm " is returned as
        /// "page.htm".
        /// </summary>
        public ExternalNodeDialogDTO DTO
        {
            get
            {
                ExternalNodeDialogDTO rval = new ExternalNodeDialogDTO();
                rval.Description = txtDescription.Text.Trim();
                rval.Url = txtUrl.Text.Trim();
                rval.Operation = _operation;
                return rval;
            }
            set
            {
                // Only the two texts are copied from the given DTO; its Operation is ignored and
                // reset.
                ExternalNodeDialogDTO dto = value;
                txtDescription.Text = dto.Description;
                txtUrl.Text = dto.Url;
                _operation = "";
            }
        }
    }
}
