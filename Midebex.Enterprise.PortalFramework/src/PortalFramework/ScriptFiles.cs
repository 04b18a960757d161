/*
 * Holds a page's client script and stylesheet references in two keyed tables. One holds script
 * rows with a sequence, an identifying key, a URL, a group and a markup placement; the other holds
 * relative URLs excluded from consolidation. Each table takes its type name as its ID, and
 * DataSetLite.Add keys it by that ID, which is how the typed properties find it again. Rows are
 * keyed in their table by their computed ID, so key columns must be set before a row is added. The
 * Select overloads filter script rows by placement, or by placement and group.
 */
using System ;
using System.Collections.Specialized ;
using System.Web.UI ;

using Midebex.Enterprise.PortalFramework ;
using Midebex.Enterprise.Security.Solutions.Authentication;
using Midebex.Enterprise.Portal.Utilities;


namespace Midebex.Enterprise.PortalFramework
{
	public class ScriptFiles : DataSetLite
	{

		#region Constructors

		/// <summary>
		/// The name becomes the set's ID through the DataObject constructor chain; with no name
		/// given it is this type's name.
		/// </summary>
		public ScriptFiles()
			:
			this( typeof( ScriptFiles ).Name )
		{
		}

		public ScriptFiles( string name )
			:
			base( name )
		{
			// Each table's ID is its type name, and DataSetLite.Add keys it by that ID, so the two
			// properties below can look the tables up by type name.
			Add( new ClientScriptsDataTable() );
			Add( new ScriptsExcludedFromConsolidationDataTable() );
		}

		#endregion Constructors

		#region Public Properties

		public ClientScriptsDataTable ClientScripts
		{
			get
			{
				// Hashtable lookup by type name; gives null if the entry is missing or holds
				// another type.
				return this[ typeof( ClientScriptsDataTable ).Name ] as ClientScriptsDataTable;
			}
		}

		public ScriptsExcludedFromConsolidationDataTable ScriptsExcludedFromConsolidation
		{
			get
			{
				return this[ typeof( ScriptsExcludedFromConsolidationDataTable ).Name ] as ScriptsExcludedFromConsolidationDataTable;
			}
		}
		#endregion Public Properties

		#region Nested Types

		/// <summary>
		/// Table of ClientScriptsRow objects, each stored under KeyTypeName followed by
		/// KeyIdOrName.
		/// </summary>
		public class ClientScriptsDataTable : DataTableLite
		{
			#region Constructors

			public ClientScriptsDataTable()
				:
				this( typeof( ClientScriptsDataTable ).Name )
			{
			}

			/// <summary>
			/// RowType makes DataTableLite.Add reject any row whose exact runtime type is not
			/// ClientScriptsRow, and it is the element type of arrays built by Select(). The
			/// columns are the enum names in declaration order.
			/// </summary>
			public ClientScriptsDataTable( string name )
				:
				base( name )
			{
				// Set the name of the type created by this table.
				RowType = typeof( ClientScriptsRow );

				// Initialize the columns.
				Columns.AddRange( Enum.GetNames( typeof( ClientScriptsRow.ColumnName ) ) );
			}

			#endregion Constructors

			/// <summary>
			/// The row keeps a reference to this table and gets its defaults from SetDefaultValues,
			/// but it is not stored until AddClientScriptsRow is called.
			/// </summary>
			public override DataRowLite NewRow()
			{
				return new ClientScriptsRow( this );
			}

			/// <summary>
			/// Stores the row under its ID at the time of the call, so KeyTypeName and KeyIdOrName
			/// must be final first; changing them later leaves the row under its old key. A second
			/// row with the same ID makes Hashtable.Add throw ArgumentException.
			/// </summary>
			public ClientScriptsRow AddClientScriptsRow( ClientScriptsRow row )
			{
				return AddRow( row ) as ClientScriptsRow;
			}

			public ClientScriptsRow NewClientScriptsRow()
			{
				return NewRow() as ClientScriptsRow;
			}

			/// <summary>
			/// Builds the key the same way as ClientScriptsRow.ID, with null parts read as empty:
			/// "Page" and "menu" give "Pagemenu". Only the joined text counts, so ("Pa", "gemenu")
			/// finds the same row. Returns null when no row has the key.
			/// </summary>
			public ClientScriptsRow FindByKeyTypeNameKeyIdOrName( string keyTypeName, string keyIdOrName )
			{
				string key = ( keyTypeName == null ? string.Empty : keyTypeName ) + ( keyIdOrName == null ? string.Empty : keyIdOrName );
				return this[ key ] as ClientScriptsRow;
			}
			
