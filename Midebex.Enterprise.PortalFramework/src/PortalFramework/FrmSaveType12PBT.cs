/*
 * Variant of the save dialog that yields only the portal definition file path. The base folder is
 * loaded from stored user preferences (or DEFAULT_PATH) at construction and changes only through
 * Browse, since its box is read-only. Setting DTO supplies the portal caption and recomputes the
 * definition path, whose location depends on whether the base is the default folder. OK stores the
 * base folder for the next dialog, and the caller then reads DTO.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Summary description for FrmSaveType12PBT.
	/// </summary>
	public class FrmSaveType12PBT : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button UICancel;
		private string _operation;
		private string _versionType;
		private string _portalType;
		private System.Windows.Forms.Button buttonPickBaseOutputDir;
		private System.Windows.Forms.TextBox textBoxBasePath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBoxFilesGenerated;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDefinition;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogBaseOutputPath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private bool _createJustDefinitionFile = false;
        /// <summary>
        /// No trailing separator: RefreshOutputUI compares the base path against this text, so
        /// "C:\Project Area\DynamicPortal\" does not count as the default.
        /// </summary>
        private const string DEFAULT_PATH = @"C:\Project Area\DynamicPortal";

		public FrmSaveType12PBT() 
		{
			InitializeComponent();
            SetInitialUIState();
		}

        private void SetInitialUIState()
        {
            textBoxBasePath.Text = GetBaseFilePath();
            // Until DTO is set, the definition box shows just the base folder, because no portal
            // name is known yet.
            textBoxDefinition.Text = GetBaseFilePath();
            textBoxDefinition.Invalidate();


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSaveType12PBT));
			this.OKButton = new System.Windows.Forms.Button();
			this.UICancel = new System.Windows.Forms.Button();
			this.buttonPickBaseOutputDir = new System.Windows.Forms.Button();
			this.textBoxBasePath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxFilesGenerated = new System.Windows.Forms.GroupBox();
			this.textBoxDefinition = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.folderBrowserDialogBaseOutputPath = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBoxFilesGenerated.SuspendLayout();
			this.SuspendLayout();
			this.OKButton.Location = new System.Drawing.Point(192, 112);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 11;
			this.OKButton.Text = "&OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			this.UICancel.Location = new System.Drawing.Point(312, 112);
			this.UICancel.Name = "UICancel";
			this.UICancel.Size = new System.Drawing.Size(75, 23);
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
			this.textBoxBasePath.ReadOnly = true;
			this.textBoxBasePath.Size = new System.Drawing.Size(400, 20);
			this.textBoxBasePath.TabIndex = 14;
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.TabIndex = 13;
			this.label1.Text = "Base output path";
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxDefinition);
			this.groupBoxFilesGenerated.Controls.Add(this.label2);
			this.groupBoxFilesGenerated.Controls.Add(this.buttonPickBaseOutputDir);
			this.groupBoxFilesGenerated.Controls.Add(this.textBoxBasePath);
			this.groupBoxFilesGenerated.Controls.Add(this.label1);
			this.groupBoxFilesGenerated.Location = new System.Drawing.Point(8, 8);
			this.groupBoxFilesGenerated.Name = "groupBoxFilesGenerated";
			this.groupBoxFilesGenerated.Size = new System.Drawing.Size(584, 88);
			this.groupBoxFilesGenerated.TabIndex = 16;
			this.groupBoxFilesGenerated.TabStop = false;
			this.groupBoxFilesGenerated.Text = "Files Generated";
			this.textBoxDefinition.BackColor = System.Drawing.Color.PapayaWhip;
			this.textBoxDefinition.Enabled = false;
			this.textBoxDefinition.Location = new System.Drawing.Point(106, 40);
			this.textBoxDefinition.Name = "textBoxDefinition";
			this.textBoxDefinition.ReadOnly = true;
			this.textBoxDefinition.Size = new System.Drawing.Size(400, 20);
			this.textBoxDefinition.TabIndex = 20;
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 16;
			this.label2.Text = "Definition";
			this.folderBrowserDialogBaseOutputPath.Description = "Select Base Path";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 141);
			this.Controls.Add(this.groupBoxFilesGenerated);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.UICancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.MinimizeBox = false;
			this.Name = "FrmSaveType12PBT";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Type";
			this.groupBoxFilesGenerated.ResumeLayout(false);
            this.groupBoxFilesGenerated.PerformLayout();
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
			// A null read means OKButton_Click has not stored a folder yet.
			if (strPropertyObject == null)
			{
				return DEFAULT_PATH;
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

		/// <summary>
		/// Unlike FrmSaveType12, OK does not recompute the paths here; the definition path is
		/// whatever the last DTO assignment or Browse produced.
		/// </summary>
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// Store the BasePathOutput for future use into the Storage
			UserPreferenceStorage ups = new UserPreferenceStorage();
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
				// Carries only the definition file name; the banner, menu and main names are not
				// assigned on this DTO.
				SaveTypeDTO saveTypeDTO = new SaveTypeDTO();
				saveTypeDTO.Operation = _operation;
				saveTypeDTO.OutputPortalDefintionFn = textBoxDefinition.Text;
				saveTypeDTO.PortalType = _portalType;
				saveTypeDTO.VersionType = _versionType;
                saveTypeDTO.LblPortalCaption = PortalName;
                saveTypeDTO.CreateJustDefinitionFile = _createJustDefinitionFile;

				return saveTypeDTO;
			}
			set
			{
				SaveTypeDTO saveTypeDTO = value;

				this.PortalName = saveTypeDTO.LblPortalCaption;
                // The flag is only passed back through the getter; the output box does not depend
                // on it.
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
			string theBase = GetBaseOutputPath();
			
			textBoxBasePath.Text = theBase;

			// Case-insensitive match against the default folder: "c:\project area\dynamicportal"
			// with portal "Sales" yields "...\bin\xml\SalesPortalDefinition.xml", while "D:\Out"
			// yields "D:\Out\SalesPortalDefinition.xml".
			if (DEFAULT_PATH.ToUpper().Equals(theBase.ToUpper()))
			{
				textBoxDefinition.Text = System.IO.Path.Combine(GetBaseOutputPath(), @"bin\xml\" + this.PortalName + "PortalDefinition.xml");
			}
			else
			{
				textBoxDefinition.Text = System.IO.Path.Combine(GetBaseOutputPath(), this.PortalName + "PortalDefinition.xml");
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
		/// <summary>
		/// Placeholder used in the paths until the DTO setter supplies a caption.
		/// </summary>
		string _portalName = "????";
		private void buttonPickBaseOutputDir_Click(object sender, System.EventArgs e)
		{
			// Seeding SelectedPath from the box makes it non-empty afterwards, even on cancel, so
			// GetBaseOutputPath returns it from then on.
			folderBrowserDialogBaseOutputPath.SelectedPath = textBoxBasePath.Text;
			DialogResult dr = folderBrowserDialogBaseOutputPath.ShowDialog();
			if (DialogResult.OK == dr)
			{
				RefreshOutputUI();
			}
		}

		/// <summary>
		/// Falls back to the read-only base path box while the folder dialog has no selection.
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
