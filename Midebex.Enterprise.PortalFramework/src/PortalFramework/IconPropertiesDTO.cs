/*
 * Carries an icon's values as plain get/set properties with no checks, so any field may be null.
 * The one exception is the list of existing icon names, which can only be read through its
 * property and only replaced through SetExistingIconNames.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Carries a toolbar icon's properties to and from the icon properties dialog. ClassInterfaceType.None
	/// exposes members to COM only through IIconPropertiesDTO.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class IconPropertiesDTO : IIconPropertiesDTO
	{
		private bool _newWindowWithToolbar;
		private string _cdId;
		private bool _chkNewWindow;
		private string _txtTooltip;
		private string _txtOnClick;
		private string _txtImageUrl;
		private string _txtName;
		private string _operation;
		/// <summary>
		/// Starts as an empty array, so ExistingIconNames reads as empty rather than null until
		/// SetExistingIconNames stores something else, including null.
		/// </summary>
		private string[] _existingIconNames = new string[0];

		public IconPropertiesDTO()
		{
		}

		public bool NewWindowWithToolbar
		{
			set { _newWindowWithToolbar = value; }
			get { return _newWindowWithToolbar; }
		}

		public string CdId
		{
			set { _cdId = value; }
			get { return _cdId; }
		}

		public bool ChkNewWindow
		{
			set { _chkNewWindow = value; }
			get { return _chkNewWindow; }
		}

		public string TxtTooltip
		{
			set { _txtTooltip = value; }
			get { return _txtTooltip; }
		}

		public string TxtOnClick
		{
			set { _txtOnClick = value; }
			get { return _txtOnClick; }
		}

		public string TxtImageUrl
		{
			set { _txtImageUrl = value; }
			get { return _txtImageUrl; }
		}

		public string TxtName
		{
			set { _txtName = value; }
			get { return _txtName; }
		}

		public string Operation
		{
			set { _operation = value; }
			get { return _operation; }
		}

		public string[] ExistingIconNames
		{
			get { return _existingIconNames; }
		}

		/// <summary>
		/// Keeps the caller's array reference itself, so later changes to that array show through
		/// ExistingIconNames; ref changes nothing here, since the parameter is never assigned.
		/// </summary>
		public void SetExistingIconNames(ref string[] arr)
		{
			_existingIconNames = arr;
		}
	}
}
