/*
 * A tabbed dialog for editing one portal's settings, which it moves in and out of a
 * PortalPropertiesDTO. The caller assigns DTO to fill the controls and reads DTO after closing to
 * get a new object built from them. Both directions end with EnableAndDisableControlsAccordingly,
 * which brings the sub portal tab, style radios and menu options into line. Most clicks go through
 * EnableControlPair, which works out what to change by checking which control it was handed. DTO
 * must be set before DTO is read or the icon button is used, because secureFrmDto and tbIconList
 * are only filled by the setter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Security;
using System.Windows.Forms;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Summary description for FrmPortalEdit.
    /// </summary>
    public class FrmPortalEdit : Form
    {
        private Button cmdCancel;
        private Button cmdOK;
        private TabControl tbsOptions;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private GroupBox groupBox7;
        private Label label9;
        private TextBox txtSmartCloseCaption;
        private CheckBox chkSmartClose;
        private GroupBox groupBox6;
        private Label label8;
        private TextBox txtjscriptURL;
        private GroupBox groupBox5;
        private Label label7;
        private TextBox txtAdvCookieControl;
        private GroupBox groupBox3;
        private TextBox txtMaxSubPortals;
        private ComboBox cboDNR;
        private Label label11;
        private TextBox txtRoleCode;
        private CheckBox chkloadStartPage;
        private CheckBox chkJSESSIONID;
        private CheckBox chkDynamicNoneRole;
        private CheckBox chkOverrideRoleCode;
        private CheckBox chkUserProfiles;
        private CheckBox chkLockNavigation;
        private CheckBox chkMultipleDomains;
        private CheckBox chkLDAP;
        private GroupBox groupBox2;
        private TextBox txtMainStartPage;
        private Label label4;
        private TextBox txtDefaultPage;
        private Label label3;
        private TextBox txtPortalDisplayName;
        private Label label1;
        private TextBox txtPortalName;
        private Label label5;
        private GroupBox groupBox1;
        private RadioButton radSPT;
        private RadioButton radSTA;
        private RadioButton radClassic;
        private TextBox txtThemeTitle;
        private Label label6;
        private GroupBox groupBox4;
        private Label label2;
        private TextBox txtStartPageUrl;
        private GroupBox groupBox8;
        private Label label10;
        private Label label12;
        private Label label13;
        private GroupBox groupBox9;
        private Label label14;
        private GroupBox groupBox10;
        private Label label15;
        private GroupBox groupBox12;
        private TextBox txtLogoHyperlink;
        private ComboBox cmbTabWidth;
        private TextBox txtBannerLogoURL;
        private CheckBox chkHideAllTabs;
        private CheckBox chkPDNIncludeFile;
        private CheckBox chkPDNIncludeVirtual;
        private CheckBox chkLogoff;
        private CheckBox chkPrint;
        private CheckBox chkBookMark;
        private CheckBox chkThemebarColor;
        private TextBox txtRedirectUrl;
        private CheckBox chkToggleMenu;
        private CheckBox chkDDMenusAll;
        private CheckBox chkHideLeftNav;
        private CheckBox chkDDMenusSelected;
        private GroupBox groupBox13;
        private RadioButton rad144px;
        private RadioButton rad173;
        private GroupBox groupBox14;
        private Label label22;
        private TextBox txtMenuIncludeFileTop;
        private TextBox txtMenuIncludeFileLeft;
        private TextBox txtMenuIncludeFileHeight;
        private TextBox txtMenuIncludeFileWidth;
        private TextBox txtMenuIncludeFile;
        private CheckBox chkFloatIframe;
        private RadioButton rad130;
        private CheckBox chkSubPortal;
        private TabControl tabControl1;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private GroupBox groupBox15;
        private TextBox txtBanSecondIFrameHeight;
        private Label label23;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private TextBox txtBanSecondIFrameTop;
        private Label label28;
        private TextBox txtBanSecondIFrameLeft;
        private Label label29;
        private TextBox txtBanSecondIFrameWidth;
        private Label label30;
        private TextBox txtBanSecondIFrameURL;
        private Label label31;
        private GroupBox groupBox11;
        private TextBox txtBanFirstIFrameHeight;
        private Label label17;
        private TextBox txtBanFirstIFrameTop;
        private Label label18;
        private TextBox txtBanFirstIFrameLeft;
        private Label label19;
        private TextBox txtBanFirstIFrameWidth;
        private Label label20;
        private TextBox txtBanFirstIFrameURL;
        private Label label21;
        private CheckBox chkWebState;
        private TabPage tabPage6;
        private GroupBox groupBox16;
        private TextBox txtParentPortal;
        private TextBox txtSubPortalFileName;
        private TextBox txtContainers;
        private CheckBox chkOpenSubPortalFull;
        private Label label32;
        private Label label33;
        private Label label34;
        private Button btnSetDefault;
        private Button btnBannerIframesDefault;
        private CheckBox chkStartPage;
        private Button cmdAddIcons;
        private Label label35;
        private ListBox lstIcons;
        /// <summary>
        /// Security settings taken from the DTO setter. The DTO getter writes DestinationUrl onto
        /// this object and hands the same reference back as SecurityDto.
        /// </summary>
        private SecurityFormDTO secureFrmDto;
        private Button btnBanSecondIframeDefault;
        private RadioButton radMYT;
        /// <summary>
        /// The toolbar icons being edited. Icons are added, updated and removed in place by
        /// cmdAddIcons_Click, and lstIcons shows their names through LoadList.
        /// </summary>
        private List<ToolbarIcon> tbIconList;
        /// <summary>
        /// These static flags are read by cmdOK_Click and by the menu defaults in
        /// EnableControlPair, but nothing in this class sets them. Because they are static, their
        /// values are shared by every instance of the form.
        /// </summary>
        public static bool SPT = false;
        public static bool STA = false;
        public static bool MYT = false;
        /// <summary>
        /// Holds "ok" or "cancel" once a button has closed the dialog, and stays null until then.
        /// </summary>
        private string _opertion;
        /// <summary>
        /// Style code in mixed case. Every comparison upper-cases it first, so this "Orig" matches
        /// the "ORIG" case, and EnableControlPair later writes the upper-case codes back.
        /// </summary>
        private string _stylesheet  = "Orig";

        private System.ComponentModel.Container components = null;

        public FrmPortalEdit()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPortalEdit));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.tbsOptions = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtStartPageUrl = new System.Windows.Forms.TextBox();
            this.chkStartPage = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtSmartCloseCaption = new System.Windows.Forms.TextBox();
            this.chkSmartClose = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.txtjscriptURL = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtAdvCookieControl = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtMaxSubPortals = new System.Windows.Forms.TextBox();
            this.cboDNR = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtRoleCode = new System.Windows.Forms.TextBox();
            this.chkloadStartPage = new System.Windows.Forms.CheckBox();
            this.chkJSESSIONID = new System.Windows.Forms.CheckBox();
            this.chkDynamicNoneRole = new System.Windows.Forms.CheckBox();
            this.chkOverrideRoleCode = new System.Windows.Forms.CheckBox();
            this.chkUserProfiles = new System.Windows.Forms.CheckBox();
            this.chkLockNavigation = new System.Windows.Forms.CheckBox();
            this.chkMultipleDomains = new System.Windows.Forms.CheckBox();
            this.chkWebState = new System.Windows.Forms.CheckBox();
            this.chkLDAP = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtThemeTitle = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtMainStartPage = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDefaultPage = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPortalDisplayName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPortalName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radMYT = new System.Windows.Forms.RadioButton();
            this.chkSubPortal = new System.Windows.Forms.CheckBox();
            this.radSPT = new System.Windows.Forms.RadioButton();
            this.radSTA = new System.Windows.Forms.RadioButton();
            this.radClassic = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.btnBannerIframesDefault = new System.Windows.Forms.Button();
            this.txtBanFirstIFrameHeight = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtBanFirstIFrameTop = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtBanFirstIFrameLeft = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtBanFirstIFrameWidth = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtBanFirstIFrameURL = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.btnBanSecondIframeDefault = new System.Windows.Forms.Button();
            this.txtBanSecondIFrameHeight = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtBanSecondIFrameTop = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtBanSecondIFrameLeft = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtBanSecondIFrameWidth = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtBanSecondIFrameURL = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.lstIcons = new System.Windows.Forms.ListBox();
            this.label35 = new System.Windows.Forms.Label();
            this.cmdAddIcons = new System.Windows.Forms.Button();
            this.txtRedirectUrl = new System.Windows.Forms.TextBox();
            this.chkThemebarColor = new System.Windows.Forms.CheckBox();
            this.chkBookMark = new System.Windows.Forms.CheckBox();
            this.chkPrint = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.chkLogoff = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.chkPDNIncludeFile = new System.Windows.Forms.CheckBox();
            this.chkPDNIncludeVirtual = new System.Windows.Forms.CheckBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtLogoHyperlink = new System.Windows.Forms.TextBox();
            this.cmbTabWidth = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtBannerLogoURL = new System.Windows.Forms.TextBox();
            this.chkHideAllTabs = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.btnSetDefault = new System.Windows.Forms.Button();
            this.chkFloatIframe = new System.Windows.Forms.CheckBox();
            this.txtMenuIncludeFileHeight = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtMenuIncludeFileTop = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtMenuIncludeFileLeft = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtMenuIncludeFileWidth = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtMenuIncludeFile = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.rad130 = new System.Windows.Forms.RadioButton();
            this.rad144px = new System.Windows.Forms.RadioButton();
            this.rad173 = new System.Windows.Forms.RadioButton();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.chkDDMenusSelected = new System.Windows.Forms.CheckBox();
            this.chkToggleMenu = new System.Windows.Forms.CheckBox();
            this.chkDDMenusAll = new System.Windows.Forms.CheckBox();
            this.chkHideLeftNav = new System.Windows.Forms.CheckBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.chkOpenSubPortalFull = new System.Windows.Forms.CheckBox();
            this.txtContainers = new System.Windows.Forms.TextBox();
            this.txtSubPortalFileName = new System.Windows.Forms.TextBox();
            this.txtParentPortal = new System.Windows.Forms.TextBox();
            this.tbsOptions.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(288, 657);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(90, 28);
            this.cmdCancel.TabIndex = 70;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(147, 657);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(90, 27);
            this.cmdOK.TabIndex = 69;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // tbsOptions
            // 
            this.tbsOptions.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.tbsOptions.Controls.Add(this.tabPage1);
            this.tbsOptions.Controls.Add(this.tabPage2);
            this.tbsOptions.Controls.Add(this.tabPage3);
            this.tbsOptions.Controls.Add(this.tabPage6);
            this.tbsOptions.Location = new System.Drawing.Point(5, 9);
            this.tbsOptions.Name = "tbsOptions";
            this.tbsOptions.SelectedIndex = 0;
            this.tbsOptions.Size = new System.Drawing.Size(522, 637);
            this.tbsOptions.TabIndex = 17;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox7);
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(514, 608);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkStartPage);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.txtStartPageUrl);
            this.groupBox4.Location = new System.Drawing.Point(10, 485);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(480, 55);
            this.groupBox4.TabIndex = 49;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "StartPage Validation";
            // 
            // txtStartPageUrl
            // 
            this.txtStartPageUrl.Location = new System.Drawing.Point(182, 18);
            this.txtStartPageUrl.Name = "txtStartPageUrl";
            this.txtStartPageUrl.Size = new System.Drawing.Size(260, 22);
            this.txtStartPageUrl.TabIndex = 26;
            // 
            // chkStartPage
            // 
            this.chkStartPage.Location = new System.Drawing.Point(13, 21);
            this.chkStartPage.Name = "chkStartPage";
            this.chkStartPage.Size = new System.Drawing.Size(102, 19);
            this.chkStartPage.TabIndex = 27;
            this.chkStartPage.Text = "StartPage";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(144, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 18);
            this.label2.TabIndex = 18;
            this.label2.Tag = "";
            this.label2.Text = "Url";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.txtSmartCloseCaption);
            this.groupBox7.Controls.Add(this.chkSmartClose);
            this.groupBox7.Location = new System.Drawing.Point(10, 369);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(480, 56);
            this.groupBox7.TabIndex = 48;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Smart Close";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(125, 18);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(57, 19);
            this.label9.TabIndex = 18;
            this.label9.Text = "Caption";
            // 
            // txtSmartCloseCaption
            // 
            this.txtSmartCloseCaption.Location = new System.Drawing.Point(182, 18);
            this.txtSmartCloseCaption.Name = "txtSmartCloseCaption";
            this.txtSmartCloseCaption.Size = new System.Drawing.Size(260, 22);
            this.txtSmartCloseCaption.TabIndex = 22;
            // 
            // chkSmartClose
            // 
            this.chkSmartClose.Location = new System.Drawing.Point(19, 18);
            this.chkSmartClose.Name = "chkSmartClose";
            this.chkSmartClose.Size = new System.Drawing.Size(96, 19);
            this.chkSmartClose.TabIndex = 21;
            this.chkSmartClose.Text = "Enabled";
            this.chkSmartClose.Click += new System.EventHandler(this.chkSmartClose_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label8);
            this.groupBox6.Controls.Add(this.txtjscriptURL);
            this.groupBox6.Location = new System.Drawing.Point(10, 540);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(480, 55);
            this.groupBox6.TabIndex = 47;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Java Script";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 28);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 18);
            this.label8.TabIndex = 18;
            this.label8.Tag = "";
            this.label8.Text = "Text";
            // 
            // txtjscriptURL
            // 
            this.txtjscriptURL.Location = new System.Drawing.Point(58, 18);
            this.txtjscriptURL.Name = "txtjscriptURL";
            this.txtjscriptURL.Size = new System.Drawing.Size(384, 22);
            this.txtjscriptURL.TabIndex = 26;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.txtAdvCookieControl);
            this.groupBox5.Location = new System.Drawing.Point(10, 425);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(480, 55);
            this.groupBox5.TabIndex = 46;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Session Cookie Management";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(19, 28);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(144, 18);
            this.label7.TabIndex = 18;
            this.label7.Text = "Enter Cookie Name(s)";
            // 
            // txtAdvCookieControl
            // 
            this.txtAdvCookieControl.Location = new System.Drawing.Point(163, 18);
            this.txtAdvCookieControl.Name = "txtAdvCookieControl";
            this.txtAdvCookieControl.Size = new System.Drawing.Size(279, 22);
            this.txtAdvCookieControl.TabIndex = 23;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtMaxSubPortals);
            this.groupBox3.Controls.Add(this.cboDNR);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.txtRoleCode);
            this.groupBox3.Controls.Add(this.chkloadStartPage);
            this.groupBox3.Controls.Add(this.chkJSESSIONID);
            this.groupBox3.Controls.Add(this.chkDynamicNoneRole);
            this.groupBox3.Controls.Add(this.chkOverrideRoleCode);
            this.groupBox3.Controls.Add(this.chkUserProfiles);
            this.groupBox3.Controls.Add(this.chkLockNavigation);
            this.groupBox3.Controls.Add(this.chkMultipleDomains);
            this.groupBox3.Controls.Add(this.chkWebState);
            this.groupBox3.Controls.Add(this.chkLDAP);
            this.groupBox3.Location = new System.Drawing.Point(10, 217);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(480, 148);
            this.groupBox3.TabIndex = 44;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Options";
            // 
            // txtMaxSubPortals
            // 
            this.txtMaxSubPortals.Location = new System.Drawing.Point(317, 118);
            this.txtMaxSubPortals.Name = "txtMaxSubPortals";
            this.txtMaxSubPortals.Size = new System.Drawing.Size(125, 22);
            this.txtMaxSubPortals.TabIndex = 20;
            // 
            // cboDNR
            // 
            this.cboDNR.Items.AddRange(new object[] {
            "DEFAULT",
            "TRUE",
            "FALSE"});
            this.cboDNR.Location = new System.Drawing.Point(317, 46);
            this.cboDNR.Name = "cboDNR";
            this.cboDNR.Size = new System.Drawing.Size(125, 24);
            this.cboDNR.TabIndex = 19;
            this.cboDNR.Text = "cmbTabRoleCode";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(173, 118);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(153, 18);
            this.label11.TabIndex = 18;
            this.label11.Text = "Max Number SubPortals";
            // 
            // txtRoleCode
            // 
            this.txtRoleCode.Location = new System.Drawing.Point(317, 18);
            this.txtRoleCode.Name = "txtRoleCode";
            this.txtRoleCode.Size = new System.Drawing.Size(125, 22);
            this.txtRoleCode.TabIndex = 15;
            // 
            // chkloadStartPage
            // 
            this.chkloadStartPage.Location = new System.Drawing.Point(173, 96);
            this.chkloadStartPage.Name = "chkloadStartPage";
            this.chkloadStartPage.Size = new System.Drawing.Size(153, 18);
            this.chkloadStartPage.TabIndex = 19;
            this.chkloadStartPage.Text = "Set Load StartPage";
            // 
            // chkJSESSIONID
            // 
            this.chkJSESSIONID.Location = new System.Drawing.Point(173, 74);
            this.chkJSESSIONID.Name = "chkJSESSIONID";
            this.chkJSESSIONID.Size = new System.Drawing.Size(134, 18);
            this.chkJSESSIONID.TabIndex = 18;
            this.chkJSESSIONID.Text = "Set Java Session";
            // 
            // chkDynamicNoneRole
            // 
            this.chkDynamicNoneRole.Location = new System.Drawing.Point(173, 46);
            this.chkDynamicNoneRole.Name = "chkDynamicNoneRole";
            this.chkDynamicNoneRole.Size = new System.Drawing.Size(153, 19);
            this.chkDynamicNoneRole.TabIndex = 16;
            this.chkDynamicNoneRole.Text = "Dynamic None Role";
            this.chkDynamicNoneRole.Click += new System.EventHandler(chkDynamicNoneRole_Click);
            // 
            // chkOverrideRoleCode
            // 
            this.chkOverrideRoleCode.Location = new System.Drawing.Point(173, 18);
            this.chkOverrideRoleCode.Name = "chkOverrideRoleCode";
            this.chkOverrideRoleCode.Size = new System.Drawing.Size(125, 19);
            this.chkOverrideRoleCode.TabIndex = 14;
            this.chkOverrideRoleCode.Text = "Set Role Code";
            this.chkOverrideRoleCode.Click += new System.EventHandler(chkOverrideRoleCode_Click);
            // 
            // chkUserProfiles
            // 
            this.chkUserProfiles.Location = new System.Drawing.Point(19, 92);
            this.chkUserProfiles.Name = "chkUserProfiles";
            this.chkUserProfiles.Size = new System.Drawing.Size(135, 19);
            this.chkUserProfiles.TabIndex = 13;
            this.chkUserProfiles.Text = "User Profiles";
            // 
            // chkLockNavigation
            // 
            this.chkLockNavigation.Location = new System.Drawing.Point(19, 74);
            this.chkLockNavigation.Name = "chkLockNavigation";
            this.chkLockNavigation.Size = new System.Drawing.Size(135, 18);
            this.chkLockNavigation.TabIndex = 12;
            this.chkLockNavigation.Text = "Lock Navigation";
            // 
            // chkMultipleDomains
            // 
            this.chkMultipleDomains.Location = new System.Drawing.Point(19, 55);
            this.chkMultipleDomains.Name = "chkMultipleDomains";
            this.chkMultipleDomains.Size = new System.Drawing.Size(135, 19);
            this.chkMultipleDomains.TabIndex = 11;
            this.chkMultipleDomains.Text = "Crosses Domains";
            // 
            // chkWebState
            // 
            this.chkWebState.Checked = true;
            this.chkWebState.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkWebState.Location = new System.Drawing.Point(19, 37);
            this.chkWebState.Name = "chkWebState";
            this.chkWebState.Size = new System.Drawing.Size(135, 18);
            this.chkWebState.TabIndex = 10;
            this.chkWebState.Text = "Web State";
            this.chkWebState.CheckedChanged += new System.EventHandler(this.chkWebState_CheckedChanged);
            // 
            // chkLDAP
            // 
            this.chkLDAP.Checked = true;
            this.chkLDAP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLDAP.Location = new System.Drawing.Point(19, 18);
            this.chkLDAP.Name = "chkLDAP";
            this.chkLDAP.Size = new System.Drawing.Size(135, 19);
            this.chkLDAP.TabIndex = 9;
            this.chkLDAP.Text = "LDAP";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtThemeTitle);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtMainStartPage);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtDefaultPage);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtPortalDisplayName);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.txtPortalName);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(10, 62);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(480, 156);
            this.groupBox2.TabIndex = 43;
            this.groupBox2.TabStop = false;
            // 
            // txtThemeTitle
            // 
            this.txtThemeTitle.Location = new System.Drawing.Point(154, 73);
            this.txtThemeTitle.Name = "txtThemeTitle";
            this.txtThemeTitle.Size = new System.Drawing.Size(288, 22);
            this.txtThemeTitle.TabIndex = 23;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(153, 18);
            this.label6.TabIndex = 24;
            this.label6.Text = "Theme Title";
            // 
            // txtMainStartPage
            // 
            this.txtMainStartPage.Location = new System.Drawing.Point(154, 125);
            this.txtMainStartPage.Name = "txtMainStartPage";
            this.txtMainStartPage.Size = new System.Drawing.Size(288, 22);
            this.txtMainStartPage.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 126);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(153, 18);
            this.label4.TabIndex = 22;
            this.label4.Text = "Main Frame Start Page";
            // 
            // txtDefaultPage
            // 
            this.txtDefaultPage.Location = new System.Drawing.Point(154, 98);
            this.txtDefaultPage.Name = "txtDefaultPage";
            this.txtDefaultPage.Size = new System.Drawing.Size(288, 22);
            this.txtDefaultPage.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(153, 19);
            this.label3.TabIndex = 20;
            this.label3.Text = "Default Start Page";
            // 
            // txtPortalDisplayName
            // 
            this.txtPortalDisplayName.Location = new System.Drawing.Point(154, 46);
            this.txtPortalDisplayName.Name = "txtPortalDisplayName";
            this.txtPortalDisplayName.Size = new System.Drawing.Size(288, 22);
            this.txtPortalDisplayName.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 18);
            this.label1.TabIndex = 16;
            this.label1.Text = "Portal Display Name";
            // 
            // txtPortalName
            // 
            this.txtPortalName.Location = new System.Drawing.Point(154, 18);
            this.txtPortalName.Name = "txtPortalName";
            this.txtPortalName.Size = new System.Drawing.Size(288, 22);
            this.txtPortalName.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(153, 18);
            this.label5.TabIndex = 10;
            this.label5.Text = "Portal Name";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radMYT);
            this.groupBox1.Controls.Add(this.chkSubPortal);
            this.groupBox1.Controls.Add(this.radSPT);
            this.groupBox1.Controls.Add(this.radSTA);
            this.groupBox1.Controls.Add(this.radClassic);
            this.groupBox1.Location = new System.Drawing.Point(10, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(480, 49);
            this.groupBox1.TabIndex = 42;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Style";
            // 
            // radMYT
            // 
            this.radMYT.Location = new System.Drawing.Point(358, 18);
            this.radMYT.Name = "radMYT";
            this.radMYT.Size = new System.Drawing.Size(116, 28);
            this.radMYT.TabIndex = 4;
            this.radMYT.Text = "My Midebex";
            this.radMYT.Click += new System.EventHandler(this.rad_Click);
            // 
            // chkSubPortal
            // 
            this.chkSubPortal.Location = new System.Drawing.Point(10, 18);
            this.chkSubPortal.Name = "chkSubPortal";
            this.chkSubPortal.Size = new System.Drawing.Size(96, 28);
            this.chkSubPortal.TabIndex = 0;
            this.chkSubPortal.Text = "SubPortal";
            this.chkSubPortal.CheckedChanged += new System.EventHandler(this.chkSubPortal_CheckedChanged);
            this.chkSubPortal.Click += new System.EventHandler(this.chkSubPortal_Click);
            // 
            // radSPT
            // 
            this.radSPT.Location = new System.Drawing.Point(265, 20);
            this.radSPT.Name = "radSPT";
            this.radSPT.Size = new System.Drawing.Size(87, 24);
            this.radSPT.TabIndex = 3;
            this.radSPT.Text = "Heritage Midebex";
            this.radSPT.Click += new System.EventHandler(this.rad_Click);
            // 
            // radSTA
            // 
            this.radSTA.Location = new System.Drawing.Point(192, 18);
            this.radSTA.Name = "radSTA";
            this.radSTA.Size = new System.Drawing.Size(67, 28);
            this.radSTA.TabIndex = 2;
            this.radSTA.Text = "STArt";
            this.radSTA.Click += new System.EventHandler(this.rad_Click);
            // 
            // radClassic
            // 
            this.radClassic.Location = new System.Drawing.Point(115, 18);
            this.radClassic.Name = "radClassic";
            this.radClassic.Size = new System.Drawing.Size(77, 28);
            this.radClassic.TabIndex = 1;
            this.radClassic.Text = "Classic";
            this.radClassic.Click += new System.EventHandler(this.rad_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tabControl1);
            this.tabPage2.Controls.Add(this.groupBox10);
            this.tabPage2.Controls.Add(this.groupBox9);
            this.tabPage2.Controls.Add(this.groupBox8);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(514, 608);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Banner";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new System.Drawing.Point(10, 399);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(460, 185);
            this.tabControl1.TabIndex = 49;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBox11);
            this.tabPage4.Location = new System.Drawing.Point(4, 25);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(452, 156);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Iframe File (Optional)";
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.btnBannerIframesDefault);
            this.groupBox11.Controls.Add(this.txtBanFirstIFrameHeight);
            this.groupBox11.Controls.Add(this.label17);
            this.groupBox11.Controls.Add(this.txtBanFirstIFrameTop);
            this.groupBox11.Controls.Add(this.label18);
            this.groupBox11.Controls.Add(this.txtBanFirstIFrameLeft);
            this.groupBox11.Controls.Add(this.label19);
            this.groupBox11.Controls.Add(this.txtBanFirstIFrameWidth);
            this.groupBox11.Controls.Add(this.label20);
            this.groupBox11.Controls.Add(this.txtBanFirstIFrameURL);
            this.groupBox11.Controls.Add(this.label21);
            this.groupBox11.Location = new System.Drawing.Point(10, 9);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(441, 139);
            this.groupBox11.TabIndex = 51;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Iframe File (Optional)";
            // 
            // btnBannerIframesDefault
            // 
            this.btnBannerIframesDefault.Location = new System.Drawing.Point(365, 28);
            this.btnBannerIframesDefault.Name = "btnBannerIframesDefault";
            this.btnBannerIframesDefault.Size = new System.Drawing.Size(67, 26);
            this.btnBannerIframesDefault.TabIndex = 40;
            this.btnBannerIframesDefault.Text = "Default";
            this.btnBannerIframesDefault.Click += new System.EventHandler(this.btnBannerIframesDefault_Click);
            // 
            // txtBanFirstIFrameHeight
            // 
            this.txtBanFirstIFrameHeight.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanFirstIFrameHeight.Location = new System.Drawing.Point(125, 102);
            this.txtBanFirstIFrameHeight.Name = "txtBanFirstIFrameHeight";
            this.txtBanFirstIFrameHeight.Size = new System.Drawing.Size(77, 22);
            this.txtBanFirstIFrameHeight.TabIndex = 43;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(10, 102);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(115, 18);
            this.label17.TabIndex = 51;
            this.label17.Text = "Frame Height";
            // 
            // txtBanFirstIFrameTop
            // 
            this.txtBanFirstIFrameTop.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanFirstIFrameTop.Location = new System.Drawing.Point(125, 65);
            this.txtBanFirstIFrameTop.Name = "txtBanFirstIFrameTop";
            this.txtBanFirstIFrameTop.Size = new System.Drawing.Size(77, 22);
            this.txtBanFirstIFrameTop.TabIndex = 41;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(10, 65);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(115, 18);
            this.label18.TabIndex = 49;
            this.label18.Text = "Top Margin Offset";
            // 
            // txtBanFirstIFrameLeft
            // 
            this.txtBanFirstIFrameLeft.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanFirstIFrameLeft.Location = new System.Drawing.Point(355, 65);
            this.txtBanFirstIFrameLeft.Name = "txtBanFirstIFrameLeft";
            this.txtBanFirstIFrameLeft.Size = new System.Drawing.Size(77, 22);
            this.txtBanFirstIFrameLeft.TabIndex = 42;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(230, 65);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(116, 18);
            this.label19.TabIndex = 47;
            this.label19.Text = "Left Margin Offset";
            // 
            // txtBanFirstIFrameWidth
            // 
            this.txtBanFirstIFrameWidth.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanFirstIFrameWidth.Location = new System.Drawing.Point(355, 102);
            this.txtBanFirstIFrameWidth.Name = "txtBanFirstIFrameWidth";
            this.txtBanFirstIFrameWidth.Size = new System.Drawing.Size(77, 22);
            this.txtBanFirstIFrameWidth.TabIndex = 44;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(230, 102);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(116, 18);
            this.label20.TabIndex = 45;
            this.label20.Text = "Frame Width";
            // 
            // txtBanFirstIFrameURL
            // 
            this.txtBanFirstIFrameURL.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanFirstIFrameURL.Location = new System.Drawing.Point(48, 28);
            this.txtBanFirstIFrameURL.Name = "txtBanFirstIFrameURL";
            this.txtBanFirstIFrameURL.Size = new System.Drawing.Size(307, 22);
            this.txtBanFirstIFrameURL.TabIndex = 39;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 28);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(38, 18);
            this.label21.TabIndex = 19;
            this.label21.Text = "URL";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox15);
            this.tabPage5.Location = new System.Drawing.Point(4, 25);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(452, 156);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "Iframe File (Optional)";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.btnBanSecondIframeDefault);
            this.groupBox15.Controls.Add(this.txtBanSecondIFrameHeight);
            this.groupBox15.Controls.Add(this.label27);
            this.groupBox15.Controls.Add(this.txtBanSecondIFrameTop);
            this.groupBox15.Controls.Add(this.label28);
            this.groupBox15.Controls.Add(this.txtBanSecondIFrameLeft);
            this.groupBox15.Controls.Add(this.label29);
            this.groupBox15.Controls.Add(this.txtBanSecondIFrameWidth);
            this.groupBox15.Controls.Add(this.label30);
            this.groupBox15.Controls.Add(this.txtBanSecondIFrameURL);
            this.groupBox15.Controls.Add(this.label31);
            this.groupBox15.Location = new System.Drawing.Point(10, 9);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(441, 139);
            this.groupBox15.TabIndex = 50;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Second Iframe File (Optional)";
            // 
            // btnBanSecondIframeDefault
            // 
            this.btnBanSecondIframeDefault.Location = new System.Drawing.Point(365, 28);
            this.btnBanSecondIframeDefault.Name = "btnBanSecondIframeDefault";
            this.btnBanSecondIframeDefault.Size = new System.Drawing.Size(67, 26);
            this.btnBanSecondIframeDefault.TabIndex = 46;
            this.btnBanSecondIframeDefault.Text = "Default";
            this.btnBanSecondIframeDefault.Click += new System.EventHandler(this.btnBanSecondIframeDefault_Click);
            // 
            // txtBanSecondIFrameHeight
            // 
            this.txtBanSecondIFrameHeight.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanSecondIFrameHeight.Location = new System.Drawing.Point(125, 102);
            this.txtBanSecondIFrameHeight.Name = "txtBanSecondIFrameHeight";
            this.txtBanSecondIFrameHeight.Size = new System.Drawing.Size(77, 22);
            this.txtBanSecondIFrameHeight.TabIndex = 49;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(10, 102);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(115, 18);
            this.label27.TabIndex = 51;
            this.label27.Text = "Frame Height";
            // 
            // txtBanSecondIFrameTop
            // 
            this.txtBanSecondIFrameTop.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanSecondIFrameTop.Location = new System.Drawing.Point(125, 65);
            this.txtBanSecondIFrameTop.Name = "txtBanSecondIFrameTop";
            this.txtBanSecondIFrameTop.Size = new System.Drawing.Size(77, 22);
            this.txtBanSecondIFrameTop.TabIndex = 47;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(10, 65);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(115, 18);
            this.label28.TabIndex = 49;
            this.label28.Text = "Top Margin Offset";
            // 
            // txtBanSecondIFrameLeft
            // 
            this.txtBanSecondIFrameLeft.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanSecondIFrameLeft.Location = new System.Drawing.Point(355, 65);
            this.txtBanSecondIFrameLeft.Name = "txtBanSecondIFrameLeft";
            this.txtBanSecondIFrameLeft.Size = new System.Drawing.Size(77, 22);
            this.txtBanSecondIFrameLeft.TabIndex = 48;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(230, 65);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(116, 18);
            this.label29.TabIndex = 47;
            this.label29.Text = "Left Margin Offset";
            // 
            // txtBanSecondIFrameWidth
            // 
            this.txtBanSecondIFrameWidth.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanSecondIFrameWidth.Location = new System.Drawing.Point(355, 102);
            this.txtBanSecondIFrameWidth.Name = "txtBanSecondIFrameWidth";
            this.txtBanSecondIFrameWidth.Size = new System.Drawing.Size(77, 22);
            this.txtBanSecondIFrameWidth.TabIndex = 50;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(230, 102);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(116, 18);
            this.label30.TabIndex = 45;
            this.label30.Text = "Frame Width";
            // 
            // txtBanSecondIFrameURL
            // 
            this.txtBanSecondIFrameURL.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBanSecondIFrameURL.Location = new System.Drawing.Point(48, 28);
            this.txtBanSecondIFrameURL.Name = "txtBanSecondIFrameURL";
            this.txtBanSecondIFrameURL.Size = new System.Drawing.Size(307, 22);
            this.txtBanSecondIFrameURL.TabIndex = 45;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(10, 28);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(38, 18);
            this.label31.TabIndex = 19;
            this.label31.Text = "URL";
            // 
            // groupBox10
            // 
            this.groupBox10.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox10.Controls.Add(this.lstIcons);
            this.groupBox10.Controls.Add(this.label35);
            this.groupBox10.Controls.Add(this.cmdAddIcons);
            this.groupBox10.Controls.Add(this.txtRedirectUrl);
            this.groupBox10.Controls.Add(this.chkThemebarColor);
            this.groupBox10.Controls.Add(this.chkBookMark);
            this.groupBox10.Controls.Add(this.chkPrint);
            this.groupBox10.Controls.Add(this.label15);
            this.groupBox10.Controls.Add(this.chkLogoff);
            this.groupBox10.Location = new System.Drawing.Point(10, 138);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(482, 163);
            this.groupBox10.TabIndex = 47;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "ThemeBar Icons";
            // 
            // lstIcons
            // 
            this.lstIcons.FormattingEnabled = true;
            this.lstIcons.ItemHeight = 16;
            this.lstIcons.Location = new System.Drawing.Point(248, 134);
            this.lstIcons.Name = "lstIcons";
            this.lstIcons.Size = new System.Drawing.Size(227, 4);
            this.lstIcons.TabIndex = 54;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(173, 135);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(86, 18);
            this.label35.TabIndex = 53;
            this.label35.Text = "Icon List";
            // 
            // cmdAddIcons
            // 
            this.cmdAddIcons.Location = new System.Drawing.Point(19, 127);
            this.cmdAddIcons.Name = "cmdAddIcons";
            this.cmdAddIcons.Size = new System.Drawing.Size(135, 26);
            this.cmdAddIcons.TabIndex = 52;
            this.cmdAddIcons.Text = "Add Custom Icons";
            this.cmdAddIcons.Click += new System.EventHandler(this.cmdAddIcons_Click);
            // 
            // txtRedirectUrl
            // 
            this.txtRedirectUrl.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtRedirectUrl.Enabled = false;
            this.txtRedirectUrl.Location = new System.Drawing.Point(232, 47);
            this.txtRedirectUrl.Name = "txtRedirectUrl";
            this.txtRedirectUrl.Size = new System.Drawing.Size(250, 22);
            this.txtRedirectUrl.TabIndex = 36;
            // 
            // chkThemebarColor
            // 
            this.chkThemebarColor.Location = new System.Drawing.Point(19, 23);
            this.chkThemebarColor.Name = "chkThemebarColor";
            this.chkThemebarColor.Size = new System.Drawing.Size(144, 19);
            this.chkThemebarColor.TabIndex = 35;
            this.chkThemebarColor.Text = "Blue Themebar";
            // 
            // chkBookMark
            // 
            this.chkBookMark.Location = new System.Drawing.Point(19, 102);
            this.chkBookMark.Name = "chkBookMark";
            this.chkBookMark.Size = new System.Drawing.Size(135, 18);
            this.chkBookMark.TabIndex = 34;
            this.chkBookMark.Text = "Bookmark Button";
            // 
            // chkPrint
            // 
            this.chkPrint.Location = new System.Drawing.Point(19, 74);
            this.chkPrint.Name = "chkPrint";
            this.chkPrint.Size = new System.Drawing.Size(135, 18);
            this.chkPrint.TabIndex = 33;
            this.chkPrint.Text = "Print Button";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(136, 52);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(86, 18);
            this.label15.TabIndex = 19;
            this.label15.Text = "Redirect URL";
            // 
            // chkLogoff
            // 
            this.chkLogoff.Location = new System.Drawing.Point(19, 48);
            this.chkLogoff.Name = "chkLogoff";
            this.chkLogoff.Size = new System.Drawing.Size(135, 19);
            this.chkLogoff.TabIndex = 32;
            this.chkLogoff.Text = "Logoff Button";
            this.chkLogoff.Click += new System.EventHandler(this.chkLogoff_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label14);
            this.groupBox9.Controls.Add(this.chkPDNIncludeFile);
            this.groupBox9.Controls.Add(this.chkPDNIncludeVirtual);
            this.groupBox9.Location = new System.Drawing.Point(10, 317);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(460, 75);
            this.groupBox9.TabIndex = 46;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Display Name Options";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(19, 46);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(403, 19);
            this.label14.TabIndex = 19;
            this.label14.Text = "Note: Use only with Non Role-Based Portals.";
            // 
            // chkPDNIncludeFile
            // 
            this.chkPDNIncludeFile.Location = new System.Drawing.Point(250, 18);
            this.chkPDNIncludeFile.Name = "chkPDNIncludeFile";
            this.chkPDNIncludeFile.Size = new System.Drawing.Size(172, 19);
            this.chkPDNIncludeFile.TabIndex = 38;
            this.chkPDNIncludeFile.Text = "Use Include - File Type";
            // 
            // chkPDNIncludeVirtual
            // 
            this.chkPDNIncludeVirtual.Location = new System.Drawing.Point(19, 18);
            this.chkPDNIncludeVirtual.Name = "chkPDNIncludeVirtual";
            this.chkPDNIncludeVirtual.Size = new System.Drawing.Size(192, 19);
            this.chkPDNIncludeVirtual.TabIndex = 37;
            this.chkPDNIncludeVirtual.Text = "Use Include - Virtual Type";
            // 
            // groupBox8
            // 
            this.groupBox8.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox8.Controls.Add(this.label13);
            this.groupBox8.Controls.Add(this.label12);
            this.groupBox8.Controls.Add(this.txtLogoHyperlink);
            this.groupBox8.Controls.Add(this.cmbTabWidth);
            this.groupBox8.Controls.Add(this.label10);
            this.groupBox8.Controls.Add(this.txtBannerLogoURL);
            this.groupBox8.Controls.Add(this.chkHideAllTabs);
            this.groupBox8.Location = new System.Drawing.Point(10, 9);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(480, 120);
            this.groupBox8.TabIndex = 45;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Options";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(10, 55);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(96, 19);
            this.label13.TabIndex = 22;
            this.label13.Text = "Logo URL";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 28);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(96, 18);
            this.label12.TabIndex = 21;
            this.label12.Text = "Tab Width";
            // 
            // txtLogoHyperlink
            // 
            this.txtLogoHyperlink.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtLogoHyperlink.Location = new System.Drawing.Point(106, 83);
            this.txtLogoHyperlink.Name = "txtLogoHyperlink";
            this.txtLogoHyperlink.Size = new System.Drawing.Size(360, 22);
            this.txtLogoHyperlink.TabIndex = 30;
            // 
            // cmbTabWidth
            // 
            this.cmbTabWidth.Location = new System.Drawing.Point(106, 28);
            this.cmbTabWidth.Name = "cmbTabWidth";
            this.cmbTabWidth.Size = new System.Drawing.Size(124, 24);
            this.cmbTabWidth.TabIndex = 27;
            this.cmbTabWidth.Text = "cmbTabRoleCode";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(10, 83);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(96, 19);
            this.label10.TabIndex = 18;
            this.label10.Text = "Logo Hyperlink";
            // 
            // txtBannerLogoURL
            // 
            this.txtBannerLogoURL.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtBannerLogoURL.Location = new System.Drawing.Point(106, 55);
            this.txtBannerLogoURL.Name = "txtBannerLogoURL";
            this.txtBannerLogoURL.Size = new System.Drawing.Size(360, 22);
            this.txtBannerLogoURL.TabIndex = 29;
            // 
            // chkHideAllTabs
            // 
            this.chkHideAllTabs.Location = new System.Drawing.Point(317, 28);
            this.chkHideAllTabs.Name = "chkHideAllTabs";
            this.chkHideAllTabs.Size = new System.Drawing.Size(115, 18);
            this.chkHideAllTabs.TabIndex = 28;
            this.chkHideAllTabs.Text = "Hide All Tabs";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox14);
            this.tabPage3.Controls.Add(this.groupBox13);
            this.tabPage3.Controls.Add(this.groupBox12);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(514, 608);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Menu";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.btnSetDefault);
            this.groupBox14.Controls.Add(this.chkFloatIframe);
            this.groupBox14.Controls.Add(this.txtMenuIncludeFileHeight);
            this.groupBox14.Controls.Add(this.label22);
            this.groupBox14.Controls.Add(this.txtMenuIncludeFileTop);
            this.groupBox14.Controls.Add(this.label23);
            this.groupBox14.Controls.Add(this.txtMenuIncludeFileLeft);
            this.groupBox14.Controls.Add(this.label24);
            this.groupBox14.Controls.Add(this.txtMenuIncludeFileWidth);
            this.groupBox14.Controls.Add(this.label25);
            this.groupBox14.Controls.Add(this.txtMenuIncludeFile);
            this.groupBox14.Controls.Add(this.label26);
            this.groupBox14.Location = new System.Drawing.Point(10, 200);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(480, 250);
            this.groupBox14.TabIndex = 49;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Iframe File (Optional)";
            // 
            // btnSetDefault
            // 
            this.btnSetDefault.Location = new System.Drawing.Point(336, 166);
            this.btnSetDefault.Name = "btnSetDefault";
            this.btnSetDefault.Size = new System.Drawing.Size(90, 27);
            this.btnSetDefault.TabIndex = 63;
            this.btnSetDefault.Text = "Defaults";
            this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefualt_Click);
            // 
            // chkFloatIframe
            // 
            this.chkFloatIframe.Location = new System.Drawing.Point(10, 212);
            this.chkFloatIframe.Name = "chkFloatIframe";
            this.chkFloatIframe.Size = new System.Drawing.Size(211, 19);
            this.chkFloatIframe.TabIndex = 64;
            this.chkFloatIframe.Text = "Float Iframe";
            // 
            // txtMenuIncludeFileHeight
            // 
            this.txtMenuIncludeFileHeight.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMenuIncludeFileHeight.Location = new System.Drawing.Point(134, 138);
            this.txtMenuIncludeFileHeight.Name = "txtMenuIncludeFileHeight";
            this.txtMenuIncludeFileHeight.Size = new System.Drawing.Size(116, 22);
            this.txtMenuIncludeFileHeight.TabIndex = 61;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(10, 138);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(115, 19);
            this.label22.TabIndex = 51;
            this.label22.Text = "Frame Height";
            // 
            // txtMenuIncludeFileTop
            // 
            this.txtMenuIncludeFileTop.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMenuIncludeFileTop.Location = new System.Drawing.Point(134, 65);
            this.txtMenuIncludeFileTop.Name = "txtMenuIncludeFileTop";
            this.txtMenuIncludeFileTop.Size = new System.Drawing.Size(116, 22);
            this.txtMenuIncludeFileTop.TabIndex = 59;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(10, 65);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(115, 18);
            this.label23.TabIndex = 49;
            this.label23.Text = "Top Margin Offset";
            // 
            // txtMenuIncludeFileLeft
            // 
            this.txtMenuIncludeFileLeft.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMenuIncludeFileLeft.Location = new System.Drawing.Point(134, 102);
            this.txtMenuIncludeFileLeft.Name = "txtMenuIncludeFileLeft";
            this.txtMenuIncludeFileLeft.Size = new System.Drawing.Size(116, 22);
            this.txtMenuIncludeFileLeft.TabIndex = 60;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(10, 102);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(115, 18);
            this.label24.TabIndex = 47;
            this.label24.Text = "Left Margin Offset";
            // 
            // txtMenuIncludeFileWidth
            // 
            this.txtMenuIncludeFileWidth.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMenuIncludeFileWidth.Location = new System.Drawing.Point(134, 175);
            this.txtMenuIncludeFileWidth.Name = "txtMenuIncludeFileWidth";
            this.txtMenuIncludeFileWidth.Size = new System.Drawing.Size(116, 22);
            this.txtMenuIncludeFileWidth.TabIndex = 62;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(10, 175);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(115, 19);
            this.label25.TabIndex = 45;
            this.label25.Text = "Frame Width";
            // 
            // txtMenuIncludeFile
            // 
            this.txtMenuIncludeFile.Anchor = (AnchorStyles)(((AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtMenuIncludeFile.Location = new System.Drawing.Point(48, 28);
            this.txtMenuIncludeFile.Name = "txtMenuIncludeFile";
            this.txtMenuIncludeFile.Size = new System.Drawing.Size(346, 22);
            this.txtMenuIncludeFile.TabIndex = 58;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(10, 28);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(38, 18);
            this.label26.TabIndex = 19;
            this.label26.Text = "URL";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.rad130);
            this.groupBox13.Controls.Add(this.rad144px);
            this.groupBox13.Controls.Add(this.rad173);
            this.groupBox13.Location = new System.Drawing.Point(10, 118);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(480, 64);
            this.groupBox13.TabIndex = 32;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Menu Width";
            // 
            // rad130
            // 
            this.rad130.Location = new System.Drawing.Point(182, 28);
            this.rad130.Name = "rad130";
            this.rad130.Size = new System.Drawing.Size(77, 27);
            this.rad130.TabIndex = 56;
            this.rad130.Text = "135px";
            // 
            // rad144px
            // 
            this.rad144px.Location = new System.Drawing.Point(326, 28);
            this.rad144px.Name = "rad144px";
            this.rad144px.Size = new System.Drawing.Size(77, 27);
            this.rad144px.TabIndex = 57;
            this.rad144px.Text = "144px";
            // 
            // rad173
            // 
            this.rad173.Location = new System.Drawing.Point(10, 28);
            this.rad173.Name = "rad173";
            this.rad173.Size = new System.Drawing.Size(96, 27);
            this.rad173.TabIndex = 55;
            this.rad173.Text = "173px (std)";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.chkDDMenusSelected);
            this.groupBox12.Controls.Add(this.chkToggleMenu);
            this.groupBox12.Controls.Add(this.chkDDMenusAll);
            this.groupBox12.Controls.Add(this.chkHideLeftNav);
            this.groupBox12.Location = new System.Drawing.Point(10, 9);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(480, 93);
            this.groupBox12.TabIndex = 31;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Menu Options";
            // 
            // chkDDMenusSelected
            // 
            this.chkDDMenusSelected.Location = new System.Drawing.Point(221, 55);
            this.chkDDMenusSelected.Name = "chkDDMenusSelected";
            this.chkDDMenusSelected.Size = new System.Drawing.Size(211, 19);
            this.chkDDMenusSelected.TabIndex = 54;
            this.chkDDMenusSelected.Text = "Drop Down Menus - Selected";
            this.chkDDMenusSelected.CheckedChanged += new System.EventHandler(this.chkDDMenusSelected_CheckedChanged);
            // 
            // chkToggleMenu
            // 
            this.chkToggleMenu.Location = new System.Drawing.Point(221, 28);
            this.chkToggleMenu.Name = "chkToggleMenu";
            this.chkToggleMenu.Size = new System.Drawing.Size(211, 18);
            this.chkToggleMenu.TabIndex = 53;
            this.chkToggleMenu.Text = "Toggle Menu";
            // 
            // chkDDMenusAll
            // 
            this.chkDDMenusAll.Location = new System.Drawing.Point(10, 55);
            this.chkDDMenusAll.Name = "chkDDMenusAll";
            this.chkDDMenusAll.Size = new System.Drawing.Size(172, 19);
            this.chkDDMenusAll.TabIndex = 52;
            this.chkDDMenusAll.Text = "Drop Down Menus - All";
            this.chkDDMenusAll.Click += new System.EventHandler(this.chkDDMenusAll_Click);
            // 
            // chkHideLeftNav
            // 
            this.chkHideLeftNav.Location = new System.Drawing.Point(10, 28);
            this.chkHideLeftNav.Name = "chkHideLeftNav";
            this.chkHideLeftNav.Size = new System.Drawing.Size(163, 18);
            this.chkHideLeftNav.TabIndex = 51;
            this.chkHideLeftNav.Text = "Hide Left Navigation";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.groupBox16);
            this.tabPage6.Location = new System.Drawing.Point(4, 25);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(514, 608);
            this.tabPage6.TabIndex = 3;
            this.tabPage6.Text = "Sub Portal";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.label34);
            this.groupBox16.Controls.Add(this.label33);
            this.groupBox16.Controls.Add(this.label32);
            this.groupBox16.Controls.Add(this.chkOpenSubPortalFull);
            this.groupBox16.Controls.Add(this.txtContainers);
            this.groupBox16.Controls.Add(this.txtSubPortalFileName);
            this.groupBox16.Controls.Add(this.txtParentPortal);
            this.groupBox16.Location = new System.Drawing.Point(10, 37);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(480, 203);
            this.groupBox16.TabIndex = 0;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Sub Portal Properties";
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(10, 129);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(134, 27);
            this.label34.TabIndex = 6;
            this.label34.Text = "Container(s) to Copy";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(10, 92);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(144, 27);
            this.label33.TabIndex = 5;
            this.label33.Text = "SubPortal File Name";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(10, 55);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(120, 27);
            this.label32.TabIndex = 4;
            this.label32.Text = "Parent Portal";
            // 
            // chkOpenSubPortalFull
            // 
            this.chkOpenSubPortalFull.Location = new System.Drawing.Point(10, 18);
            this.chkOpenSubPortalFull.Name = "chkOpenSubPortalFull";
            this.chkOpenSubPortalFull.Size = new System.Drawing.Size(172, 28);
            this.chkOpenSubPortalFull.TabIndex = 65;
            this.chkOpenSubPortalFull.Text = "Launch Full Screen";
            // 
            // txtContainers
            // 
            this.txtContainers.Location = new System.Drawing.Point(163, 129);
            this.txtContainers.Name = "txtContainers";
            this.txtContainers.Size = new System.Drawing.Size(298, 22);
            this.txtContainers.TabIndex = 68;
            // 
            // txtSubPortalFileName
            // 
            this.txtSubPortalFileName.Location = new System.Drawing.Point(163, 92);
            this.txtSubPortalFileName.Name = "txtSubPortalFileName";
            this.txtSubPortalFileName.Size = new System.Drawing.Size(298, 22);
            this.txtSubPortalFileName.TabIndex = 67;
            // 
            // txtParentPortal
            // 
            this.txtParentPortal.Location = new System.Drawing.Point(163, 55);
            this.txtParentPortal.Name = "txtParentPortal";
            this.txtParentPortal.Size = new System.Drawing.Size(298, 22);
            this.txtParentPortal.TabIndex = 66;
            // 
            // FrmPortalEdit
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(541, 692);
            this.Controls.Add(this.tbsOptions);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPortalEdit";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Portal Properties";
            this.tbsOptions.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// A snapshot of the dialog in both directions. The getter builds a fresh DTO from the
        /// current controls, and the setter pushes every DTO value into the controls. Both have
        /// side effects beyond copying.
        /// </summary>
        public PortalPropertiesDTO DTO
        {
            get
            {
                PortalPropertiesDTO _dto = new PortalPropertiesDTO();
                // SubPortal is captured here, before EnableAndDisableControlsAccordingly runs at
                // the end of the getter. The DTO therefore holds the checkbox as it stood, even if
                // that later call clears it.
                _dto.SubPortal = chkSubPortal.Checked;
                _dto.StyleSheet = _stylesheet;
                _dto.PortalName = txtPortalName.Text;
                _dto.PortalDisplayName = txtPortalDisplayName.Text;
                _dto.ThemeTitle = txtThemeTitle.Text;
                // Stored as the string "True" or "False" from Convert.ToString(bool). The setter
                // turns it back with Convert.ToBoolean.
                _dto.ThemeBarColor = Convert.ToString(chkThemebarColor.Checked);
                _dto.DefaultPage = txtDefaultPage.Text;
                _dto.MainStartPage = txtMainStartPage.Text;
                _dto.LDAP = chkLDAP.Checked;
                _dto.WebState = chkWebState.Checked;
                _dto.MultipleDomains = chkMultipleDomains.Checked;
                _dto.LockNavigation = chkLockNavigation.Checked;
                _dto.UserProfiles = chkUserProfiles.Checked;
                _dto.OverrideRoleCode = chkOverrideRoleCode.Checked;
                _dto.RoleCode = txtRoleCode.Text;
                _dto.DynamicNoneRole = chkDynamicNoneRole.Checked;
                _dto.DNR = cboDNR.Text;
                _dto.JSESSIONID = chkJSESSIONID.Checked;
                _dto.loadStartPage = chkloadStartPage.Checked;
                _dto.MaxSubPortals = txtMaxSubPortals.Text;
                _dto.SmartClose = chkSmartClose.Checked;
                _dto.SmartCloseCaption = txtSmartCloseCaption.Text;
                _dto.AdvCookieControl = txtAdvCookieControl.Text;
                // DestinationUrl is written onto secureFrmDto below, after this reference has been
                // handed to the DTO.
                _dto.SecurityDto = secureFrmDto;
                _dto.ToolbarIconList = tbIconList;
                _dto.JscriptURL = txtjscriptURL.Text;
                _dto.StartPageVal = chkStartPage.Checked;
                // The start page URL is kept only while the checkbox is ticked. Otherwise the
                // destination is cleared to an empty string, so unticking discards whatever is
                // typed in the box.
                if (chkStartPage.Checked)
                {
                    secureFrmDto.DestinationUrl = txtStartPageUrl.Text;
                }
                else
                {
                    secureFrmDto.DestinationUrl = string.Empty;
                }
 
                _dto.HideLeftNav = chkHideLeftNav.Checked;
                _dto.DDMenusAll = chkDDMenusAll.Checked;
                _dto.ToggleMenu = chkToggleMenu.Checked;
                _dto.DDMenusSelected = chkDDMenusSelected.Checked;
                // Comes from the radio buttons through the MenuWidth property and falls back to
                // "173" when none is checked.
                _dto.MenuWidth = MenuWidth;
                // Always "auto", because no control on the form sets this value.
                _dto.MenuEnableScrolling = "auto";
                _dto.MenuIncludeFile = txtMenuIncludeFile.Text;
                _dto.MenuIncludeTop = txtMenuIncludeFileTop.Text;
                _dto.MenuIncludeLeft = txtMenuIncludeFileLeft.Text;
                _dto.MenuIncludeHeight = txtMenuIncludeFileHeight.Text;
                _dto.MenuIncludeWidth = txtMenuIncludeFileWidth.Text;
                _dto.FloatIframe = chkFloatIframe.Checked;
                _dto.TabWidth = cmbTabWidth.Text;
                _dto.HideAllTabs = chkHideAllTabs.Checked;
                _dto.BannerLogoURL = txtBannerLogoURL.Text;
                _dto.LogoHyperlink = txtLogoHyperlink.Text;
                _dto.LogOffOpt = chkLogoff.Checked;
                _dto.PrintPageOpt = chkPrint.Checked;
                _dto.BookMarkOpt = chkBookMark.Checked;
                _dto.RedirectUrl = txtRedirectUrl.Text;
                _dto.PDNIncludeVirtual = chkPDNIncludeVirtual.Checked;
                _dto.PDNIncludeFile = chkPDNIncludeFile.Checked;
                _dto.BanFirstIFrameURL = txtBanFirstIFrameURL.Text;
                _dto.BanFirstIFrameTop = txtBanFirstIFrameTop.Text;
                _dto.BanFirstIFrameHeight = txtBanFirstIFrameHeight.Text;
                _dto.BanFirstIFrameLeft = txtBanFirstIFrameLeft.Text;
                _dto.BanFirstIFrameWidth = txtBanFirstIFrameWidth.Text;
                _dto.BanSecondIFrameURL = txtBanSecondIFrameURL.Text;
                _dto.BanSecondIFrameTop = txtBanSecondIFrameTop.Text;
                _dto.BanSecondIFrameLeft = txtBanSecondIFrameLeft.Text;
                _dto.BanSecondIFrameHeight = txtBanSecondIFrameHeight.Text;
                _dto.BanSecondIFrameWidth = txtBanSecondIFrameWidth.Text;
                _dto.OpenSubPortalFull = chkOpenSubPortalFull.Checked;
                _dto.ParentPortal = txtParentPortal.Text;
                _dto.SubPortalFileName = txtSubPortalFileName.Text;
                _dto.Containers = txtContainers.Text;
                // Reading DTO can change the form. With an empty parent portal this unchecks
                // SubPortal, removes the Sub Portal tab and moves back to the first tab.
                EnableAndDisableControlsAccordingly();
                return _dto;
            }
            set
            {
                PortalPropertiesDTO _dto = value;
                // The checkbox is set from the DTO here, but EnableAndDisableControlsAccordingly
                // at the end of the setter overrides it from whether ParentPortal is non-empty.
                chkSubPortal.Checked = _dto.SubPortal;
                _stylesheet = _dto.StyleSheet;
                txtPortalName.Text = _dto.PortalName;
                txtPortalDisplayName.Text = _dto.PortalDisplayName; 
                txtThemeTitle.Text = _dto.ThemeTitle;
                txtDefaultPage.Text = _dto.DefaultPage;
                txtMainStartPage.Text = _dto.MainStartPage;
                chkLDAP.Checked = _dto.LDAP;
                chkWebState.Checked = _dto.WebState;
                chkMultipleDomains.Checked = _dto.MultipleDomains;
                chkLockNavigation.Checked = _dto.LockNavigation;
                chkUserProfiles.Checked = _dto.UserProfiles;
                chkOverrideRoleCode.Checked = _dto.OverrideRoleCode;
                // Visibility follows the flag because setting Checked in code doesn't raise the
                // Click handler that normally toggles it.
                txtRoleCode.Visible = _dto.OverrideRoleCode;
                txtRoleCode.Text = _dto.RoleCode;
                chkDynamicNoneRole.Checked = _dto.DynamicNoneRole;
                cboDNR.Visible = _dto.DynamicNoneRole;
                cboDNR.Text = _dto.DNR;
                chkJSESSIONID.Checked = _dto.JSESSIONID;
                chkloadStartPage.Checked = _dto.loadStartPage;
                txtMaxSubPortals.Text = _dto.MaxSubPortals;
                chkSmartClose.Checked = _dto.SmartClose;
                txtSmartCloseCaption.Enabled = _dto.SmartClose;
                txtSmartCloseCaption.Text = _dto.SmartCloseCaption;
                txtAdvCookieControl.Text = _dto.AdvCookieControl;
                // The reference is replaced, and the next line dereferences it, so SecurityDto
                // must not be null.
                secureFrmDto = _dto.SecurityDto;
                txtStartPageUrl.Text = secureFrmDto.DestinationUrl;
                chkStartPage.Checked = _dto.StartPageVal;
                txtjscriptURL.Text = _dto.JscriptURL;
                // LoadList walks this list right away, so ToolbarIconList must not be null.
                tbIconList = _dto.ToolbarIconList;
                LoadList();
                chkHideLeftNav.Checked = _dto.HideLeftNav;
                chkDDMenusAll.Checked = _dto.DDMenusAll;
                chkToggleMenu.Checked = _dto.ToggleMenu;
                // If this changes the checkbox state, its CheckedChanged handler sets
                // chkDDMenusAll to the opposite value. With DDMenusSelected true, chkDDMenusAll
                // ends up false whatever DDMenusAll said. With DDMenusSelected false and the box
                // already unchecked, no event fires and DDMenusAll is kept.
                chkDDMenusSelected.Checked = _dto.DDMenusSelected;
                // Values other than "173", "135" or "144" select the 173 radio.
                MenuWidth = _dto.MenuWidth;
                txtMenuIncludeFile.Text = _dto.MenuIncludeFile;
                txtMenuIncludeFileTop.Text = _dto.MenuIncludeTop;
                txtMenuIncludeFileLeft.Text = _dto.MenuIncludeLeft;
                txtMenuIncludeFileHeight.Text = _dto.MenuIncludeHeight;
                txtMenuIncludeFileWidth.Text = _dto.MenuIncludeWidth;
                chkFloatIframe.Checked = _dto.FloatIframe;
                cmbTabWidth.Text = _dto.TabWidth;
                chkHideAllTabs.Checked = _dto.HideAllTabs;
                txtBannerLogoURL.Text = _dto.BannerLogoURL;
                txtLogoHyperlink.Text = _dto.LogoHyperlink;
                chkLogoff.Checked = _dto.LogOffOpt;
                // The redirect box is only editable while the logoff option is on, the same rule
                // chkLogoff_Click applies.
                txtRedirectUrl.Enabled = _dto.LogOffOpt;
                chkPrint.Checked = _dto.PrintPageOpt;
                chkBookMark.Checked = _dto.BookMarkOpt;
                txtRedirectUrl.Text = _dto.RedirectUrl;
                // Convert.ToBoolean accepts "True" or "False" in any case. A null string gives
                // false, and any other text throws FormatException.
                chkThemebarColor.Checked = Convert.ToBoolean(_dto.ThemeBarColor);
                chkPDNIncludeVirtual.Checked = _dto.PDNIncludeVirtual;
                chkPDNIncludeFile.Checked = _dto.PDNIncludeFile;
                txtBanFirstIFrameURL.Text = _dto.BanFirstIFrameURL;
                txtBanFirstIFrameTop.Text = _dto.BanFirstIFrameTop;
                txtBanFirstIFrameHeight.Text = _dto.BanFirstIFrameHeight;
                txtBanFirstIFrameLeft.Text = _dto.BanFirstIFrameLeft;
                txtBanFirstIFrameWidth.Text = _dto.BanFirstIFrameWidth;
                txtBanSecondIFrameURL.Text = _dto.BanSecondIFrameURL;
                txtBanSecondIFrameTop.Text = _dto.BanSecondIFrameTop;
                txtBanSecondIFrameLeft.Text = _dto.BanSecondIFrameLeft;
                txtBanSecondIFrameHeight.Text = _dto.BanSecondIFrameHeight;
                txtBanSecondIFrameWidth.Text = _dto.BanSecondIFrameWidth;
                chkOpenSubPortalFull.Checked = _dto.OpenSubPortalFull;
                txtParentPortal.Text = _dto.ParentPortal;
                txtSubPortalFileName.Text = _dto.SubPortalFileName;
                txtContainers.Text = _dto.Containers;
                // Runs last, so the sub portal and style rules win over the individual values
                // assigned above.
                EnableAndDisableControlsAccordingly();
            }
        }

        /// <summary>
        /// Rebuilds the list box from tbIconList names in list order. Clearing also drops any
        /// current selection.
        /// </summary>
        private void LoadList()
        {
            lstIcons.Items.Clear();
            foreach (ToolbarIcon icon in tbIconList)
                lstIcons.Items.Add(icon.Name);
        }

        /// <summary>
        /// Maps the three width radios to the pixel strings. The radio named rad130 is labelled
        /// "135px" and stands for "135".
        /// </summary>
        public string MenuWidth
        {
            get
            {
                if (rad173.Checked)
                    return "173";
                if (rad130.Checked)
                    return "135";
                if (rad144px.Checked)
                    return "144";
                // When none of the three radios is checked, the width defaults to "173".
                return "173";
            }
            set
            {
                // The radios share one group box, so checking one clears the others.
                switch (value)
                {
                    case "173":
                        rad173.Checked = true;
                        break;
                    case "135":
                        rad130.Checked = true;
                        break;
                    case "144":
                        rad144px.Checked = true;
                        break;
                    default:
                        rad173.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Plain access to _stylesheet. EnableControlPair assigns it one of "ORIG", "SPT", "STA" or
        /// "MYT".
        /// </summary>
        public string StyleSheet
        {
            get
            {
                return _stylesheet;
            }
            set
            {
                _stylesheet = value;
            }
        }

        /// <summary>
        /// Lets the caller tell OK from Cancel alongside DialogResult.
        /// </summary>
        public string Opertion
        {
            get
            {
                return _opertion;
            }
            set
            {
                _opertion = value;
            }
        }

        /// <summary>
        /// Validates, records the drop-down menu mode in Globals, and closes with OK.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // The parent portal is trimmed before the check, so a name of spaces alone is
            // rejected. The dialog then stays open and DialogResult is unchanged.
            if (chkSubPortal.Checked && txtParentPortal.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter Parent Portal or unclick the SubPortal checkbox.",
                    "Invalid options for SubPortal", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // With either static flag set, the mode is forced to "none" whatever the checkboxes
            // say.
            if (SPT || STA)
                Globals.DropDownMenus = "none";
            else
            {
                // "all" is assigned after "selected", so it wins if both boxes are ticked. If
                // neither is ticked, Globals.DropDownMenus keeps its previous value.
                if (chkDDMenusSelected.Checked == true)
                    Globals.DropDownMenus = "selected";
                if (chkDDMenusAll.Checked == true)
                    Globals.DropDownMenus = "all";
            }
            
            // DialogResult and Opertion are set before Close so the caller can read both after
            // ShowDialog returns.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Opertion = "ok";
            this.Close();
        }

        /// <summary>
        /// Closes without checks. The controls still hold any edits, so a caller reading DTO after
        /// Cancel would get them.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Opertion = "cancel";
            this.Close();
        }

        /// <summary>
        /// Brings the sub portal and style controls in line with the
        /// current values. Without a parent portal the sub portal
        /// checkbox is cleared together with its sub portal fields.
        /// </summary>
        private void EnableAndDisableControlsAccordingly()
        {
            // Setting Checked in code doesn't raise Click, so EnableControlPair is called directly
            // to apply the matching tab and option changes.
            if (txtParentPortal.Text != null && txtParentPortal.Text.Length > 0)
            {
                chkSubPortal.Checked = true;
                EnableControlPair(chkSubPortal, true);
            }
            else
            {
                chkSubPortal.Checked = false;
                EnableControlPair(chkSubPortal, false);
            }
            // The tab width choices are added only on the first call, while the combo box is
            // empty, so repeated calls don't duplicate them.
            if(cmbTabWidth.Items.Count == 0)
            {
                cmbTabWidth.Items.Add("AutoSize");
                cmbTabWidth.Items.Add("FullSize");
            }
            // Drop-down menu options are offered only for the classic style.
            if (StyleSheet.ToUpper() == "ORIG")
            {
                chkDDMenusSelected.Visible = true;
                chkDDMenusAll.Visible = true;
            }
            else
            {
                chkDDMenusSelected.Visible = false;
                chkDDMenusAll.Visible = false;
            }
            // Example: "Orig" upper-cases to "ORIG" and selects Classic. An unrecognised value
            // such as "xyz" takes the default branch, where EnableControlPair rewrites StyleSheet
            // to "ORIG".
            switch (StyleSheet.ToUpper())
            {
                case "ORIG":
                    radClassic.Checked = true;
                    EnableControlPair(radClassic, true);
                    break;
                case "SPT":
                    radSPT.Checked = true;
                    EnableControlPair(radSPT, true);
                    break;
                case "STA":
                    radSTA.Checked = true;
                    EnableControlPair(radSTA, true);
                    break;
                case "MYT":
                    radMYT.Checked = true;
                    EnableControlPair(radMYT, true);
                    break;
                default:
                    radClassic.Checked = true;
                    chkDDMenusSelected.Visible = true;
                    chkDDMenusAll.Visible = true;
                    EnableControlPair(radClassic, true);
                    break;
            }
        }

        /// <summary>
        /// Acts on the control passed in, compared by reference, and each matching block applies
        /// that control's rules. For the three default buttons the enable argument is ignored. For
        /// the sub portal checkbox it decides which options are disabled, and for a style radio
        /// nothing happens unless it is true.
        /// </summary>
        private void EnableControlPair(object obj, bool enable)
        {
            if (obj == btnSetDefault)
            {
                // The menu iframe defaults follow the static flags, not the radio that is
                // currently checked. Example: with all flags false, Top 300, Left 3, Height 100
                // and Width 170 are filled in.
                if (SPT || STA || MYT)
                {
                    txtMenuIncludeFileTop.Text = "0";
                    txtMenuIncludeFileLeft.Text = "0";
                    txtMenuIncludeFileHeight.Text = "100";
                    txtMenuIncludeFileWidth.Text = "135";
                }
                else
                {
                    txtMenuIncludeFileTop.Text = "300";
                    txtMenuIncludeFileLeft.Text = "3";
                    txtMenuIncludeFileHeight.Text = "100";
                    txtMenuIncludeFileWidth.Text = "170";
                }
            }
            // Only the geometry is reset, and the URL box is left as typed. The second banner
            // iframe below gets the same values.
            if (obj == btnBannerIframesDefault)
            {
                txtBanFirstIFrameTop.Text = "0";
                txtBanFirstIFrameLeft.Text = "375";
                txtBanFirstIFrameHeight.Text = "25";
                txtBanFirstIFrameWidth.Text = "600";
            }
            if (obj == btnBanSecondIframeDefault)
            {
                txtBanSecondIFrameTop.Text = "0";
                txtBanSecondIFrameLeft.Text = "375";
                txtBanSecondIFrameHeight.Text = "25";
                txtBanSecondIFrameWidth.Text = "600";
            }

            if (obj == chkSubPortal)
            {
                if (chkSubPortal.Checked)
                {
                    // The Sub Portal tab is re-added only when exactly three tabs remain, which is
                    // the case after an earlier removal. This stops it being added twice.
                    if (tbsOptions.TabCount.Equals(3))
                        tbsOptions.TabPages.Add(tabPage6);
                    chkUserProfiles.Checked = false;
                }
                else
                {
                    // Turning sub portal off wipes every sub portal field, so they can't be saved
                    // with a non-sub portal.
                    chkOpenSubPortalFull.Checked = false;
                    txtParentPortal.Text = string.Empty;
                    txtSubPortalFileName.Text = string.Empty;
                    txtContainers.Text = string.Empty;
                    tbsOptions.TabPages.Remove(tabPage6);
                    tbsOptions.SelectedIndex = 0;
                }
                // While the sub portal is enabled, user profiles, LDAP and the max sub portals
                // setting are disabled, and they come back when it is turned off.
                chkUserProfiles.Enabled = !enable;
                chkLDAP.Enabled = !enable;
                txtMaxSubPortals.Enabled = !enable;
                label11.Enabled = !enable;
            }
            if (obj == radClassic)
            {
                if (enable)
                {
                    StyleSheet = "ORIG";
                    // Classic, Heritage and My styles drop the second banner iframe tab and hide
                    // the 135 width radio.
                    tabControl1.TabPages.Remove(tabPage5);
                    rad130.Visible = false;
                    rad173.Visible = true;
                    // Classic also forces the blue themebar off and locks it.
                    chkThemebarColor.Enabled = false;
                    chkThemebarColor.Checked = false;
                    chkDDMenusAll.Visible = true;
                    chkDDMenusSelected.Visible = true;
                }
            }
            if (obj == radSPT)
            {
                if (enable)
                {
                    StyleSheet = "SPT";
                    tabControl1.TabPages.Remove(tabPage5);
                    rad130.Visible = false;
                    rad173.Visible = true;
                    chkThemebarColor.Enabled = true;
                    chkDDMenusAll.Visible = false;
                    chkDDMenusSelected.Visible = false;
                }
            }
            if (obj == radMYT)
            {
                if (enable)
                {
                    StyleSheet = "MYT";
                    tabControl1.TabPages.Remove(tabPage5);
                    rad130.Visible = false;
                    rad173.Visible = true;
                    chkThemebarColor.Enabled = true;
                    chkDDMenusAll.Visible = false;
                    chkDDMenusSelected.Visible = false;
                }
            }
            if (obj == radSTA)
            {
                if (enable)
                {
                    StyleSheet = "STA";
                    // STA puts the second banner iframe tab back only when it is missing, so
                    // repeated clicks don't add it twice.
                    if (tabControl1.TabPages.Count < 2)
                    {
                        tabControl1.TabPages.Add(tabPage5);
                    }
                    rad130.Visible = false;
                    // STA hides both the 173 and 135 radios, leaving only 144 visible, although
                    // the checked radio itself is not changed.
                    rad173.Visible = false;
                    chkThemebarColor.Enabled = true;
                    chkDDMenusAll.Visible = false;
                    chkDDMenusSelected.Visible = false;
                }            
            }
        }

        private void btnSetDefualt_Click(object sender, System.EventArgs e)
        {
            // false is passed only to fill the parameter, because the button branch doesn't read
            // it.
            EnableControlPair(sender, false);
        }

        private void btnBannerIframesDefault_Click(object sender, System.EventArgs e)
        {
            EnableControlPair(sender, false);
        }

        private void btnBanSecondIframeDefault_Click(object sender, System.EventArgs e)
        {
            EnableControlPair(sender, false);
        }

        private void chkSubPortal_Click(object sender, System.EventArgs e)
        {
            // Click fires after the checkbox has toggled, so Checked is already the new state.
            EnableControlPair(sender, chkSubPortal.Checked);
        }

        private void rad_Click(object sender, System.EventArgs e)
        {
            // Shared by the four style radios, and the sender tells EnableControlPair which style
            // to apply.
            EnableControlPair(sender, ((RadioButton)sender).Checked);
        }

        /// <summary>
        /// Edits the security settings in a FrmSecurity dialog and keeps the result only when that
        /// dialog returns OK.
        /// </summary>
        private void buttonSecuritySettings_Click(object sender, System.EventArgs e)
        {
            FrmSecurity dlg = new FrmSecurity();
            dlg.DTO = secureFrmDto;
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
                secureFrmDto = dlg.DTO;
            }
        }

        private void chkSubPortal_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        private void chkWebState_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the icon editor, seeded with the selected icon or with a blank new one, then
        /// applies the editor's answer to tbIconList. Only the "add" and "delete" outcomes change
        /// the list here.
        /// </summary>
        private void cmdAddIcons_Click(object sender, System.EventArgs e)
        {
            PDFUtility util = new PDFUtility();
            IconPropertiesDTO iconWindowDto = new IconPropertiesDTO();
            List<string> tempList = new List<string>();
            foreach (ToolbarIcon tIcon in tbIconList)
            {
                tempList.Add(tIcon.Name);
                // The selected entry is matched to an icon by name, trimmed. If several icons
                // share that name, the last match fills the fields.
                if (lstIcons.SelectedItem != null && tIcon.Name == lstIcons.SelectedItem.ToString().Trim())
                {
                    iconWindowDto.TxtName = tIcon.Name;
                    iconWindowDto.TxtImageUrl = tIcon.ImageUrl;
                    iconWindowDto.TxtTooltip = tIcon.Tooltip;
                    iconWindowDto.TxtOnClick = tIcon.OnClick;
                    iconWindowDto.ChkNewWindow = tIcon.NewWindow;
                    iconWindowDto.NewWindowWithToolbar = tIcon.NewWindowHasToolbar;
                    iconWindowDto.CdId = tIcon.CdId;
                    iconWindowDto.Operation = "update";
                }
            }
            
            String[] iconNames = tempList.ToArray();
            // Passes every current icon name to the editor DTO.
            iconWindowDto.SetExistingIconNames(ref iconNames);
            
            // A null CdId here means no icon matched the selection, so the DTO is set up for a new
            // icon with a fresh id and Operation "add".
            if(iconWindowDto.CdId == null)
            {
                iconWindowDto.TxtName = string.Empty;
                iconWindowDto.TxtImageUrl = string.Empty;
                iconWindowDto.TxtTooltip = string.Empty;
                iconWindowDto.TxtOnClick = string.Empty;
                iconWindowDto.ChkNewWindow = false;
                iconWindowDto.NewWindowWithToolbar = false;
                iconWindowDto.CdId = util.GUIDTo36ByteString();
                iconWindowDto.Operation = "add";
            }

            // Call the icon properties window with the DTO
            util.ShowIconPropertiesDialog(ref iconWindowDto);
            // With no selection, "add" appends a new icon. With a selection, the icon whose CdId
            // equals the returned CdId gets the edited fields instead.
            if (iconWindowDto.Operation == "add")
            {
                if (lstIcons.SelectedItem == null || lstIcons.SelectedItem.ToString().Trim() == string.Empty)
                {
                    ToolbarIcon toolbarIcon = new ToolbarIcon();
                    toolbarIcon.Name = iconWindowDto.TxtName;
                    toolbarIcon.CdId = iconWindowDto.CdId;
                    toolbarIcon.ImageUrl = iconWindowDto.TxtImageUrl;
                    toolbarIcon.OnClick = iconWindowDto.TxtOnClick;
                    toolbarIcon.Tooltip = iconWindowDto.TxtTooltip;
                    toolbarIcon.NewWindow = iconWindowDto.ChkNewWindow;
                    toolbarIcon.NewWindowHasToolbar = iconWindowDto.NewWindowWithToolbar;
                    tbIconList.Add(toolbarIcon);
                }
                if (lstIcons.SelectedItem != null && lstIcons.SelectedItem.ToString().Trim() != string.Empty)
                {
                    foreach (ToolbarIcon tIcon in tbIconList)
                    {
                        if (tIcon.CdId == iconWindowDto.CdId)
                        {
                            tIcon.Name = iconWindowDto.TxtName;
                            tIcon.ImageUrl = iconWindowDto.TxtImageUrl;
                            tIcon.CdId = iconWindowDto.CdId;
                            tIcon.NewWindow = iconWindowDto.ChkNewWindow;
                            tIcon.NewWindowHasToolbar = iconWindowDto.NewWindowWithToolbar;
                            tIcon.Tooltip = iconWindowDto.TxtTooltip;
                            tIcon.OnClick = iconWindowDto.TxtOnClick;
                        }
                    }
                }
                LoadList();
            }
            if (iconWindowDto.Operation == "delete")
            {
                // Removes the first icon whose name matches. The break is required because
                // changing the list during foreach would throw on the next iteration.
                foreach (ToolbarIcon tIcon in tbIconList)
                {
                    if (tIcon.Name == iconWindowDto.TxtName)
                    {
                        tbIconList.Remove(tIcon);
                        break;
                    }
                }
                LoadList();
            }
        }

        private void chkLogoff_Click(object sender, System.EventArgs e)
        {
            // The redirect URL can be edited only while the logoff button option is on.
            txtRedirectUrl.Enabled = chkLogoff.Checked;
        }

        private void chkDynamicNoneRole_Click(object sender, System.EventArgs e)
        {
            // The value combo box is shown only while dynamic none role is ticked.
            cboDNR.Visible = chkDynamicNoneRole.Checked;
        }

        private void chkOverrideRoleCode_Click(object sender, System.EventArgs e)
        {
            // The role code box is shown only while the override option is ticked.
            txtRoleCode.Visible = chkOverrideRoleCode.Checked;
        }

        private void chkSmartClose_Click(object sender, System.EventArgs e)
        {
            // The caption can be edited only while smart close is enabled.
            txtSmartCloseCaption.Enabled = chkSmartClose.Checked;
        }

        private void chkDDMenusAll_Click(object sender, System.EventArgs e)
        {
            // Example: ticking All sets Selected to false, and Selected's CheckedChanged then sets
            // All to true again, which it already is. The two therefore end up opposite without
            // looping.
            chkDDMenusSelected.Checked = !chkDDMenusAll.Checked;
        }

        private void chkDDMenusSelected_CheckedChanged(object sender, System.EventArgs e)
        {
            // Keeps the two drop-down options opposite. Setting chkDDMenusAll in code raises no
            // Click, so this doesn't bounce back.
            chkDDMenusAll.Checked = !chkDDMenusSelected.Checked;
        }
    }
}
