/*
 * Reads one search definition XML file as soon as it is constructed and exposes its settings
 * through read-only properties. Missing elements keep their defaults; the load and parse errors
 * propagate out of the constructor.
 */
using System;
using System.Collections;
using System.Xml;

using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    public class SearchDefinition
    {
        private string _searchDefinitionFileName;
        private string _siteDomain;
        private bool _ignorePort;
        /// <summary>
        /// Default used when HostPath is absent; IgnorePort defaults to false and the other strings
        /// to null.
        /// </summary>
        private string _hostPath = "/";
        private ArrayList _additionalCrawlerPaths = new ArrayList();
        private ArrayList _additionalCrawlerUrls = new ArrayList();
        private string _portalDefinitionFileName;

        public string SiteDomain
        {
            get { return _siteDomain; }
        }

        public bool IgnorePort
        {
            get { return _ignorePort; }
        }

        public string HostPath
        {
            get { return _hostPath; }
        }

        public string SearchDefinitionFileName
        {
            get { return _searchDefinitionFileName; }
        }

        public string PortalDefinitionFileName
        {
            get { return _portalDefinitionFileName; }
        }

        public ArrayList AdditionalCrawlerPaths
        {
            get { return _additionalCrawlerPaths; }
        }

        public ArrayList AdditionalCrawlerUrls
        {
            get { return _additionalCrawlerUrls; }
        }

        /// <summary>
        /// Loading happens here, so a constructed instance is already filled or the constructor has
        /// thrown.
        /// </summary>
        public SearchDefinition(string fileName)
        {
            _searchDefinitionFileName = fileName;
            LoadSearchDefinition();
        }

        private void LoadSearchDefinition()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_searchDefinitionFileName);

            // IgnorePort
            XmlNode nodeIgnore = doc.SelectSingleNode("//SearchDefinition/IgnorePort");
            if (nodeIgnore != null)
            {
                // bool.Parse accepts only "True" or "False" in any case, with surrounding
                // whitespace; other text throws FormatException.
                _ignorePort = bool.Parse(nodeIgnore.InnerText);
            }

            // SiteDomain
            XmlNode nodeDomain = doc.SelectSingleNode("//SearchDefinition/SiteDomain");
            if (nodeDomain != null)
            {
                _siteDomain = nodeDomain.InnerText;
            }

            // HostPath
            XmlNode nodeHost = doc.SelectSingleNode("//SearchDefinition/HostPath");
            if (nodeHost != null)
            {
                _hostPath = nodeHost.InnerText;
            }

            // Portal Definition
            XmlNode nodePDF = doc.SelectSingleNode("//SearchDefinition/PortalDefinition");
            if (nodePDF != null)
            {
                // The element text is used as a format string with the first character of the
                // application's base directory as {0}. Example: base "D:\app\" and text
                // "{0}:\portal\PortalDefinition.xml" give "D:\portal\PortalDefinition.xml";
                // literal braces must be doubled.
                _portalDefinitionFileName = String.Format(
                    nodePDF.InnerText,
                    System.AppDomain.CurrentDomain.BaseDirectory[0]);
            }

            // Additional Crawler Paths
            XmlNodeList nodeCrawlerPaths = doc.SelectNodes("//SearchDefinition/AdditionalCrawlerPaths/Path");
            if (nodeCrawlerPaths != null && nodeCrawlerPaths.Count > 0)
            {
                foreach (XmlNode node in nodeCrawlerPaths)
                {
                    // Entries are appended in document order.
                    _additionalCrawlerPaths.Add(node.InnerText);
                }
            }

            // Additional Crawler URLs
            XmlNodeList nodeCrawlerUrls = doc.SelectNodes("//SearchDefinition/AdditionalCrawlerURLs/Url");
            if (nodeCrawlerUrls != null && nodeCrawlerUrls.Count > 0)
            {
                foreach (XmlNode node in nodeCrawlerUrls)
                {
                    _additionalCrawlerUrls.Add(node.InnerText);
                }
            }
        }
    }
}
