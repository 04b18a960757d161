using System;
using System.IO;
using Microsoft.Win32;
using Midebex.Enterprise.Security.Solutions.Authentication;
using Midebex.Enterprise.Security.Solutions.GroupData;
using Midebex.Enterprise.Security.Solutions.UserData;
using Midebex.Enterprise.Security.Solutions.UserOM;

namespace UserStoreExample
{
	/// <summary>
	/// Points the store folder setting at the folder given (default examples/UserStore), then looks up
	/// the user's groups, roles and group menu XML as the portal's LDAPUtilities does, and the user types.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			string store = Path.GetFullPath(args.Length > 0 ? args[0] : "examples/UserStore") + Path.DirectorySeparatorChar;
			Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Security Portal Support v2")
				.SetValue("PortalBypassDir", store);

			// Outside a web request there is no current user, and the store holds one user anyway.
			string userId = new AuthUtils().cn;
			UserBuilder ub = new UserBuilder();
			string[] groups = ub.getGroups(userId);
			Console.WriteLine("User: " + ub.getUserDataAttribute(userId, "fullName")[0]);
			Console.WriteLine("Groups: " + string.Join(",", groups));

			string roles = "";
			foreach (IPAProfile p in ub.getUserProfileAttributes(userId, groups, new string[] { "rolecode" }))
				foreach (IPAAttribute a in p.getAttributes())
					roles += (roles.Length > 0 ? "," : "") + a.getValues()[0].Replace('|', ',');
			Console.WriteLine("Roles: " + roles);

			GroupBuilder gb = new GroupBuilder();
			foreach (string group in groups)
				Console.WriteLine("PORTALXML of " + group + ": " + string.Join("", gb.getGroupDataAttribute(group, "PORTALXML")));

			foreach (IPAAttribute type in new Midebex.Enterprise.Security.Solutions.UserTypeInfo.UserTypeInfo().getUserTypeChildClassNames())
				Console.WriteLine("User type " + type.getName() + ": " + string.Join(",", type.getValues()));
		}
	}
}