			/// <summary>
			/// Select() builds its array with Array.CreateInstance over RowType, so the cast to
			/// ClientScriptsRow[] holds.
			/// </summary>
			public ClientScriptsRowList Select( bool isMatching, params ScriptMarkupLocation[] locations )
			{
				return Select( isMatching, ( ClientScriptsRow[] ) Select(), locations );
			}

			/// <summary>
			/// With isMatching true, keeps rows whose LocationKey is among the given locations'
			/// keys; with false, keeps the other rows. The list is sorted before it is returned.
			/// </summary>
			public ClientScriptsRowList Select( bool isMatching, ClientScriptsRow[] rows, params ScriptMarkupLocation[] locations )
			{
				ClientScriptsRowList selected = new ClientScriptsRowList();
				if ( rows == null || rows.Length <= 0 )
					return selected;
				
				// With no locations the key set is empty: isMatching true returns nothing, false
				// returns every row.
				locations = ( locations == null ? new ScriptMarkupLocation[ 0 ] : locations );

				// Duplicate keys are dropped, so repeating a location does not change the result.
				StringCollection locationKeys = new StringCollection();
				foreach ( ScriptMarkupLocation location in locations )
				{
					string locationKey = location.GetLocationKey();
					if ( !locationKeys.Contains( locationKey ) )
						locationKeys.Add( locationKey );
				}
				
				foreach ( ClientScriptsRow row in rows )
				{
					bool isMatchingLocation = locationKeys.Contains( row.LocationKey ) ;
					// True exactly when isMatching equals isMatchingLocation.
					if ( ( isMatching && isMatchingLocation != false ) || ( !isMatching && !isMatchingLocation ) )
						selected.Add( row );
				}

				selected.Sort();
				return selected;
			}

			public ClientScriptsRowList Select( bool isMatching, params ScriptMarkupLocationGroup[] locationGroups )
			{
				return Select( isMatching, ( ClientScriptsRow[] ) Select(), locationGroups );
			}

			/// <summary>
			/// Same filter as the location overload, but it compares LocationGroupKey, which also
			/// includes ScriptGroup. A group of Body, BeforeEndTag, js and "Default" matches rows
			/// keyed "BodyBeforeEndTagjsDefault".
			/// </summary>
			public ClientScriptsRowList Select( bool isMatching, ClientScriptsRow[] rows, params ScriptMarkupLocationGroup[] locationGroups )
			{
				ClientScriptsRowList selected = new ClientScriptsRowList();
				if ( rows == null || rows.Length <= 0 )
					return selected;
				
				locationGroups = ( locationGroups == null ? new ScriptMarkupLocationGroup[ 0 ] : locationGroups );

				StringCollection locationKeys = new StringCollection();
				foreach ( ScriptMarkupLocationGroup locationGroup in locationGroups )
				{
					string locationKey = locationGroup.GetLocationGroupKey();
					if ( !locationKeys.Contains( locationKey ) )
						locationKeys.Add( locationKey );
				}
				
				foreach ( ClientScriptsRow row in rows )
				{
					bool isMatchingLocationGroup = locationKeys.Contains( row.LocationGroupKey );
					if ( ( isMatching && isMatchingLocationGroup != false ) || ( !isMatching && !isMatchingLocationGroup ) )
						selected.Add( row );
				}

				selected.Sort();
				return selected;
			}

		}

		/// <summary>
		/// Script reference row whose stored values live in the underlying hashtable under the
		/// ColumnName names; LocationKey and LocationGroupKey are computed from other columns and
		/// never stored.
		/// </summary>
		public class ClientScriptsRow : DataRowLite
		{
			#region Constructors

			public ClientScriptsRow( ClientScriptsDataTable table )
				:
				base( table )
			{
			}

			#endregion Constructors

			#region Public Properties
			/// <summary>
			/// Declaration order defines the index used by this[int]: 0 is Sequence, 3 is Url and 9
			/// is LocationGroupKey.
			/// </summary>
			public enum ColumnName
			{
				Sequence, KeyTypeName, KeyIdOrName, Url, ScriptGroup, LocationKey, ScriptType, LocationTag, LocationOffset, LocationGroupKey
			}

