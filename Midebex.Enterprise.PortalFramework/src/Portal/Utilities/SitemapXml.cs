using System.Xml;

namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// Builds a sitemap document in the sitemaps.org namespace. Path and FileName are only stored
    /// here.
    /// </summary>
    public class SitemapXml
    {
        /// <summary>
        /// Xml name space
        /// </summary>
        private static readonly string xmlns = "http://www.sitemaps.org/schemas/sitemap/0.9";

        /// <summary>
        /// Path, right now always in App_Data directory
        /// </summary>
        private string path;

        /// <summary>
        /// The name of the sitemap.xml
        /// </summary>
        private string fileName;

        /// <summary>
        /// The xml document
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// The urlset node
        /// </summary>
        private XmlNode urlsetNode;

        /// <summary>
        /// An Url element
        /// </summary>
        private XmlElement urlNode;
                
        /// <summary>
        /// Constructor, generate xmlDoc and urlset element
        /// </summary>
        public SitemapXml()
        {
            xmlDoc = new XmlDocument();
            XmlNode xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "");
            xmlDoc.AppendChild(xmlDeclaration);

            // Every element is created in the same namespace, so the whole document uses one
            // default namespace.
            urlsetNode = xmlDoc.CreateElement("urlset", xmlns);
            xmlDoc.AppendChild(urlsetNode);
        }

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Confirm url does not exist in the sitemap if not, append url to url list
        /// </summary>
        /// <param name="loc">link location</param>
        public void AppendUrlNode(string loc)
        {
            // Each call scans all existing entries and does an exact, case-sensitive compare. A
            // duplicate loc is dropped, so the first occurrence keeps its position.
            bool isUrlNotExist=true;
            foreach(XmlNode node in urlsetNode.ChildNodes)
            {
                // This relies on CreateUrlNode always making loc the first child of url.
                string location = node.FirstChild.InnerXml;
                if(location==loc)
                {
                    isUrlNotExist=false;
                }
            }
            if(isUrlNotExist)
                urlsetNode.AppendChild(CreateUrlNode(loc));
        }

        /// <summary>
        /// Create a url node with loc
        /// </summary>
        /// <param name="loc">link location</param>
        /// <returns>url node</returns>
        private XmlElement CreateUrlNode(string loc)
        {
            // The urlNode field is overwritten on every call and only ever holds the most recent
            // node.
            urlNode = xmlDoc.CreateElement("url", xmlns);
            XmlElement xmlLoc = xmlDoc.CreateElement("loc",xmlns);
            xmlLoc.InnerText = loc;
            urlNode.AppendChild(xmlLoc);
            return urlNode;
        }

        public XmlDocument Xml
        {
            get
            {
                return xmlDoc;
            }
        }
    }
}
