/*
 * Holds navigation context item lists for the primary, secondary and left-nav menus. It reads
 * selected items from the first entry of the primary or left-nav list, and returns null when that
 * list is empty.
 */
namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// Summary description for NavigationContext.
	/// </summary>
	public class NavigationContext
	{
		public ArrayListOfNavigationContextItems primaryMenuContextItems;
		public ArrayListOfNavigationContextItems secondaryMenuContextItems;
		public ArrayListOfNavigationContextItems leftNavMenuContextItems;

		public enum MenuType
		{
			Primary,
			Secondary,
			LeftNav
		}

		public MenuItem GetFirstLeftNavSelectedItem()
		{
			if (this.leftNavMenuContextItems.Count == 0)
			{
				return null;
			}

			return this.leftNavMenuContextItems[0].SelectedChild;
		}

		public MenuItem GetFirstTopMostPrimaryMenuSelectedItem()
		{
			if (this.primaryMenuContextItems.Count == 0)
			{
				return null;
			}

			// Unlike GetFirstPrimaryMenuSelectedItem, this returns the first entry's TopMostParent
			// rather than its SelectedChild.
			return this.primaryMenuContextItems[0].TopMostParent;
		}

		public MenuItem GetFirstPrimaryMenuSelectedItem()
		{
			if (this.primaryMenuContextItems.Count == 0)
			{
				return null;
			}

			return this.primaryMenuContextItems[0].SelectedChild;
		}

	}
}
