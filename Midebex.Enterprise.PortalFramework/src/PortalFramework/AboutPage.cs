/*
 * Windows Forms about box. It is built by InitializeComponent, and the constructor then fills in
 * the caller's build number and the fixed texts. The OK button closes the form. The link label
 * keeps its target URL in Tag, which VisitLink reads when the link is clicked to open it in the
 * default browser.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Midebex.Enterprise.PortalFramework {
	/// <summary>
	/// About box showing the build number.
	/// </summary>
	public class AboutPage : System.Windows.Forms.Form  {
		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Label lbMessage;
		private System.Windows.Forms.Label title;
		private System.Windows.Forms.Label buildnum;
		private System.Windows.Forms.LinkLabel linkLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The build number is shown twice, in the window caption and in the buildnum label, for
		/// example "Build # 42" for "42". InitializeComponent must run first, because it creates
		/// the labels that these lines fill in.
		/// </summary>
		public AboutPage (string buildNumber) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = "AboutPage build # " + buildNumber;
			title.Text = String.Format ("Portal Builder Tool" );
			buildnum.Text = String.Format ("Build # " + buildNumber );
			lbMessage.Text = String.Format ("Developed by:\r\n\t\t\t\tDeveloper One  2005+\r\n\t\t\t\tDeveloper Two, Developer Three, Developer Four 2006+\r\n\t\t\t\tDeveloper Five   2003 to 2005\r\n\t\t\t\tDeveloper Six\t 2005 to 2006\r\n\t\t\t\tDeveloper Seven\t     2004 to 2004\r\n\t\t\t\tDeveloper Eight 2001 to 2003\r\n\t\t\t\tDeveloper Nine   1998 to 2001\r\n\t\t\t\tEnterprise Architecture Components\r\n\t\t\t\tExample Insurance Group");
			// Tag holds the link target, separate from the visible Text. VisitLink reads Tag, so a
			// null Tag there would throw NullReferenceException.
			linkLabel.Tag = @"http://intranet.example/portalmain.asp?startpage=/Components/Portal/PortalFramework.shtm";
			linkLabel.Text = "Portal Framework Web Site";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Managed components are released only when disposing is true, not on the finalizer
			// path. Components stays null because InitializeComponent never creates it, so the
			// null check is what keeps this from throwing.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent () {
			// The resource manager keyed to this form type supplies the background image and icon,
			// read further down by their "$this" keys.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutPage));
			this.btOk = new System.Windows.Forms.Button();
			this.lbMessage = new System.Windows.Forms.Label();
			this.title = new System.Windows.Forms.Label();
			this.buildnum = new System.Windows.Forms.Label();
			this.linkLabel = new System.Windows.Forms.LinkLabel();
			// Layout is suspended while the controls are created and placed, so it is not
			// recalculated after each property change.
			this.SuspendLayout();
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(424, 272);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(144, 23);
			this.btOk.TabIndex = 0;
			this.btOk.Text = "OK";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// lbMessage
			// 
			this.lbMessage.BackColor = System.Drawing.Color.Transparent;
			this.lbMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbMessage.Location = new System.Drawing.Point(0, 88);
			this.lbMessage.Name = "lbMessage";
			this.lbMessage.Size = new System.Drawing.Size(344, 184);
			this.lbMessage.TabIndex = 1;
			this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// title
			// 
			this.title.BackColor = System.Drawing.Color.Transparent;
			this.title.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.title.Location = new System.Drawing.Point(-8, 64);
			this.title.Name = "title";
			this.title.Size = new System.Drawing.Size(352, 24);
			this.title.TabIndex = 1;
			this.title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buildnum
			// 
			this.buildnum.BackColor = System.Drawing.Color.Transparent;
			this.buildnum.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buildnum.Location = new System.Drawing.Point(424, 256);
			this.buildnum.Name = "buildnum";
			this.buildnum.Size = new System.Drawing.Size(144, 16);
			this.buildnum.TabIndex = 1;
			this.buildnum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// linkLabel
			// 
			this.linkLabel.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabel.Location = new System.Drawing.Point(64, 272);
			this.linkLabel.Name = "linkLabel";
			this.linkLabel.Size = new System.Drawing.Size(216, 23);
			this.linkLabel.TabIndex = 2;
			this.linkLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// Clicking the link goes through linkLabel1_LinkClicked to VisitLink.
			this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// AboutPage
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(584, 333);
			// Controls added earlier sit in front in the z-order, so the link label is topmost
			// wherever controls overlap.
			this.Controls.Add(this.linkLabel);
			this.Controls.Add(this.lbMessage);
			this.Controls.Add(this.title);
			this.Controls.Add(this.buildnum);
			this.Controls.Add(this.btOk);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutPage";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			// Passing false applies the pending layout later instead of forcing it at once.
			this.ResumeLayout(false);

		}

		private void btOk_Click (object sender, System.EventArgs e) {
			// Closing is the only action of the OK button. No dialog result is set.
			this.Close();
		}

		private void linkLabel1_LinkClicked (object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			// Call the procedure to visit the link
			this.VisitLink();
		}

		/// <summary>
		/// Marking the link as visited redraws it in the visited colour. Process.Start with a URL
		/// string hands it to the shell, which opens the default browser.
		/// </summary>
		private void VisitLink() {
			// Change the color of the link text by calling the LinkVisited property.
			// This is important if you or other people will be using the same user account.
			linkLabel.LinkVisited = true;
			// Call the Process.Start method to open the default browser
			// with a URL:
			System.Diagnostics.Process.Start(linkLabel.Tag.ToString());
		}



	}
}