			/// <summary>
			/// Runs from the DataRowLite constructor, so every stored column has a value before any
			/// typed getter unboxes it.
			/// </summary>
			public override void SetDefaultValues()
			{
				Sequence = 1;
				KeyTypeName = string.Empty;
				KeyIdOrName = string.Empty;
				Url = string.Empty;
				ScriptGroup = "Default";			
				ScriptType = ScriptType.js;
				LocationTag = HtmlTextWriterTag.Body;
				LocationOffset = LocationOffset.BeforeEndTag;
			}

			/// <summary>
			/// Reads of the two computed column names return the calculated keys. Writes to them
			/// are ignored, so no stored value can go stale against the other columns.
			/// </summary>
			public override object this[ object key ]
			{
				get
				{
					return ( key.Equals( ( ( ColumnName ) ColumnName.LocationKey ).ToString() ) ) ? ( LocationKey ) :
						( key.Equals( ( ( ColumnName ) ColumnName.LocationGroupKey ).ToString() ) ) ? ( LocationGroupKey ) :
						( base[ key ] );
				}
				set
				{
					if ( key.Equals( ( ( ColumnName ) ColumnName.LocationKey ).ToString() ) ||
						( key.Equals( ( ( ColumnName ) ColumnName.LocationGroupKey ).ToString() ) ) )
						return;

					base[ key ] = value;
				}
			}

			/// <summary>
			/// Replaces DataObject's enumeration-order lookup: the index is cast to ColumnName, so
			/// it follows the enum order rather than the hashtable order.
			/// </summary>
			public override object this[ int index ]
			{
				get
				{
					return this[ ( ColumnName ) index ];
				}
				set
				{
					this[ ( ColumnName ) index ] = value;
				}
			}

			/// <summary>
			/// Typed entry point that routes the computed columns to their properties and stores or
			/// reads the rest under the enum name.
			/// </summary>
			public object this[ ColumnName column ]
			{
				get
				{
					switch ( column )
					{
						case ColumnName.LocationKey:
							return LocationKey;
						case ColumnName.LocationGroupKey:
							return LocationGroupKey;
						default:
							return base[ column.ToString() ];
					}
				}
				set
				{
					switch ( column )
					{
						case ColumnName.LocationKey:
						case ColumnName.LocationGroupKey:
							break;
						default:
							base[ column.ToString() ] = value ;
							break;
					}
				}
			}

			/// <summary>
			/// Same text that FindByKeyTypeNameKeyIdOrName builds, and the key AddRow stores the
			/// row under.
			/// </summary>
			public override object ID
			{
				get
				{
					return KeyTypeName + KeyIdOrName;
				}
			}
			#region Columns

			/// <summary>
			/// Unboxes the stored value, so anything other than a boxed int under Sequence makes
			/// the getter throw InvalidCastException.
			/// </summary>
			public int Sequence
			{
				get
				{
					return ( int ) this[ ColumnName.Sequence.ToString() ];
				}
				set
				{
					this[ ColumnName.Sequence.ToString() ] = value;
				}
			}
			
			/// <summary>
			/// Null is stored as empty, matching the null handling in FindByKeyTypeNameKeyIdOrName.
			/// </summary>
			public string KeyTypeName
			{
				get
				{
					return this[ ColumnName.KeyTypeName.ToString() ] as string;
				}
				set
				{
					this[ ColumnName.KeyTypeName.ToString() ] = ( value == null ) ? ( string.Empty ) : ( value );
				}
			}
			
			public string KeyIdOrName
			{
				get
				{
					return this[ ColumnName.KeyIdOrName.ToString() ] as string;
				}
				set
				{
					this[ ColumnName.KeyIdOrName.ToString() ] = ( value == null ) ? ( string.Empty ) : ( value );
				}
			}
			
			public string Url
			{
				get
				{
					return this[ ColumnName.Url.ToString() ] as string;
				}
				set
				{
					this[ ColumnName.Url.ToString() ] = ( value == null ) ? ( string.Empty ) : ( value );
				}
			}

			public string ScriptGroup
			{
				get
				{
					return this[ ColumnName.ScriptGroup.ToString() ] as string;
				}
				set
				{
					this[ ColumnName.ScriptGroup.ToString() ] = ( value == null ) ? ( string.Empty ) : ( value );
				}
			}

			/// <summary>
			/// Unboxed from the stored enum value, like LocationTag and LocationOffset; all three
			/// feed LocationKey.
			/// </summary>
			public ScriptType ScriptType
			{
				get
				{
					return ( ScriptType ) this[ ColumnName.ScriptType.ToString() ];
				}
				set
				{
					this[ ColumnName.ScriptType.ToString() ] = value;
				}
			}

