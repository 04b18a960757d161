namespace Midebex.Enterprise.Portal.Utilities
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Web;

	/// <summary>
	/// A collection of <see langword="static"/> functions that perform 
	/// common functions on <see cref="System.String"/> objects.
	/// </summary>
	[ComVisible(false)]
	public class StringUtility {
		
		/// <summary>
		/// Counts the number of times that a substring appears within a string
		/// </summary>
		/// <param name="s"></param>
		/// <param name="substringToCount"></param>
		/// <returns></returns>
		public static int CountOccurrences(string s, string substringToCount)
		{
			int count = 0;
			int startIndex = 0;
			// After each match, the search resumes one character later, so overlapping matches
			// count: "aaa" with "aa" gives 2. s must not be null.
			int pos = s.IndexOf(substringToCount, startIndex); 
			while (-1 != pos)
			{
				count++;
				startIndex = pos + 1;
				pos = s.IndexOf(substringToCount, startIndex); 
			}
			return count;
		}

        /// <summary>
        /// HtmlEncodeLikeDotNet4 encodes the string passed making sure the output conforms to
        /// the standard encoding processed by the .net version 4 HttpUtiltiy.HtmlEncode statement
        /// </summary>
        /// <param name="stringToEncode"></param>
        /// <returns></returns>
        public static string HtmlEncodeLikeDotnet4(string stringToEncode)
        {
            // Adds "&#39;" for apostrophes. Null input comes back as null.
            if (System.Web.HttpUtility.HtmlEncode(stringToEncode) != null)
            {
                return System.Web.HttpUtility.HtmlEncode(stringToEncode).Replace("'", "&#39;");
            }

            return System.Web.HttpUtility.HtmlEncode(stringToEncode);
        }

		/// <summary>
		/// Null comes back unchanged, and an equal-length string is unchanged. PrePad("7", '0', 3)
		/// gives "007". A longer string throws.
		/// </summary>
		public static string PrePad(string s, char padChar, int len)
		{
			if (null == s)
			{
				return s;
			}
			if (s.Length <= len)
			{
				while(s.Length < len)
				{
					s = padChar + s;
				}
			}
			else
			{
				throw new Exception("Logical error, string length is greater than " + len);
			}

			return s;		
		}

		/// <summary>
		/// The whole pad string is appended each time, so a multi-character pad can overshoot:
		/// ("ab", "xy", 3) gives "abxy".
		/// </summary>
		public static string PostPad(string s, string padChar, int len)
		{
			if (null == s)
			{
				return s;
			}
			if (s.Length <= len)
			{
				while(s.Length < len)
				{
					s += padChar;
				}
			}
			else
			{
				throw new Exception("Logical error, string length is greater than " + len);
			}

			return s;		
		}

		public static string PostPad(string s, char padChar, int len)
		{
			return PostPad(s, padChar.ToString(), len);
		}

		public static string TrimLeading(string s, string leading)
		{
			if (null == s)
			{
				return s;
			}

			// At most one leading occurrence is removed.
			if (s.StartsWith(leading))
			{
				s = s.Substring(leading.Length);
			}

			return s;
		}

		public static string TrimTrailing(string s, string trailing)
		{
			if (null == s)
			{
				return s;
			}

			// At most one trailing occurrence is removed.
			if (s.EndsWith(trailing))
			{
				s = s.Substring(0, s.Length - trailing.Length);
			}
			return s;
		}

		public static StringBuilder TrimTrailing(StringBuilder builder, char trailing)
		{
			if (null == builder)
			{
				return builder;
			}

			// At most one trailing character is removed. An empty builder is returned unchanged.
			if (builder.Length > 0 && builder[builder.Length-1].Equals(trailing))
			{
				builder.Remove(builder.Length-1, 1);
			}
			return builder;
		}

		public static string TrimSurrounding(string s, string leading, string trailing)
		{
			s = TrimLeading(s, leading);
			s = TrimTrailing(s, trailing);
			return s;
		}

		public static bool IsNullOrBlank(string s)
		{
			// A string of only whitespace does not count as blank.
			return ((null == s) || (0 == s.Length));
		}

		public static string Repeat(string s, int count)
		{
			// Zero or a negative count gives an empty string.
			if (count < 1)
			{
				return string.Empty;
			}

			string newStr = string.Empty;

			for (int i = 0; i < count; i++)
			{
				newStr += s;
			}

			return newStr;
		}

		/// <summary>
		/// Performs a case-insensitive search in <paramref name="s"/> of
		/// <paramref name="match"/> -  starting the search at the first
		/// character of <paramref name="s"/>.
		/// </summary>
		/// <param name="s">string to search within</param>
		/// <param name="match">Pattern string to search for</param>
		/// <returns>position of pattern if found or -1 if pattern not found</returns>

		public static int IndexOfIgnoringCase(string s, string match)
		{
			CIBMSearcher cibm = new CIBMSearcher(match, false);
			int retVal = cibm.Search(s, 0);
			return retVal;
		}
	}

	/// <summary>
	/// Used to do a case-insensitive Boyer-Moore text search
	/// </summary>
	internal class CIBMSearcher : BMSearcher
	{
		/// <summary>
		/// Constructs a new search object that is case insensitive
		/// or can be case sensitive based on the boolean input
		/// </summary>
		public CIBMSearcher(string Pattern, bool CaseSensitive)
			: base(Pattern)
		{
			// Each pattern character's shift array is also registered under its other case. A
			// character with no other case adds the same key twice, and Add ignores the repeat.
			if (CaseSensitive == false)
			{
				BMHashTable temp = new BMHashTable();
				foreach (char C in PatternCharShifts.Keys)
				{
					temp.Add(C, PatternCharShifts.Get(C));
					char othercase;
					if (char.IsLower(C)) { othercase = char.ToUpper(C); } else { othercase = char.ToLower(C); }
					temp.Add(othercase, PatternCharShifts.Get(C));
				}
				PatternCharShifts = temp;
			}
		}
	}

	/// <summary>
	/// Internal class used to hold a hash table (was too lazy to find the 
	/// hash table in .net and this seemed easier)
	/// </summary>
	internal class BMHashTable
	{
		/// <summary>
		/// Constructs the Hash Table
		/// </summary>
		public BMHashTable()
			: base()
		{
			// There are 256 buckets indexed by character code modulo 256. Characters above 255
			// share buckets, for example 97 and 353.
			Items = new BMHashItem[255 + 1][];
		}

		/// <summary>
		/// Retrieve the hash item at the give index position.
		/// </summary>
		public int[] Get(char Key)
		{
			int Pos = (int)Key % 256;
			if (Items[Pos] != null)
			{
				if (Items[Pos][0].Key == Key) { return Items[Pos][0].Shifts; }
				for (int i = 1; i <= Items[Pos].Length - 1; i++)
				{
					if (Items[Pos][i].Key == Key) { return Items[Pos][i].Shifts; }
				}
			}
			return null;
		}

		/// <summary>
		/// Add a new item to the Hash Table
		/// </summary>
		/// <remarks></remarks>
		public void Add(char Key, int[] Value)
		{
			// The first value stored for a key wins. Later adds for that key are ignored.
			if (null != Get(Key))
			{
				return;
			}

			int Pos = (int)Key % 256;
			BMHashItem Itm = new BMHashItem();
			Itm.Shifts = new int[Value.Length];
			Itm.Key = Key;
			// The caller's array is stored by reference. The array allocated on the line above is
			// discarded.
			Itm.Shifts = Value;
			if (Items[Pos] == null)
			{
				Items[Pos] = new BMHashItem[] { Itm };
			}
			else
			{
				BMHashItem[] newItems = new BMHashItem[Items[Pos].Length + 1];
				Items[Pos].CopyTo(newItems, 0);
				newItems[Items[Pos].Length] = Itm;
				Items[Pos] = newItems;
			}
			Count += 1;
		}

		/// <summary>
		/// Returns a complete list of the current keys in the tabel
		/// </summary>
		public char[] Keys
		{
			// Keys come out in bucket order, then in insertion order within each bucket, not in
			// overall insertion order.
			get
			{
				int Pos = 0;
				char[] Ary = new char[Count];
				for (int i = 0; i <= 255; i += 1)
				{
					if (Items[i] != null)
					{
						for (int j = 0; j <= Items[i].Length - 1; j += 1)
						{
							Ary[Pos] = Items[i][j].Key;
							Pos += 1;
						}
					}
				}
				return Ary;
			}
		}

		/// <summary>
		/// A private structure used in the Hash Table.
		/// </summary>
		private struct BMHashItem
		{
			public char Key;
			public int[] Shifts;
		}

		private BMHashItem[][] Items;

		/// <summary>
		/// The total number of item stored in this hash table
		/// </summary>
		private int Count;
	}
}
