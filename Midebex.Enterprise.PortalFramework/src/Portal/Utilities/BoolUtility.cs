using System;
using System.Web.SessionState ;

namespace Midebex.Enterprise.Portal.Utilities
{
	public class BoolUtility
	{
		/// <summary>
		/// Converts the boolString to its boolean value.  "TRUE" and "True" will be converted to true.  
		/// Anything else will be converted to false.
		/// </summary>
		/// <param name="boolString">The string to be converted.</param>
		public static bool GetBooleanValue( string boolString )
		{
			// Only a case-insensitive "true" gives true; surrounding spaces give false.
			if ( boolString == null || boolString == "" )
				return false ;
			else
				if ( bool.TrueString.ToLower() == boolString.ToLower() )
				return true ;
			else
				return false ;
		}
		public BoolUtility()
		{
		}
	}
}
