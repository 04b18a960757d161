/*
 * Holds a bare list of tabs that XmlSerializer reads and writes as a Tabs document, each tab a
 * repeated Tab element. Before runtime formatter serialization, OnSerializing relinks parents the
 * same way PortalDefinitionV10 does.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    [Serializable]
    [XmlRoot("Tabs")]
    public class TabDefinition
    {
        [OnSerializing]
        public void OnSerializing(StreamingContext context)
        {
            BindParentsAndChildren();
        }

        /// <summary>
        /// Pages and menus directly under a tab get that tab as parent, and pages inside a menu get
        /// the menu. Deeper levels are not touched.
        /// </summary>
        private void BindParentsAndChildren()
        {
            foreach (TabNode tab in this.Tabs)
            {
                foreach (INode node in tab.ChildNodes)
                {
                    if (node is PageNode)
                    {
                        ((PageNode)node).ParentNode = tab;
                    }

                    if (node is MenuNode)
                    {
                        ((MenuNode)node).ParentNode = tab;
                        foreach (Node childNode in ((MenuNode)node).ChildNodes)
                        {
                            if (childNode is PageNode)
                            {
                                ((PageNode)childNode).ParentNode = node;
                            }
                        }
                    }
                }
            }
        }

        [XmlElement("Tab")]
        public List<TabNode> Tabs
        {
            // Never returns null: after a null is assigned, the next read replaces it with a new
            // empty list.
            get
            {
                if (_tabs == null)
                {
                    _tabs = new List<TabNode>();
                }

                return _tabs;
            }

            set { _tabs = value; }
        }
        private List<TabNode> _tabs;
    }

}
