/*
 * Orders menu items by DisplayWeight, smaller first, and falls back to TextToDisplay only when the
 * weights are equal, for sorting through the non-generic IComparer.
 */
using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Collections;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// Summary description for MenuItemComparer.
	/// </summary>
	public class MenuItemComparer : IComparer 
	{
		public int Compare(object x, object y) 
		{
			MenuItem menuItemX = x as MenuItem;
			MenuItem menuItemY = y as MenuItem;

			int result = menuItemX.DisplayWeight.CompareTo(menuItemY.DisplayWeight);
			if (result != 0) 
			{
				return result;
			}
			else 
			{
				// Equal weights, such as 3 and 3, give 0 above, so the text order decides.
				return menuItemX.TextToDisplay.CompareTo(menuItemY.TextToDisplay);
			}
		}
	}
}
