/*
 * Serves portal resources over HTTP and resolves them for server-side use, taking each one from a
 * configured per-resource file override, a configured override folder, or an embedded resource of
 * this assembly, in that order. ProcessRequest either renders a debug listing, passes '+'-joined
 * bundle queries to PortalClientScriptManager, or streams one named resource through
 * GetFileOrResourceContents, whose byte count PortalClientScriptManager also uses to decide on its
 * own fallback. The name helpers convert between client paths and embedded names: dots inside a
 * path become "._" so that only the file extension keeps a plain dot. GetServerSideResource
 * returns text for server-side templates through the same three sources.
 */
using System;
using System.Web;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;
using System.Configuration;
using System.Text;
using System.IO;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    public class PortalWebResource : IHttpHandler
    {
        /// <summary>
        /// Used as the 404 status description, inside the not-found comment written into CSS and JS
        /// bodies, and as the message of the HttpException raised for unknown extensions.
        /// </summary>
        private static string RESOURCE_NOT_FOUND_MESSAGE = "Resource Not Found";

        public struct ContentTypeDetails
        {
            public string MimeType;
            public bool suppressHeadersAndComments;
        }

        #region Helper Methods

        private static string GetAssemblyInfo()
        {
            Assembly asm = GetResourceAssembly();
            return asm.FullName;
        }

        /// <summary>
        /// Fetches a copy of the overridden resource path from the resource override configuration setting
        /// </summary>
        public static string GetLocalResourceOverridePath()
        {
            string path =
                ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.PullResourcesFromPath");
            return path;
        }

        private static Assembly GetResourceAssembly()
        {
            return Assembly.GetAssembly(typeof(PortalWebResource));
        }

        /// <summary>
        /// Fetches a URL with the appropriate QueryString parameters in place so that the
        /// PortalWebResource.axd returns the particular resource
        /// </summary>
        /// <param name="resourceName">The name of the resource requested</param>
        /// <returns>A URL with appropriate QueryString information to fetch the item from the PortalWebResource.axd</returns>
        public static string GetResourceUrl(string resourceName)
        {
            return "PortalWebResource.axd?n=" + resourceName;
        }

        private static string GetResourceAssemblyName()
        {
            return "Midebex.Enterprise.PortalFramework";
        }

        /// <summary>
        /// Fetches the name of the embedded resource
        /// </summary>
        /// <param name="folderName">The name of the folder where the resource lives</param>
        /// <param name="resourceName">The file name of the resource</param>
        /// <returns>The appropriate name of the given resource</returns>
        public static string GetInternalResourceName(string folderName, string resourceName)
        {
            string resourceAssemblyName = GetResourceAssemblyName();
            return resourceAssemblyName + "." + folderName + "." + resourceName;
        }

        /// <summary>
        /// Fetches the name of the embedded resource
        /// </summary>
        /// <param name="resourceName">The file name of the resource</param>
        /// <returns>The appropriate name of the given resource</returns>
        public static string GetInternalResourceName(string resourceName)
        {
            string resourceAssemblyName = GetResourceAssemblyName();

            // Dots are escaped before the path separators are converted, so that dots in folder
            // names stay apart from the dots that later separate folders. For
            // "/theme/css/site.main.css" this gives "/theme/css/site._main._css" first.
            resourceName = resourceName.Replace(".", "._");

            int lastOccurrence = resourceName.LastIndexOf("._");
            // Only the last escape, in front of the extension, is turned back into a plain dot,
            // giving "/theme/css/site._main.css"; trimming and replacing the slashes then yields
            // "Midebex.Enterprise.PortalFramework.theme.css.site._main.css".
            if (-1 != lastOccurrence)
            {
                resourceName = resourceName.Substring(0, lastOccurrence) + "." + resourceName.Substring(lastOccurrence + 2);
            }
            resourceName = resourceName.TrimStart(new char[] { '/' });
            resourceName = resourceName.Replace('/', '.');

            return resourceAssemblyName + "." + resourceName;
        }

        /// <summary>
        /// take the embedded resource name and transform it into something
        /// resembling a client accessible shared resource
        /// </summary>
        public static string GetClientExternalResourceName(string internalResourceName)
        {
            string resourceAssemblyName = GetResourceAssemblyName();

            // Reverses GetInternalResourceName:
            // "Midebex.Enterprise.PortalFramework.theme.css.site._main.css" first becomes
            // ".theme.css.site._main.css".
            internalResourceName = internalResourceName.Replace(resourceAssemblyName, "");

            int lastOccurrence = internalResourceName.LastIndexOf(".");
            if (-1 != lastOccurrence)
            {
                // Every dot except the last becomes a slash, giving "/theme/css/site/_main.css";
                // the replacement below then yields "/theme/css/site.main.css", the name
                // GetInternalResourceName maps back to the same embedded resource.
                internalResourceName = internalResourceName.Substring(0, lastOccurrence).Replace('.', '/') + "." + internalResourceName.Substring(lastOccurrence + 1);
            }

            //unpeel the _ that is inserted to preserve dots
            //in pathing as seen by iis
            internalResourceName = internalResourceName.Replace("/_", ".");

            return internalResourceName;
        }


        #endregion

        public void ProcessRequest(HttpContext context)
        {
            // Any debug parameter, even an empty one, returns the resource listing in place of
            // content.
            string debugQueryStringItem = context.Request.QueryString["debug"];
            if (debugQueryStringItem != null)
            {
                WriteResourceDebugInformation(context);
                return;
            }

            bool isMissingFile = false;

            int byteCount = 0;

            ContentTypeDetails contentType;

            // The raw query is used, not the parsed collection, because a bundle keeps its
            // '+'-joined urls in the undecoded query text.
            string rawQuery = context.Request.Url.Query;

            // A bundle is a query of '+'-joined urls (ConsolidatedWebResourceBaseUrl points here), whether
            // its first url names a resource or a file of the site.
            if (rawQuery.StartsWith("?" + GetResourceUrl("")) || context.Request.QueryString["n"] == null)
            {
                // The content type comes from the last dot in the whole query, so the extension of
                // the last url in a bundle decides the MIME type for the whole response, and an
                // unlisted extension ends the request with a 404 HttpException.
                contentType = GetContentType(rawQuery);

                PortalClientScriptManager csm = new PortalClientScriptManager(context);
                byteCount = csm.ReadScriptContents(rawQuery, context.Response.OutputStream, out isMissingFile);
            }
            else
            {
                string resourceName = context.Request.QueryString["n"];

                byteCount = GetFileOrResourceContents(resourceName, context.Response.OutputStream);
                // Only content bytes are counted; the header comment GetFileOrResourceContents may
                // write first does not make a missing resource count as found.
                isMissingFile = byteCount <= 0;

                contentType = GetContentType(resourceName);
            }

            // A missing resource still keeps whatever was already written, so a CSS or JS 404 body
            // holds the header and not-found comments.
            if (isMissingFile)
            {
                context.Response.StatusCode = 404;
                context.Response.StatusDescription = RESOURCE_NOT_FOUND_MESSAGE;
            }

            // Content type and caching are set only when content was written, so a 404 response is
            // never marked publicly cacheable here.
            if (byteCount > 0)
            {
                context.Response.ContentType = contentType.MimeType;
                SetResponseCacheAndExpiry(context);
            }
        }

        public static Int32 GetFileOrResourceContents(string url, Stream target)
        {
            Int32 byteCount = 0;

            url = (url == null ? string.Empty : url);

            if (url.Length <= 0)
            {
                return byteCount;
            }

            // Accepts either a bare name or a full handler url:
            // "PortalWebResource.axd?n=theme/a.js" is reduced to "theme/a.js", and a leading '?'
            // left by the raw query is dropped below.
            string resourceName = url.Replace(GetResourceUrl(""), String.Empty);

            if (resourceName[0] == '?')
            {
                resourceName = resourceName.Substring(1);
            }

            ContentTypeDetails contentType = GetContentType(resourceName);

            byte[] headerAndNewlineBuffer;

            // For CSS and JS each resource is preceded by a comment naming it, which marks where
            // each piece starts inside a bundled response; the name is HTML-encoded before being
            // placed in the comment.
            if (!contentType.suppressHeadersAndComments)
            {
                headerAndNewlineBuffer = Encoding.UTF8.GetBytes(
                    string.Format("\n/* {0} */\n", System.Net.WebUtility.HtmlEncode(resourceName)));
            
                target.Write(headerAndNewlineBuffer, 0, headerAndNewlineBuffer.Length);
            }

            string fileOrResourceOverride
                = GetResourceOverride(resourceName);

            // A per-resource override is used only when its file exists; otherwise the search goes
            // on to the override folder.
            if (fileOrResourceOverride != null && File.Exists(fileOrResourceOverride))
            {
                return byteCount = WriteResourceToClientFromDisk(target, fileOrResourceOverride);
            }
            else
            {
                string bespokeOverridePath = PortalWebResource.GetLocalResourceOverridePath();

                // Once an override folder is configured, the embedded resource is not consulted
                // here, and the result is returned directly, even when it is zero, without the
                // not-found comment; PortalClientScriptManager then falls back to its base class
                // on a zero count.
                if (bespokeOverridePath != null)
                {
                    return byteCount = WriteResourceToClientFromDisk(target,
                        GetDiskResourceName(bespokeOverridePath, resourceName));
                }
                else
                {
                    byteCount = WriteResourceToClient(target, GetInternalResourceName(resourceName));
                }
            }

            //if we can't find the embedded resource
            if (byteCount <= 0 && !contentType.suppressHeadersAndComments)
            {
                headerAndNewlineBuffer = Encoding.UTF8.GetBytes(
                    string.Format("\n/* {0} */\n", RESOURCE_NOT_FOUND_MESSAGE + ": " + System.Net.WebUtility.HtmlEncode(resourceName)));

                target.Write(headerAndNewlineBuffer, 0, headerAndNewlineBuffer.Length);
            }

            return byteCount;
        }


        private static void SetResponseCacheAndExpiry(HttpContext context)
        {
            context.Response.Cache.SetCacheability(HttpCacheability.Public);
            
            // The setting is read with TimeSpan.Parse, so "1", the default, means one day and
            // "02:00:00" means two hours; the expiry is the current local time plus that span.
            string adjustedExpiry = ConfigurationManager.AppSettings["PortalFramework.Performance.ResourceExpiry"];

            if( adjustedExpiry == null || adjustedExpiry.Length == 0)
            {
                adjustedExpiry = "1";
            }

            TimeSpan span = TimeSpan.Parse(adjustedExpiry);
            DateTime dt = DateTime.Now;
            DateTime fetchTime = dt.Add(span);

            context.Response.Cache.SetExpires(fetchTime);
        }

        public static string GetDiskResourceName(string path, string n)
        {
            // Names are turned into Windows-style relative paths: "portal/theme/css/a.css" becomes
            // "portal\theme\css\a.css" and, after cutting everything before the "\theme" folder,
            // "theme\css\a.css" joined to the override folder.
            string resourceName = n.Replace('/', '\\');

            resourceName = resourceName.TrimStart(new char[]{'\\'});

            int thememarker = resourceName.IndexOf("\\theme");

            if( -1 != thememarker )
            {
                resourceName = resourceName.Substring(thememarker + 1);
            }
                        
            string directory = Path.Combine(path, resourceName);

            // The root gets one trailing separator so that the prefix test matches whole folder
            // names; a combined path that resolves outside the override folder, such as one
            // climbing with "..", gives null.
            string root = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(directory.Replace('\\', Path.DirectorySeparatorChar)).StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return directory;
        }

        private static Int32 WriteResourceToClientFromDisk(Stream target, string fn)
        {
            Int32 byteCount = 0;

            byte[] buffer = new byte[] { };

            // A null or missing file name gives zero bytes, which callers read as a missing
            // resource.
            if (!File.Exists(fn))
            {
                return byteCount;
            }

            // The file is opened with ReadWrite sharing so that it can be read while another
            // process has it open for writing, and it is read into one buffer in a single call.
            using (FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
            }

            target.Write(buffer, 0, buffer.Length);

            return buffer.Length;
        }

        public static void WriteResourceDebugInformation(HttpContext context)
        {
            StringBuilder output = new StringBuilder();
            output.Append("<html><head><title>Portal Resource Debug Page</title></head><body>");
            output.AppendFormat("Assembly Info: {0}<br/>\r\n", GetAssemblyInfo());
            output.AppendFormat("Full list of embedded resources:<br />\r\n");
            output.AppendFormat("<table border=1><br />\r\n");
            output.AppendFormat("<tr><td><b>Resource Name</b></td><td><b>Resource Size</b></td><td><b>URL</b></td></tr>\r\n");

            Assembly asm = GetResourceAssembly();

            string[] resources = asm.GetManifestResourceNames();

            System.Collections.ArrayList sortedResourceNames
                = new System.Collections.ArrayList(resources);

            sortedResourceNames.Sort();

            // The list is sorted so that resources appear grouped by folder, and each URL is built
            // with GetClientExternalResourceName so that following it runs the name through
            // GetInternalResourceName back to the same resource.
            foreach (string resource in sortedResourceNames)
            {
                //filter out the .resources file, because it disturbs the index
                if (String.IsNullOrEmpty(resource) || !resource.ToLower().EndsWith(".resources"))
                {
                    long length = asm.GetManifestResourceStream(resource).Length;

                    string urlData = "";

                    // Images are shown inline so they can be checked by eye; every other resource
                    // gets a link to its handler url.
                    if (isImage(resource))
                    {
                        urlData = "<img src=\"" 
                            + "PortalWebResource.axd" + "?" 
                            + "n" + "=" 
                            + GetClientExternalResourceName(resource) 
                            + "\"/ >";
                    }
                    else
                    {
                        urlData = "<a href=\"" 
                            + "PortalWebResource.axd" + "?" 
                            + "n" + "=" 
                            + GetClientExternalResourceName(resource) 
                            + "\">" + "PortalWebResource.axd" + "?" 
                            + "n" + "=" 
                            + GetClientExternalResourceName(resource) + "</a>";
                    }

                    output.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>\r\n", resource, length + "bytes", urlData);
                }
            }

            output.AppendFormat("</table>\r\n");
            output.Append("</body></html>\r\n");

            context.Response.Output.Write(output);
        }

        private static bool isImage(string resourceName)
        {
            // Unlike GetContentType, the comparison is case-sensitive, so ".PNG" is listed as a
            // link rather than an image.
            string fileExt = resourceName.Substring(resourceName.LastIndexOf('.'));

            if (".gif" == fileExt)
            {
                return true;
            }
            if (".jpg" == fileExt)
            {
                return true;
            }
            if (".png" == fileExt)
            {
                return true;
            }

            return false;
        }

        private static ContentTypeDetails GetContentType(string resourceName)
        {
            string extension = String.Empty;

            int extensionDotIndex = resourceName.LastIndexOf('.');
            // A dot at position 0 or no dot at all leaves the extension empty, which falls to the
            // default case below.
            if (extensionDotIndex > 0)
            {
                extension = resourceName.Substring(extensionDotIndex);
            }

            ContentTypeDetails retVal = new ContentTypeDetails();
            switch (extension.ToLower())
            {
                case ".gif":
                    retVal.MimeType = "image/gif";
                    retVal.suppressHeadersAndComments = true;
                    break;
                case ".jpg":
                    retVal.MimeType = "image/jpg";
                    retVal.suppressHeadersAndComments = true;
                    break;
                case ".png":
                    retVal.MimeType = "image/png";
                    retVal.suppressHeadersAndComments = true;
                    break;
                case ".css":
                    retVal.MimeType = "text/css";
                    retVal.suppressHeadersAndComments = false;
                    break;
                case ".st":
                    retVal.MimeType = "text/plain";
                    retVal.suppressHeadersAndComments = true;
                    break;
                case ".js":
                    retVal.MimeType = "text/js";
                    retVal.suppressHeadersAndComments = false;
                    break;
                case ".master":
                    retVal.MimeType = "text/plain";
                    retVal.suppressHeadersAndComments = true;
                    break;
                case ".cshtml":
                    retVal.MimeType = "text/plain";
                    retVal.suppressHeadersAndComments = true;
                    break;
                // Any extension not listed, including none, stops the request with a 404
                // HttpException rather than returning a default type.
                default:
                    throw new HttpException(404, RESOURCE_NOT_FOUND_MESSAGE);
            }

            return retVal;
        }

        public static string GetServerSideResourceNameForOverride(string resourceName)
        {
            //support for either / or \ style paths

            int indexof = resourceName.IndexOf("theme");
            // The character before "theme" is kept and backslashes become slashes, so
            // "C:\site\theme\css\a.css" becomes "/theme/css/a.css", the form used in override
            // keys.
            if (indexof != -1)
            {
                int count = resourceName.Length - indexof;
                string output = resourceName.Substring(indexof - 1, count + 1);
                resourceName = output.Replace("\\", "/");

            }

            return resourceName;
        }


        private static string GetFileContent(string fn)
        {
            if (!File.Exists(fn))
            {
                throw new FileNotFoundException(fn);
            }

            
            using (FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader fileReader = new StreamReader(fs))
            {
                return fileReader.ReadToEnd();
            }
        }

        public static string GetServerSideResource(string resourceName)
        {
            string preparedResourceName = GetServerSideResourceNameForOverride(resourceName);

            string fileOrResourceOverride 
                = GetResourceOverride(preparedResourceName);

            // Unlike the client path, the override file is read without checking that it exists,
            // so a configured but absent file raises FileNotFoundException.
            if (fileOrResourceOverride != null)
            {
                string finalOverridenResource = fileOrResourceOverride;

                return GetFileContent(finalOverridenResource);
            }

            string bespokeOverridePath = PortalWebResource.GetLocalResourceOverridePath();
                
            if (bespokeOverridePath != null)
            {
                // The original name, not the prepared one, is passed here; GetDiskResourceName
                // does its own cutting at the "\theme" folder.
                string derivedOverridePath = GetDiskResourceName(bespokeOverridePath, resourceName);
                return GetFileContent(derivedOverridePath);
            }

            // Used only when neither override is configured, reading the embedded copy as text.
            string internalResourceName = GetInternalResourceNameForServerSideItem(resourceName);

            Assembly asm = GetResourceAssembly();

            StreamReader reader = new StreamReader(asm.GetManifestResourceStream(internalResourceName));

            return reader.ReadToEnd();
        }

        public static string GetServerExternalResourceName(string internalResourceName, HttpContext context)
        {
            string resourceAssemblyName = GetResourceAssemblyName();

            // Maps an embedded name to a file path on the server:
            // "Midebex.Enterprise.PortalFramework.theme.css.site._main.css" becomes
            // "theme\css\site\_main.css" below.
            internalResourceName = internalResourceName.Replace(resourceAssemblyName + ".", "");

            int lastOccurrence = internalResourceName.LastIndexOf(".");
            if (-1 != lastOccurrence)
            {
                internalResourceName = internalResourceName.Substring(0, lastOccurrence).Replace('.', '\\') + "." + internalResourceName.Substring(lastOccurrence + 1);
            }

            // The folder that holds the theme folder is taken by cutting the mapped theme base
            // path at "theme"; the "\_" replacement then restores dots, giving a path ending in
            // "theme\css\site.main.css".
            internalResourceName = Path.Combine(PortalWebResource.GetBaseThemePath(context).Substring(0, PortalWebResource.GetBaseThemePath(context).IndexOf("theme")), internalResourceName);

            //unpeel the _ that is inserted to preserve dots
            //in pathing as seen by iis
            internalResourceName = internalResourceName.Replace("\\_", ".");

            return internalResourceName;
        }


        public static string GetInternalResourceNameForServerSideItem(string resourceName)
        {
            string resourceAssemblyName = "Midebex.Enterprise.PortalFramework";

            //clip off any leading path info from the server
            int indexof = resourceName.LastIndexOf("theme");
            if (-1 != indexof)
            {
                resourceName = resourceName.Substring(indexof);
            }

            resourceName = resourceName.Replace(".", "._");

            int lastOccurrence = resourceName.LastIndexOf("._");
            if (-1 != lastOccurrence)
            {
                resourceName = resourceName.Substring(0, lastOccurrence) + "." + resourceName.Substring(lastOccurrence + 2);
            }
            // Both separator styles are accepted here because server-side callers may pass disk
            // paths.
            resourceName = resourceName.TrimStart(new char[] { '\\', '/' });
            resourceName = resourceName.Replace('\\', '.').Replace('/', '.');

            return resourceAssemblyName + "." + resourceName;
        }

        private static string GetResourceOverride(string resourceName)
        {
            // Keys always use forward slashes, so "theme\css\a.css" and "theme/css/a.css" both
            // look up "PortalFramework.ResourceOverride.theme/css/a.css"; callers treat a null
            // result as no override.
            resourceName = resourceName.Replace("\\", "/");

            string key = "PortalFramework.ResourceOverride." + resourceName;

            return ConfigFileReader.ReadNonRequiredConfigItem(key);
        }

        private static Int32 WriteResourceToClient(Stream target, string resourceName)
        {
            Int32 byteCount = 0;

            Assembly asm = GetResourceAssembly();
            Stream input = asm.GetManifestResourceStream(resourceName);

            // A name with no matching embedded resource gives zero bytes, which callers read as
            // missing.
            if (input == null)
            {
                return byteCount;
            }

            // The whole resource is copied through one buffer sized to its length.
            byte[] buffer = new byte[input.Length];
            input.Read(buffer, 0, buffer.Length);
            target.Write(buffer, 0, buffer.Length);
            
            return buffer.Length;
        }

        public static string GetBaseThemePath(HttpContext context)
        {
            return context.Server.MapPath(GetThemeBaseUrl());
        }

        public static string GetThemeBaseUrl()
        {
            String path = ConfigFileReader.ReadRequiredConfigItem("PortalFramework.ThemeBaseUrl");
            // A trailing slash is always added, which GetTheme relies on to find the end of the
            // theme name.
            if (!path.EndsWith("/"))
            {
                path += "/";
            }

            return path;

        }

        /// <summary>
        /// This HttpHandler is reusable because it contains only static data
        /// and no state data describing the actual request.  
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return true;
            }
        }

        public static string GetTheme()
        {
            string baseUrl = GetThemeBaseUrl();
            // Takes the text between "theme/" and the final slash: "/site/theme/blue/" gives
            // "blue".
            int indexOfTheme = baseUrl.IndexOf("theme/")+6;
            string themeValue = baseUrl.Substring(indexOfTheme, baseUrl.LastIndexOf("/")-indexOfTheme);
            return themeValue;
        }

    }
}
