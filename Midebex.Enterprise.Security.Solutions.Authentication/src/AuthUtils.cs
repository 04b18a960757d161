using System.Web;

namespace Midebex.Enterprise.Security.Solutions.Authentication
{
	/// <summary>
	/// The current user's identity, taken from the web request this runs in.
	/// Outside a request, or for an anonymous one, cn and userPassword are null and IsInternal is false.
	/// </summary>
	public class AuthUtils
	{
		private string _cn;
		private string _userPassword;
		private bool _isInternal;

		public AuthUtils()
		{
			HttpContext context = HttpContext.Current;
			if (context == null || context.User == null || context.User.Identity.Name.Length == 0)
				return;

			// "DOMAIN\user" gives "user"; a name signed in with a domain account is an internal user.
			string name = context.User.Identity.Name;
			int slash = name.LastIndexOf('\\');
			this._cn = name.Substring(slash + 1);
			this._isInternal = slash >= 0;
			// Only Basic authentication hands the password on to the application.
			this._userPassword = context.Request.ServerVariables["AUTH_PASSWORD"];
		}

		/// <summary>
		/// The user's login id, without its domain.
		/// </summary>
		public string cn
		{
			get {return this._cn;}
		}

		public string userPassword
		{
			get {return this._userPassword;}
		}

		public bool IsInternal
		{
			get {return this._isInternal;}
		}
	}
}
