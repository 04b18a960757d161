/*
 * Shows a dialog where the user picks one of three save formats and a set of output-file options,
 * and writes the choices into the caller's PDFSaveDTO. The constructor stores the DTO. Load resets
 * both the DTO and the controls to production-format defaults. Each radio-button click handler
 * enables or disables checkboxes and updates some DTO fields at once, and the checkbox handlers
 * keep dependent options consistent. OK copies most control states into the DTO, sets OKClicked
 * and closes. Cancel only clears OKClicked, so the caller must check that flag after the dialog
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	public class FrmSaveTypeV10 : System.Windows.Forms.Form
	{
		#region Global Data
		/// <summary>
		/// Shared with the caller, which must pass a non-null instance before the form loads: the
		/// form reads UrlArrayLength from it and writes the choices back into it.
		/// </summary>
		public PDFSaveDTO   dto;
		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkCreatePortalFrame;
		private System.Windows.Forms.CheckBox chkCreateASPVersion;
		private System.Windows.Forms.CheckBox chkRemoveDirReferer;
		private System.Windows.Forms.CheckBox chkCreateMenuHTML;
		private System.Windows.Forms.CheckBox chkASPStartPage;
		private System.Windows.Forms.CheckBox chkCreateBannerHTML;
		private System.Windows.Forms.CheckBox chkFrameset;
		private System.Windows.Forms.CheckBox chkCreateDropdown;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbDeveloperDormat;
		private System.Windows.Forms.RadioButton rbRoleBasedHtml;
		private System.Windows.Forms.RadioButton rbProductionFormat;
		private System.Windows.Forms.CheckBox chkCreatePortalStartPage;

		/// <summary>
		/// InitializeComponent runs before dto is assigned, which is fine because no handler
		/// touches dto until Load fires when the form is shown.
		/// </summary>
		public FrmSaveTypeV10(PDFSaveDTO saveDTO)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			dto         = saveDTO;
		}

		/// <summary>
		/// Load overwrites any option values the caller put in the DTO. For example, CreateMenufile
		/// becomes true even if the caller had set it to false.
		/// </summary>
		private void FrmSaveTypeV10_Load(object sender, System.EventArgs e)
		{
			dto.OKClicked							   = false;
			// Setting Checked in code does not raise Click, so rbProductionFormat_Click does not
			// run here; the lines below repeat its enabling and disabling instead.
			rbProductionFormat.Checked			       = true;
			chkRemoveDirReferer.Enabled			       = false;
			chkCreateMenuHTML.Enabled			       = false;		
			chkCreateMenuHTML.Checked			       = true;
			chkCreateBannerHTML.Enabled			       = false;
			chkCreateBannerHTML.Checked			       = true;
			chkASPStartPage.Enabled				       = false;
			chkASPStartPage.Checked				       = false;
			chkCreatePortalStartPage.Checked	       = false;
			chkCreatePortalStartPage.Enabled	       = false;
			chkCreatePortalFrame.Enabled		       = true;
			chkCreateASPVersion.Enabled			       = false;
			chkFrameset.Enabled					       = false;
			chkFrameset.Checked					       = false;
			chkCreateDropdown.Enabled			       = false;
			
			
			dto.PortalType							   = "Portal";
			dto.VersionType						       = "Prod";
			dto.ProductionFormat					   = true;
			dto.RemoveDirectoryReferences		       = false;
			dto.CreateMenufile					       = true;
			dto.CreateBannerFile			  		   = true;
			dto.CreatePortalstartPage				   = false;
			dto.CreateDropDown						   = false;

			// This runs after the frameset box was disabled above, so it decides the final state:
			// a UrlArrayLength of 0 keeps the box disabled, and 1 or more enables it.
			chkFrameset.Enabled						   =(dto.UrlArrayLength > 0);

        }

        /// <summary>
        /// Only unchecking does anything here. Clearing chkASPStartPage, if it was checked, raises
        /// its own handler, whose else branch re-enables chkCreateASPVersion.
        /// </summary>
        private void chkCreatePortalSP_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCreatePortalFrame.Checked != true)
            {
                chkASPStartPage.Checked = false;
                chkFrameset.Checked = false;
                dto.CreateAspStartPage = false;
                dto.CreateFrameset = false;
            }
        }
		/// <summary>
		/// Keeps "ASP version for all files" and "ASP start page only" mutually exclusive. When the
		/// box is unchecked, AspVersionAllFiles is left alone here because btnOK_Click later
		/// overwrites it from this checkbox.
		/// </summary>
		private void chkASPVersion_CheckedChanged(object sender, EventArgs e)
		{
            if (chkCreateASPVersion.Checked == true)
            {
                dto.AspVersionAllFiles      = true;
                chkASPStartPage.Enabled     = false;
                chkASPStartPage.Checked     = false;
                dto.CreateAspStartPage      = false;
            }
            else
            {    
                chkASPStartPage.Enabled     = true;
            }
		}
		private void chkBanner_CheckedChanged(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Checking this box forces the portal frame on and the ASP-all-files option off. That
        /// uncheck, if it changes the state, raises chkASPVersion_CheckedChanged, which enables
        /// this box again.
        /// </summary>
        private void chkASPPortalStartPage_CheckedChanged(object sender, EventArgs e)
        {
            if (chkASPStartPage.Checked == true)
            {
                chkCreatePortalFrame.Checked = true;
                chkCreateASPVersion.Checked = false;
                chkCreateASPVersion.Enabled = false;
                dto.CreateFrameset          = true;
                dto.CreateAspStartPage = false;
            }
            else
            {
                chkCreateASPVersion.Enabled = true;
            }
        }
		private void chkCreateFrameset_CheckedChanged(object sender, EventArgs e)
		{

		}
		private void chkCreateDropdown_CheckedChanged(object sender, EventArgs e)
		{

		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            bool CheckMenuHTML = false;
            bool CheckBannerHTML = false;

            if (rbProductionFormat.Checked)
            {
                if (CheckMenuHTML || CheckBannerHTML)
                {
                    MessageBox.Show("Cannot Use Banner Display Name Option with Role-Based Portals.",
                                    "Cannot Use Banner Option",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }
            }

			// Every flag below is recomputed from the controls, so handler writes matter afterward
			// only for fields not copied here, such as PortalType and VersionType.
			dto.OKClicked					= true;
			dto.RoleBasedHtmlFormat			= rbRoleBasedHtml.Checked;
			dto.DeveloperFormat				= rbDeveloperDormat.Checked;
			dto.ProductionFormat			= rbProductionFormat.Checked;
			dto.RemoveDirectoryReferences	= chkRemoveDirReferer.Checked;
			// CreatePortalstartPage comes from chkCreatePortalFrame; chkCreatePortalStartPage is
			// hidden and its state is never copied.
			dto.CreatePortalstartPage		= chkCreatePortalFrame.Checked;
			
			dto.AspVersionAllFiles			= chkCreateASPVersion.Checked;
			dto.CreateMenufile				= chkCreateMenuHTML.Checked;
			dto.CreateBannerFile			= chkCreateBannerHTML.Checked;
			dto.CreateAspStartPage			= chkASPStartPage.Checked;
			
			dto.CreateFrameset				= chkFrameset.Checked;
			dto.CreateDropDown				= chkCreateDropdown.Checked;

            // Lets a ShowDialog caller test for DialogResult.OK as well as dto.OKClicked.
            DialogResult = DialogResult.OK;
			// Close the dialog
			Close();
		}

		/// <summary>
		/// Closing without setting DialogResult makes ShowDialog return Cancel. DTO fields already
		/// changed by the handlers stay changed, which is why callers must rely on OKClicked.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			dto.OKClicked				= false;
			Close();
		}

		/// <summary>
		/// In role-based mode the portal frame is forced on and locked, and the ASP, dropdown and
		/// frameset options are locked.
		/// </summary>
		private void rbRoleBasedHtml_Click(object sender, System.EventArgs e)
		{
			dto.VersionType					= "Prod";
            
			chkRemoveDirReferer.Enabled		= false;
			chkCreateMenuHTML.Enabled		= false;
			chkCreateBannerHTML.Enabled		= false;

			chkCreatePortalFrame.Checked	= true;
			chkCreatePortalFrame.Enabled	= false;
			chkCreatePortalStartPage.Enabled= false;
            chkCreateASPVersion.Enabled     = false;
            chkCreateASPVersion.Checked     = false;
            // This must come after the ASP-version uncheck above, because that uncheck can raise
            // chkASPVersion_CheckedChanged, which would re-enable this box.
            chkASPStartPage.Enabled         = false;

            chkCreateDropdown.Enabled       = false;
            chkCreateDropdown.Checked       = false;

			chkFrameset.Enabled				= false;

			dto.ProductionFormat			= false;
			dto.DeveloperFormat				= false;
			dto.RoleBasedHtmlFormat			= true;
		}

		/// <summary>
		/// Production mode leaves only the portal frame box editable. The other format flags are
		/// left as they are here and are recomputed on OK.
		/// </summary>
		private void rbProductionFormat_Click(object sender, System.EventArgs e)
		{
			dto.VersionType					= "Prod";

            chkCreatePortalFrame.Enabled    = true;
			chkCreatePortalStartPage.Enabled= false;
			chkRemoveDirReferer.Enabled		= false;
			chkCreateMenuHTML.Enabled		= false;
			chkCreateBannerHTML.Enabled		= false;
			chkCreateASPVersion.Enabled		= false;
			chkCreateASPVersion.Checked		= false;
			// This must follow the uncheck of chkCreateASPVersion, because its handler may have
			// just re-enabled this box.
			chkASPStartPage.Enabled			= false;
            chkCreateDropdown.Enabled       = false;
            chkCreateDropdown.Checked       = false;
            chkFrameset.Enabled             = false;

			dto.ProductionFormat			= true;
			dto.CreateDropDown				= false;
		}
		
		/// <summary>
		/// Developer mode unlocks most options, but the frameset box keeps whatever state Load or
		/// an earlier mode gave it.
		/// </summary>
		private void rbDeveloperDormat_Click(object sender, System.EventArgs e)
		{
			dto.VersionType	= "Dev";  // Not Role-Based
			chkRemoveDirReferer.Enabled			= true;
			chkCreateMenuHTML.Enabled			= true;
			chkCreateBannerHTML.Enabled			= true;
			chkCreatePortalStartPage.Enabled	= true;
			chkCreateASPVersion.Enabled			= true;
			chkASPStartPage.Enabled				= true;
            chkCreatePortalFrame.Enabled        = true;

		    // String == compares ordinally and is case-sensitive, so a value of "All" or null
		    // takes the else branch and disables the dropdown.
		    if (Globals.DropDownMenus == "all" || Globals.DropDownMenus == "selected")
			{
				chkCreateDropdown.Enabled	= true;
			    chkCreateDropdown.Checked   = true;
			    dto.CreateDropDown			= true;
			}
			else
			{
				chkCreateDropdown.Enabled	= false;
			    chkCreateDropdown.Checked   = false;
			    dto.CreateDropDown		    = false;
			}

		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false (the finalizer path), other managed objects are left
			// untouched and only the base cleanup runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkCreatePortalFrame = new System.Windows.Forms.CheckBox();
			this.chkCreateASPVersion = new System.Windows.Forms.CheckBox();
			this.chkRemoveDirReferer = new System.Windows.Forms.CheckBox();
			this.chkCreateMenuHTML = new System.Windows.Forms.CheckBox();
			this.chkASPStartPage = new System.Windows.Forms.CheckBox();
			this.chkCreateBannerHTML = new System.Windows.Forms.CheckBox();
			this.chkFrameset = new System.Windows.Forms.CheckBox();
			this.chkCreateDropdown = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkCreatePortalStartPage = new System.Windows.Forms.CheckBox();
			this.rbDeveloperDormat = new System.Windows.Forms.RadioButton();
			this.rbRoleBasedHtml = new System.Windows.Forms.RadioButton();
			this.rbProductionFormat = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkCreatePortalFrame
			// 
			this.chkCreatePortalFrame.AutoSize = true;
			this.chkCreatePortalFrame.Checked = true;
			this.chkCreatePortalFrame.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCreatePortalFrame.Location = new System.Drawing.Point(195, 151);
			this.chkCreatePortalFrame.Name = "chkCreatePortalFrame";
			this.chkCreatePortalFrame.Size = new System.Drawing.Size(140, 17);
			this.chkCreatePortalFrame.TabIndex = 3;
			this.chkCreatePortalFrame.Text = "Create Portal Start Page";
			this.chkCreatePortalFrame.UseVisualStyleBackColor = true;
			this.chkCreatePortalFrame.CheckedChanged += new System.EventHandler(this.chkCreatePortalSP_CheckedChanged);
			// 
			// chkCreateASPVersion
			// 
			this.chkCreateASPVersion.AutoSize = true;
			this.chkCreateASPVersion.Enabled = false;
			this.chkCreateASPVersion.Location = new System.Drawing.Point(195, 174);
			this.chkCreateASPVersion.Name = "chkCreateASPVersion";
			this.chkCreateASPVersion.Size = new System.Drawing.Size(123, 17);
			this.chkCreateASPVersion.TabIndex = 4;
			this.chkCreateASPVersion.Text = "ASP Version -All files";
			this.chkCreateASPVersion.UseVisualStyleBackColor = true;
			this.chkCreateASPVersion.CheckedChanged += new System.EventHandler(this.chkASPVersion_CheckedChanged);
			// 
			// chkRemoveDirReferer
			// 
			this.chkRemoveDirReferer.AutoSize = true;
			this.chkRemoveDirReferer.Enabled = false;
			this.chkRemoveDirReferer.Location = new System.Drawing.Point(17, 151);
			this.chkRemoveDirReferer.Name = "chkRemoveDirReferer";
			this.chkRemoveDirReferer.Size = new System.Drawing.Size(169, 17);
			this.chkRemoveDirReferer.TabIndex = 5;
			this.chkRemoveDirReferer.Text = "Remove Directory References";
			this.chkRemoveDirReferer.UseVisualStyleBackColor = true;
			// 
			// chkCreateMenuHTML
			// 
			this.chkCreateMenuHTML.AutoSize = true;
			this.chkCreateMenuHTML.Enabled = false;
			this.chkCreateMenuHTML.Location = new System.Drawing.Point(17, 174);
			this.chkCreateMenuHTML.Name = "chkCreateMenuHTML";
			this.chkCreateMenuHTML.Size = new System.Drawing.Size(106, 17);
			this.chkCreateMenuHTML.TabIndex = 6;
			this.chkCreateMenuHTML.Text = "Create Menu File";
			this.chkCreateMenuHTML.UseVisualStyleBackColor = true;
			// 
			// chkASPStartPage
			// 
			this.chkASPStartPage.AutoSize = true;
			this.chkASPStartPage.Enabled = false;
			this.chkASPStartPage.Location = new System.Drawing.Point(195, 197);
			this.chkASPStartPage.Name = "chkASPStartPage";
			this.chkASPStartPage.Size = new System.Drawing.Size(154, 17);
			this.chkASPStartPage.TabIndex = 7;
			this.chkASPStartPage.Text = "ASP Portal Start Page Only";
			this.chkASPStartPage.UseVisualStyleBackColor = true;
			this.chkASPStartPage.CheckedChanged += new System.EventHandler(this.chkASPPortalStartPage_CheckedChanged);
			// 
			// chkCreateBannerHTML
			// 
			this.chkCreateBannerHTML.AutoSize = true;
			this.chkCreateBannerHTML.Enabled = false;
			this.chkCreateBannerHTML.Location = new System.Drawing.Point(17, 197);
			this.chkCreateBannerHTML.Name = "chkCreateBannerHTML";
			this.chkCreateBannerHTML.Size = new System.Drawing.Size(113, 17);
			this.chkCreateBannerHTML.TabIndex = 8;
			this.chkCreateBannerHTML.Text = "Create Banner File";
			this.chkCreateBannerHTML.UseVisualStyleBackColor = true;
			this.chkCreateBannerHTML.CheckedChanged += new System.EventHandler(this.chkBanner_CheckedChanged);
			// 
			// chkFrameset
			// 
			this.chkFrameset.AutoSize = true;
			this.chkFrameset.Enabled = false;
			this.chkFrameset.Location = new System.Drawing.Point(17, 220);
			this.chkFrameset.Name = "chkFrameset";
			this.chkFrameset.Size = new System.Drawing.Size(122, 17);
			this.chkFrameset.TabIndex = 9;
			this.chkFrameset.Text = "Create Frameset File";
			this.chkFrameset.UseVisualStyleBackColor = true;
			this.chkFrameset.CheckedChanged += new System.EventHandler(this.chkCreateFrameset_CheckedChanged);
			// 
			// chkCreateDropdown
			// 
			this.chkCreateDropdown.AutoSize = true;
			this.chkCreateDropdown.Enabled = false;
			this.chkCreateDropdown.Location = new System.Drawing.Point(195, 220);
			this.chkCreateDropdown.Name = "chkCreateDropdown";
			this.chkCreateDropdown.Size = new System.Drawing.Size(163, 17);
			this.chkCreateDropdown.TabIndex = 10;
			this.chkCreateDropdown.Text = "Create Drop Down Menu File";
			this.chkCreateDropdown.UseVisualStyleBackColor = true;
			this.chkCreateDropdown.CheckedChanged += new System.EventHandler(this.chkCreateDropdown_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(96, 265);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(187, 265);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkCreatePortalStartPage);
			this.groupBox1.Controls.Add(this.rbDeveloperDormat);
			this.groupBox1.Controls.Add(this.rbRoleBasedHtml);
			this.groupBox1.Controls.Add(this.rbProductionFormat);
			this.groupBox1.Location = new System.Drawing.Point(12, 25);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(350, 100);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Save Options";
			// 
			// chkCreatePortalStartPage
			// 
			this.chkCreatePortalStartPage.AutoSize = true;
			this.chkCreatePortalStartPage.Checked = true;
			this.chkCreatePortalStartPage.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCreatePortalStartPage.Location = new System.Drawing.Point(240, 43);
			this.chkCreatePortalStartPage.Name = "chkCreatePortalStartPage";
			this.chkCreatePortalStartPage.Size = new System.Drawing.Size(140, 17);
			this.chkCreatePortalStartPage.TabIndex = 14;
			this.chkCreatePortalStartPage.Text = "Create Portal Start Page";
			this.chkCreatePortalStartPage.UseVisualStyleBackColor = true;
			this.chkCreatePortalStartPage.Visible = false;
			// 
			// rbDeveloperDormat
			// 
			this.rbDeveloperDormat.AutoSize = true;
			this.rbDeveloperDormat.Location = new System.Drawing.Point(8, 65);
			this.rbDeveloperDormat.Name = "rbDeveloperDormat";
			this.rbDeveloperDormat.Size = new System.Drawing.Size(263, 17);
			this.rbDeveloperDormat.TabIndex = 5;
			this.rbDeveloperDormat.Text = "Save In Developer Format(Non Role-Based Portal)";
			this.rbDeveloperDormat.UseVisualStyleBackColor = true;
			this.rbDeveloperDormat.Click += new System.EventHandler(this.rbDeveloperDormat_Click);
			// 
			// rbRoleBasedHtml
			// 
			this.rbRoleBasedHtml.AutoSize = true;
			this.rbRoleBasedHtml.Location = new System.Drawing.Point(8, 42);
			this.rbRoleBasedHtml.Name = "rbRoleBasedHtml";
			this.rbRoleBasedHtml.Size = new System.Drawing.Size(176, 17);
			this.rbRoleBasedHtml.TabIndex = 4;
			this.rbRoleBasedHtml.Text = "Save In RoleBased Html Format";
			this.rbRoleBasedHtml.UseVisualStyleBackColor = true;
			this.rbRoleBasedHtml.Click += new System.EventHandler(this.rbRoleBasedHtml_Click);
			// 
			// rbProductionFormat
			// 
			this.rbProductionFormat.AutoSize = true;
			this.rbProductionFormat.Checked = true;
			this.rbProductionFormat.Location = new System.Drawing.Point(8, 19);
			this.rbProductionFormat.Name = "rbProductionFormat";
			this.rbProductionFormat.Size = new System.Drawing.Size(245, 17);
			this.rbProductionFormat.TabIndex = 3;
			this.rbProductionFormat.TabStop = true;
			this.rbProductionFormat.Text = "Save In Production Format (Role-Based Portal)";
			this.rbProductionFormat.UseVisualStyleBackColor = true;
			this.rbProductionFormat.Click += new System.EventHandler(this.rbProductionFormat_Click);
			// 
			// FrmSaveTypeV10
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(374, 322);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkCreateDropdown);
			this.Controls.Add(this.chkFrameset);
			this.Controls.Add(this.chkCreateBannerHTML);
			this.Controls.Add(this.chkASPStartPage);
			this.Controls.Add(this.chkCreateMenuHTML);
			this.Controls.Add(this.chkRemoveDirReferer);
			this.Controls.Add(this.chkCreateASPVersion);
			this.Controls.Add(this.chkCreatePortalFrame);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSaveTypeV10";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmSaveTypeV10";
			this.Load += new System.EventHandler(this.FrmSaveTypeV10_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
    }
}
