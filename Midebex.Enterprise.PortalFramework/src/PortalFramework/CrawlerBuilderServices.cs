using System;
using System.Xml;
using System.Web;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections;
using System.Text.RegularExpressions;

namespace Midebex.Enterprise.PortalFramework {
	
	/// <summary>
	/// Collects the links a role may see from portal definition files and renders them as an
	/// indented HTML list.
	/// </summary>
	public class CrawlerBuilderServices {
		
		/// <summary>
		/// Built on the first FilterUrl call and reused by every later call.
		/// </summary>
		static Regex _regUrl;
		private static RegexOptions options = RegexOptions.Compiled | RegexOptions.Singleline;		

		/// <summary>
		/// With a null portalName every *.xml file under the directory tree is read. Otherwise only
		/// files named &lt;portalName&gt;PortalDefinition.xml are read, falling back to all *.xml
		/// files when none match. Files without a PrimaryMenu node are skipped. For each file the
		/// result holds primary menu items, then secondary menu items, then links from the
		/// additional crawler paths.
		/// </summary>
		public static ArrayList Crawl (string portalDefinitionFilePath, string allowedRoles, string portalName) {
			ArrayList totalList = new ArrayList();

			ArrayList flist;
			if (portalName == null) {
				flist = Enterprise.Portal.Utilities.FileSystemServices.ExtractFileListFromDirectory( 
				portalDefinitionFilePath, "*.xml");
			       }
			else {
				// For example, "Claims" becomes the file mask "ClaimsPortalDefinition.xml".
				portalName += "PortalDefinition.xml";
				flist = Enterprise.Portal.Utilities.FileSystemServices.ExtractFileListFromDirectory( 
				portalDefinitionFilePath, portalName);

				if (flist.Count == 0) {
					flist = Enterprise.Portal.Utilities.FileSystemServices.ExtractFileListFromDirectory( 
					portalDefinitionFilePath, "*.xml");
				       }
			     }
			foreach (string fn in flist) {
				// This loads the file a first time; an unreadable or malformed file throws here
				// and ends the whole crawl.
				if (IsDefinitionFileV12Format (fn)) {
					// Load the file into an XML Document and
					// find the PrimaryMenu node and the SecondaryMenu node.
					Enterprise.Portal.Utilities.MenuController controller = new Enterprise.Portal.Utilities.MenuController (fn);
					controller.LoadDefinitionXml();

					// Extract all menu items that are allowed the currently assigned role
					ArrayList miList = Enterprise.Portal.Utilities.NavigationServices.GetAllowedMenuItems  (
						controller.GetPrimaryMenuList(), allowedRoles);
					
					// The tree is flattened so each child directly follows its parent, and depth
					// is kept in nestedLevel.
					totalList.AddRange (GetAllowedMenuItems (miList, allowedRoles));

					miList.Clear();

					miList = Enterprise.Portal.Utilities.NavigationServices.GetAllowedMenuItems  (
						controller.GetSecondaryMenuList(), allowedRoles);
					totalList.AddRange (GetAllowedMenuItems  (miList, allowedRoles));


					// Now grab the paths from the AdditionalCrawlerPaths section
					XmlNode node = controller.GetXmlNode ("//AdditionalCrawlerPaths");
					if (node != null) {
						// InnerText is a semicolon-separated list of directory-plus-mask paths;
						// see GetAdditionalCrawlerPaths.
						totalList.AddRange (GetLinksFromAdditionalCrawlerPathDocuments (node.InnerText, controller.portalName));
					}
				}
			}

			return totalList;
		}

		public static ArrayList GetLinksFromAdditionalCrawlerPathDocuments (
			string pathString, string portalName) {
			// First get all the directories
			// pathString can be a single path, or a
			// collection of paths.  These are separated
			// by semicolons.
			ArrayList totalList = new ArrayList();

			ArrayList list = GetAdditionalCrawlerPaths (pathString);
			foreach (string path in list) {
				totalList.AddRange (GetLinksFromFiles (path, portalName));
			}
			
			return totalList;
		}		


