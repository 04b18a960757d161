/*
 * Describes one YUI tab and renders the client script that creates it, adds it to a shared tab
 * view and binds its content once that element appears in the page. The label drives both the
 * visible caption and the JavaScript variable name.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Midebex.Enterprise.Portal.Utilities {
public class YuiTab : ITab
{
    private string  _id=string.Empty;
    private string  _label=string.Empty;
    private string  _contentEl=string.Empty;
    private bool    _active=false;

    public string Id {
        get {
         return _id;
        }
        // Every non-word character is stripped and "pfsTab" is prepended, so "My Tab!" becomes
        // "pfsTabMyTab", which is usable as a JS identifier.
        set {
            // making sure it's a valid js id
            _id="pfsTab"+ Regex.Replace(value,@"[^\w]",""); 
        }
    }

    public YuiTab(string label, string contentElDiv):this(label, contentElDiv,false)
    {
    }
    public YuiTab(string label, string contentElDiv, bool selected)
    {
        // Id is set from the label through the setter, so the sanitising rule applies.
        Id=label;  
        _label=label; 
        _contentEl= contentElDiv;
        _active=selected;
    }
    public string Render()
    {
      // Doubled braces are literal braces under string.Format. The script reselects the active
      // index once content is bound.
      string tmpl= "var {1} = new YAHOO.widget.Tab({{ label: '{0}', id: '{1}', active: {3} }});\r\n" +
                   "\t\t\t\t\t\t\t\t\tSTA4JS.yui.tabView.addTab({1});\r\n" +
                   "\t\t\t\t\t\t\t\t\tYAHOO.util.Event.onAvailable('{2}', function() {{\r\n" +
                   "\t\t\t\t\t\t\t\t\t\t{1}.set('contentEl', YAHOO.util.Dom.get('{2}'), true);\r\n" +
                   "\t\t\t\t\t\t\t\t\t\tSTA4JS.yui.tabView.selectTab(STA4JS.yui.tabView.get('activeIndex'));\r\n" +
                   "\t\t\t\t\t\t\t\t\t}});";
      
     // The label and element id are JS-encoded for the quoted strings. The id is used unquoted as
     // a variable name; it is already limited to word characters. The bool becomes "true" or
     // "false" in lower case to match JavaScript.
     string js=string.Format(tmpl,HttpUtility.JavaScriptStringEncode(_label),_id,HttpUtility.JavaScriptStringEncode(_contentEl),_active.ToString().ToLower());
     return js;
    }
}

}
