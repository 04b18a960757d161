namespace Midebex.Enterprise.Portal.Utilities
{
	/// <summary>
	/// BreadCrumbItem class encapsulates displayText and url information.
	/// </summary>
	public class BreadCrumbItem
	{
		/// <summary> 
		/// Represents the text displayed for the consequtive BreadCrumbs 
		/// </summary>
		public string displayText ;
		/// <summary> 
		/// Represents the url for navigation for the BreadCrumbs 
		/// </summary>
		public string navigationUrl ;
		public BreadCrumbItem() {}
	}
}
