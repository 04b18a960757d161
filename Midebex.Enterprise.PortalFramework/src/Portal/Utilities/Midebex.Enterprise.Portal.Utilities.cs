/*
 * Renders portal navigation as HTML: a primary tab bar, a secondary bar and a font-size picker.
 * Both menu builders walk a list of MenuItem objects and gather top-level list items in one
 * builder. For each top item they call the recursive nested builder with a fresh StringBuilder,
 * which produces that item's drop-down div tree. The two builders are then handed to a
 * StringTemplate as TOP_LEVEL_TABS and MENU_DEFS. Drop-downs are linked to their tabs purely by
 * id: a tab passes "div_" plus its own id to showDropDown, and the nested builder gives its div
 * exactly that id.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
namespace Midebex.Enterprise.Portal.Utilities {
public class NavigationServicesForTCom : NavigationServices {
	public NavigationServicesForTCom ()
	{
	}
	#region NavigationServices Members
	/// <summary>
	/// Only items with nestedLevel at or below displayDepth become tabs, so nMenuCounter counts
	/// rendered tabs, not list positions, and the generated ids stay gap-free.
	/// </summary>
	public override string GetPrimaryMenuHtml ( ArrayList list , string templatePath , string topTemplateName , string subTemplateName , string currentPage , int displayDepth )
	{
		System.Text.StringBuilder topMenuDivsResult   = new System.Text.StringBuilder();
		System.Text.StringBuilder  topMenuTabsResult   = new System.Text.StringBuilder();

		int nMenuCounter = 0;
		int nCounter = list.Count - 1;

		foreach ( MenuItem item in list )
		  if ( 
		       item.nestedLevel <= displayDepth )
		    {
			// The default link calls PFSTabClick with the JavaScript-encoded left-nav prefix plus
			// the display text; the whole href is HTML-encoded again when appended.
			string javaScriptControl = string.Format( "javascript:PFSTabClick('{0}');" , HttpUtility.JavaScriptStringEncode( NavigationServices._leftNavPrefix + item.TextToDisplay ) );

			// Use the navigationUrl as the link if it is NOT null or blank.
			if ( item.navigationUrl != null && item.navigationUrl.Trim().Length > 0 )
			  {
			      javaScriptControl = item.navigationUrl;
			  }

			// The id is the primary prefix plus the tab's ordinal, e.g. the prefix followed by 0,
			// then 1; contenderId must match the div id made in GetPrimaryMenuHtmlNestedForTCOM.
			string parentMenuName = NavigationServices._primaryMenuPrefix + nMenuCounter;
			string contenderId = "div_" + parentMenuName;

			string cssClass = "primaryMenuElement";
			if ( item.IsSelected )
			  {
			      // be extra careful with tainted/XSS inputs
			         currentPage = NavigationServices.XssFilterCurrentPage( currentPage );
				cssClass += " selectedMenu";
			  }
			// The li is left open here and closed only after the child menu is built, but the
			// child markup goes to topMenuDivsResult, so the li holds nothing but the anchor.
			topMenuTabsResult.AppendFormat( "<li id=\"{2}\" class=\"{5}\" onmouseover=\"showDropDown('{3}',this.id,{4});\" onmouseout=\"hideDropDown({4});\"><a href=\"{1}\">{0}</a>", StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay) , StringUtility.HtmlEncodeLikeDotnet4(javaScriptControl) , parentMenuName , contenderId , item.nestedLevel , cssClass );

      // Build the child menu structure for this top menu item
		System.Text.StringBuilder childMenus   = new System.Text.StringBuilder();

		// A new builder per tab means the returned string is exactly this tab's drop-down tree,
		// since the nested method returns the whole builder's contents.
		string   childMenuResults  = GetPrimaryMenuHtmlNestedForTCOM( parentMenuName , item.children , ref childMenus , displayDepth );

			// Close off the previous over in the TopMenu
			topMenuTabsResult.Append( "</li>" );

			// Append all child menus for this parent to the child select menus result
			topMenuDivsResult.AppendFormat( "\r\n{0}" , childMenuResults );

			  // Move on to the next child menu
			  nMenuCounter++;
		    }

		         // The template group is read from templatePath, and topTemplateName selects the
		         // template that receives both builders.
		         StringTemplateGroup stg     = new StringTemplateGroup( templatePath );
			  StringTemplate                  template = stg.GetInstanceOf( topTemplateName );
			  template.SetAttribute( "TOP_LEVEL_TABS" , topMenuTabsResult );
			  template.SetAttribute( "MENU_DEFS" , topMenuDivsResult );

			        return   template.ToString();
	}

	/// <summary>
	/// Recursively appends one drop-down level to sbChildMenus and returns everything accumulated
	/// in that builder so far, not just this level. The div is opened lazily at the first child
	/// within displayDepth, so a level whose children are all too deep emits no empty div.
	/// </summary>
	public string GetPrimaryMenuHtmlNestedForTCOM( string parentMenuName ,   ArrayList children ,  ref StringBuilder sbChildMenus,   int displayDepth)
	{

		var parentdiv = "div_"+parentMenuName;
		// determine if we're a secondary menu or a primary child menu
		int count = 0;
		bool menuOpened = false;

		foreach ( MenuItem item in children )
		{
		    var subMenuClass = "subMenu";
		    // count rises only for rendered children, so this branch keeps running until the first
		    // child within depth has opened the div.
		    if (count == 0)
		    {

			// The class is chosen from the first child examined, and that choice applies to the
			// whole div.
			if (item.owningMenu.Equals("Secondary"))
			{
			    subMenuClass = "secSubMenu";
			}
			if (item.nestedLevel <= displayDepth && !menuOpened)
			{
			  sbChildMenus.AppendFormat("\r\n<div id=\""+parentdiv+"\" class=\"{0}\">" , subMenuClass);
			  sbChildMenus.Append("\r\n<ul>");
			  menuOpened = true;
			}
		    }
		    // Child ids extend the parent id, e.g. a parent id ending in 0 gives children ending
		    // in 0_0, 0_1 and so on; these become the next level's div ids when recursed.
		    var nextChildLevel = parentMenuName + "_" + count;
		    var contenderId = "div_" + nextChildLevel;

		    if (item.nestedLevel <= displayDepth)
		    {

		    // Dividers are rendered as a labelled, unlinked li.
		    if (item.IsDivider())
		    {
		    	sbChildMenus.AppendFormat( "<li class=\"submenuDivider\">{0}</li>" , StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay) );
		    }
		    else if (item.HasChildren() && item.nestedLevel!=displayDepth)
		    {
		    // Only items with children that are still above displayDepth get an arrow and a nested
		    // drop-down. At displayDepth 2, a level-2 item with children is rendered as a plain
		    // leaf instead.
		    sbChildMenus.AppendFormat("<li class=\"arrowBgOff\" id=\"{0}\" onmouseover=\"showDropDown('{1}',this.id,{2});\" onmouseout=\"hideDropDown({2});\">", nextChildLevel, contenderId, item.nestedLevel);
		    sbChildMenus.AppendFormat("<a  href=\"{1}\">{0}</a>\r\n", StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay), StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl));
		    // The sub-menu div is written into the same builder inside this open li, so the HTML
		    // nests.
		    GetPrimaryMenuHtmlNestedForTCOM(nextChildLevel, item.children, ref sbChildMenus, displayDepth);
		    sbChildMenus.Append("</li>");
		    }
		    else
		    {
		    sbChildMenus.AppendFormat("<li class=\"subMenuOff\" onmouseover=\"MouseOverMenuElement(this, {2}, '{3}')\" onmouseout=\"MouseOutMenuElement(this, {2} ,'{3}')\"><a href=\"{1}\">{0}</a></li>\r\n", StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay), StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl),item.nestedLevel,contenderId);
		    }
		    count++;
		    }
                }

		if ( children.Count != 0 && menuOpened )
		  {
		    sbChildMenus.Append("\r\n</ul>");
		    sbChildMenus.Append( "\r\n</div>" );
		  }

		// Recursive callers ignore this return value; only the outermost caller uses it.
		return sbChildMenus.ToString();
	}

	/// <summary>
	/// Unlike the primary bar, top-level items are not filtered by displayDepth here; displayDepth
	/// limits only their drop-downs.
	/// </summary>
	public override string GetSecondaryMenuHtml( ArrayList list , string templatePath , string topTemplateName , string subTemplateName, int displayDepth )
	{
		System.Text.StringBuilder sb_MENU_DEFS = new System.Text.StringBuilder();
		System.Text.StringBuilder sb_TOP_LEVEL_TABS = new System.Text.StringBuilder();

		int nMenuCounter = 0;
		int nCounter = list.Count - 1;

		foreach ( MenuItem item in list )
		  {
		    // The last item gets noBorder. For an empty list nCounter is -1 and the loop does not
		    // run.
		    var octetBG = "secNavElement";
		    if ( nMenuCounter == nCounter ) {
			octetBG = "secNavElement noBorder";
		    }

		    string parentMenuName = NavigationServices._secondaryMenuPrefix + nMenuCounter;
		    string contenderId = "div_" + parentMenuName;

		    sb_TOP_LEVEL_TABS.AppendFormat(  "<li id=\"{0}\" class=\"{1}\"" , parentMenuName , octetBG );

		    // Items without children get no hover handlers, so nothing tries to show a drop-down
		    // that does not exist.
		    if ( item.HasChildren() )
		      {
			// OnClick/OnMouseOver show child menu
			sb_TOP_LEVEL_TABS.AppendFormat(  " onmouseover=\"showDropDown('{0}',this.id,{1})\" onmouseout=\"hideDropDown({1});\"" , contenderId , item.nestedLevel );
		      }

      sb_TOP_LEVEL_TABS.AppendFormat(  ">" );

		// A blank or null navigationUrl renders the text without a link; the down-arrow image
		// appears inside or after the text accordingly.
		if ( item.navigationUrl != null && item.navigationUrl.Trim().Length > 0 )
		  {
		    sb_TOP_LEVEL_TABS.AppendFormat( "<a href=\"{1}\">{0}" , StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay) ,  StringUtility.HtmlEncodeLikeDotnet4(item.navigationUrl)  );

		    if ( item.HasChildren() )
		      {
				sb_TOP_LEVEL_TABS.AppendFormat( "<img src=\"PortalWebResource.axd?n=/theme/TCOM/images/Secondarydownarrow.gif\" alt=\"down\"/></a>" );
		      }
		    else
		      {
				sb_TOP_LEVEL_TABS.AppendFormat( "</a>" );
		      }
		  }
		else
		  {

		    sb_TOP_LEVEL_TABS.Append( StringUtility.HtmlEncodeLikeDotnet4(item.TextToDisplay) );
		    if ( item.HasChildren() )
		      {
				sb_TOP_LEVEL_TABS.AppendFormat( "<img src=\"PortalWebResource.axd?n=/theme/TCOM/images/Secondarydownarrow.gif\" alt=\"down\" />" );
		      }
		  }

		sb_TOP_LEVEL_TABS.AppendFormat(  "</li>" );

                // Build the child menu structure for this top menu item
		System.Text.StringBuilder childMenus = new System.Text.StringBuilder();

                // The secondary prefix keeps these ids distinct from primary menu ids on the same
                // page.
                string   childMenuResults  = GetPrimaryMenuHtmlNestedForTCOM( parentMenuName , item.children , ref childMenus,displayDepth);

		    // Append all child menus for this parent to the child select menus result
		    sb_MENU_DEFS.AppendFormat(  "{0}\r\n" , childMenuResults );

		  // Move on to the next child menu
		  nMenuCounter++;
		}

		      StringTemplateGroup stg = new StringTemplateGroup( templatePath );
		      StringTemplate            template = stg.GetInstanceOf( topTemplateName );
		      template.SetAttribute(  "TOP_LEVEL_TABS" , sb_TOP_LEVEL_TABS );
		      template.SetAttribute(  "MENU_DEFS" , sb_MENU_DEFS );

		      return   template.ToString();
	}


	/// <summary>
	/// Three links for small, medium and large text call the client-side setFontStyleSheet
	/// function; image swapping on hover is left to textimageSwapper.
	/// </summary>
	public override Control GetFontSizeControl()
	{
		string html = "<div class=\"pfsFontSizer\" id=\"pfsFontSizer\"><span class=\"pfsFontSizeText\">Text Size:</span>";

		html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('small','on')\" onmouseout=\"textimageSwapper('small','off')\" href=\"javascript:setFontStyleSheet('small')\">";
		html += "<img id=\"smallTextImage\" src=\"PortalWebResource.axd?n=/theme/TCOM/images/smallUnselected.gif\" border=\"0\" alt=\"small\" /></a>";

		html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('medium','on')\" onmouseout=\"textimageSwapper('medium','off')\" href=\"javascript:setFontStyleSheet('medium')\">";
		html += "<img id=\"mediumTextImage\" src=\"PortalWebResource.axd?n=/theme/TCOM/images/mediumUnselected.gif\" border=\"0\" alt=\"medium\" /></a>";

		html += "<a class=\"pfsFontSizeLetter\" onmouseover=\"textimageSwapper('large','on')\" onmouseout=\"textimageSwapper('large','off')\" href=\"javascript:setFontStyleSheet('large')\">";
		html += "<img id=\"largeTextImage\" src=\"PortalWebResource.axd?n=/theme/TCOM/images/largeUnselected.gif\" border=\"0\" alt=\"large\" /></a>";

		html += "</div>";

		// A LiteralControl writes the fixed markup as-is.
		return new System.Web.UI.LiteralControl( html );
	}
	#endregion


}
}
