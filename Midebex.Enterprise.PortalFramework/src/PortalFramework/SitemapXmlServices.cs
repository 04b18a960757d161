using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Web;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// A collection of functions to create sitemap.xml 
    /// </summary>
    public class SitemapXmlServices
    {
        /// <summary>
        /// Only definitions in V12 format are crawled; others are skipped without notice. Output
        /// order is: primary menus, secondary menus, link files, then extra URLs. Because the
        /// sitemap keeps first occurrences, this order decides which duplicate survives.
        /// </summary>
        public static ArrayList CrawlList(SearchDefinitionList list)
        {
            ArrayList result = new ArrayList();

            foreach (SearchDefinition sd in list)
            {
                if (CrawlerBuilderServices.IsDefinitionFileV12Format(sd.PortalDefinitionFileName))
                {
                    MenuController menuController = new MenuController(sd.PortalDefinitionFileName);
                    menuController.LoadDefinitionXml();
                    result.AddRange(ConvertToCrawlFragmentList(menuController.GetPrimaryMenuList(), sd.HostPath, sd.IgnorePort));
                    if (menuController.GetSecondaryMenuList() != null)
                        result.AddRange(ConvertToCrawlFragmentList(menuController.GetSecondaryMenuList(), sd.HostPath, sd.IgnorePort));
                    foreach (string path in sd.AdditionalCrawlerPaths)
                    {
                        result.AddRange(GetLinksFromFiles(path, menuController.portalName, sd.HostPath, sd.IgnorePort));
                    }
                    foreach (string url in sd.AdditionalCrawlerUrls)
                    {
                        // Extra URLs are used exactly as configured, with no host prefix and no
                        // display text.
                        CrawlFragment cf = new CrawlFragment();
                        cf.displayText = string.Empty;
                        cf.url = url;
                        cf.portalName = menuController.portalName;
                        cf.ignorePort = sd.IgnorePort;
                        cf.owningMenu =  sd.PortalDefinitionFileName;
                        result.Add(cf);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Utility to assist with bundling and loading crawl data from the configuration XML file.
        /// </summary>
        /// <param name="pathString">A string of the form xxx\yyy\*.xml</param>
        /// <param name="portalName">Name of the portal that will be crawled</param>
        /// <param name="hostPath">HostPath (i.e. www.portal.example) of the site being crawled</param>
        /// <returns>ArrayList of CrawLFragment objects</returns>
        public static ArrayList GetLinksFromFiles(string pathString, string portalName, string hostPath, bool ignorePort)
        {
            // The path is split at the last backslash: "a\b\*.xml" gives directory "a\b\" and
            // pattern "*.xml". With no backslash the directory is empty, Directory.Exists returns
            // false, and an empty list comes back.
            int lastSlash = pathString.LastIndexOf('\\') + 1;
            string directory = pathString.Substring(0, lastSlash);
            string pattern = pathString.Substring(lastSlash);

            ArrayList result = new ArrayList();

            if (Directory.Exists(directory) == false)
            {
                return result;
            }

            //get files in directory
            ArrayList files = FileSystemServices.ExtractFileListFromDirectory(directory, pattern);

            foreach (string file in files)
            {
                XmlDocument xml = new XmlDocument();
                // Any failure ends the reading of the current file without notice. Fragments
                // already added from that file stay in the result.
                try
                {
                    xml.Load(file);

                    foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                    {
                        CrawlFragment cf = new CrawlFragment();
                        cf.displayText = XmlUtility.GetAttributeText(node, "DisplayText");
                        cf.url = XmlUtility.GetAttributeText(node, "Url");
                        // A Url not starting with '/' gets hostPath in front of it. An empty Url
                        // attribute throws here, which ends the reading of that file.
                        if (null != cf.url)
                        {
                            // If the Url does not start with '/' then add the hostpath
                            if('/' != cf.url[0])
                            {
                                cf.url = hostPath + cf.url;
                            }
                        }
                        cf.portalName = portalName;
                        cf.owningMenu = file;
                        cf.ignorePort = ignorePort;
                        result.Add(cf);
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// The input is split on ';', each part is trimmed, and blank parts are dropped. Null or
        /// blank input gives an empty list.
        /// </summary>
        public static ArrayList GetAdditionalCrawlerPaths(string pathString)
        {
            ArrayList result = new ArrayList();
            if (pathString == null)
            {
                return result;
            }
            pathString = pathString.Trim();
            if (pathString.Length == 0)
            {
                return result;
            }
            string[] pathArray = pathString.Split(';');
            foreach (string p in pathArray)
            {
                string path = p.Trim();
                if (path.Length > 0)
                {
                    result.Add(path);
                }
            }

            return result;
        }

        /// <summary>
        /// create hierachical crawllist 
        /// </summary>
        /// <param name="miList">MenuItem list</param>
        /// <param name="hostPath">host address</param>
        /// <returns></returns>
        static ArrayList ConvertToCrawlFragmentList(ArrayList miList, string hostPath, bool ignorePort)
        {
            // The result is depth-first, with each item followed by its children. A URL starting
            // with '/' or with "http" in any case (which covers https) is kept as is. Anything
            // else gets hostPath in front.
            ArrayList crawllist = new ArrayList();
            foreach (MenuItem m in miList)
            {
              CrawlFragment c= new CrawlFragment();
              c.displayText = m.displayText;
              // Don't add the host for external links, i.e. http or https
              if (!string.IsNullOrEmpty(m.navigationUrl) && '/' != m.navigationUrl[0] && !m.navigationUrl.ToLower().StartsWith("http"))
              {
                  c.url = hostPath + m.navigationUrl;
              }
              else
              {
                  c.url = m.navigationUrl;
              }
              c.nestedLevel = m.nestedLevel;
              c.portalName = m.portalname;
              c.owningMenu = m.owningMenu;
              c.ignorePort = ignorePort;
              crawllist.Add(c); 
              if (m.children.Count > 0)
              {
                  ArrayList subCrawl = ConvertToCrawlFragmentList(m.children, hostPath, ignorePort);
                  crawllist.AddRange(subCrawl);
              }
            }           
            
            return crawllist;
        }

        /// <summary>
        /// Gets the text from an xml node.
        /// </summary>
        /// <param name="node">the node to get the text from.</param>
        /// <param name="attributeId">the id of the attribute to get the text from.</param>
        /// <returns>
        /// Text from an attribute with AttributeId of "attributeId".  Null if none is found.
        /// </returns>
        public static string GetAttributeText(XmlNode node, string attributeId)
        {
            if (node == null)
            {
                return null;
            }
            // Returns null when the node is null or the attribute is absent.
            if (node.Attributes[attributeId] == null)
            {
                return null;
            }
            return node.Attributes[attributeId].InnerText;
        }

        /// <summary>
        /// Combine the url part with the base Url accounting for urls start and end with / 
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        private static string Combine(string baseUrl, string url)
        {
            baseUrl = baseUrl.TrimEnd('/');
            url = url.TrimStart('/');
            return baseUrl + "/" + url;
        }

        /// <summary>
        /// Get Sitemap.xml as a string
        /// </summary>
        /// <returns></returns>
        public static string GetSitemapXml()
        {
            // This uses the drive letter of the application base directory. For example, base
            // "D:\site\" gives "D:\Project Area\DynamicPortal\bin\xml\".
            string xmlNameStr = string.Format("{0}:\\Project Area\\DynamicPortal\\bin\\xml\\", AppDomain.CurrentDomain.BaseDirectory[0]);
            // This needs a current HttpContext.
            string baseUrl = GetBaseUrl(System.Web.HttpContext.Current.Request.Url);
     
            SearchDefinitionList menulist = new SearchDefinitionList();
            menulist.LoadSearchDefinitions(xmlNameStr);
            SearchDefinitionList filteredMenus = menulist.FilterByDomain(baseUrl);
            ArrayList crawlList = CrawlList(filteredMenus);
            XmlDocument sitemapXml = GetCrawlAsSitemapXML(crawlList, baseUrl);
            return sitemapXml.OuterXml;
        }

        public static string GetBaseUrl(Uri url)
        {
            return url.GetLeftPart(UriPartial.Authority);
        }
        /// <summary>
        /// Creat sitemap.xml
        /// </summary>
        /// <param name="list">ArrayList object</param>
        /// <param name="baseUrl">base url</param>
        /// <returns></returns>
        public static XmlDocument GetCrawlAsSitemapXML(ArrayList list, string baseUrl)
        {
            SitemapXml xmlgenerator = new SitemapXml();
            foreach(CrawlFragment crawl in list)
            {
                // Null, "#" and URLs that filter down to empty are left out of the sitemap.
                if (crawl.url == null || crawl.url =="#") continue;
                string url = CrawlerBuilderServices.FilterUrl(crawl.url);
                if (url == null || url == string.Empty) continue;

                // The lowercased copy is used for absolute URLs, so their paths end up lowercased.
                // Relative URLs keep their casing through Combine.
                string loweredUrl = url.ToLower();
                string targetUrl = baseUrl;
                bool isRelative = UrlUtility.AreDomainsEquivalent(ref targetUrl, loweredUrl, crawl.ignorePort);
                // An absolute URL is added only when its domain matches baseUrl, and it is added
                // in its rewritten form. Absolute URLs on other domains are dropped.
                if (loweredUrl.StartsWith("http"))
                {
                    // can't assume url is within other portals
                    if (isRelative) xmlgenerator.AppendUrlNode(targetUrl);
                }
                else
                {
                    xmlgenerator.AppendUrlNode(Combine(baseUrl, url));
                }
            }
            return xmlgenerator.Xml;
        }
    }
}
