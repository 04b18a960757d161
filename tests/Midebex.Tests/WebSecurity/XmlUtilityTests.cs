/*
 * Checks XmlUtility lookups by element name on a temp file. getValue returns the unescaped text of
 * the element or null. getValues returns every match as text^result, and an empty array when the
 * element is absent.
 */
using System.IO;
using Midebex.Enterprise.Xml;
using Xunit;

namespace Midebex.Tests.WebSecurity
{
    public class XmlUtilityTests
    {
        [Fact]
        public void ValuesAreReadByElementName()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<patterns><suspiciousPatterns>&lt;script</suspiciousPatterns>" +
                "<suspiciousPattern result=\"block\">onload=</suspiciousPattern><suspiciousPattern>eval\\(</suspiciousPattern></patterns>");
            XmlUtility xml = new XmlUtility(file);

            Assert.Equal("<script", xml.getValue("suspiciousPatterns"));
            Assert.Null(xml.getValue("missing"));
            // A match without a result attribute still gets the caret, with nothing after it.
            Assert.Equal(new[] { "onload=^block", "eval\\(^" }, xml.getValues("suspiciousPattern"));
            Assert.Empty(xml.getValues("missing"));
        }
    }
}
