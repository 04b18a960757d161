/*
 * Defines two COM-facing contracts around portal tabs. The first holds the fields of a single
 * tab's edit dialog. The second moves the whole tab list as a two-dimensional string table,
 * together with selection and export state. Both pin their ids with Guid and DispId attributes.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
	#region interfaces

	/// <summary>Strongly-typed DataTransferObject for the data entered/selected in the TabEditDialog dialog box.</summary>
	[Guid( "B571B48D-F34F-4f2c-8CE8-B83D69307424" )]
	public interface IPDTabEditDialogDTO
	{
		#region Properties
		[DispId( 1 )]
		string TabName
		{
			get;
			set;
		}
		[DispId( 2 )]
		string TabDescription
		{
			get;
			set;
		}
		[DispId( 3 )]
		string DefaultStartPage
		{
			get;
			set;
		}
		[DispId( 4 )]
		string TabMenuImageUrl
		{
			get;
			set;
		}
		[DispId( 5 )]
		bool Enable
		{
			get;
			set;
		}
		[DispId( 6 )]
		bool TabDefault
		{
			get;
			set;
		}
		[DispId( 7 )]
		bool Display
		{
			get;
			set;
		}
		[DispId( 8 )]
		string IncludeFile
		{
			get;
			set;
		}
		/// <summary>
		/// Offsets and sizes are strings rather than numbers, so this contract does no range or
		/// format check; whatever text the dialog holds is passed on as is.
		/// </summary>
		[DispId( 9 )]
		string LeftOffSet
		{
			get;
			set;
		}
		[DispId( 10 )]
		string SourceWidth
		{
			get;
			set;
		}
		[DispId( 11 )]
		string IframeTop
		{
			get;
			set;
		}
		[DispId( 12 )]
		string IframeHeight
		{
			get;
			set;
		}
		[DispId(13)]
		string StyleSheet
		{
			get;
			set;
		}
		[DispId( 14 )]
		object RtRoleList
		{
			get;
			set;
		}
		[DispId( 15 )]
		void SetObjRoleList( object obj );
		[DispId( 16 )]
		string Operation { get; set; }

		#endregion
	}

	/// <summary>Strongly-typed DataTransferObject for the tabs comprising a PortalDeployment object.</summary>
	[Guid( "13A76C06-F045-4217-967B-BEFC0D577EC0" )]
	public interface ISaveTabDTO
	{
		#region Methods
		[DispId( 1 )]
		string[,] TabPairList
		{
			get;
		}

		/// <summary>
		/// TabPairList above has only a getter, so within this contract this method is the only way
		/// to replace the pairs. The array travels as a SAFEARRAY passed by reference.
		/// </summary>
		[DispId( 2 )]
		void SetTabPairs( [MarshalAs( UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_EMPTY )]
                            ref string[,] arr );
		#endregion

		#region Properties
		[DispId( 3 )]
		int TreeViewSelectedIdx
		{
			get;
			set;
		}
		[DispId( 4 )]
		string ExportTab
		{
			get;
			set;
		}
		[DispId( 5 )]
		int ExportTabIdx
		{
			get;
			set;
		}
		[DispId( 6 )]
		string Operation { get; set; }

		#endregion
	}

	#endregion
}
