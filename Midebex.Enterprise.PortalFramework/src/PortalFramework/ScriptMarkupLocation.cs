/*
 * Describes where a script or stylesheet reference goes in page markup: an HTML tag, an offset
 * relative to that tag, and a script type. Constructors place css just after the head's begin tag
 * and other types just before the body's end tag, or take the type from a URL's extension.
 * GetLocationKey joins the three enum names into the same text as ClientScriptsRow.LocationKey,
 * which is what the script table's Select compares.
 */
using System;
using System.Web.UI;

using Midebex.Enterprise.PortalFramework;
using Midebex.Enterprise.Security.Solutions.Authentication;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
	public class ScriptMarkupLocation
	{
		public ScriptMarkupLocation( ScriptType scriptType )
		{
			// Every type other than css, not only js, goes before the body's end tag.
			switch ( scriptType )
			{
				case ScriptType.css:
					Initialize( HtmlTextWriterTag.Head, LocationOffset.AfterBeginTag, scriptType );
					break;
				default: // ScriptType.js
					Initialize( HtmlTextWriterTag.Body, LocationOffset.BeforeEndTag, scriptType );
					break;
			}
		}

		public ScriptMarkupLocation( string url )
			:
			this( GetScriptType( url ) )
		{
		}

		/// <summary>
		/// The position follows atTopLocation alone, whatever the type: true gives Head and
		/// AfterBeginTag, false gives Body and BeforeEndTag.
		/// </summary>
		public ScriptMarkupLocation( ScriptType scriptType, bool atTopLocation )
			:
			this( ( atTopLocation ) ? ( HtmlTextWriterTag.Head ) : ( HtmlTextWriterTag.Body ), ( atTopLocation ) ? ( LocationOffset.AfterBeginTag ) : ( LocationOffset.BeforeEndTag ), scriptType )
		{
		}

		public ScriptMarkupLocation( string url, bool atTopLocation )
			:
			this( GetScriptType( url ), atTopLocation )
		{
		}

		public ScriptMarkupLocation( HtmlTextWriterTag tag, LocationOffset offset, ScriptType scriptType )
		{
			Initialize( tag, offset, scriptType );
		}

		public ScriptMarkupLocation( HtmlTextWriterTag tag, LocationOffset offset, string url )
			:
			this( tag, offset, GetScriptType( url ) )
		{
		}

		protected void Initialize( HtmlTextWriterTag tag, LocationOffset offset, ScriptType scriptType )
		{
			HtmlTag = tag;
			HtmlTagOffset = offset;
			ScriptType = scriptType;
		}

		#region Public Properties

		public HtmlTextWriterTag HtmlTag
		{
			get
			{
				return _htmlTag;
			}
			set
			{
				_htmlTag = value;
			}
		}

		public LocationOffset HtmlTagOffset
		{
			get
			{
				return _htmlTagOffset;
			}
			set
			{
				_htmlTagOffset = value;
			}
		}

		public ScriptType ScriptType
		{
			get
			{
				return _scriptType;
			}
			set
			{
				_scriptType = value;
			}
		}

		#endregion Public Properties
		#region Public Methods

		/// <summary>
		/// Enum names joined with no separator: Head, AfterBeginTag and css give
		/// "HeadAfterBeginTagcss".
		/// </summary>
		public string GetLocationKey()
		{
			return HtmlTag.ToString() + HtmlTagOffset.ToString() + ScriptType.ToString();
		}
		
		
		/// <summary>
		/// For "scripts/app.js" the extension "js" is parsed, ignoring case, into ScriptType.js. An
		/// extension that names no ScriptType member makes Enum.Parse throw.
		/// </summary>
		public static ScriptType GetScriptType( string url )
		{
			// get the extension
			Type scriptTypeType = typeof( ScriptType );
			FileUtils fileUtils = new FileUtils();
			url = ( url != null ) ? ( url ) : ( string.Empty );
			string extension = fileUtils.GetExtension( url );
			// A URL with no extension throws ArgumentException. A resource URL names its file in
			// the query string, so the extension is read from the end of the whole URL.
			return ( ScriptType ) Enum.Parse ( scriptTypeType, extension, true );
		}

		/// <summary>
		/// Prints as the location key, the text that Select matches on.
		/// </summary>
		public override string ToString()
		{
			return GetLocationKey();
		}

		#endregion Public Methods

		#region Fields

		private HtmlTextWriterTag _htmlTag;
		private LocationOffset _htmlTagOffset;
		private ScriptType _scriptType;

		#endregion Fields 
	}
}
