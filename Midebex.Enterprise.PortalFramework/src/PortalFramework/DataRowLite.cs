using System;
using System.Runtime.Serialization;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Provides the base functionality for this library so that any object
	/// that logically represents a row of data, can extend this class to
	/// provide user specific data handling.
	/// </summary>
	[Serializable]
	public class DataRowLite : DataObject, IComparable
	{
		#region Constructors

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		/// <param name="table">The DataTableLite for this row.</param>
		public DataRowLite( DataTableLite table )
			:
			base()
		{
			if ( table == null )
			{
				// A row always needs its table, because ID reads the table's KeyColumn.
				throw new ArgumentNullException( typeof( DataTableLite ).FullName ) ;
			}
			_table = table ;
			// Called from the constructor, so overrides run before any subclass constructor body
			// and cannot rely on fields that body sets.
			SetDefaultValues();
		}

		/// <summary>
		/// Initializes an instance of this class from serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		protected DataRowLite( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
			_table = ( DataTableLite ) info.GetValue( "DataRowLite_Table", typeof( DataTableLite ) );
		}

		#endregion

		#region Private Fields
	

		private DataTableLite _table;

		#endregion Private Fields

		#region Public Properties

		/// <summary>
		/// Gets the DataTableLite for this row.
		/// </summary>
		public DataTableLite Table
		{
			get
			{
				return _table;
			}
		}
		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Gets the ID of this DataRowLite according to its table's KeyColumn.
		/// </summary>
		public override object ID
		{
			get
			{
				// The cast throws if KeyColumn holds a non-string value; with no key column the
				// row falls back to its generated ID.
				return ( ( string ) Table.KeyColumn == string.Empty ) ? ( base.ID ) : ( this[ Table.KeyColumn ] );
			}
		}

		/// <summary>
		/// A method for overriding purposes.  Default values relative to this
		/// DataRowLite type can be set here so that all subsequently added DataRowLites
		/// of this type can be initialized.  This method is called from the constructor.
		/// </summary>
		public virtual void SetDefaultValues()
		{
		}

		/// <summary>
		/// Default implementation calls String.CompareTo on the IDs.  Override this method to compare
		/// DataRowLites for any reason.
		/// </summary>
		/// <param name="obj">The object against which to compare.</param>
		/// <returns>The result of String.CompareTo on the string forms of both IDs.</returns>
		public virtual int CompareTo( object obj )
		{
			DataRowLite row = obj as DataRowLite;
			// A non-row argument compares against null, and any non-null string sorts after null,
			// so the result is positive.
			int result = ID.ToString().CompareTo( ( row == null ) ? ( null ) : ( row.ID.ToString() ) );
			return result;
		}

		/// <summary>
		/// Adds the table of this row to the serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "DataRowLite_Table", _table );
		}

		#endregion Public Methods
	}
}
