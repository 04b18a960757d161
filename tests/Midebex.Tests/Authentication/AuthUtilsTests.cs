/*
 * Checks how AuthUtils reads the signed-in user. Inside an HTTP request it is expected to drop the
 * domain part of the name and take the password from the server variable. Outside any request
 * every value is expected to be empty.
 */
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using Midebex.Enterprise.Security.Solutions.Authentication;
using Xunit;

namespace Midebex.Tests.Authentication
{
    public class AuthUtilsTests
    {
        /// <summary>A request signed in with Basic authentication, whose password the server hands on.</summary>
        private class BasicAuthRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// SimpleWorkerRequest needs an application path, a physical folder, a page, a query
            /// and an output writer. The temp folder serves as the physical folder, and the output
            /// goes to a writer that is never read.
            /// </summary>
            public BasicAuthRequest() : base("/", Path.GetTempPath(), "default.aspx", "", new StringWriter()) { }

            public override string GetServerVariable(string name)
            {
                // Only AUTH_PASSWORD is answered here; every other server variable falls back to
                // the base request.
                return name == "AUTH_PASSWORD" ? "secret" : base.GetServerVariable(name);
            }
        }

        [Fact]
        public void InsideARequestTheSignedInUserIsReadWithoutDomain()
        {
            // HttpContext.Current is ambient state, so the finally block must reset it to null.
            // OutsideARequestThereIsNoUser relies on running without a request.
            HttpContext.Current = new HttpContext(new BasicAuthRequest());
            try
            {
                // A domain-qualified name is expected to come back without its domain and to count
                // as internal.
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(@"CORP\jdoe"), new string[0]);
                AuthUtils internalUser = new AuthUtils();
                Assert.Equal("jdoe", internalUser.cn);
                Assert.Equal("secret", internalUser.userPassword);
                Assert.True(internalUser.IsInternal);

                // A name with no backslash is expected to be taken as it is and to count as
                // external.
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("agent7"), new string[0]);
                AuthUtils externalUser = new AuthUtils();
                Assert.Equal("agent7", externalUser.cn);
                Assert.False(externalUser.IsInternal);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void OutsideARequestThereIsNoUser()
        {
            AuthUtils auth = new AuthUtils();

            Assert.Null(auth.cn);
            Assert.Null(auth.userPassword);
            Assert.False(auth.IsInternal);
        }
    }
}