		/// <summary>
		/// pathString is split at its last backslash into a directory and a file mask. A missing
		/// directory gives an empty list, and a file that fails to load or parse is skipped without
		/// error.
		/// </summary>
		public static ArrayList GetLinksFromFiles (string pathString, string portalName) {
			
			// for example, path = F:\Builds\Portal\DefinitionFiles\XHTML-Webhelp\*.xml
			int indexOfSlash = pathString.LastIndexOf ('\\') + 1;
			// With no backslash, indexOfSlash is 0, path is empty and the whole string is the
			// mask, so the Exists check ends the method with an empty list.
			string path = pathString.Substring (0, indexOfSlash);
			string fnmask = pathString.Substring (indexOfSlash);
			ArrayList totalFiles = new ArrayList();

			if (!System.IO.Directory.Exists(path)) {
				return totalFiles;
			}

			ArrayList fnlist = Enterprise.Portal.Utilities.FileSystemServices.ExtractFileListFromDirectory (path, fnmask);

			// Now parse each file for the links
			// A hyperlink looks like this:
			//			<HyperLink DisplayText="Personal Lines">
			//				<HyperLink DisplayText="Auto">
			//					<HyperLink DisplayText="Agent Home" Url="Default-Dashboard.asp" />
			//					<HyperLink DisplayText="Claim Home" Url="Claim_Home_5-23-05_v5.htm" />
			foreach (string fn in fnlist) {
				XmlDocument doc = new XmlDocument();
				try {
					doc.Load (fn);
					// Only the nodes below the root are collected; the root element itself gets no
					// entry.
					appendSubLinks (ref totalFiles, doc.DocumentElement.ChildNodes,  portalName, fn, 1);
				       }
				catch {}
			}
			return totalFiles;
		}
		/// <summary>
		/// Every child node is added in document order, parent before its children, with
		/// nestedLevel one deeper per level.
		/// </summary>
		public static void appendSubLinks (ref ArrayList list,XmlNodeList childNodes, 
			string portalName, string fileName, int nestedLevel) 
			{
			foreach (XmlNode childNode in childNodes) {
				CrawlFragment cf = new CrawlFragment();
				cf.displayText = Enterprise.Portal.Utilities.XmlUtility.GetAttributeText (childNode,"DisplayText");
				cf.url = Enterprise.Portal.Utilities.XmlUtility.GetAttributeText (childNode,"Url");
				cf.portalName = portalName;
				cf.owningMenu = fileName;
				cf.nestedLevel = nestedLevel;
				list.Add(cf);
				// See if we have any children...
				if (childNode.HasChildNodes) {
						appendSubLinks (ref list, childNode.ChildNodes, portalName,fileName,nestedLevel + 1);
				}
					
			}
		}
			
		

		/// <summary>
		/// Returns a clean collection of additional paths to be 
		/// crawled.  There is one path per item in the colleciton.
		/// </summary>
		/// <param name="pathString"></param>
		/// <returns></returns>
		public static ArrayList GetAdditionalCrawlerPaths (string pathString) {
			// For example, " a\*.xml ; ;b\*.xml " gives two entries: "a\*.xml" and "b\*.xml". Null
			// or blank input gives an empty list.
			ArrayList cleanPointersArray = new ArrayList();
			if (pathString == null) {
				return cleanPointersArray;
			}
			pathString = pathString.Trim();
			if (pathString.Length == 0) {
				return cleanPointersArray;
			}
			string[] pathArray = pathString.Split(';');
			foreach (string path in pathArray) {
				string cleanPath = path.Trim();
				if (cleanPath.Length == 0) {
					continue;
				}
				cleanPointersArray.Add (cleanPath);
			}
			return cleanPointersArray;
		}

		/// <summary>
		/// Returns an array of CrawlFragments that the current user is 
		/// allowed to view, based on his or her assigned role.
		/// </summary>
		/// <param name="miList"></param>
		/// <param name="allowedRoles"></param>
		/// <returns></returns>
		private static ArrayList GetAllowedMenuItems (ArrayList miList, string allowedRoles) 
		{
			ArrayList totalList = new ArrayList();
			foreach (Enterprise.Portal.Utilities.MenuItem mi in miList) {
				CrawlFragment cf = new CrawlFragment();
				cf.displayText = mi.displayText;
				cf.url = mi.navigationUrl;
				cf.nestedLevel = mi.nestedLevel;
				cf.portalName = mi.portalname;
				cf.owningMenu = mi.owningMenu;
				totalList.Add (cf);
				// Children are appended right after their parent, so the output is depth-first.
				if (0 < mi.children.Count) {
					ArrayList childrenMenuItems = GetAllowedMenuItems (mi.children, allowedRoles);
					totalList.AddRange (childrenMenuItems);
				}
			}
			return totalList;
		}		




