/*
 * Finds a tree node by its key under the first root node of a tree view and releases the form's
 * designer components on disposal. The lookup uses TreeNodeCollection.Find, which matches a node's
 * Name, and returns the first match or null. "Icon", "Tab" and "ToolBar" search the root's
 * children together with all their descendants. "Menu", "ExNodes" and "Page" search below each
 * child of the root in turn and stop at the first child that yields a match.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
    public partial class Form1 : Form
    {
        #region TreeView Node Search_Helper

        /// <summary>
        /// The tree view must hold at least one root node, because Nodes[0] throws otherwise; an
        /// unrecognised nodeType falls to the default case and returns null.
        /// </summary>
        internal TreeNode GetNodeByName(string name, TreeView tvcontrol, string nodeType)
        {
            TreeNode result = null;

            switch (nodeType)
            {
                case "Icon":
                    // Passing true searches every depth, so a direct child of the root with this
                    // name is also found; with several matches, the first in the array is
                    // returned.
                    TreeNode[] nArray = tvcontrol.Nodes[0].Nodes.Find(name, true);
                    if (nArray.Length > 0)
                    {
                        result = nArray[0];
                    }                    
                    break;
                case "Tab":
                    TreeNode[] tabArray = tvcontrol.Nodes[0].Nodes.Find(name, true);
                    if (tabArray.Length > 0)
                    {
                        result = tabArray[0];
                    }
                    else
                    {
                        result = null;
                    }
                    break;
                case "ToolBar":
                    TreeNode[] tbArray = tvcontrol.Nodes[0].Nodes.Find(name, true);
                    if (tbArray.Length > 0)
                    {
                        result = tbArray[0];
                    }
                    else
                    {
                        result = null;
                    }
                    break;
                case "Menu":
                    // Each child's own Nodes are searched, so a direct child of the root is never
                    // returned itself, only nodes below it.
                    foreach (TreeNode t in tvcontrol.Nodes[0].Nodes)
                    {
                        TreeNode[] mArray = t.Nodes.Find(name, true);
                        if (mArray.Length > 0)
                        {
                            result = mArray[0];
                            return result;

                        }
                    }
                    break;
                case "ExNodes":
                    foreach (TreeNode t in tvcontrol.Nodes[0].Nodes)
                    {
                        TreeNode[] mArray = t.Nodes.Find(name, true);
                        if (mArray.Length > 0)
                        {
                            result = mArray[0];
                            return result;

                        }
                    }
                    break;
                case "Page":
                    foreach (TreeNode t in tvcontrol.Nodes[0].Nodes)
                    {
                        TreeNode[] pArray = t.Nodes.Find(name, true);
                        if (pArray.Length > 0)
                        {
                            result = pArray[0];
                            return result;                            
                        }

                        foreach (TreeNode tn in t.Nodes)
                        {
                            pArray = tn.Nodes.Find(name, true);
                            if (pArray.Length > 0)
                            {
                                result = pArray[0];
                                return result; 
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is null when the form has no designer components, so it is disposed
            // only when present; the base class is always given its own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
