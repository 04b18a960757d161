/*
 * Wraps an XML node whose child elements each describe one site map group, and copies each child's
 * TabName, Row, Column and Width attributes into a child SiteMapDefinition held in def.
 * LoadFromXml builds a populated instance: it stores the node first and then builds def, so
 * GetTabName, GetColumnWidth and GetHeaderText work only on an instance it returned. Row and
 * column ids passed to these getters are one-based and are mapped to array positions by
 * subtracting one. The same type serves as the root and as each group entry; entries leave
 * _siteMapNode and def unset.
 */
namespace Midebex.Enterprise.Portal.Utilities
{
	using System;
	using System.Xml;

	/// <summary>
	/// This class describes one node within the SiteMap.  A node may have multiple children.
	/// </summary>
	public class SiteMapDefinition
    {
        /// <summary>
        /// Attribute name that IsSearchAvailable(string) reads from the root node.
        /// </summary>
        public const string SITEMAP_SEARCH = "Search";
        /// <summary>
        /// Root node given to LoadFromXml; it stays null on per-group entries, where
        /// GetSiteMapMaxRow and GetSiteMapMaxCol return 0.
        /// </summary>
        public XmlNode _siteMapNode;
		public string tabName;
        /// <summary>
        /// its row id is an index used to determine at which row this group is shown. [1..N]
        /// </summary>
		public string row;

        /// <summary>
        /// its col id is an index in each row used to determine which group shows first. [1..N]
        /// </summary>
		public string[] col;
        /// <summary>
        /// Per-column widths split from the comma-separated Width attribute; when no Width text is
        /// read it stays null, which GetColumnWidth turns into a percentage share.
        /// </summary>
        public string[] width;
        /// <summary>
        /// One entry per child of _siteMapNode, in document order; only the root instance sets it.
        /// </summary>
        public SiteMapDefinition[] def;

        public bool IsSearchAvailable(string templatePath)
        {
            string theme;            
            // The theme is FTM when "FTM" appears anywhere in the path, compared case-sensitively,
            // and ITU otherwise.
            if (-1 != templatePath.IndexOf("FTM"))
            {
                theme = "FTM";
            }
            else
                theme = "ITU";

            // Needs a loaded instance, because _siteMapNode is used without a null check. A
            // missing Search attribute becomes an empty string, so the theme's default decides.
            XmlNode searchNode = _siteMapNode.Attributes.GetNamedItem(SITEMAP_SEARCH);
            string searchSetting = (searchNode != null) ? searchNode.Value : "";

            return IsSearchAvailable(theme, searchSetting);
        }

        /// <summary>
        /// FTM is on unless the setting is "NO" in any case; every other theme is off unless it is
        /// "YES". For example ("FTM", "") gives true, ("FTM", "no") gives false and ("ITU", "")
        /// gives false. searchSetting must not be null because ToUpper is called on it.
        /// </summary>
        public static bool IsSearchAvailable(string theme, string searchSetting)
        {
            bool result = false;

            if ("FTM".Equals(theme))
            {
                if (searchSetting.ToUpper().Equals("NO"))
                {
                    result = false;
                }
                else
                result = true;
            }
            else
            {
                if (searchSetting.ToUpper().Equals("YES"))
                {
                    result = true;
                }
            }

            return result;
        }

		/// <summary>
		/// This loads well-formed XML into a SiteMapDefinition.
		/// </summary>
		/// <param name="node">The root node loacated at &lt;Navigate&gt;</param>
		public static SiteMapDefinition LoadFromXml(XmlNode node)
		{
            if (node == null)
            {
                return null;
            }
            
            SiteMapDefinition smd = new SiteMapDefinition();
			smd._siteMapNode = node;		
			// This must follow the assignment above, since GetSiteMapGroupInfo reads _siteMapNode.
			smd.def = smd.GetSiteMapGroupInfo();
			return smd;
		}

