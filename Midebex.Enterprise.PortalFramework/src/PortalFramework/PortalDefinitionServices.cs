using System;

using Midebex.Enterprise.Portal.Utilities;

using System.Xml;

namespace Midebex.Enterprise.PortalFramework {
    public class PortalDefinitionServices {
        public static XmlDocument GetPortalDefinitionDocument(String fn) {

            return ReplaceExternalMenuItemNodes(fn);
        }

        /// <summary>
        /// The live node list is fetched again after every replacement, so includes that bring in
        /// further ExternalMenuItem nodes are expanded too; a file that includes itself never
        /// finishes.
        /// </summary>
        public static XmlDocument ReplaceExternalMenuItemNodes(String fn) {

            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(fn);

            // Each of the external menu items are one time use, so replace them with the
            // contents of the path element
            XmlNodeList xnl = xdoc.GetElementsByTagName("ExternalMenuItem");
            while (xnl.Count > 0) {
                XmlElement menuItem = (XmlElement)xnl.Item(0);
                String includePath = XmlUtility.GetAttributeText(menuItem, "path");

                // Get the additional menu definition
                XmlDocument innerDoc = new XmlDocument();
                String innerPath = PortalDefinitionServices.GetPathofInclude(fn, includePath);
                innerDoc.Load(innerPath);
                XmlNode innerRootNode = innerDoc.SelectSingleNode("//ExternalMenuItem");

                // Nested includes resolve against the folder of the file that contains them
                foreach (XmlElement nested in innerRootNode.SelectNodes(".//ExternalMenuItem")) {
                    nested.SetAttribute("path", PortalDefinitionServices.GetPathofInclude(innerPath, XmlUtility.GetAttributeText(nested, "path")));
                }

                // For each child in the inner source, replace outer external menu/path node
                foreach (XmlNode child in innerRootNode.ChildNodes) {
                    // Children are appended at the end of the parent, not at the position of the
                    // ExternalMenuItem, so menu order can change.
                    menuItem.ParentNode.AppendChild(xdoc.ImportNode(child, true));
                }

                // Remove the external menu item from the definition because it has been processed
                menuItem.ParentNode.RemoveChild(menuItem);
                xnl = xdoc.GetElementsByTagName("ExternalMenuItem");
            }

            return xdoc;
        }

        /// <summary>
        /// Relative paths resolve against the folder of the including file, e.g. "C:\p\a.xml" with
        /// "m\b.xml" gives "C:\p\m\b.xml".
        /// </summary>
        private static String GetPathofInclude(String fn, String path) {
            // Returns a FQ URL for an include (a new menu xml definition), unless one is supplied
            if (!System.IO.Path.IsPathRooted(path)) { path = System.IO.Path.GetFullPath(fn.Substring(0, fn.LastIndexOf(@"\") + 1) + path); }
            return path;
        }
    }
}