		/// <summary>
		/// True when a PrimaryMenu element appears anywhere in the document. Loading throws on a
		/// missing or malformed file.
		/// </summary>
		public static bool IsDefinitionFileV12Format (string fn) {
			XmlDocument doc = new XmlDocument();
			doc.Load (fn);
			XmlNode node1 = doc.SelectSingleNode("//PrimaryMenu");
			if (node1 == null) {
				return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// Returns the requested attribute.  If node is null, 
		/// or if the requested attribute is not found, then
		/// null is returned.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="attributeId"></param>
		/// <returns></returns>
		public static string GetAttributeText (XmlNode node, string attributeId) {
			if (node == null) {
				return null;
			}
			if (node.Attributes[attributeId] == null) {
				return null;
			}
			return node.Attributes [attributeId].InnerText;
		}


		/// <summary>
		/// A heading is written whenever the portal or menu name differs from the previous
		/// fragment, so the list must be grouped by portal and menu to get one heading each.
		/// Headings are written even for fragments whose filtered URL turns out empty. portalName
		/// and owningMenu must not be null.
		/// </summary>
		public static string GetCrawlAsHtml (ArrayList list) {
			System.Text.StringBuilder output = new System.Text.StringBuilder();
			// Starting from empty values makes the first named portal and menu print their
			// headings.
			string currentPortalName = "";
			string currentOwningMenu = "";
			foreach (CrawlFragment cf in list) {
				if (!cf.portalName.Equals (currentPortalName)) {
					output.AppendFormat ("<H1>Portal {0} Crawler Results </H1>\r\n", cf.portalName);
					currentPortalName = cf.portalName;
				}
				if (!cf.owningMenu.Equals (currentOwningMenu)) {
					output.AppendFormat ("<H3>{0} Menu</H3>\r\n", cf.owningMenu);
					currentOwningMenu = cf.owningMenu;
				}
				string url = FilterUrl (cf.url);
				if (url.Length == 0) {
					continue;
				}
				// Two &nbsp; per level; for example, nestedLevel 3 gives six.
				string repeat = Midebex.Enterprise.Portal.Utilities.StringUtility.Repeat ("&nbsp;", 2 * cf.nestedLevel);
				output.AppendFormat ("{2}<a href=\"{1}\">{0}</a><br />\r\n", cf.displayText, url,repeat);
			}
			return output.ToString ();
		}
		
		
		public static string FilterUrl (string url) {
			if (url == null) {
				return "";
			}
			url = url.Trim();
			if (url.Length == 0) {
				return "";
			}
			if (_regUrl == null) {
				// The scheme is matched case-insensitively letter by letter, and the lazy .*?
				// stops at the first closing quote of either kind.
				string strRegex = @"['""](?<prefix>[hH][tT][tT][pP][:][/][/]|[hH][tT][tT][pP][sS][:][/][/]|[/])(?<url>.*?)['""]";
				_regUrl = new Regex (strRegex,options);
			}
			
			Match m = _regUrl.Match (url);
			if (m.Success) {
				url = m.Groups["prefix"].Value + m.Groups["url"].Value;
			}

			// Otherwise, if we find an 
			// onclick="javascript: ['<a-url>'" 
			// instruction, parse it out.
			if (url.ToLower().StartsWith ("javascript:")) {
				// Inside brackets the | is literal, so a pipe also counts as a delimiter. This
				// pattern is compiled again on every call.
				string strRegex = @"['|""](?<url>.*?)['|""]";
				Regex _regJavaScript = new Regex (strRegex,options);
				MatchCollection matches = _regJavaScript.Matches (url);
				// Quoted parts are tried in order, and the first one ending in .aspx, .asp, .htm
				// or .html wins; with none, "" is returned.
				foreach (Match jsm in matches) {
					string candHref = jsm.Groups["url"].Value;
					string candClean = candHref.ToLower();
					if (candClean.EndsWith(".aspx")) {
						return candHref;
					}
					if (candClean.EndsWith (".asp")) {
						return candHref;
					}
					if (candClean.EndsWith (".htm")) {
						return candHref;
					}
					if (candClean.EndsWith (".html")) {
						return candHref;
					}
				}
				return "";
			}
			return url;
		}
	}

	/// <summary>
	/// A class to hold a fragment of a link
	/// for retrieval from the stored
	/// menu system.
	/// </summary>
	public class CrawlFragment {
		public string displayText;
		public string url;
		/// <summary>
		/// Depth used for indentation in GetCrawlAsHtml; links read from files start at 1.
		/// </summary>
		public int nestedLevel;
		public string portalName;
		public string owningMenu;
		public bool ignorePort;
		public CrawlFragment() {}
		public CrawlFragment (string url) { this.url = url;}
	}

}