		public int GetSiteMapMaxRow()
		{
            if (_siteMapNode == null)
            {
                return 0;
            }
			// ChildNodes also counts comment or text children, and def gets one entry for each
			// child node counted here.
			return _siteMapNode.ChildNodes.Count;
	    }

		// Dynamically calculates the maximum column count, used for the column widths
		public int GetSiteMapMaxCol()
		{
            if (_siteMapNode == null)
            {
                return 0;
            }

            int maxCol = 0;
			foreach(XmlNode node in _siteMapNode.ChildNodes)
			{
				string theCol = XmlUtility.GetAttributeText(node, "Column");
				// The column count is the number of commas plus one, so "A,B,C" gives 3.
				int theColCount = StringUtility.CountOccurrences(theCol, ",") + 1;
				if (theColCount > maxCol)
				{
					maxCol = theColCount;
				}
			}
			return maxCol;
		}
                
		
		private SiteMapDefinition[] GetSiteMapGroupInfo()
		{
			int max = GetSiteMapMaxRow();
			// The array is sized by the child count and filled with blank entries, and the loop
			// below fills them in ChildNodes order.
			SiteMapDefinition[] smd = new SiteMapDefinition[max];
			for(int index = 0; index < max; index++)
			{
				smd[index] = new SiteMapDefinition();
			}

			int currentSiteNode = 0;
            // With no root node the empty array is dropped and null is returned, so def becomes
            // null.
            if (_siteMapNode == null)
            {
                return null;
            }

            foreach(XmlNode node in _siteMapNode.ChildNodes)
			{
				smd[currentSiteNode].tabName = XmlUtility.GetAttributeText(node, "TabName");
				smd[currentSiteNode].row = XmlUtility.GetAttributeText(node, "Row");
			
				string tmp = XmlUtility.GetAttributeText(node, "Column");
				// Header texts come from the comma-split Column attribute, so GetHeaderText's
				// colId indexes this array.
				smd[currentSiteNode].col = tmp.Split(',');

                string strWidth = XmlUtility.GetAttributeText(node, "Width");
                if (strWidth != null)
                    smd[currentSiteNode].width = strWidth.Split(',');

				currentSiteNode++;
			}

			return smd;
		}

		public string GetTabName(int rowId)
		{
			// rowId is one-based: rowId 1 reads def[0].
			return def[rowId - 1].tabName;
		}

		public string GetColumnWidth(int rowId, int colId)
		{
            try
            {
                // With Width "120,80", rowId 1 and colId 2 give "80px". A column past the width
                // array gives an empty string. A null width array gives an equal share by integer
                // division: a max column count of 3 gives 100/3 = 33 and so "33%".
                return def[rowId - 1].width[colId -1].ToString() + "px";
            }
            catch (IndexOutOfRangeException)
            {
                return string.Empty;
            }
            catch (NullReferenceException)
            {
                return (100/this.GetSiteMapMaxCol()).ToString()+ "%";
            }
        }
		public string GetHeaderText(int rowId, int colId)
		{
            try
            {
                // A row or column out of range gives an empty string.
                return def[rowId - 1].col[colId - 1];
            }
            catch (IndexOutOfRangeException)
            {
                return string.Empty;
            }
		}

        public SiteMapDefinition Clone()
        {
            // The node and the col and width arrays are shared with the original, while def is
            // rebuilt by cloning each entry recursively.
            SiteMapDefinition copy = new SiteMapDefinition();
            copy._siteMapNode = this._siteMapNode;
            copy.col = this.col;
            copy.row = this.row;
            copy.tabName = this.tabName;
            copy.width = this.width;
            if (this.def != null)
            {
                int size = this.def.Length;
                int i = 0;
                SiteMapDefinition[] newDef = new SiteMapDefinition[size];
                foreach (SiteMapDefinition item in this.def)
                {
                    newDef[i] = item.Clone();
                    i++;
                }
                copy.def = newDef;
            }

            return copy;
        }

    }
}
