using System;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Enterprise.Security.Solutions.Authentication;
using System.IO;
using System.Text.RegularExpressions;

namespace Midebex.Enterprise.Security.Solutions.XmlUserStore
{

	/// <summary>
	/// User data implementation that reads from an xml-based backing.
	/// Useful for hard-coded user data and application access data.
	/// Implements <see cref="Midebex.Enterprise.Security.Solutions.UserOM.IUserData"/>.
	/// </summary>
	public class UserDataBuilder : IUserData
	{
		private const string USER_FILE = "userData2.xml";
		private const string USERAPP_FILE = "userApplicationData2.xml";
		private const string DEFAULT_PATH = "C:\\PortalBypass\\";

		#region Variable Definitions

		private bool _isInternal;
		private bool isInternal
		{
			get {return this._isInternal;}
			set {this._isInternal = value;}
		}
		/// <summary>
		/// Any value other than 'i' sets the store to external.
		/// </summary>
		private char envcd
		{
			get
			{
				if (this._isInternal) return 'i';
				else return 'e';
			}
			set
			{
				if (value == 'i') this._isInternal = true;
				else this._isInternal = false;
			}
		}
		// Authentication data
		private string authId;
		private string authPwd;

		// Data from the two XML files
		private User		xmlUser; 
		private UserApplication	xmlUserApp;

		#endregion

		/// <summary>
		/// Default constructor, uses AuthUtils to retrieve data. 
		/// </summary>
		public UserDataBuilder()
		{
			// A file load failure escapes the constructor, while AuthUtils failures below are
			// swallowed, leaving authId and authPwd null and isInternal false.
			this.loadFiles();

			try
			{
				AuthUtils authentication = new AuthUtils();	// Authentication Password

				this.authId = authentication.cn;
				this.authPwd = authentication.userPassword;
				this.isInternal = authentication.IsInternal;	
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Overloaded constructor, doesn't use AuthUtils.
		/// </summary>
		public UserDataBuilder(string authId, string authPwd, bool isInternal)
		{
			this.loadFiles();

			this.authId = authId;
			this.authPwd = authPwd;
			this.isInternal = isInternal;
		}
		
		/// <summary>
		/// Attempts to load the files, and if the files are not found,
		/// it loads the default and sample ones. 
		/// </summary>
		private void loadFiles()
		{
			// getPath must return a folder ending in a separator, since the file name is appended
			// directly.
			string userFileLoad = RegistryHelper.getPath() + USER_FILE;
			string userAppFileLoad = RegistryHelper.getPath() + USERAPP_FILE;

			// Each file falls back on its own, so the two files can come from different folders.
			if (!File.Exists(userFileLoad))
				userFileLoad = DEFAULT_PATH + USER_FILE;
			if (!File.Exists(userAppFileLoad))
				userAppFileLoad = DEFAULT_PATH + USERAPP_FILE;

			this.xmlUser = new User( userFileLoad );
			this.xmlUserApp = new UserApplication(userAppFileLoad);
		}

		#region User Data

		/// <summary>
		/// userId is ignored here and in every lookup below, so every caller gets the same single
		/// user from the file.
		/// </summary>
		public IPAAttribute[] getUserData(string userId)
		{
			return (IPAAttribute[])this.xmlUser.getAttributes();
		}

		public IPAAttribute[] getUserDataAttributes(string userId, string[] attributes)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			// Names with no matching attribute are skipped, so the result keeps the request order
			// but may be shorter; a null array throws.
			for( int i = 0 ; i < attributes.Length ; i++)
			{
				PAAttribute attr = this.xmlUser.getAttribute(attributes[i]);
				if (attr != null)
					list.Add(attr);
			}

			return (PAAttribute[])(list.ToArray(typeof(PAAttribute)));
		}

		public string[] getUserDataAttribute(string userId, string attribute)
		{
			PAAttribute attributeObj = this.xmlUser.getAttribute(attribute);

			// Callers get an empty array, never null, for a missing attribute.
			if (attributeObj == null)
				return new string[0];

			return (string[])(attributeObj.getValues());
		}
		
		#endregion

		#region User Application Data
		
		public IPAProfile[] getUserApplicationData(string userId)
		{
			return (IPAProfile[])this.xmlUserApp.getProfiles();
		}

		public IPAProfile[] getUserApplicationProfiles(string userId, string[] profiles)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for( int i = 0 ; i < profiles.Length ; i++)
			{
				PAProfile profile = this.xmlUserApp.getProfile(profiles[i]);
				if (profile != null)
					list.Add(profile);
			}

			return (PAProfile[])(list.ToArray(typeof(PAProfile)));
		}

		public IPAProfile[] getUserProfileAttributes(string userId, string[] profiles, string[] attributes)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for( int i = 0 ; i < profiles.Length ; i++)
			{
				PAProfile profile = this.xmlUserApp.getProfile(profiles[i]);

				if (profile != null)
				{
					// Create an empty profile
					PAProfile newprf = new PAProfile();
					newprf.setName( profile.getName() );

					// Retrieve each of the requested attributes and put them into the
					// new profile
					for (int j = 0; j < attributes.Length; j++)
					{
						PAAttribute attr = profile.getAttribute(attributes[j]);
						if (attr != null)
							newprf.addAttribute(attr);
					}

					// Add the new profile to the collection of profiles
					list.Add(newprf);
				}
			}
			return (PAProfile[])(list.ToArray(typeof(PAProfile)));	
		}

		public string[] getUserProfileAttribute(string userId, string profile, string attribute)
		{
			PAProfile profileObj = this.xmlUserApp.getProfile(profile);

			// A missing profile or attribute both give an empty array.
			if (profileObj == null)
				return new string[0];

			PAAttribute attributeObj = profileObj.getAttribute(attribute);

			if (attributeObj == null)
				return new string[0];

			return (string[])(attributeObj.getValues());
		}

		#endregion
		
		#region Convenience Functions
		/// <summary>
		/// Retrieves the group names from the user (eDir-specific)
		/// </summary>
		/// <param name="userId"></param>
		/// <returns>String array containing group names that user belongs to.</returns>
		public string[] getGroups(string userId)
		{
			string[] groupsAsStrings = this.getUserDataAttribute(userId, "groups");
			string[] groupsAsNames = new string[groupsAsStrings.Length];

			// Strip out the group's name (the cn parameter)
			for( int i = 0 ; i < groupsAsStrings.Length; i++)
			{
				// "cn=admins,ou=x" gives "admins"; an entry without a cn= part yields an empty
				// string rather than being dropped.
				groupsAsNames[i] = Regex.Match(groupsAsStrings[i],@"cn=([^,]+),?",RegexOptions.IgnoreCase).Groups[1].ToString();
			}

			return groupsAsNames;
		}
		#endregion

	}
}
