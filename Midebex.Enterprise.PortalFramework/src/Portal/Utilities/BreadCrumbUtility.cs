using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Web.SessionState ;

namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary> 
	/// The BreadCrumbUtility class encapsulates list of BreadCrumb to be displayed on any page being navigated.
	/// </summary>
	public class BreadCrumbUtility
	{
		static private string attribName = "BreadCrumb";
		/// <summary>
		/// Creates the xml string out of the array list.
		/// Creates the string which needs to be put in the session 
		/// to be displayed in the base page as BreadCrumb.
		/// </summary>
		/// <param name="bCArrayList">List of BreadCrumbItems which specify destination url & displayText)</param>
		/// <returns>Xml String to be put in Session.</returns>
		public static string getBreadCrumbString( ArrayList bCArrayList )
		{
			// An empty list gives "" rather than an empty BreadCrumbList element, and a null list
			// throws.
			if( bCArrayList.Count == 0 )
				return "";

			string retString  = "" ;
			Stream strm       = new MemoryStream();
			// The UTF-8 writer puts a byte order mark at the start of the stream, and the
			// StreamReader below detects it and drops it.
			XmlTextWriter writer = new XmlTextWriter( strm, Encoding.UTF8 );

			writer.WriteStartElement( "BreadCrumbList" ) ;

			foreach( BreadCrumbItem bCItem in bCArrayList )
			{
				writer.WriteStartElement( "BreadCrumbItem", null );
				// A null displayText or navigationUrl writes an empty attribute, so it comes back
				// as empty text.
				writer.WriteAttributeString( "displayText", bCItem.displayText );
				writer.WriteAttributeString( "navigationUrl", bCItem.navigationUrl );
				writer.WriteEndElement( );
			}

			writer.WriteEndElement();
			writer.Flush();
			strm.Seek( 0, SeekOrigin.Begin );
			StreamReader sr = new StreamReader( strm );
			retString = sr.ReadToEnd();
			strm.Close();
			sr.Close();
			writer.Close();
			return retString ;
		}
		/// <summary>
		/// Creates the ArrayList out of an xml string.
		/// This function uses functions of XmlDocument class to make things faster. Used by the Base page to cretae 
		/// List of BreadCrumbItems
		/// </summary>
		/// <param name="bCStringList"> Xml string to be used to create ArrayList out of.</param>
		/// <returns>Instance of ArrayList class repersenting the list of BreadCrumbItem objects.</returns>
		public static ArrayList getBreadCrumbArrayList( string bCStringList )
		{
			byte[] buffer = Encoding.UTF8.GetBytes( bCStringList );

			Stream strm   = new MemoryStream( buffer );
			// An empty input gives null, while an empty list is only ever written as "".
			if( strm.Length == 0 )
				return null;

			XmlDocument doc = new XmlDocument();
			// With no resolver, external entities and DTDs are never fetched during load.
			doc.XmlResolver = null;
			ArrayList bCArrayList = new ArrayList();
			XmlNode bCNode;
			BreadCrumbItem bCItem ;
			try
			{
				doc.Load( strm );
				bCNode = doc.SelectSingleNode( "//BreadCrumbList" ) ;
				// A missing BreadCrumbList gives a null node; that exception, like any parse
				// error, ends in the catch and returns null.
				foreach( XmlNode node in bCNode )
				{
					bCItem = new BreadCrumbItem();
					bCItem.displayText   = XmlUtility.GetAttributeText( node, "displayText" );
					bCItem.navigationUrl = XmlUtility.GetAttributeText( node, "navigationUrl" );
					bCArrayList.Add( bCItem );
				}
			}
			catch
			{
				return null;
			}
			return bCArrayList;
		}
		/// <summary>
		/// Checks if the current BreadCrumb object trying to be added is the same as the last BreadCrumb object currently in the 
		/// List of BreadCrumb.
		/// </summary>
		/// <param name="bcList">Instance of the current arraylist of BreadCrumb objects</param>
		/// <param name="bci">Instance of the current BreadCrumb object</param>
		/// <param name="session">Instance of HttpSessionState</param>
		/// <returns>bool indicating whether the BreadCrumb object should be appended or not.</returns>
		public static bool DoesBreadCrumbMatchLastInTheList( ArrayList bcList, BreadCrumbItem bci, HttpSessionState session )
		{
			if( bcList == null )
				return false;
			else if( bcList.Count == 0 )
				return false; 

			// Only the last item is compared; session is not used.
			int index = bcList.Count - 1;
			BreadCrumbItem curBreadCrumbItem = bcList[index] as BreadCrumbItem ;
			// bci must not be null, and an item of another type in the list makes
			// curBreadCrumbItem null and throws.
			return ( curBreadCrumbItem.displayText == bci.displayText && curBreadCrumbItem.navigationUrl == bci.navigationUrl ) ;
		}

		/// <summary>
		/// This function get the ArrayList corresponding to breadcrums from the sessionState or from WebState.
		/// </summary>
		/// <param name="breadCrumbs">ArrayList of existing breadcrumbs</param>
		/// <param name="session">HttpSessionState</param>
		/// <param name="containerName">Name of the container</param>
		/// <returns>ArrayList</returns>
		public static ArrayList GetBreadCrumbsList(MenuController mc, ref ArrayList breadCrumbs, HttpSessionState session, String containerName )
		{
			// In WebState mode each call parses a new list, so changes to it are kept only after
			// SetBreadCrumbsList writes it back.
			if(mc.sessionStateManager == MenuController.sessionState.WebState )
				breadCrumbs =  getBreadCrumbArrayList( DynamicWebstateDllLoader.GetState(containerName, attribName));
			else
				breadCrumbs = session["PortalFramework.BreadCrumbs"] as ArrayList;
			
			if( breadCrumbs == null )
			{
				// Saves the new empty list at once; in WebState mode this stores "".
				breadCrumbs = new ArrayList();
				if(mc.sessionStateManager == MenuController.sessionState.WebState )
					DynamicWebstateDllLoader.SetState(containerName, attribName, getBreadCrumbString( breadCrumbs ));
				else
					session["PortalFramework.BreadCrumbs"] = breadCrumbs;
			}
			return breadCrumbs;
		}
		/// <summary>
		/// Sets the List of breadcrumbs into the sessionState or into the WebState.
		/// </summary>
		/// <param name="breadCrumbs">ArrayList of breadcrumbs</param>
		/// <param name="session">HttpSessionState</param>
		/// <param name="containerName">Name of the container</param>
		public static void SetBreadCrumbsList(MenuController mc, ref ArrayList breadCrumbs, HttpSessionState session, String containerName )
		{
			if(mc.sessionStateManager == MenuController.sessionState.WebState)
				DynamicWebstateDllLoader.SetState(containerName, attribName, getBreadCrumbString(breadCrumbs) );
			else
				session["PortalFramework.BreadCrumbs"] = breadCrumbs;
		}

		/// <summary>
		/// Returns the max Breadcrumbs
		/// </summary>
		public static int GetMaxBreadCrumbs(MenuController mc)
		{
			return mc.breadCrumbDepth ;
		}

	}
}
