using System;
using System.Web;
using System.Text;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Helpers for cleaning up input values.
	/// </summary>
	public class DataScrubbingServices
	{
		/// <summary>
		/// Returns an empty string if the argument can not be 
		/// identified as a pure positive integer.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
        public static string GetPositiveNonZeroIntegerString (string x) {
	        if (x == null) {
		        return "";
	        }
	        x = x.Trim();
	        StringBuilder sb = new StringBuilder();
	        for (int i=0; i<x.Length; i++) {
		        char c = x[i];
		        // char.IsDigit also accepts non-ASCII decimal digits, which pass through
		        // unchanged.
		        if (char.IsDigit(c)) {
			        sb.Append(c);
		        }
		        else {
			        // A single non-digit, including an inner space or a sign, rejects the whole
			        // value.
			        return "";
		        }
	        }
	        if (sb.Length == 0) {
		        return "";
	        }

	        // Leading zeros are removed; for example, " 0042 " gives "42".
	        string s = Midebex.Enterprise.Portal.Utilities.StringUtility.TrimLeading(sb.ToString(), "0");

			return s;
		}

		/// <summary>
		/// Null gives "", and whitespace-only input also trims to "", so the result can be empty.
		/// </summary>
		public static string GetNonEmptyTrimmedString (string field) {
			if (field == null) {
				return "";
			}
			return field.Trim();
		}

		/// <summary>
		/// Returns true if fieldValue is not "  " or null.
		/// i.e. a real value is found.  Does not use regular
		/// expressions.
		/// </summary>
		/// <param name="fieldValue"></param>
		/// <returns></returns>
		public static bool IsNonNullAndNonEmptyField (string fieldValue) {
			if (fieldValue == null) {
				return false;
			}
			if (fieldValue.Trim().Length == 0) {
				return false;
			}
			return true;
		}

	}

}
