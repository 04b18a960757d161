/*
 * Shows a dialog for start page validation settings: a destination URL plus three lists of
 * regular-expression triggers and exceptions, two of which are read-only text boxes. The caller
 * fills the dialog by assigning DTO, shows it, and after a DialogResult of OK reads DTO back,
 * which builds a fresh SecurityFormDTO from the cleaned text box contents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	public class FrmSecurity : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxSPVDestinationURL;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelSPVNotice;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelDestinationeURL;
		private System.Windows.Forms.TextBox textboxEnterpriseTriggers;
		private System.Windows.Forms.Label labelEnterpriseTriggers;
		private System.Windows.Forms.Label labelEnterpriseExceptions;
		private System.Windows.Forms.TextBox textboxEnterpriseExceptions;
		private System.Windows.Forms.Label labelApplicationExceptions;
		private System.Windows.Forms.TextBox textboxApplicationExceptions;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmSecurity()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSecurity));
			this.labelSPVNotice = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxSPVDestinationURL = new System.Windows.Forms.TextBox();
			this.labelDestinationeURL = new System.Windows.Forms.Label();
			this.textboxEnterpriseTriggers = new System.Windows.Forms.TextBox();
			this.labelEnterpriseTriggers = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.labelApplicationExceptions = new System.Windows.Forms.Label();
			this.textboxApplicationExceptions = new System.Windows.Forms.TextBox();
			this.labelEnterpriseExceptions = new System.Windows.Forms.Label();
			this.textboxEnterpriseExceptions = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelSPVNotice
			// 
			this.labelSPVNotice.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelSPVNotice.Location = new System.Drawing.Point(0, 0);
			this.labelSPVNotice.Name = "labelSPVNotice";
			this.labelSPVNotice.Size = new System.Drawing.Size(632, 72);
			this.labelSPVNotice.TabIndex = 0;
			this.labelSPVNotice.Text = resources.GetString("labelSPVNotice.Text");
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(9, 5);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "&OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(89, 5);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// textBoxSPVDestinationURL
			// 
			this.textBoxSPVDestinationURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSPVDestinationURL.Location = new System.Drawing.Point(112, 456);
			this.textBoxSPVDestinationURL.Name = "textBoxSPVDestinationURL";
			this.textBoxSPVDestinationURL.Size = new System.Drawing.Size(512, 20);
			this.textBoxSPVDestinationURL.TabIndex = 3;
			// 
			// labelDestinationeURL
			// 
			this.labelDestinationeURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDestinationeURL.Location = new System.Drawing.Point(8, 456);
			this.labelDestinationeURL.Name = "labelDestinationeURL";
			this.labelDestinationeURL.Size = new System.Drawing.Size(104, 32);
			this.labelDestinationeURL.TabIndex = 4;
			this.labelDestinationeURL.Text = "destination URL if validation fails";
			this.labelDestinationeURL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// textboxEnterpriseTriggers
			// 
			this.textboxEnterpriseTriggers.AcceptsReturn = true;
			this.textboxEnterpriseTriggers.AcceptsTab = true;
			this.textboxEnterpriseTriggers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textboxEnterpriseTriggers.Location = new System.Drawing.Point(112, 256);
			this.textboxEnterpriseTriggers.Multiline = true;
			this.textboxEnterpriseTriggers.Name = "textboxEnterpriseTriggers";
			this.textboxEnterpriseTriggers.ReadOnly = true;
			this.textboxEnterpriseTriggers.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textboxEnterpriseTriggers.Size = new System.Drawing.Size(512, 192);
			this.textboxEnterpriseTriggers.TabIndex = 6;
			// 
			// labelEnterpriseTriggers
			// 
			this.labelEnterpriseTriggers.Location = new System.Drawing.Point(8, 264);
			this.labelEnterpriseTriggers.Name = "labelEnterpriseTriggers";
			this.labelEnterpriseTriggers.Size = new System.Drawing.Size(96, 48);
			this.labelEnterpriseTriggers.TabIndex = 7;
			this.labelEnterpriseTriggers.Text = "list of Enterprise.NET regex triggers";
			this.labelEnterpriseTriggers.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(640, 512);
			this.tabControl1.TabIndex = 8;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.labelApplicationExceptions);
			this.tabPage1.Controls.Add(this.textboxApplicationExceptions);
			this.tabPage1.Controls.Add(this.labelEnterpriseExceptions);
			this.tabPage1.Controls.Add(this.textboxEnterpriseExceptions);
			this.tabPage1.Controls.Add(this.textBoxSPVDestinationURL);
			this.tabPage1.Controls.Add(this.labelDestinationeURL);
			this.tabPage1.Controls.Add(this.labelEnterpriseTriggers);
			this.tabPage1.Controls.Add(this.textboxEnterpriseTriggers);
			this.tabPage1.Controls.Add(this.labelSPVNotice);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(632, 486);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Start Page Validation";
			// 
			// labelApplicationExceptions
			// 
			this.labelApplicationExceptions.Location = new System.Drawing.Point(8, 176);
			this.labelApplicationExceptions.Name = "labelApplicationExceptions";
			this.labelApplicationExceptions.Size = new System.Drawing.Size(100, 48);
			this.labelApplicationExceptions.TabIndex = 11;
			this.labelApplicationExceptions.Text = "list of Application .NET regex exceptions";
			this.labelApplicationExceptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// textboxApplicationExceptions
			// 
			this.textboxApplicationExceptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textboxApplicationExceptions.Location = new System.Drawing.Point(112, 168);
			this.textboxApplicationExceptions.Multiline = true;
			this.textboxApplicationExceptions.Name = "textboxApplicationExceptions";
			this.textboxApplicationExceptions.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textboxApplicationExceptions.Size = new System.Drawing.Size(512, 72);
			this.textboxApplicationExceptions.TabIndex = 10;
			// 
			// labelEnterpriseExceptions
			// 
			this.labelEnterpriseExceptions.Location = new System.Drawing.Point(8, 88);
			this.labelEnterpriseExceptions.Name = "labelEnterpriseExceptions";
			this.labelEnterpriseExceptions.Size = new System.Drawing.Size(100, 48);
			this.labelEnterpriseExceptions.TabIndex = 9;
			this.labelEnterpriseExceptions.Text = "list of Enterprise .NET regex exceptions";
			this.labelEnterpriseExceptions.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// textboxEnterpriseExceptions
			// 
			this.textboxEnterpriseExceptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textboxEnterpriseExceptions.Location = new System.Drawing.Point(112, 88);
			this.textboxEnterpriseExceptions.Multiline = true;
			this.textboxEnterpriseExceptions.Name = "textboxEnterpriseExceptions";
			this.textboxEnterpriseExceptions.ReadOnly = true;
			this.textboxEnterpriseExceptions.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textboxEnterpriseExceptions.Size = new System.Drawing.Size(512, 72);
			this.textboxEnterpriseExceptions.TabIndex = 8;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.buttonOk);
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Location = new System.Drawing.Point(232, 515);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(408, 37);
			this.panel1.TabIndex = 9;
			// 
			// FrmSecurity
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 549);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tabControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmSecurity";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmSecurity";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// DialogResult tells the ShowDialog caller whether to read DTO back.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// The getter builds a new object on every call, so changing that object does not change
		/// the form. The setter copies values into the text boxes and throws on a null value
		/// because it dereferences it.
		/// </summary>
		public SecurityFormDTO DTO
		{
			get
			{
				SecurityFormDTO dto = new SecurityFormDTO();

				// Each text box value passes through the same scrubbing helper before it is
				// stored.
				dto.DestinationUrl			= DataScrubbingServices.GetNonEmptyTrimmedString(textBoxSPVDestinationURL.Text);
				dto.EnterpriseTriggers		= DataScrubbingServices.GetNonEmptyTrimmedString(textboxEnterpriseTriggers.Text);
				dto.EnterpriseExceptions	= DataScrubbingServices.GetNonEmptyTrimmedString(textboxEnterpriseExceptions.Text);
				dto.ApplicationExceptions	= DataScrubbingServices.GetNonEmptyTrimmedString(textboxApplicationExceptions.Text);

				return dto;
			
			}
			set
			{
				SecurityFormDTO dto = value;

				textBoxSPVDestinationURL.Text	    = dto.DestinationUrl;
				textboxEnterpriseTriggers.Text	    = dto.EnterpriseTriggers;
				textboxEnterpriseExceptions.Text    = dto.EnterpriseExceptions;
				textboxApplicationExceptions.Text   = dto.ApplicationExceptions;
			}
		}
	}
}