			public HtmlTextWriterTag LocationTag
			{
				get
				{
					return ( HtmlTextWriterTag ) this[ ColumnName.LocationTag.ToString() ];
				}
				set
				{
					this[ ColumnName.LocationTag.ToString() ] = value;
				}
			}

			public LocationOffset LocationOffset
			{
				get
				{
					return ( LocationOffset ) this[ ColumnName.LocationOffset.ToString() ];
				}
				set
				{
					this[ ColumnName.LocationOffset.ToString() ] = value;
				}
			}

			// calculated values
			public string LocationKey
			{
				get
				{
					// Built in the same order as ScriptMarkupLocation.GetLocationKey, so Select
					// can compare the two; the defaults give "BodyBeforeEndTagjs".
					return LocationTag.ToString() + LocationOffset.ToString() + ScriptType.ToString();
				}
			}

			public string LocationGroupKey
			{
				get
				{
					// Matches the format of ScriptMarkupLocationGroup.GetLocationGroupKey; with
					// the defaults it is "BodyBeforeEndTagjsDefault".
					return LocationTag.ToString() + LocationOffset.ToString() + ScriptType.ToString() + ScriptGroup;
				}
			}
			#endregion Columns
			/// <summary>
			/// Orders by Sequence: 1 against 3 gives -1. A null or non-ClientScriptsRow argument is
			/// compared as int.MinValue, so the result is never negative.
			/// </summary>
			public override int CompareTo( object obj )
			{
				ClientScriptsRow row = obj as ClientScriptsRow;
				int result = this.Sequence;
				return result.CompareTo( row == null ? ( int.MinValue ) : ( row.Sequence ) );
			}
			#endregion Public Properties
		}

		/// <summary>
		/// Table of relative URLs, each row keyed by its RelativeUrl.
		/// </summary>
		public class ScriptsExcludedFromConsolidationDataTable : DataTableLite
		{
			#region Constructors

			public ScriptsExcludedFromConsolidationDataTable()
				:
				this( typeof( ScriptsExcludedFromConsolidationDataTable ).Name )
			{
			}

			public ScriptsExcludedFromConsolidationDataTable( string name )
				:
				base( name )
			{
				// Set the name of the type created by this table.
				RowType = typeof( ScriptsExcludedFromConsolidationRow );

				// Initialize the columns.
				Columns.AddRange( Enum.GetNames( typeof( ScriptsExcludedFromConsolidationRow.ColumnName ) ) );
			}

			#endregion Constructors

			public override DataRowLite NewRow()
			{
				return new ScriptsExcludedFromConsolidationRow( this );
			}

			public ScriptsExcludedFromConsolidationRow AddScriptsExcludedFromConsolidationRow( ScriptsExcludedFromConsolidationRow row )
			{
				return AddRow( row ) as ScriptsExcludedFromConsolidationRow;
			}

			public ScriptsExcludedFromConsolidationRow NewScriptsExcludedFromConsolidationRow()
			{
				return NewRow() as ScriptsExcludedFromConsolidationRow;
			}

			/// <summary>
			/// The row's ID is its RelativeUrl, so the URL is the key and must match exactly, case
			/// included. A null URL makes the Hashtable lookup throw ArgumentNullException.
			/// </summary>
			public ScriptsExcludedFromConsolidationRow FindByRelativeUrl( string relativeUrl )
			{
				return this[ relativeUrl ] as ScriptsExcludedFromConsolidationRow;
			}
		}

		public class ScriptsExcludedFromConsolidationRow : DataRowLite
		{
			#region Constructors

			public ScriptsExcludedFromConsolidationRow( ScriptsExcludedFromConsolidationDataTable table )
				:
				base( table )
			{
			}

			#endregion Constructors

			#region Public Properties

			public enum ColumnName
			{
				RelativeUrl
			}

			/// <summary>
			/// Runs from the base constructor, so a new row's ID is an empty string until
			/// RelativeUrl is set.
			/// </summary>
			public override void SetDefaultValues()
			{
				RelativeUrl = string.Empty;
			}

			public override object ID
			{
				get
				{
					return RelativeUrl;
				}
			}
			#region Columns

			public string RelativeUrl
			{
				get
				{
					return this[ ColumnName.RelativeUrl.ToString() ] as string;
				}
				set
				{
					this[ ColumnName.RelativeUrl.ToString() ] = ( value == null ) ? ( string.Empty ) : ( value );
				}
			}
			#endregion Columns
			#endregion Public Properties
		}

		#endregion Nested Types
	}
}
