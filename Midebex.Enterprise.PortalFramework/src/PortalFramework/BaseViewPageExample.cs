/*
 * Gives an MVC ViewPage a ClientScript property that returns a ClientScriptManagerAdapter, built
 * around the current HttpContext and the page's own manager.
 */
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
    public class BaseViewPageExample : ViewPage, IClientScriptManagerAdapter
    {
        private ClientScriptManagerAdapter _clientScript;

        public BaseViewPageExample()
        {
            // provide a provider-like haoe for the ClientScript property
            this.ClientScript = new ClientScriptManagerAdapter(System.Web.HttpContext.Current, base.ClientScript);
        }

        /// <summary>
        /// This property hides ViewPage.ClientScript, while base.ClientScript in the constructor
        /// still reaches the page's own manager.
        /// </summary>
        public ClientScriptManagerAdapter ClientScript
        {
            get { return _clientScript; }
            set { _clientScript = value; }
        }
    }
}
