/*
 * Runs Router, EDRSccw and the doSubmitRequestService proxy against the EDRS service that the
 * shared RoutingFixture sets up. Each test then checks what reached the fixture's outbox folders
 * and drop folder. Every document carries a new GUID in its app name, mail subject or file names.
 * That lets tests that share one fixture and one outbox each find their own delivery. Mail is
 * found by subject through DeliveredMail, and file, printer and recipient deliveries by folder and
 * file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Midebex.Enterprise.EDRS.RoutingService;
using File = System.IO.File;
using Midebex.Enterprise.EDRS.RoutingService.edrsWS;
using Xunit;

namespace Midebex.Tests.EDRSRouting
{
    /// <summary>
    /// xUnit builds one RoutingFixture for all tests in this class and disposes it after the last
    /// one. So RoutingService.config is rewritten once, and the shipped text is restored at the
    /// end.
    /// </summary>
    public class RoutingTests : IClassFixture<RoutingFixture>
    {
        private readonly RoutingFixture _fixture;

        public RoutingTests(RoutingFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Builds an SMTP-only document whose AppName and subject hold new GUIDs. That keeps each
        /// call's delivered mail and any saved resubmit folder unique. With no attachments given,
        /// Attachments is an empty array rather than null.
        /// </summary>
        private RoutingServiceDocument Mail(string to, params string[] attachments)
        {
            return new RoutingServiceDocument
            {
                AppInfo = new AppInfo { AppName = "RouterTest" + Guid.NewGuid().ToString("N") },
                Smtp = new Smtp { MailTo = to, MailFrom = "sender@midebex.example", MailSubject = "Subject " + Guid.NewGuid(), MailBody = "Body",
                                  Attachments = attachments.Select(a => new Attachment(a)).ToArray() }
            };
        }

        private string DeliveredMail(string subject)
        {
            // Reads every mail.txt delivered under the mail outbox and returns the one containing
            // the subject. Single throws on zero or several matches, so a duplicate delivery fails
            // the test just as a missing one does.
            return _fixture.Delivered("mail").Where(f => f.EndsWith("mail.txt")).Select(File.ReadAllText).Single(m => m.Contains(subject));
        }

        [Fact]
        public void R1_SmtpMailWithAttachmentIsCopiedToTheDropAndDelivered()
        {
            string report = _fixture.NewFile("report-" + Guid.NewGuid().ToString("N") + ".txt");
            RoutingServiceDocument document = Mail("agent@one.example", report);

            new Router().Execute(document);

            Assert.Contains("To: agent@one.example", DeliveredMail(document.Smtp.MailSubject));
            // The attachment is expected to be copied into the drop folder exactly once, searched
            // across all subfolders. It must also be delivered once alongside the mail.
            Assert.Single(Directory.GetFiles(_fixture.StandIns.DropFolder, Path.GetFileName(report), SearchOption.AllDirectories));
            Assert.Single(_fixture.Delivered("mail"), f => Path.GetFileName(f) == Path.GetFileName(report));
        }

        [Fact]
        public void R1_AFileAlreadyInTheDropFolderIsSentFromThere()
        {
            // Here the attachment is created inside the drop folder, so the router meets a file
            // that is already there.
            string folder = Path.Combine(_fixture.StandIns.DropFolder, "given-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "inside.txt"), "inside");
            RoutingServiceDocument document = Mail("agent@one.example", Path.Combine(folder, "inside.txt"));

            new Router().Execute(document);

            Assert.Contains("To: agent@one.example", DeliveredMail(document.Smtp.MailSubject));
            // The folder must still hold just the original file. No second copy may be made beside
            // it, and the original must not be removed.
            Assert.Equal(new[] { Path.Combine(folder, "inside.txt") }, Directory.GetFiles(folder));
        }

        [Fact]
        public void R1_FilePrinterAndRecipientItemsReachTheirTargets()
        {
            string filed = _fixture.NewFile("filed.txt"), printed = _fixture.NewFile("printed.txt"), memo = _fixture.NewFile("memo.txt");
            // This document has no Smtp part. Each item carries its own target: a share path for
            // File, a printer name for Printer, and a recipient name with name/value properties
            // for Recipients.
            RoutingServiceDocument document = new RoutingServiceDocument
            {
                File = new Midebex.Enterprise.EDRS.RoutingService.File { Attachments = new[] { new Attachment(filed, "\\\\nas\\claims") } },
                Printer = new Printer { Attachments = new[] { new Attachment(printed, "PRN-7") } },
                Recipients = new[]
                {
                    new Recipient("Archive", new[] { new NameValue("Case", "42") })
                    {
                        Attachments = new[] { new RecipientAttachment(memo, new[] { new NameValue("Type", "Memo") }) }
                    }
                }
            };

            // The second argument is the same flag that R1_AFailedCallIsSavedToDiskWhenAsked
            // passes.
            new Router().Execute(document, true);

            // The share path's backslashes are expected to collapse into one folder name, so the
            // nas\claims share is delivered under nas_claims.
            Assert.Contains(_fixture.Delivered("files"), f => f.EndsWith("/nas_claims/filed.txt"));
            Assert.Contains(_fixture.Delivered("printers"), f => f.EndsWith("/PRN-7/printed.txt"));
            string recipient = _fixture.Delivered("recipients/Archive").Single(f => f.EndsWith("recipient.txt"));
            // recipient.txt is expected to list each recipient property as "Name: value". Each
            // attachment follows as its file name with its properties as Name=Value, and every
            // line ends in \n.
            Assert.Equal("Case: 42\nAttachment: memo.txt Type=Memo\n", File.ReadAllText(recipient));
        }

        [Fact]
        public void R1_RefusedRecipientThrowsAndTheCopiedFilesAreRemoved()
        {
            string report = _fixture.NewFile("refused-" + Guid.NewGuid().ToString("N") + ".txt");

            // An address written with "(at)" instead of "@" is expected to be refused. ThrowsAny
            // accepts any exception type, and the message must name the EmailMailTo field.
            Exception error = Assert.ThrowsAny<Exception>(() => new Router().Execute(Mail("agent(at)one.example", report)));

            Assert.Contains("EmailMailTo is not a well-formed address", error.Message);
            // After the refusal, no copy of the attachment may remain anywhere under the drop
            // folder.
            Assert.Empty(Directory.GetFiles(_fixture.StandIns.DropFolder, Path.GetFileName(report), SearchOption.AllDirectories));
        }

        [Fact]
        public void R1_AFailedCallIsSavedToDiskWhenAsked()
        {
            string report = _fixture.NewFile("saved.txt");
            RoutingServiceDocument document = Mail("agent@one.example", report);
            // The four-argument constructor takes service URL, drop location, user and password
            // instead of reading config. A call to port 1 on the loopback address is expected to
            // fail with a WebException.
            Router unreachable = new Router("http://127.0.0.1:1/EDRS/edrsService", _fixture.StandIns.DropFolder, StandIns.User, StandIns.Password);
            // The saved copy is expected under Project Area\EDRSResubmit\<AppName> on the drive
            // root of the test's base folder. The GUID in AppName keeps this folder to this one
            // test.
            string saved = Path.Combine(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory), "Project Area", "EDRSResubmit", document.AppInfo.AppName);
            try
            {
                Assert.ThrowsAny<WebException>(() => unreachable.Execute(document, true));

                // Exactly one subfolder is expected. It holds RSDDocument.xml with the document's
                // XML and a copy of each attachment under its own name.
                string folder = Directory.GetDirectories(saved).Single();
                Assert.Contains("EmailMailTo", File.ReadAllText(Path.Combine(folder, "RSDDocument.xml")));
                Assert.Equal("content of saved.txt", File.ReadAllText(Path.Combine(folder, "saved.txt")));
            }
            finally
            {
                // Deleting in finally clears the saved folder from the drive root even when an
                // assertion above fails.
                Directory.Delete(saved, true);
            }
        }

        [Fact]
        public void R2_GenerateThenExecuteTheXmlOrSendIt()
        {
            string report = _fixture.NewFile("generated-" + Guid.NewGuid().ToString("N") + ".txt");
            RoutingServiceDocument document = Mail("agent@one.example", report);
            Router router = new Router();

            // Generate is expected only to build the XML. Nothing may reach the drop folder until
            // Execute(string) runs that XML.
            string xml = router.Generate(document);
            Assert.Empty(Directory.GetFiles(_fixture.StandIns.DropFolder, Path.GetFileName(report), SearchOption.AllDirectories));
            router.Execute(xml);
            Assert.Contains("Body", DeliveredMail(document.Smtp.MailSubject));
            Assert.Single(_fixture.Delivered("mail"), f => Path.GetFileName(f) == Path.GetFileName(report));

            RoutingServiceDocument plain = Mail("agent@two.example");
            // SendEdrsMessage takes the generated XML directly; here a mail without attachments is
            // sent with false as the second argument.
            router.SendEdrsMessage(router.Generate(plain), false);
            Assert.Contains("To: agent@two.example", DeliveredMail(plain.Smtp.MailSubject));
        }

        [Fact]
        public void R3_EDRSccwGeneratesWhatACOMClientAsksFor()
        {
            // Called through IEDRSccw, the way a COM client would call it: positional arguments,
            // with empty strings and null for unused fields.
            IEDRSccw ccw = new EDRSccw();
            string memo = _fixture.NewFile("memo.txt");

            // Attachments are object[] pairs of a path and "Key:Value,Key:Value" properties, and
            // recipient properties are name/value pairs. For example, "Type:Memo,Dept:HR" is
            // expected to yield a Dept property holding HR. The last argument is expected to
            // appear as the XML's name attribute.
            string rsd = ccw.GenerateRSD("App", "err", "7", null, "", "", "", "", "", "", "", false, null, "Archive",
                                         new object[] { new object[] { memo, "Type:Memo,Dept:HR" } }, new object[] { new object[] { "Case", "42" } }, "Caller");
            Assert.Contains("name=\"Caller\"", rsd);
            Assert.Contains("<Property Id=\"Dept\">HR</Property>", rsd);
            Assert.Contains("<Property Id=\"Case\">42</Property>", rsd);
            // With null as the last argument, GenerateSmtp is expected to put EDRSCCW in the name
            // attribute instead.
            Assert.Contains("name=\"EDRSCCW\"", ccw.GenerateSmtp("App", "", "", null, "a@one.example", "", "", "", "S", "B", "", false, null));
            // The settings read back must match the test environment that the fixture wrote into
            // RoutingService.config.
            Assert.Equal(_fixture.StandIns.EdrsUrl, ccw.GetEDRSUrlAddress());
            Assert.Equal("test", ccw.GetEnvironment());
            Assert.Equal(_fixture.StandIns.DropFolder, ccw.GetEDRSDropLocation());
        }

        [Fact]
        public void R3_EDRSccwExecutesWhatACOMClientAsksFor()
        {
            IEDRSccw ccw = new EDRSccw();
            string subject = "COM " + Guid.NewGuid();
            string mailed = _fixture.NewFile("mailed.txt"), filed = _fixture.NewFile("com-filed.txt"), memo = _fixture.NewFile("com-memo.txt");

            // Each Execute method is expected to return true once the item is routed.
            // ExecuteSmtp's eighth argument is expected to become the mail's From line.
            Assert.True(ccw.ExecuteSmtp("App", "", "", new object[] { mailed }, "b@two.example", "", "", "c@one.example", subject, "<p>Hi</p>", "", false, "Caller"));
            // File pairs are a path and a target, so COMSHARE becomes a folder of that name under
            // the files outbox.
            Assert.True(ccw.ExecuteFile("App", "", "", new object[] { new object[] { filed, "COMSHARE" } }, ""));
            Assert.True(ccw.ExecuteRecipient("App", "", "", "", "Ledger", new object[] { new object[] { memo, "Type:Memo" } }, new object[] { new object[] { "Case", "7" } }, ""));
            // Execute combines every part, but only the Smtp fields are filled here. The subject's
            // "COM" becomes "ALL" so this mail can be told apart from the ExecuteSmtp mail.
            Assert.True(ccw.Execute("App", "", "", null, "d@two.example", "", "", "", subject.Replace("COM", "ALL"), "x", "", false, null, "", null, null, ""));

            Assert.Contains("From: c@one.example", DeliveredMail(subject));
            Assert.Contains(_fixture.Delivered("mail"), f => f.EndsWith("/mailed.txt"));
            Assert.Contains(_fixture.Delivered("files"), f => f.EndsWith("/COMSHARE/com-filed.txt"));
            Assert.Contains("Case: 7\nAttachment: com-memo.txt Type=Memo", File.ReadAllText(_fixture.Delivered("recipients/Ledger").Single(f => f.EndsWith("recipient.txt"))));
            Assert.Contains("To: d@two.example", DeliveredMail(subject.Replace("COM", "ALL")));
        }

        [Fact]
        public void R5_SettingsComeFromRoutingServiceConfigPerEnvironment()
        {
            Router router = new Router();
            // The parameterless Router takes its environment from config, here "test", and reads
            // that environment's URL, user and drop location.
            Assert.Equal(new[] { "test", _fixture.StandIns.EdrsUrl, StandIns.User, _fixture.StandIns.DropFolder },
                         new[] { router.ApiEnvironment, router.ServiceUrl, router.ServiceUser, router.ApiDropLocation });
            // An environment given as "PROD" is expected to be used in lower case, picking up the
            // prod keys the fixture added to appSettings.
            Router prod = new Router("PROD");
            Assert.Equal(new[] { "prod", "http://edrs.prod.example/EDRS", "/prod/drop" }, new[] { prod.ApiEnvironment, prod.ServiceUrl, prod.ApiDropLocation });
            // The four given strings are expected to come back unchanged as the router's URL, drop
            // location and user.
            Router given = new Router("http://given.example/EDRS", "/given/drop", "someone", "pw");
            Assert.Equal(new[] { "http://given.example/EDRS", "/given/drop", "someone" }, new[] { given.ServiceUrl, given.ApiDropLocation, given.ServiceUser });
        }

        [Fact]
        public void R5_AMissingRoutingServiceConfigIsReportedByName()
        {
            // Copies the routing assembly and this test assembly, which holds MissingConfigProbe,
            // into a folder that has no RoutingService.config.
            string folder = Path.Combine(_fixture.StandIns.Root, "noconfig");
            Directory.CreateDirectory(folder);
            foreach (string assembly in new[] { typeof(Router).Assembly.CodeBase, typeof(MissingConfigProbe).Assembly.CodeBase })
            {
                File.Copy(new Uri(assembly).LocalPath, Path.Combine(folder, Path.GetFileName(new Uri(assembly).LocalPath)));
            }
            // With ApplicationBase set to that folder, the new domain loads both assemblies from
            // there. The probe stores any exception as "error" data in that domain.
            AppDomain domain = AppDomain.CreateDomain("noconfig", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                domain.DoCallBack(MissingConfigProbe.ReadSetting);
                // The stored error is expected to be an ApplicationException whose message names
                // RoutingService.config. Unload in finally drops the domain even if the assertion
                // fails.
                Assert.StartsWith("ApplicationException: Unable to read EDRS configuration information (RoutingService.config", (string)domain.GetData("error"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void R5_TheProxysResubmitCallIsAnswered()
        {
            RoutingServiceDocument document = Mail("agent@three.example");
            // Calls the web service proxy directly, with the fixture's URL and credentials,
            // without going through Router.
            doSubmitRequestService service = new doSubmitRequestService { Url = _fixture.StandIns.EdrsUrl };
            service.Credentials = new NetworkCredential(StandIns.User, StandIns.Password);

            // The payload is the XML that Generate builds, so the service is expected to route it
            // like any other document.
            ResubmitResponse response = service.resubmit(new ResubmitRequest { DetailID = "1", UserName = "clbrt", Action = "Resubmit", Payload = new Router().Generate(document) });

            // A successful resubmit is expected to report error code "0" and echo the given user
            // name as UserID.
            Assert.Equal(new[] { "0", "clbrt" }, new[] { response.ErrorCode, response.UserID });
            Assert.Contains("To: agent@three.example", DeliveredMail(document.Smtp.MailSubject));
        }
    }
}
