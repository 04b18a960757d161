namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
	using System;
	using System.Linq;
	using System.Security.Principal;

	/// <summary>
	/// Provide an IPrincipal fake for use with ASP.Net MVC HttpContextBase fakes.
	/// </summary>
	public class FakePrincipal : IPrincipal
	{
		private readonly IIdentity _identity;
		/// <summary>
		/// The roles array is kept by reference, so later changes to it change IsInRole results.
		/// </summary>
		private readonly string[] _roles;

		public FakePrincipal(IIdentity identity, string[] roles)
		{
			_identity = identity;
			_roles = roles;
		}

		public IIdentity Identity
		{
			get { return _identity; }
		}

		public bool IsInRole(string role)
		{
			if (_roles == null)
			{
				return false;
			}
			else
			{
				// Contains uses default string equality, which is case sensitive, so "Admin" does
				// not match "admin".
				return _roles.Contains(role);
			}
		}
	}
}
