/*
 * Adds a group name to a markup location, so references of one type at one place can be split by
 * group. GetLocationGroupKey appends the group to the location key, matching
 * ClientScriptsRow.LocationGroupKey. Constructors without a group use the ScriptGroup default of a
 * new ClientScriptsRow, and every constructor stores a null group as an empty string. Placement
 * follows the same rules as ScriptMarkupLocation.
 */
using System.Web.UI;

using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
	public class ScriptMarkupLocationGroup : ScriptMarkupLocation
	{
		#region Constructors

		#region Not Overriding the Group
		public ScriptMarkupLocationGroup( ScriptType scriptType )
			:
			this( scriptType, ScriptGroupDefaultValue )
		{
		}

		public ScriptMarkupLocationGroup( string url )
			:
			this( url, ScriptGroupDefaultValue )
		{
		}

		public ScriptMarkupLocationGroup( ScriptType scriptType, bool atTopLocation )
			:
			this( scriptType, atTopLocation, ScriptGroupDefaultValue )
		{
		}

		public ScriptMarkupLocationGroup( string url, bool atTopLocation )
			:
			this( url, atTopLocation, ScriptGroupDefaultValue )
		{
		}
		#endregion Not Overriding the Group

		#region Overriding the Group
		/// <summary>
		/// Uses the base type rule: css at the head's start, any other type at the body's end.
		/// </summary>
		public ScriptMarkupLocationGroup( ScriptType scriptType, string group )
			:
			base( scriptType )
		{
			Group = ( group != null ) ? ( group ) : ( string.Empty );
		}

		public ScriptMarkupLocationGroup( string url, string group )
			:
			this( GetScriptType( url ), group )
		{
		}

		public ScriptMarkupLocationGroup( ScriptType scriptType, bool atTopLocation, string group )
			:
			this( ( atTopLocation ) ? ( HtmlTextWriterTag.Head ) : ( HtmlTextWriterTag.Body ), ( atTopLocation ) ? ( LocationOffset.AfterBeginTag ) : ( LocationOffset.BeforeEndTag ), scriptType, group )
		{
		}

		public ScriptMarkupLocationGroup( string url, bool atTopLocation, string group )
			:
			this( GetScriptType( url ), atTopLocation, group )
		{
		}

		#endregion Overriding the Group
		public ScriptMarkupLocationGroup( HtmlTextWriterTag tag, LocationOffset offset, ScriptType scriptType )
			:
			this( tag, offset, scriptType, ScriptGroupDefaultValue )
		{
		}

		public ScriptMarkupLocationGroup( HtmlTextWriterTag tag, LocationOffset offset, string url )
			:
			this( tag, offset, GetScriptType( url ), ScriptGroupDefaultValue )
		{
		}

		public ScriptMarkupLocationGroup( HtmlTextWriterTag tag, LocationOffset offset, string url, string group )
			:
			this( tag, offset, GetScriptType( url ), group )
		{
		}

		public ScriptMarkupLocationGroup( HtmlTextWriterTag tag, LocationOffset offset, ScriptType scriptType, string group )
			:
			base( tag, offset, scriptType )
		{
			Group = ( group != null ) ? ( group ) : ( string.Empty );
		
		}

		public ScriptMarkupLocationGroup( ScriptMarkupLocation location )
			:
			this( location, ScriptGroupDefaultValue )
		{
		}

		/// <summary>
		/// Copies tag, offset and type from an existing location; a null location throws
		/// NullReferenceException.
		/// </summary>
		public ScriptMarkupLocationGroup( ScriptMarkupLocation location, string group )
			:
			base( location.HtmlTag, location.HtmlTagOffset, location.ScriptType )
		{
			Group = ( group != null ) ? ( group ) : ( string.Empty );
		}

		#endregion Constructors

		#region Properties (1) 

		/// <summary>
		/// Unlike the constructors, the setter stores null as given.
		/// </summary>
		public string Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}

		#endregion Properties 

		#region Methods (2) 

		// Public Methods (2) 

		public string GetLocationGroupKey()
		{
			// Head, AfterBeginTag, css and group "Default" give "HeadAfterBeginTagcssDefault".
			return GetLocationKey() + Group;
		}

		public override string ToString()
		{
			return GetLocationGroupKey();
		}

		#endregion Methods 

		#region Fields

		private string _group;

		/// <summary>
		/// Read from a new row's defaults, so it follows ClientScriptsRow.SetDefaultValues
		/// ("Default") and a group left out here matches an unset row's ScriptGroup. Computed once,
		/// when the type is initialized.
		/// </summary>
		protected static readonly string ScriptGroupDefaultValue = (new ScriptFiles.ClientScriptsDataTable()).NewClientScriptsRow().ScriptGroup;


		#endregion Fields 
	}
}
