namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
	using System.IO;
	using System.Text;
	using System.Web;
	/// <summary>
	/// Provides an HttpResponseBase fake for use in unit tests of ASP.Net MVC applications.
	/// </summary>
	public class FakeHttpResponse : HttpResponseBase
	{
		private StringBuilder _sb;
		private StringWriter _sw;

		/// <summary>
		/// The writer and Write both append to the same StringBuilder, so ToString returns text
		/// from either path in the order it was written.
		/// </summary>
		public FakeHttpResponse()
		{
			_sb = new StringBuilder();
			_sw = new StringWriter(_sb);
		}

		public override void Write(string s)
		{
			_sb.Append(s);
		}

		public override TextWriter Output
		{
			get
			{
				return _sw;
			}
		}

		public override string ToString()
		{
			return _sb.ToString();
		}
	}

}
