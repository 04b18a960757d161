using System;
using System.Collections;
using System.Runtime.Serialization;


namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Provides a base implementation that extends System.Collections.Hashtable.
	/// </summary>
	[Serializable]
	public class DataSetLite : DataObject
	{
		#region Constructors

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		public DataSetLite()
			:
			base()
		{
		}

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		public DataSetLite( string name )
			:
			base( name )
		{
		}

		/// <summary>
		/// Initializes an instance of this class from serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		protected DataSetLite( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets all DataTableLites in this DataSetLite.
		/// </summary>
		public ICollection Tables
		{
			get
			{
				// The tables come back in Hashtable order, not in the order they were added.
				return Values ;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Creates a DataTableLite and adds the new object
		/// to this DataSetLite using the DataTableLite's ID
		/// as its key.
		/// </summary>
		/// <returns>The new DataTableLite that was created.</returns>
		public DataTableLite Add()
		{
			return Add( null );
		}

		/// <summary>
		/// Adds a DataTableLite to this DataSetLite.
		/// </summary>
		/// <param name="table">The DataTableLite to add.</param>
		public virtual DataTableLite Add( DataTableLite table )
		{
			// A null argument creates a new empty table, which is how the parameterless Add builds
			// one.
			table = ( table == null ) ? ( new DataTableLite() ) : ( table );
			// The key is the table's ID at the moment of adding; changing the ID later leaves the
			// table under its old key, and a second table with the same ID makes Hashtable throw.
			Add( table.ID, table );
			return table;
		}

		/// <summary>
		/// Adds a DataTable to the table collection of this DataSetLite.
		/// </summary>
		/// <param name="tableID">The key similar to the name for the DataTable.</param>
		/// <param name="table">The DataTable to add.</param>
		public override void Add( object tableID, object table )
		{
			base.Add( tableID, table );
		}

		#endregion Public Methods
	}
}
