/*
 * Shows XML text in a read-only, fixed-width text box that does not wrap and scrolls both ways,
 * and closes with DialogResult.OK when OK is clicked or Enter is pressed. Call Bind only after
 * construction, because InitializeComponent is what creates the text box that Bind writes to.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Shows the portal definition XML, read only.
    /// </summary>
    public class FrmXMLViewer : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox txtXml;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FrmXMLViewer()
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
            this.txtXml = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtXml
            // 
            this.txtXml.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtXml.Font = new System.Drawing.Font("Courier New", 9F);
            this.txtXml.Location = new System.Drawing.Point(8, 8);
            this.txtXml.Multiline = true;
            this.txtXml.Name = "txtXml";
            this.txtXml.ReadOnly = true;
            this.txtXml.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtXml.Size = new System.Drawing.Size(616, 440);
            this.txtXml.TabIndex = 1;
            this.txtXml.WordWrap = false;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.Location = new System.Drawing.Point(549, 456);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 0;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmXMLViewer
            //
            this.AcceptButton = this.OKButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(632, 487);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.txtXml);
            this.MinimizeBox = false;
            this.Name = "FrmXMLViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Portal Definition XML";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult alone closes a form shown modally; the Close call also closes
            // it when it was shown modelessly.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Puts the XML in the viewer; line breaks are shown as the text box needs them.
        /// </summary>
        public void Bind(string xml)
        {
            // Any mix of line endings becomes CRLF without doubling, e.g. "a\r\nb\nc" becomes
            // "a\nb\nc" and then "a\r\nb\r\nc"; null shows as empty text.
            txtXml.Text = (xml ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
