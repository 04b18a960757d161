using System;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Placeholder class to store values we have requested from LDAP group attributes into
    /// the application cache. When we need this data again, we can retrieve the values from memory instead
    /// of re-querying ldap.
    /// </summary>
    public class CacheEntry
    {
        public string[] values;
        public Boolean cacheHit;

        public CacheEntry()
        {
            // A new entry means a miss with no values until GetFromCache marks it as a hit.
            values = null;
            cacheHit = false;
        }
    }
}
