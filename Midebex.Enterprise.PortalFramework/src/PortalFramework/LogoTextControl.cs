using System.Web.UI;
using System.Web.UI.WebControls;

namespace Midebex.Enterprise.PortalFramework
{
	//	
	//  LogoText Control Class
	//	
	//		This class is a slimmed down version of a generic control, created to display 
	//      an image and some text on the front end. The control is designed to replace	
	//		the LogoTextMenu.aspx page that displayed a logo and some text.
	//
	public class LogoTextControl : WebControl
	{
		string imageLocation;
		string textLocation;

		//
		// Constructor
		//
		public LogoTextControl(string imagePath, string textHtml) {
			// Null arguments become empty strings so that Render can read Length without a null
			// check.
			imageLocation = imagePath==null ?"": imagePath;
			textLocation  = textHtml==null ? "": textHtml;
		}

		//
		// Method to render the control
		//
		protected override void Render(HtmlTextWriter writer) {
			string imgHtml="";
			if (imageLocation.Length>0){
				
				// The src value is written unquoted and unencoded, so the path must not contain
				// spaces or quotes.
				imgHtml = string.Format("<img src={0} border='0' />", imageLocation);
		  }
			
			// The markup starts by closing a table cell, so the control must be rendered inside an
			// open td.
			string final = string.Format("</td><td align='center' rowSpan='2' width='100%'><div class='pfsLogoTextHeader'>{0}{1}</div>",
				imgHtml, textLocation);
		 
			writer.Write(final);
		}

	
	}//end LogoTextControl Class
}//end Namespace
