/*
 * Checks that a RoutingServiceDocument comes back unchanged after a save and reload, both through
 * a file and through its Base64 text form. It also checks that the static encoding helpers undo
 * each other. The first test builds a document with app info, SMTP fields and one attachment
 * pointing at a temporary file, then writes it both ways and compares the fields read back. The
 * second test pairs each encode helper with its decode helper.
 */
using System.IO;
using Midebex.Enterprise.EDRS.RoutingService;
using Xunit;

namespace Midebex.Tests.EDRS
{
    public class RoutingServiceDocumentTests
    {
        [Fact]
        public void DocumentSavedAsRsdLoadsBackFromFileAndFromText()
        {
            RoutingServiceDocument doc = new RoutingServiceDocument();
            doc.AppInfo = new AppInfo();
            doc.AppInfo.AppName = "CLBRT";
            doc.Smtp = new Smtp();
            doc.Smtp.MailTo = "agent@example.com";
            doc.Smtp.MailSubject = "Quotes";
            string report = Path.GetTempFileName();
            // The attachment points at a real temporary file, and its Location must come back as
            // that same path from both reloads.
            doc.Smtp.Attachments = new[] { new Attachment(report) };
            string file = Path.Combine(Path.GetTempPath(), RoutingServiceDocument.GetFileName());

            RoutingServiceDocument.Serialize(doc, file);
            RoutingServiceDocument fromFile = RoutingServiceDocument.Deserialize(RoutingServiceDocument.SerializeMode.FromFile, file);
            // Serialize called without a path returns the text form, which Deserialize reads back
            // in FromBase64 mode, so no file is involved on this path.
            RoutingServiceDocument fromText = RoutingServiceDocument.Deserialize(RoutingServiceDocument.SerializeMode.FromBase64, RoutingServiceDocument.Serialize(doc));
            System.IO.File.Delete(file);

            Assert.EndsWith(".rsd", file);
            foreach (RoutingServiceDocument back in new[] { fromFile, fromText })
            {
                Assert.Equal("CLBRT", back.AppInfo.AppName);
                Assert.Equal("agent@example.com", back.Smtp.MailTo);
                Assert.Equal(report, back.Smtp.Attachments[0].Location);
            }
            // The file was deleted above, so reading it again in FromFile mode must throw
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => RoutingServiceDocument.Deserialize(RoutingServiceDocument.SerializeMode.FromFile, file));
        }

        [Fact]
        public void EncodeHelpersRoundTrip()
        {
            Assert.Equal("Müller", RoutingServiceDocument.StringDecode(RoutingServiceDocument.StringEncode("Müller")));
            Assert.Equal("plain", RoutingServiceDocument.Base64Decode(RoutingServiceDocument.Base64Encode("plain")));
            // A null input encodes to an empty string instead of throwing.
            Assert.Equal(string.Empty, RoutingServiceDocument.Base64Encode(null));
            Assert.Equal("&lt;b&gt;", RoutingServiceDocument.SafeXmlEncode("<b>"));
            Assert.Equal("<b>", RoutingServiceDocument.SafeXmlDecode("&lt;b&gt;"));
            byte[] bytes = RoutingServiceDocument.StringToByteArray("text");
            Assert.Equal("text", RoutingServiceDocument.ByteArrayToString(bytes, RoutingServiceDocument.EncodingType.UTF8));
            Assert.Equal("Müller", RoutingServiceDocument.ByteArrayToString(RoutingServiceDocument.StringToByteArray("Müller")));
        }
    }
}
