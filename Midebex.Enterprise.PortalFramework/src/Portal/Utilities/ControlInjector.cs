using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.UI;

namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// Splits a template where ${Name}$ marks a slot for a named control; all other text becomes
    /// LiteralControl content.
    /// </summary>
    public class ControlInjector
	{
        private static string LiteralControlNamePrefix = typeof(LiteralControl).Name;
		private const string MissingTemplateError = "Invalid template; the source file is not present in the right location, is misnamed, or it has no contents.";
		private const string ImproperTemplateFormatError = "Improperly formatted Html; found a }$ before a ${.";

		/// <summary>
		/// Renders the segmented controls in order into one string. Throws ArgumentException for
		/// null or blank html, and FormatException when a }$ comes before its ${ or a ${ is never
		/// closed.
		/// </summary>
		public static string Inject(string html, Hashtable hashControls)
		{
            string retVal = String.Empty;

            List<Control> processedControls = SegmentHtmlIntoControls(html, hashControls, null);

            if (processedControls.Count <= 0){ return retVal; }

            StringBuilder sb = new StringBuilder();
            TextWriter tw = new StringWriter(sb);
            HtmlTextWriter h = new HtmlTextWriter(tw);

            foreach (Control c in processedControls)
            {
                c.RenderControl(h);
            }

            return retVal = sb.ToString();
		}

        /// <summary>
        /// Chop the html up into a list of controls, and add the list of controls to a List of Control that you pass in.  
        /// These Controls can then be embedded inside PlaceHolders, etc...
        /// </summary>
        /// <param name="html">Full HTML block that contains 
        /// ${} constructs to register Literal controls or ${Name} constructs that might contain
        ///  Controls that you want to inject inside the hosting Render method.  
        /// Benefit of doing all this is that you can have complex .net generated markup 
        /// alongside raw HTML markup inside a single pass through the process</param>
        /// <param name="hashControls">This container holds named Controls that can be 
        /// injected inside the string.  As you go through the HTML, the program looks for tagged HTML that maps to a key inside the Hashtable of controls.</param>
        /// <param name="markupControls">Target object that will contain the list of Controls that you want to return from this method.  
        /// If you don't pass an initial List to the method, it will create one.  Pass one to it if you want to supplement existing entries
        /// and/or don't want to waste time creating a List too frequently.</param>
        /// <returns>The list of Controls that you want to return.</returns>
        public static List<Control> SegmentHtmlIntoControls(string html, Hashtable hashControls, List<Control> markupControls)
        {
            List<Control> retVal
                = (markupControls == null ? new List<Control>() : markupControls);

            if ((html == null) || (html.Trim().Length <= 0)) { throw new ArgumentException(MissingTemplateError); }

            for (int lastPosition = 0; lastPosition < html.Length; )
            {
                int start = html.IndexOf("${", lastPosition);
                int end = html.IndexOf("}$", lastPosition);

                // An unclosed ${ also fails here because end is -1. When neither delimiter
                // remains, both are -1 and the remainder is added below. A }$ after the last ${
                // stays as plain text.
                if (end < start) { throw new System.FormatException(ImproperTemplateFormatError); }

                LiteralControl lc = null;

                //if there are no more control matches
                if (start < 0) { 
                    //add the remainder of the string..and break
                    lc = new LiteralControl(html.Substring(lastPosition)); 
                    // IDs come from the list position, so with a supplied list they continue after
                    // its existing entries. For example, a third entry gets "LiteralControl2".
                    lc.ID = LiteralControlNamePrefix + retVal.Count;
                    retVal.Add(lc); 
                    break; 
                }

                //add the static piece of the markup
                lc = new LiteralControl(html.Substring(lastPosition, start - lastPosition));
                lc.ID = LiteralControlNamePrefix + retVal.Count;
                retVal.Add(lc);

                // For "${Menu}$" at index 10, end is 16 and the name is the 4 characters "Menu".
                string controlPropertyMapVariable = html.Substring(start + 2, end - start - 2);

                // A name missing from the table, or mapped to null, drops the placeholder and
                // emits nothing.
                if (hashControls.ContainsKey(controlPropertyMapVariable) && hashControls[controlPropertyMapVariable] != null)
                {
                    // This matches only the exact type name. A stored LiteralControl is copied by
                    // its text, so the instance in the table is never added to this list.
                    if(hashControls[controlPropertyMapVariable].GetType().Name.ToLower() == "literalcontrol")
                    {
                        LiteralControl existingLC = (LiteralControl)hashControls[controlPropertyMapVariable];

                        lc = new LiteralControl(existingLC.Text);
                        lc.ID = LiteralControlNamePrefix + retVal.Count;
                        retVal.Add(lc);
                    }
                    else
                    {
                        retVal.Add(hashControls[controlPropertyMapVariable] as Control);
                    }
                    
                }

                // Skip past "}$". A placeholder at the very end leaves lastPosition at Length, so
                // no trailing empty literal is added.
                lastPosition = end + 2;
            }

            return retVal;
        }
	}
}
