/*
 * Typed view over an ArrayList: its int indexer casts each element with as, so any element that is
 * not a NavigationContextItem reads as null.
 */
using System.Collections;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.Portal.Utilities
{
	public class ArrayListOfNavigationContextItems : System.Collections.ArrayList
	{

		public NavigationContextItem this[int index]
		{
			get
			{
				return (base[index] as NavigationContextItem);
			}
			set
			{
				base[index] = value;
			}
		}
	}

}
