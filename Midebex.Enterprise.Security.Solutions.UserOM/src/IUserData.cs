/*
 * Declares how a caller fetches, by user id, a user's attributes, per-application profiles and
 * group names, either in full or narrowed to named profiles and attributes.
 */
namespace Midebex.Enterprise.Security.Solutions.UserOM
{

	/// <summary>
	/// Interface IUserData
	/// </summary>
	public interface IUserData
	{
		IPAAttribute[] getUserData(string userId);
		IPAAttribute[] getUserDataAttributes(string userId, string[] attributes);
		string[] getUserDataAttribute(string userId, string attribute);
		
		IPAProfile[] getUserApplicationData(string userId);
		IPAProfile[] getUserApplicationProfiles(string userId, string[] profiles);
		IPAProfile[] getUserProfileAttributes(string userId, string[] profiles, string[] attributes);
		string[] getUserProfileAttribute(string userId, string profile, string attribute);
		string[] getGroups(string userId);
	}
}
