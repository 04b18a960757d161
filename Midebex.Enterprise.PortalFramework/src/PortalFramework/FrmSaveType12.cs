/*
 * Dialog that shows where a portal's generated files will be written and returns the choice as a
 * SaveTypeDTO. The base folder starts as the stored user preference (or a fixed default) and can
 * be changed by typing or by Browse. Callers set DTO to supply the portal caption and the
 * definition-only flag, which fills the output boxes, then show the form and read DTO back. OK
 * saves the base folder so the next dialog opens there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Summary description for FrmSaveType12.
	/// </summary>
	public class FrmSaveType12 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button UICancel;
		/// <summary>
		/// Set to "ok" or "cancel" by the two buttons; stays null if the form is closed any other
		/// way, and is passed out through DTO.
		/// </summary>
		private string _operation;
		private string _versionType;
		private string _portalType;
		private System.Windows.Forms.Button buttonPickBaseOutputDir;
		private System.Windows.Forms.TextBox textBoxBasePath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxFilesGenerated;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxDefinition;
		private System.Windows.Forms.TextBox textBoxMain;
		private System.Windows.Forms.TextBox textBoxMenu;
		private System.Windows.Forms.TextBox textBoxBanner;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogBaseOutputPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Copied in by the DTO setter; when true, RefreshOutputUI leaves the banner, menu and main
        /// boxes empty.
        /// </summary>
        private bool _createJustDefinitionFile = false;

		public FrmSaveType12() 
		{
			InitializeComponent();
            SetInitialUIState();
		}

        private void SetInitialUIState()
        {
            _portalType = "Portal";
            _versionType = "Prod";
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.Resources.ResourceManager _resources = new System.Resources.ResourceManager(typeof(FrmSaveType12));
			this.OKButton = new System.Windows.Forms.Button();
			this.UICancel = new System.Windows.Forms.Button();
			this.buttonPickBaseOutputDir = new System.Windows.Forms.Button();
			this.textBoxBasePath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxFilesGenerated = new System.Windows.Forms.GroupBox();
			this.textBoxBanner = new System.Windows.Forms.TextBox();
			this.textBoxMenu = new System.Windows.Forms.TextBox();
			this.textBoxMain = new System.Windows.Forms.TextBox();
			this.textBoxDefinition = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.folderBrowserDialogBaseOutputPath = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBoxFilesGenerated.SuspendLayout();
			this.SuspendLayout();
			this.OKButton.Location = new System.Drawing.Point(184, 160);
			this.OKButton.Name = "OKButton";
			this.OKButton.TabIndex = 11;
			this.OKButton.Text = "&OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			this.UICancel.Location = new System.Drawing.Point(304, 160);
			this.UICancel.Name = "UICancel";
			this.UICancel.TabIndex = 12;
			this.UICancel.Text = "&Cancel";
			this.UICancel.Click += new System.EventHandler(this.UICancel_Click);
			this.buttonPickBaseOutputDir.Location = new System.Drawing.Point(511, 16);
			this.buttonPickBaseOutputDir.Name = "buttonPickBaseOutputDir";
			this.buttonPickBaseOutputDir.Size = new System.Drawing.Size(64, 23);
			this.buttonPickBaseOutputDir.TabIndex = 15;
			this.buttonPickBaseOutputDir.Text = "Browse";
			this.buttonPickBaseOutputDir.Click += new System.EventHandler(this.buttonPickBaseOutputDir_Click);
			this.textBoxBasePath.Location = new System.Drawing.Point(106, 16);
			this.textBoxBasePath.Name = "textBoxBasePath";
			this.textBoxBasePath.Size = new System.Drawing.Size(400, 20);
			this.textBoxBasePath.TabIndex = 14;
			this.textBoxBasePath.Text = GetBaseFilePath();
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.TabIndex = 13;
			this.label1.Text = "Base output path";
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxBanner);
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxMenu);
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxMain);
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxDefinition);
			this.groupBoxFilesGenerated.Controls.Add(this.label5);
			this.groupBoxFilesGenerated.Controls.Add(this.label4);
			this.groupBoxFilesGenerated.Controls.Add(this.label3);
			this.groupBoxFilesGenerated.Controls.Add(this.label2);
			this.groupBoxFilesGenerated.Controls.Add(this.buttonPickBaseOutputDir);
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxBasePath);
			this.groupBoxFilesGenerated.Controls.Add(this.label1);
			this.groupBoxFilesGenerated.Location = new System.Drawing.Point(8, 8);
			this.groupBoxFilesGenerated.Name = "groupBoxFilesGenerated";
			this.groupBoxFilesGenerated.Size = new System.Drawing.Size(584, 144);
			this.groupBoxFilesGenerated.TabIndex = 16;
			this.groupBoxFilesGenerated.TabStop = false;
			this.groupBoxFilesGenerated.Text = "Files Generated";
			this.textBoxBanner.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxBanner.Enabled = false;
			this.textBoxBanner.Location = new System.Drawing.Point(106, 112);
			this.textBoxBanner.Name = "textBoxBanner";
			this.textBoxBanner.ReadOnly = true;
			this.textBoxBanner.Size = new System.Drawing.Size(400, 20);
			this.textBoxBanner.TabIndex = 23;
			this.textBoxBanner.Text = "";
			this.textBoxMenu.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxMenu.Enabled = false;
			this.textBoxMenu.Location = new System.Drawing.Point(106, 88);
			this.textBoxMenu.Name = "textBoxMenu";
			this.textBoxMenu.ReadOnly = true;
			this.textBoxMenu.Size = new System.Drawing.Size(400, 20);
			this.textBoxMenu.TabIndex = 22;
			this.textBoxMenu.Text = "";
			this.textBoxMain.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxMain.Enabled = false;
			this.textBoxMain.Location = new System.Drawing.Point(106, 64);
			this.textBoxMain.Name = "textBoxMain";
			this.textBoxMain.ReadOnly = true;
			this.textBoxMain.Size = new System.Drawing.Size(400, 20);
			this.textBoxMain.TabIndex = 21;
			this.textBoxMain.Text = "";
			this.textBoxDefinition.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxDefinition.Enabled = false;
			this.textBoxDefinition.Location = new System.Drawing.Point(106, 40);
			this.textBoxDefinition.Name = "textBoxDefinition";
			this.textBoxDefinition.ReadOnly = true;
			this.textBoxDefinition.Size = new System.Drawing.Size(400, 20);
			this.textBoxDefinition.TabIndex = 20;
			this.textBoxDefinition.Text = "";
			this.label5.Location = new System.Drawing.Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 23);
			this.label5.TabIndex = 19;
			this.label5.Text = "Banner";
			this.label4.Location = new System.Drawing.Point(8, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 18;
			this.label4.Text = "Menu";
			this.label3.Location = new System.Drawing.Point(8, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 23);
			this.label3.TabIndex = 17;
			this.label3.Text = "Main";
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Definition";
			this.folderBrowserDialogBaseOutputPath.Description = "Select Base Path";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 189);
			this.Controls.Add(this.groupBoxFilesGenerated);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.UICancel);
			this.Icon = ((System.Drawing.Icon)(_resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.MinimizeBox = false;
			this.Name = "FrmSaveType12";
			this.Text = "Save Type";
			this.groupBoxFilesGenerated.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the output path from the Storage.
		/// </summary>
		/// <returns></returns>
		private string GetBaseFilePath()
		{
			UserPreferenceStorage upStorage = new UserPreferenceStorage();
			string strPropertyObject = upStorage.ReadIsolatedData("SaveFileBasePath");
			// A null read means OKButton_Click has not stored a folder yet, so the fixed default
			// is used.
			if (strPropertyObject == null)
			{
				return @"C:\Project Area\DynamicPortal\";
			}
			else
			{
				return strPropertyObject;
			}
		}

		#region handlers for my own controls
		private void UICancel_Click(object sender, System.EventArgs e)
		{
			this._operation = "cancel";
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// Rebuild the output paths first so the DTO read after closing matches the final base
			// folder.
			RefreshOutputUI();
			// Store the BasePathOutput for future use into the Storage
			UserPreferenceStorage ups = new UserPreferenceStorage();
			// Stored under the same key GetBaseFilePath reads, so the next dialog opens on this
			// folder.
			ups.StoreIsolatedData("SaveFileBasePath", GetBaseOutputPath());
			
			this._operation = "ok";
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		#endregion
		public SaveTypeDTO DTO
		{
			get
			{
				SaveTypeDTO saveTypeDTO = new SaveTypeDTO();
				saveTypeDTO.Operation = _operation;
				saveTypeDTO.OutputPortalDefintionFn = textBoxDefinition.Text;
				saveTypeDTO.OutputBannerFn = textBoxBanner.Text;
				saveTypeDTO.OutputMenuFn = textBoxMenu.Text;
				saveTypeDTO.OutputPortalMainFn = textBoxMain.Text;
				saveTypeDTO.PortalType = _portalType;
				saveTypeDTO.VersionType = _versionType;
                saveTypeDTO.LblPortalCaption = PortalName;
                saveTypeDTO.CreateJustDefinitionFile = _createJustDefinitionFile;

				return saveTypeDTO;
			}
			// Setting DTO is what fills the output boxes; until then they are empty and PortalName
			// is "????". Only the caption and the flag are taken from the value.
			set
			{
				SaveTypeDTO saveTypeDTO = value;
				this.PortalName = saveTypeDTO.LblPortalCaption;
                this._createJustDefinitionFile = saveTypeDTO.CreateJustDefinitionFile;

				RefreshUIState();
			}
		}
		private void RefreshUIState()
		{
            this._versionType = "Prod";
	
			RefreshOutputUI();
		}

		private void RefreshOutputUI()
		{
			textBoxBasePath.Text = GetBaseOutputPath();
			// Path.Combine adds a separator only when the base lacks one: base "C:\Out" and portal
			// "Sales" give "C:\Out\bin\xml\SalesPortalDefinition.xml".
			textBoxDefinition.Text = System.IO.Path.Combine(GetBaseOutputPath(), @"bin\xml\" + this.PortalName + "PortalDefinition.xml");
            // The getter builds a fresh DTO here only to read back _createJustDefinitionFile.
            if (DTO.CreateJustDefinitionFile)
            {
                textBoxBanner.Text = "";
                textBoxMenu.Text = "";
                textBoxMain.Text = "";
	        }
            else
            {
                string extension = ".aspx";
                // With the same example the banner becomes "C:\Out\web\SalesPortalBanner.aspx";
                // menu and main follow the same pattern.
                textBoxBanner.Text = System.IO.Path.Combine(GetBaseOutputPath(), @"web\" + this.PortalName + "PortalBanner" + extension);
                textBoxMenu.Text = System.IO.Path.Combine(GetBaseOutputPath(), @"web\" + this.PortalName + "PortalMenu" + extension);
                textBoxMain.Text = System.IO.Path.Combine(GetBaseOutputPath(), @"web\" + this.PortalName + "PortalMain" + extension);
            }
		}


		private string PortalName
		{
			get
			{
				return _portalName;
			}
			set
			{
				_portalName = value;
			}
		}
		string _portalName = "????";
		private void buttonPickBaseOutputDir_Click(object sender, System.EventArgs e)
		{
			// Seeding the dialog with the box text leaves SelectedPath non-empty from now on, even
			// if the user cancels, so GetBaseOutputPath returns it rather than later edits to the
			// box.
			folderBrowserDialogBaseOutputPath.SelectedPath = textBoxBasePath.Text;
			DialogResult dr = folderBrowserDialogBaseOutputPath.ShowDialog();
			if (DialogResult.OK == dr)
			{
				RefreshOutputUI();
			}
		}

		/// <summary>
		/// Prefers the folder dialog's selection and falls back to the text box while that
		/// selection is null or empty.
		/// </summary>
		private string GetBaseOutputPath()
		{
			if (folderBrowserDialogBaseOutputPath.SelectedPath == null)
			{
				return textBoxBasePath.Text;
			}
			if (folderBrowserDialogBaseOutputPath.SelectedPath.Length == 0)
			{
				return textBoxBasePath.Text;
			}
			return folderBrowserDialogBaseOutputPath.SelectedPath;
		}
	}
}
