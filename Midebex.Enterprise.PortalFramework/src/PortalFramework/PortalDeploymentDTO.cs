/*
 * Declares the COM-facing contracts for two nodes of the deployment tree, the portal-wide
 * properties node and the page definition node, plus three small enums. The properties contract
 * mixes flags, free-text layout values and a nested security object. The page contract pairs a
 * string table of roles with an object-typed role list.
 */
using System;
using System.Runtime.InteropServices;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>Strongly-typed DataTransferObject for the 'Portal Properties' node of the PortalDeployment tree.</summary>
	[Guid( "C3976EE3-DA79-4442-9CA3-1120A903A53D" )]
	public interface IPDPortalPropertiesDTO
	{
		#region Properties
		/// <summary>
		/// DispIds run from 1 to 64 in declaration order. Late-bound callers bind by these numbers,
		/// so a new member should take the next free number rather than shift existing ones.
		/// </summary>
		[DispId( 1 )]
		bool SubPortal { get; set; }
		[DispId( 2 )]
		string StyleSheet { get; set; }
		[DispId( 3 )]
		string PortalName { get; set; }
		[DispId( 4 )]
		string PortalDisplayName { get; set; }
		[DispId( 5 )]
		string ThemeTitle { get; set; }
		[DispId( 6 )]
		string DefaultPage { get; set; }
		[DispId( 7 )]
		string MainStartPage { get; set; }
		[DispId( 8 )]
		bool LDAP { get; set; }
		[DispId( 9 )]
		bool OverrideRoleCode { get; set; }
		[DispId( 10 )]
		string RoleCode { get; set; }
		[DispId( 11 )]
		bool WebState { get; set; }
		[DispId( 12 )]
		bool MultipleDomains { get; set; }
		[DispId( 13 )]
		bool LockNavigation { get; set; }
		[DispId( 14 )]
		bool UserProfiles { get; set; }
		[DispId( 15 )]
		bool DynamicNoneRole { get; set; }
		[DispId( 16 )]
		string DNR { get; set; }
		[DispId( 17 )]
		bool JSESSIONID { get; set; }
		[DispId( 18 )]
		bool loadStartPage { get; set; }
		/// <summary>
		/// Held as a string rather than an int, so this contract enforces no numeric limit.
		/// </summary>
		[DispId( 19 )]
		string MaxSubPortals { get; set; }
		[DispId( 20 )]
		bool SmartClose { get; set; }
		[DispId( 21 )]
		string SmartCloseCaption { get; set; }
		[DispId( 22 )]
		string AdvCookieControl { get; set; }
		[DispId( 23 )]
		string JscriptURL { get; set; }
		[DispId( 24 )]
		bool HideLeftNav { get; set; }
		[DispId( 25 )]
		bool DDMenusAll { get; set; }
		[DispId( 26 )]
		bool ToggleMenu { get; set; }
		[DispId( 27 )]
		bool DDMenusSelected { get; set; }
		[DispId( 28 )]
		string MenuIncludeFile { get; set; }
		[DispId( 29 )]
		string MenuIncludeWidth { get; set; }
		[DispId( 30 )]
		string MenuIncludeTop { get; set; }
		[DispId( 31 )]
		string MenuIncludeLeft { get; set; }
		[DispId( 32 )]
		string MenuIncludeHeight { get; set; }
		[DispId( 33 )]
		bool FloatIframe { get; set; }
		[DispId( 34 )]
		string TabWidth { get; set; }
		[DispId( 35 )]
		bool HideAllTabs { get; set; }
		[DispId( 36 )]
		string BannerLogoURL { get; set; }
		[DispId( 37 )]
		string LogoHyperlink { get; set; }
		[DispId( 38 )]
		bool LogOffOpt { get; set; }
		[DispId( 39 )]
		bool PrintPageOpt { get; set; }
		[DispId( 40 )]
		bool BookMarkOpt { get; set; }
		[DispId( 41 )]
		string RedirectUrl { get; set; }
		[DispId( 42 )]
		bool RoleBase { get; set; }
		[DispId( 43 )]
		bool PDNIncludeVirtual { get; set; }
		[DispId( 44 )]
		bool PDNIncludeFile { get; set; }
		[DispId( 45 )]
		string BanFirstIFrameURL { get; set; }
		[DispId( 46 )]
		string BanFirstIFrameTop { get; set; }
		[DispId( 47 )]
		string BanFirstIFrameHeight { get; set; }
		[DispId( 48 )]
		string BanFirstIFrameLeft { get; set; }
		[DispId( 49 )]
		string BanFirstIFrameWidth { get; set; }
		[DispId( 50 )]
		string BanSecondIFrameURL { get; set; }
		[DispId( 51 )]
		string BanSecondIFrameTop { get; set; }
		[DispId( 52 )]
		string BanSecondIFrameLeft { get; set; }
		[DispId( 53 )]
		string BanSecondIFrameHeight { get; set; }
		[DispId( 54 )]
		string BanSecondIFrameWidth { get; set; }
		[DispId( 55 )]
		bool SPT { get; set; }
		[DispId( 56 )]
		bool STA { get; set; }
		[DispId( 57 )]
		bool OpenSubPortalFull { get; set; }
		[DispId( 58 )]
		string ParentPortal { get; set; }
		[DispId( 59 )]
		string SubPortalFileName { get; set; }
		[DispId( 60 )]
		string Containers { get; set; }
		[DispId( 61 )]
		string MenuWidth { get; set; }
		[DispId( 62 )]
		string MenuEnableScrolling { get; set; }
		[DispId( 63 )]
		string ThemeBarColor { get; set; }
		[DispId( 64 )]
		bool StartPageVal { get; set; }

		/// <summary>
		/// Unlike every other member, this has no DispId attribute, so its dispatch id is not fixed
		/// by this code. It also uses the SecurityFormDTO type rather than the ISecurityFormDTO
		/// interface.
		/// </summary>
		SecurityFormDTO SecurityDto { get; set; }
		#endregion
	}


	/// <summary>
	/// Values run from 0 to 3. BeforeEndTag has no explicit number, so it takes 3, one past
	/// AfterEndTag. Keep explicit numbers when adding members if values are stored or converted to
	/// int.
	/// </summary>
	public enum LocationOffset
	{
		AfterBeginTag = 0,
		BeforeBeginTag = 1,
		AfterEndTag = 2,
		BeforeEndTag
	}

	public enum PortalType
	{
		/// <summary>
		/// FRAMED is 0 and FRAMELESS is 1; reordering them would change stored or converted values.
		/// </summary>
		FRAMED = 0,
		FRAMELESS = 1
	}

	public enum ScriptType
	{
		css = 0,
		/// <summary>
		/// Implicitly 1, one after css.
		/// </summary>
		js
	}


	/// <summary>Strongly-typed DataTransferObject for the 'Page Definition' node of the PortalDeployment tree.</summary>
	[Guid( "8FE2888A-61B2-412a-ADEE-36D204A36358" )]
	public interface IPDPageEditDialogDTO
	{
		#region Properties
		[DispId( 1 )]
		string PageName { get; set; }
		[DispId( 2 )]
		string Description { get; set; }
		[DispId( 3 )]
		string Url { get; set; }
		[DispId( 4 )]
		string ToolTip { get; set; }
		[DispId( 5 )]
		bool LaunchReplace { get; set; }
		[DispId( 6 )]
		bool Secure { get; set; }
		[DispId( 7 )]
		bool NewWindow { get; set; }
		[DispId( 8 )]
		bool Enabled { get; set; }
		[DispId( 9 )]
		bool Display { get; set; }
		[DispId( 10 )]
		bool PersistantPage { get; set; }
		/// <summary>
		/// A two-dimensional string table, while RtRoleList and SetObjRoleList below take the role
		/// list as a plain object.
		/// </summary>
		[DispId( 11 )]
		string[,] RoleList { get; set; }
		[DispId( 12 )]
		bool DefaultPage { get; set; }
		[DispId( 13 )]
		bool WithToolBar { get; set; }
		[DispId( 14 )]
		void SetObjRoleList( object obj );
		[DispId( 15 )]
		object RtRoleList
		{
			get;
			set;
		}

		[DispId( 16 )]
		string Operation { get; set; }

		/// <summary>
		/// A string, unlike the bool NewWindow flag, so its accepted values are not constrained
		/// here.
		/// </summary>
		[DispId( 17 )]
		string NewWindowFullScreen { get; set; }
		#endregion
	}
}
