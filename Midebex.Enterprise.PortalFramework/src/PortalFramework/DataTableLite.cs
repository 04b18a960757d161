using System;
using System.Collections;
using System.Runtime.Serialization;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// A public class to provide the basic functionality of this library.
	/// </summary>
	[Serializable]
	public class DataTableLite : DataObject
	{
		#region Constructors

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		public DataTableLite()
			:
			base()
		{
		}

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		public DataTableLite( string name )
			:
			base( name )
		{
		}

		/// <summary>
		/// Initializes an instance of this class from serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		protected DataTableLite( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
			columns = ( ArrayList ) info.GetValue( "DataTableLite_Columns", typeof( ArrayList ) );
			keyColumn = info.GetValue( "DataTableLite_KeyColumn", typeof( object ) );
			rowType = ( Type ) info.GetValue( "DataTableLite_RowType", typeof( Type ) );
		}

		#endregion

		#region Private Fields
	
		/// <summary>
		/// Holds the table columns.
		/// </summary>
		private ArrayList columns  = new ArrayList();
	
		/// <summary>
		/// Holds the column name to use as key for each row in this table.
		/// </summary>
		protected object keyColumn = string.Empty;

		/// <summary>
		/// Holds the type of DataRowLite for this DataTableLite.
		/// </summary>
		private Type rowType = typeof( DataRowLite );
		#endregion Private Fields

		#region Public Properties

		/// <summary>
		/// Gets the columns of this table.
		/// </summary>
		public ArrayList Columns
		{
			get
			{
				return columns;
			}
		}

		/// <summary>
		/// Gets/sets the column that to use as the KeyColumn.
		/// Setting the KeyColumn property to a null value will
		/// set the KeyColumn to the default which is String.Empty.
		/// </summary>
		public object KeyColumn
		{
			get
			{
				return keyColumn;
			}
			set
			{
				// Null resets the key column to the default, but only if the columns list holds an
				// empty string; otherwise the Contains check below throws.
				if ( value == null )
					value = string.Empty;

				// Throw an exception if the column name does not exist.
				if ( !Columns.Contains( value ) )
					throw new ArgumentException( value.ToString() );

				// Throw an exception if rows have been set already.
				if ( Rows.Count > 0 )
					throw new ArgumentException( "Please set this column before adding rows." );

				// Only allowed while the table is still empty, because existing rows are stored
				// under keys taken from the old key column.
				keyColumn = value;
			}
		}

		/// <summary>
		/// Gets/sets the Type for the DataRowLite of this DataTableLite.
		/// </summary>
		public Type RowType
		{
			get
			{
				return rowType;
			}
			set
			{
				// A null type falls back to DataRowLite, so RowType is never null.
				rowType = (value == null) ? typeof( DataRowLite ) : value;
			}
		}

		/// <summary>
		/// Gets all DataRowLites in this DataTableLite.
		/// </summary>
		public ICollection Rows
		{
			get
			{
				return Values;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Adds a row using a key to this DataTableLite.
		/// </summary>
		/// <param name="rowID">The unique row ID.</param>
		/// <param name="row">The row object to add to the table.</param>
		public override void Add( object rowID, object row )
		{
			if ( row == null )
				throw new ArgumentNullException( RowType.FullName );

			// The exact type is required; a subclass of RowType is refused, because Select builds
			// arrays of RowType and casts the rows into them.
			if ( row.GetType() != RowType )
				throw new ArgumentException( RowType.FullName );

			base.Add( rowID, row );
		}

		/// <summary>
		/// Adds a row of data to this table, taking the row's data to add from the given row.
		/// </summary>
		/// <param name="row">The row to add.</param>
		/// <returns>The DataRowLite that was added.</returns>
		public DataRowLite AddRow( DataRowLite row )
		{
			// The row is stored under its ID as it reads now; changing the key column value
			// afterwards does not move the row to a new key.
			Add( row.ID, row );
			return row;
		}

		/// <summary>
		/// Creates an empty row, given the current DataTableLite's RowType.
		/// </summary>
		/// <returns>An empty row.</returns>
		public virtual DataRowLite NewRow()
		{
			// Subclasses override this so the row type matches RowType; otherwise Add would refuse
			// the returned row.
			return new DataRowLite( this );
		}

		/// <summary>
		/// Takes a collection of DataRowLite objects to add to this table.
		/// </summary>
		/// <param name="rows">A collection of DataRowLite objects to add to this DataTableLite.</param>
		public void AddRows( ICollection rows )
		{
			// Null or empty input does nothing; a row that fails partway through leaves the rows
			// before it already added.
			if ( rows == null || rows.Count <= 0 )
				return;

			foreach ( DataRowLite row in rows )
			{
				AddRow( row );
			}
		}

		/// <summary>
		/// Takes an array of DataRowLite objects to add to this table.
		/// </summary>
		/// <param name="rows">A collection of DataRowLite objects to add to this DataTableLite.</param>
		public void AddRows( params DataRowLite[] rows )
		{
			if ( rows == null || rows.Length <= 0 )
				return;

			foreach ( DataRowLite row in rows )
			{
				AddRow( row );
			}
		}

		/// <summary>
		/// Returns an array of the DataRowLites in this DataTableLite object.
		/// </summary>
		/// <returns>An array of the DataRowLites in this DataTableLite object.</returns>
		public DataRowLite[] Select()
		{
			return Select( null );
		}

		/// <summary>
		/// Returns an array of the DataRowLites in this DataTableLite object.
		/// </summary>
		/// <param name="selector">The method for filtering the rows.</param>
		/// <returns>An array of DataRowLites in this DataTableLite object, fitlered by the
		/// given selector if it exists.</returns>
		public DataRowLite[] Select( DataRowLiteSelector selector )
		{
			// Select into this array.
			DataRowLite[] result = (DataRowLite[])Array.CreateInstance( RowType, Rows.Count );
			// The buffer is sized to every row and then trimmed below, so the returned array is
			// exactly resultCount long and of type RowType[].
			int resultCount = 0;
			// Get the selected rows.
			foreach ( DataRowLite row in Rows )
			{
				bool selected = ( selector == null ) || selector( row ) ;
				if ( selected )
				{
					// Add the selected row to our array.
					result[ resultCount++ ] = row ;
				}
			}
			// Make a copy of the result with just the selected rows.
			Array finalResult = Array.CreateInstance( RowType, resultCount );
			Array.Copy( result, finalResult, resultCount );
			// Convert the array to its concrete type.
			return (DataRowLite[])finalResult;
		}

		/// <summary>
		/// Returns an array of the selected values of the given column name
		/// for DataRowLites contained in this DataTableLite.
		/// </summary>
		/// <param name="selector">The selector for filtering the DataRowLites
		/// returned by this method.</param>
		/// <param name="columnName">The name of the column to get values from.</param>
		/// <returns>An array of the values from the selected DataRowLites for the given column name.</returns>
		public object[] Select( DataRowLiteSelector selector, string columnName )
		{
			// The short overloads drop null and empty values and convert each value to string.
			return Select( selector, Rows, columnName, true, typeof( string ) );
		}

		/// <summary>
		/// Returns an array of the selected values of the given column name
		/// for DataRowLites contained in the given collection of rows.
		/// </summary>
		/// <param name="selector">The selector for filtering the DataRowLites
		/// returned by this method.</param>
		/// <param name="rows">The collection rows to from which to get their values for the given column name.</param>
		/// <param name="columnName">The name of the column to get values from.</param>
		/// <returns>An array of the values from the selected DataRowLites for the given column name.</returns>
		public object[] Select( DataRowLiteSelector selector, ICollection rows, string columnName )
		{
			return Select( selector, rows, columnName, true, typeof( string ) );
		}

		/// <summary>
		/// Returns an array of the selected values of the given column name
		/// for DataRowLites contained in this DataTableLite.
		/// </summary>
		/// <param name="selector">The selector for filtering the DataRowLites
		/// returned by this method.</param>
		/// <param name="columnName">The name of the column to get values from.</param>
		/// <param name="removeNullOrEmptyValues">Whether null or empty values are left out.</param>
		/// <param name="elementType">The type of array to return.</param>
		/// <returns>An array of the values from the selected DataRowLites for the given column name.</returns>
		public object[] Select( DataRowLiteSelector selector, string columnName, bool removeNullOrEmptyValues, Type elementType )
		{
			return Select( selector, Rows, columnName, removeNullOrEmptyValues, elementType );
		}

		/// <summary>
		/// Returns an array of the selected values of the given column name
		/// for DataRowLites contained in the given collection of rows.
		/// </summary>
		/// <param name="selector">The selector for filtering the DataRowLites
		/// returned by this method.</param>
		/// <param name="rows">The collection rows to from which to get their values for the given column name.</param>
		/// <param name="columnName">The name of the column to get values from.</param>
		/// <param name="removeNullOrEmptyValues">Whether null or empty values are left out.</param>
		/// <param name="elementType">The type of array to return.</param>
		/// <returns>An array of the values from the selected DataRowLites for the given column name.</returns>
		public object[] Select( DataRowLiteSelector selector, ICollection rows, string columnName, bool removeNullOrEmptyValues, Type elementType )
		{
			// With null or no rows the result is an empty object[] rather than an array of
			// elementType.
			object[] result = new object[0];
			if ( rows == null || rows.Count <= 0 )
				return result;

			// Resize the buffer to the number of rows we select.
			Array buffer = Array.CreateInstance( elementType, rows.Count );
			int index = 0;
			// Get the selected rows.
			foreach ( DataRowLite row in rows )
			{
				bool selected = ( selector == null ) || selector( row );
				if ( selected )
				{
					object value = row[ columnName ];
					// A value counts as empty when its ToString() has zero length.
					bool wantedValue = !removeNullOrEmptyValues || ( value != null && value.ToString().Length > 0 );
					// Add the unique columnName value to our array.
					if ( wantedValue )
					{
						// Cast the value to the elementType.
						if ( elementType != null )
							value = Convert.ChangeType( value, elementType );

						// If value does not already exist in our array, add it.
						if ( Array.IndexOf( buffer, value, 0, index ) < 0 )
						{
							buffer.SetValue( value, index++ );
						}
					}
				}
			}
		
			// Resze the result to the number of selected rows.
			Array finalResult = Array.CreateInstance( elementType.IsValueType ? typeof( object ) : elementType, index );
			Array.Copy( buffer, finalResult, index );

			// A value type such as int is returned boxed in an object[], so the cast below holds.
			return result = (object[])finalResult;
		}

		/// <summary>
		/// Adds the columns, the key column and the row type to the serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "DataTableLite_Columns", columns );
			info.AddValue( "DataTableLite_KeyColumn", keyColumn, typeof( object ) );
			info.AddValue( "DataTableLite_RowType", rowType );
		}

		#endregion Public Methods
	}
}
