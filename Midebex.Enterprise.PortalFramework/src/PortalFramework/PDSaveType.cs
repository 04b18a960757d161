/*
 * Declares two COM-facing contracts for dialog data. The first carries the choices from a save
 * dialog as flags, names and output file names. The second carries four security-related strings.
 * Each interface's Guid fixes its interface id, and each DispId fixes the number a late-bound
 * caller dispatches by.
 */
using System;
using System.Runtime.InteropServices;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>Strongly-typed DataTransferObject for the data entered/selected on the 'Save Portal Type' dialog box.</summary>
	[Guid( "390014D5-29D5-48ab-B7C9-011B3B9A7772" )]
	public interface ISaveTypeDTO
	{
		#region Properties
		/// <summary>
		/// DispIds run from 1 to 23 in declaration order with no gaps. Script clients bind to these
		/// numbers, so renumbering or reusing one breaks them even if the name stays the same.
		/// </summary>
		[DispId( 1 )]
		bool RemoveDirReferences { get; set; }
		[DispId( 2 )]
		bool CreateMenuHtml { get; set; }
		[DispId( 3 )]
		bool CreateBannerHtml { get; set; }
		[DispId( 4 )]
		bool Frameset { get; set; }
		[DispId( 5 )]
		bool CreatePortalFramesets { get; set; }
		[DispId( 6 )]
		bool CreateAspVersion { get; set; }
		[DispId( 7 )]
		bool AspStartPage { get; set; }
		[DispId( 8 )]
		bool CreatePortalStartPage { get; set; }
		[DispId( 9 )]
		bool RadRoleBasedHtml { get; set; }
		[DispId( 10 )]
		bool RadDeveloperFormat { get; set; }
		[DispId( 11 )]
		bool RadProductionFormat { get; set; }
		[DispId( 12 )]
		string Operation { get; set; }
		[DispId( 13 )]
		string VersionType { get; set; }
		[DispId( 14 )]
		string PortalType { get; set; }
		[DispId( 15 )]
		int URLArrayLength { get; set; }
		[DispId( 16 )]
		bool NodePropsDisplayNameFile { get; set; }
		[DispId( 17 )]
		bool NodePropsDisplayNameVirtual { get; set; }
		[DispId( 18 )]
		string LblPortalCaption { get; set; }
		[DispId( 19 )]
		string OutputPortalDefintionFn { get; set; }
		[DispId( 20 )]
		string OutputMenuFn { get; set; }
		[DispId( 21 )]
		string OutputBannerFn { get; set; }
		[DispId( 22 )]
		string OutputPortalMainFn { get; set; }
		[DispId( 23 )]
		bool CreateJustDefinitionFile { get; set; }
		#endregion
	}

	/// <summary>
	/// Has no summary of its own. All four members are plain strings, so any parsing of the
	/// exception and trigger lists happens outside this contract.
	/// </summary>
	[Guid( "533A2287-FE3D-45a9-B852-8A3F2AB27374" )]
	public interface ISecurityFormDTO
	{
		#region Properties
		[DispId( 1 )]
		string EnterpriseExceptions
		{
			get;
			set;
		}
		[DispId( 2 )]
		string ApplicationExceptions
		{
			get;
			set;
		}
		[DispId( 3 )]
		string EnterpriseTriggers
		{
			get;
			set;
		}
		[DispId( 4 )]
		string DestinationUrl
		{
			get;
			set;
		}
		#endregion
	}
}
