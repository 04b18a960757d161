using System.Web.UI;
using System.Web.UI.Adapters;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>Adapter for Page</summary>
	public class ConsolidatedPageAdapter : PageAdapter
	{
		protected override void Render(HtmlTextWriter writer)
		{
			string scriptInserts = string.Empty;
			BufferredHtmlWriter bufferredWriter = new BufferredHtmlWriter(writer);

			base.Render(writer);

			IClientScriptManagerAdapter csMgrAdapter = this.Page as IClientScriptManagerAdapter;
			//Register Script Inclusions as Body End Script.
			//Added a parameter to exclude styles, these rendered normally inside head.
			if (csMgrAdapter != null)
			{
				// True means the listed locations are left out. The head styles and head scripts
				// are already written by ConsolidatedHeaderAdapter, so everything else goes before
				// the body end tag.
				scriptInserts = csMgrAdapter.ClientScript.GenerateClientScriptIncludesMarkup(true,
					new ScriptMarkupLocation(ScriptType.css),
					new ScriptMarkupLocation(HtmlTextWriterTag.Head, LocationOffset.AfterBeginTag, ScriptType.js));
			}
			bufferredWriter.RegisterReplacement(HtmlTextWriterTag.Body, LocationOffset.BeforeEndTag, scriptInserts);
			bufferredWriter.WriteBufferTo(true, true);
		}
	}
}
