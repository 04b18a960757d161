using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Provides a base implementation that extends System.Collections.Hashtable.
	/// </summary>
	[Serializable]
	public class DataObject : System.Collections.Hashtable
	{
		#region Constructors

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		public DataObject()
			:
			base()
		{
			// Name starts as the runtime type name, so a subclass reports its own class name; the
			// string constructor sets ID, not Name.
			Name = GetType().Name;
		}

		/// <summary>
		/// Initializes and returns an instance of this class.
		/// </summary>
		/// <param name="id">Object ID.</param>
		public DataObject( string id )
			:
			this()
		{
			// Goes through the ID setter, so a null id throws ArgumentNullException and an empty
			// string throws ArgumentException.
			ID = id;
		}

		/// <summary>
		/// Initializes an instance of this class from serialized data.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		protected DataObject( SerializationInfo info, StreamingContext context )
			:
			base( info, context )
		{
			_id = info.GetValue( "DataObject_ID", typeof( object ) );
			_name = info.GetString( "DataObject_Name" );
		}

		#endregion

		#region Private Fields
		
		/// <summary>
		/// Holds the unique object id.
		/// </summary>
		private object _id = Guid.NewGuid().ToString();

		/// <summary>
		/// Holds the name of the object.
		/// </summary>
		private string _name = string.Empty;
		#endregion Private Fields

		#region Public Properties
	
		/// <summary>
		/// Gets/sets the unique ID of the object.
		/// </summary>
		public virtual object ID
		{
			get
			{
				return _id;
			}
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				// Only the empty string is refused; a whitespace string or any non-string object
				// is accepted as an ID.
				if ( value.Equals( string.Empty ) )
					throw new ArgumentException();

				_id = value;
			}
		}
		
		/// <summary>
		/// Gets/sets the display name for the object.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Returns a string representation of the ID, by calling ID.ToString().  Override this method if you want to recreate a 
		/// default representaion, by calling the base method, base.ToString().
		/// </summary>
		/// <returns>A string representing the ID.</returns>
		public override string ToString()
		{
			return ID.ToString();
		}

		/// <summary>
		/// Gets or sets an element by numeric index.
		/// </summary>
		/// <param name="index">The zero-based element's index number.</param>
		/// <returns>The element at the requested index.</returns>
		public virtual object this[ int index ]
		{
			get
			{
				// Only the upper bound is checked; a negative index finds no match and the getter
				// returns null while the setter does nothing.
				if ( index > Count - 1 )
				{
					throw new IndexOutOfRangeException( index.ToString() );
				}
				int i = 0;
				object value = null;
				// The position follows Hashtable enumeration order, which is not insertion order
				// and can shift after any add or remove.
				foreach ( DictionaryEntry entry in this )
				{
					if ( i++ == index )
					{
						value = entry.Value ;
					}
				}
				return value;
			}
			set
			{
				if ( index > Count - 1 )
				{
					throw new IndexOutOfRangeException( index.ToString() );
				}
				int i = 0;
				object key = null;
				foreach ( DictionaryEntry entry in this )
				{
					if ( i++ == index )
					{
						key = entry.Key ;
					}
				}
				if ( key != null )
				{
					// Replaces the value under the key found at that position and keeps the key,
					// so the entry count stays the same.
					this[ key ] = value ;
				}
			}
		}

		/// <summary>
		/// Adds the ID and Name to the serialized data along with the table contents.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Serialization stream context.</param>
		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( "DataObject_ID", _id, typeof( object ) );
			info.AddValue( "DataObject_Name", _name );
		}

		#endregion Public Methods
	}
}
