/*
 * Gives a Web Forms page a ClientScript property that returns a ClientScriptManagerAdapter, built
 * in the constructor around the current HttpContext and the page's own client script manager.
 */
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
    public class BasePageExample : System.Web.UI.Page, IClientScriptManagerAdapter
    {
        private ClientScriptManagerAdapter _clientScript;

        public BasePageExample()
        {
            // provide a provider-like haoe for the ClientScript property
            this.ClientScript = new ClientScriptManagerAdapter(System.Web.HttpContext.Current, base.ClientScript);
        }

        public ClientScriptManagerAdapter ClientScript
        {
            get { return _clientScript; }
            set { _clientScript = value; }
        }
    }
}
