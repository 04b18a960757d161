/*
 * Checks that ExceptionManager.Publish writes an exception and its extra name/value pairs to the
 * log file named by the LOG_FILE_SETTING app setting. Publish runs in a separate AppDomain whose
 * config supplies that setting.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Midebex.Enterprise.ExceptionManagement;
using Xunit;

namespace Midebex.Tests.ExceptionManagement
{
    public class ExceptionManagerTests
    {
        [Fact]
        public void PublishWritesTheExceptionAndItsExtraValuesToTheLogFile()
        {
            // GetTempFileName creates an empty file, so the test reads whatever Publish wrote into
            // it.
            string log = Path.GetTempFileName();
            // Only the new domain's config carries the setting, so Publish must run there as the
            // callback.
            ConfiguredDomain.Run("<configuration><appSettings><add key=\"" + ExceptionManager.LOG_FILE_SETTING + "\" value=\"" + log + "\"/></appSettings></configuration>", Publish);

            string text = File.ReadAllText(log);
            Assert.Contains("Method: scanRequest", text);
            Assert.Contains("AbsoluteUri: http://127.0.0.1/page?q=1", text);
            Assert.Contains("System.InvalidOperationException: CrossSite Scripting found", text);
        }

        private static void Publish()
        {
            NameValueCollection info = new NameValueCollection();
            info.Add("Method", "scanRequest");
            info.Add("AbsoluteUri", "http://127.0.0.1/page?q=1");
            // Each extra pair is expected as a "Key: value" line, followed by the exception's type
            // and message.
            ExceptionManager.Publish(new InvalidOperationException("CrossSite Scripting found"), info);
        }
    }
}
