using System;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// GUID helper methods.
	/// </summary>
	public class GUIDUtils
	{
		/// <summary>
		/// This procedure generates a GUID and returns a 36-byte
		/// string representation of that GUID.
		/// </summary>
		/// <returns>Returns a GUID 36-bound as a string value</returns>
		public static string GUIDTo36ByteString () {
		
			Guid guid = Guid.NewGuid();
			// Default format: 32 hex digits and 4 hyphens, 36 characters in all, then uppercased.
			string returnValue = guid.ToString().ToUpper();

			return returnValue;
		}


	}

}
