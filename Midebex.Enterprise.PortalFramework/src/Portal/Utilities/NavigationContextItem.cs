/*
 * Pairs two menu items that describe where the user is in a navigation tree: the root item of the
 * branch and the selected item below it. Both can be set through the two-argument constructor or
 * later through the properties. The empty constructor leaves both null.
 */
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
    public class NavigationContextItem
    {
        //Root Component Parent : Highlighted (TopMost Parent)
        //        \_Child1
        //        \_Child2 - Currently Selected(Last-child)
        //----------------------------
        private MenuItem _topMostParent;//ie; Root
        private MenuItem _selectedChild;//ie; Child2

        public NavigationContextItem()
        {
        }

        public NavigationContextItem(MenuItem topMostParent, MenuItem selectedChild)
        {
            _topMostParent = topMostParent;
            _selectedChild = selectedChild;
        }

        public MenuItem TopMostParent
        {
            get { return _topMostParent; }
            set { _topMostParent = value; }
        }
        public MenuItem SelectedChild
        {
            get { return _selectedChild; }
            set { _selectedChild = value; }
        }
    }
}
