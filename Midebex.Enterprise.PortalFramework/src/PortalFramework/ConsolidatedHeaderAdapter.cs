/*
 * Control adapter for the page head. When consolidation is on and the page exposes a consolidating
 * manager, it writes the head itself: stylesheet links become registered includes, then
 * consolidated stylesheet markup followed by consolidated head scripts is written between marker
 * comments, ahead of the head's children. Otherwise the head renders normally. RegisterStyleSheets
 * runs first because stylesheets must be in the request list before markup for their location is
 * generated.
 */
using System;
using System.Web.UI;
using System.Web.UI.Adapters;
using System.Web.UI.HtmlControls;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>Transforms HTML Head Link Tags to Their Consolidated Counterparts</summary>
	public class ConsolidatedHeaderAdapter : ControlAdapter
	{
		/// <summary>
		/// These marker comments bracket what this adapter writes into the head; both include the
		/// adapter's type name.
		/// </summary>
		public static string ChangesBeginMarker{ get {return String.Format("<!-- Begin {0} changes -->", typeof(ConsolidatedHeaderAdapter).Name);}}
		public static string ChangesEndMarker{ get {return String.Format("<!-- End {0} changes -->", typeof(ConsolidatedHeaderAdapter).Name);}}

		protected override void Render(HtmlTextWriter writer)
		{		
			System.Web.UI.HtmlControls.HtmlHead head = Control as HtmlHead;
			
			IClientScriptManagerAdapter csmPage = Page as IClientScriptManagerAdapter;

			// Falls back to normal rendering if the control is not an HtmlHead, the page lacks the
			// adapter interface, or consolidation is off.
			if ((head == null) || (csmPage == null) || !ConsolidationSettings.ParticipateInScriptConsolidation)
			{
				base.Render(writer);
				return;
			}

			this.RenderBeginTag(writer, head);
			writer.WriteLine(ConsolidatedHeaderAdapter.ChangesBeginMarker);
			{
				if (csmPage != null)
				{
					//First Server Side Write Stylesheets, as compensation for Placement of SCRIPT 
					//must render below stylesheets, all within head.
					ScriptMarkupLocation cssPackageChange = RegisterStyleSheets(csmPage, head, writer);
					
					//Caution: The GetConso*(true...) == true ==> exclude, being true means exlude the 
					//					ones registered with cascading stylesheets.
					//					There is a overloaded method without this excluded target.
					string clientIncludesMarkupStyles = csmPage.ClientScript.GenerateClientScriptIncludesMarkup(
						new ScriptMarkupLocation[] {cssPackageChange}
						);

					//Now Do Scripts
					ScriptMarkupLocation scriptPackage = new ScriptMarkupLocation(HtmlTextWriterTag.Head, LocationOffset.AfterBeginTag, ScriptType.js);
					// Covers js includes registered at the head's after-begin-tag location; in the
					// written output, the styles come before them.
					string clientIncludesMarkupScripts = csmPage.ClientScript.GenerateClientScriptIncludesMarkup(
						new ScriptMarkupLocation[] {scriptPackage}
						);
			
					writer.WriteLine(clientIncludesMarkupStyles + clientIncludesMarkupScripts);
				}
			}
			writer.WriteLine(ConsolidatedHeaderAdapter.ChangesEndMarker);
			// Children still render after the injected markup; the stylesheet links were given
			// empty replacements in the buffered writer, not removed from the head.
			RenderChildren(writer);

			// After the end tag, the head's child rendering is redirected to EmptyRenderMethod, so
			// any later render of the head writes no children.
			writer.RenderEndTag();

			(head as System.Web.UI.HtmlControls.HtmlHead).SetRenderMethodDelegate(new RenderMethod(EmptyRenderMethod));
		}

		/// <summary>
		/// Writes the head's start tag with its ID and every attribute, each value encoded.
		/// </summary>
		protected virtual void RenderBeginTag(HtmlTextWriter writer, HtmlControl ctl)
		{
			if (ctl == null) return;
			
			if (ctl.ID != null && ctl.ID.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ctl.ID, true);

			foreach (string key in ctl.Attributes.Keys)
				writer.AddAttribute(key, ctl.Attributes[key], true);

			writer.RenderBeginTag(ctl.TagName);
		}

		/// <summary>
		/// Registers each HtmlLink whose type attribute is text/css, in any case, under one shared
		/// css location group, using its resolved href as both key and URL, and gives it an empty
		/// replacement in the buffered writer; links without that type are skipped. Returns the
		/// location so the caller can generate markup for exactly these rows.
		/// </summary>
		protected ScriptMarkupLocation RegisterStyleSheets(IClientScriptManagerAdapter csmPage, HtmlHead head, HtmlTextWriter writer)
		{
			ScriptMarkupLocationGroup atCSSLocation = new ScriptMarkupLocationGroup(ScriptType.css);
			BufferredHtmlWriter bufferredWriter = writer.InnerWriter as BufferredHtmlWriter;
			foreach (System.Web.UI.Control ctl in head.Controls)
			{
				System.Web.UI.HtmlControls.HtmlLink link = ctl as HtmlLink;
				if (link == null || (link.Attributes[HtmlTextWriterAttribute.Type.ToString()] ?? string.Empty).ToLower() != "text/css") continue;

				//This will do the registration of the stylesheet.
				csmPage.ClientScript.RegisterClientScriptInclude(Page.ResolveClientUrl(link.Attributes[HtmlTextWriterAttribute.Href.ToString()]),
					Page.ResolveClientUrl(link.Attributes[HtmlTextWriterAttribute.Href.ToString()]), atCSSLocation);
				bufferredWriter.RegisterReplacement(link, true, string.Empty);
			}

			return atCSSLocation;
		}

		/// <summary>
		/// Takes the place of the head's child rendering and writes nothing.
		/// </summary>
		public void EmptyRenderMethod(HtmlTextWriter writer, Control ctl)
		{}
	}
}
