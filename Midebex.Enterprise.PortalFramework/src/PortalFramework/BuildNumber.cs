namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// Returns the build number as a string.
	/// </summary>
	public class BuildNumber
	{
		/// <summary>
		/// Returns the build number.
		/// </summary>
		/// <returns>Returns the build number in unicode.</returns>
		public static string GetBuildNumber ()
		{
			// Returned as a literal, so the build number changes only when this line is edited.
			return "1669";
		}
	}
}
