using System;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// DisplayItem stores a text and associated Primary key.
	/// </summary>
	public class DisplayItem : System.Object
	{
		/// <summary>
		/// Protected so DisplayItemUrl can set both fields directly.
		/// </summary>
		protected string _displayText;
		protected int _origId ;
		/// <summary>
		/// Leaves Display null and Id at 0.
		/// </summary>
		public DisplayItem()
		{
		}

		/// <summary>
		/// Constructor used to set the two properties.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="text"></param>
		public DisplayItem(int id, string text)
		{
			_origId = id ;
			_displayText = text ;
		}

		/// <summary>
		/// Property to set or get the text (visible attribute) of the DisplayItem class
		/// </summary>
		public string Display
		{
			get
			{
				return _displayText;
			}
			set
			{
				_displayText = value;
			}
		}


		/// <summary>
		/// Property to set or get the Primary key (invisible attribute) of the 
		/// DisplayItem class
		/// </summary>
		public int Id
		{
			get
			{
				return _origId;
			}
			set
			{
				_origId = value;
			}
		}
	}

	/// <summary>
	/// A DisplayItem that also carries a URL and an enabled flag; its only constructor takes all
	/// four values.
	/// </summary>
	public class DisplayItemUrl : DisplayItem
	{
		private string _url ;
		private bool _enable ;

		public DisplayItemUrl(int id, string text, string url, bool enable)
		{
			_origId = id;
			_displayText = text;
			_url = url ;
			_enable = enable ;
		}

		public string Url
		{
			get
			{
				return _url ;
			}
			set
			{
				_url = value ;
			}
		}

		public bool Enable
		{
			get
			{
				return _enable ;
			}
			set
			{
				_enable = value ;
			}
		}
	}

}
