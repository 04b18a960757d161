/*
 * Lets the user choose one tab from a list of index and name pairs and writes the choice into the
 * SaveTabDTO it was given. The setter keeps the caller's object, marks it as cancelled and fills
 * the combo box. The OK handler copies the chosen pair into ExportTab and ExportTabIdx, and the
 * getter returns that same object.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using System.Windows.Forms;
    /// <summary>
    /// Picks the tab to export. The tab pairs hold the tab's tree index and its name; the choice
    /// starts on the tab selected in the tree.
    /// </summary>
    public class FrmSaveTab : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbTab;
        private System.Windows.Forms.Button UICancelButton;
        private System.Windows.Forms.Button OKButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Shared with the caller: the setter and both buttons change this object in place.
        /// </summary>
        private SaveTabDTO _dto;

        public FrmSaveTab()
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
            this.cmbTab = new System.Windows.Forms.ComboBox();
            this.UICancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "Tab to Export";
            // 
            // cmbTab
            // 
            this.cmbTab.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTab.Location = new System.Drawing.Point(96, 16);
            this.cmbTab.Name = "cmbTab";
            this.cmbTab.Size = new System.Drawing.Size(176, 21);
            this.cmbTab.TabIndex = 0;
            // 
            // UICancelButton
            // 
            this.UICancelButton.Location = new System.Drawing.Point(152, 56);
            this.UICancelButton.Name = "UICancelButton";
            this.UICancelButton.Size = new System.Drawing.Size(75, 23);
            this.UICancelButton.TabIndex = 2;
            this.UICancelButton.Text = "&Cancel";
            this.UICancelButton.Click += new System.EventHandler(this.UICancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(56, 56);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FrmSaveTab
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(282, 89);
            this.Controls.Add(this.UICancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.cmbTab);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSaveTab";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Tab";
            this.ResumeLayout(false);

        }
        #endregion

        private void UICancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _dto.Operation = "cancel";
            _dto.ExportTab = string.Empty;
            _dto.ExportTabIdx = -1;
            Close();
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            // The list starts on a selection whenever it has items, so this message only appears
            // when the tab list was empty.
            if (cmbTab.SelectedIndex < 0)
            {
                MessageBox.Show("Please select a tab to export", "No Tab Selected", MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
            _dto.Operation = "ok";
            _dto.ExportTab = _dto.TabPairList[cmbTab.SelectedIndex, 1];
            // Column 0 must hold an integer as text. Convert.ToInt32 throws on other text and
            // gives 0 for null.
            _dto.ExportTabIdx = System.Convert.ToInt32(_dto.TabPairList[cmbTab.SelectedIndex, 0]);
            Close();
        }

        public SaveTabDTO DTO
        {
            get
            {
                return _dto;
            }
            set
            {
                _dto = value;
                // These are the defaults for a window closed without OK. ExportTab itself is not
                // cleared here.
                _dto.Operation = "cancel";
                _dto.ExportTabIdx = -1;
                cmbTab.Items.Clear();
                for (int i = 0; i <= _dto.TabPairList.GetUpperBound(0); i++)
                {
                    cmbTab.Items.Add(_dto.TabPairList[i, 1]);
                    // Matches by string, so index 3 picks a row whose column 0 is "3" but not
                    // "03". If several rows match, the last one stays selected.
                    if (_dto.TabPairList[i, 0] == _dto.TreeViewSelectedIdx.ToString())
                    {
                        cmbTab.SelectedIndex = i;
                    }
                }
                // When no row matches, the choice falls back to the first tab.
                if (cmbTab.SelectedIndex < 0 && cmbTab.Items.Count > 0)
                {
                    cmbTab.SelectedIndex = 0;
                }
            }
        }
    }
}
