namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
	using System;
	using System.Security.Principal;

	/// <summary>
	/// Fakes the System.Security.Principal.IIdentity class for use in unit tests of ASP.Net MVC
	/// applications.
	/// </summary>
	/// <remarks>
	/// The AuthenticationType property is not implemented (will always throw an exception).
	/// </remarks>
	public class FakeIdentity : IIdentity
	{
		private readonly string _name;

		public FakeIdentity(string userName)
		{
			_name = userName;
		}

		public string AuthenticationType
		{
			get { throw new NotImplementedException(); }
		}

		public bool IsAuthenticated
		{
			// Any non-empty name counts as authenticated. A null or empty name does not.
			get { return !string.IsNullOrEmpty(_name); }
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
