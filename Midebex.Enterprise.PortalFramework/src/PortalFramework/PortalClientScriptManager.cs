using System.IO;
using System.Web;
using System.Security.Cryptography;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// derive the portalclientscriptmanager from the ConsolidatedClientScriptManager
    /// and also add the capability to utilize file as well as resource byte contents
    /// for serving the result of handler requests
    /// </summary>
    public class PortalClientScriptManager : ConsolidatedClientScriptManager
    {
        #region Constructor
        public PortalClientScriptManager(HttpContext context) : 
            base(context)
        {
        }
        #endregion

        /// <summary>
        /// Clone this ClientScriptManager instance, using the new HttpContext instance
        /// </summary>
        public override ConsolidatedClientScriptManager Clone(HttpContext context)
        {
            // Returns the derived type so clones keep the disk-first lookup.
            return new PortalClientScriptManager(context);
        }

        /// <summary>
        /// First try to pull the file contents from disk,
        /// and if that doesn't work, then revert back to 
        /// the embedded resource.  base class's default to_disk_import
        /// behaviour is to only check for the embedded resource and return 404 if not found.
        /// </summary>
        protected override int WriteFileOrResourceContents(string relativeUrl, Stream target, out bool isMissingFile)
        {
            //try to look on disk first.  This reads the debug and release
            //overrides from a config file on the server.
            int byteCount = 0;
            isMissingFile = true;

            // With no target, this reports the file as missing and returns 0 without trying the
            // embedded resource.
            if (target == null)
            {
                return byteCount;
            }

    

               byteCount = PortalWebResource.GetFileOrResourceContents(relativeUrl, target);
            
            // A zero-length result counts as missing, so an empty disk file also falls back to the
            // resource.
            isMissingFile = byteCount <= 0;

            //if disk file isn't present, then revert to embedded resource
            if (isMissingFile)
            {
                // The base call assigns isMissingFile again, so the final flag reflects the
                // resource lookup.
                return base.WriteFileOrResourceContents(relativeUrl, target, out isMissingFile);
            }
            else
            {
                return byteCount;
            }
        }
    }
}
