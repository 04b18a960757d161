using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.Portal.Utilities
{
    public class NavigationServicesFactory
    {
        public NavigationServicesFactory() { }

        /// <summary>
        /// Reads the current theme only to pass it on; the result does not depend on it.
        /// </summary>
        public static NavigationServices GetInstance()
        {
            string theme = PortalWebResource.GetTheme();

            return NavigationServicesFactory.GetInstance(theme);
        }

        /// <summary>
        /// The theme argument is not used; every call returns a fresh NavigationServices, so
        /// callers never share state through this factory.
        /// </summary>
        public static NavigationServices GetInstance(string theme) 
        {
            NavigationServices serv = null;

            serv = new NavigationServices();
            return serv;
        }
    }
}
