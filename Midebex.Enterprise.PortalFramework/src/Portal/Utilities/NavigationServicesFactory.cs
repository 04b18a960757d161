using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
    public class NavigationServicesFactory
    {
        public NavigationServicesFactory() { }

        /// <summary>
        /// Reads the current theme and returns the renderer for it.
        /// </summary>
        public static NavigationServices GetInstance()
        {
            string theme = PortalWebResource.GetTheme();

            return NavigationServicesFactory.GetInstance(theme);
        }

        /// <summary>
        /// The TCOM theme gets its own renderer; every call returns a fresh instance, so
        /// callers never share state through this factory.
        /// </summary>
        public static NavigationServices GetInstance(string theme) 
        {
            NavigationServices serv = null;

            serv = "TCOM".Equals(theme) ? new NavigationServicesForTCom() : new NavigationServices();
            return serv;
        }
    }
}
