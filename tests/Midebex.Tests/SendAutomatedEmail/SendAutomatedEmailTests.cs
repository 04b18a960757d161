/*
 * Tests the automated email program by running it as a separate process. RunProgram copies the
 * built program and its templates into the StandIns root. It points the config at StandIns'
 * connection string and the chosen agent template, writes RoutingService.config, and runs the
 * program under mono, requiring exit code 0 within two minutes. StandIns is seeded with
 * tab-separated quote rows. Each test then reads the delivered mails from the outbox folder and
 * the records StandIns holds for the database. The mail folders are ordered by name and taken as
 * delivery order.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Midebex.Stubs.SqlServer;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Midebex.Tests.SendAutomatedEmail
{
    /// <summary>
    /// Runs the program itself (a copy with its settings pointed at the stand-ins) and checks the
    /// outbox and the stand-in database.
    /// </summary>
    public class SendAutomatedEmailTests
    {
        /// <summary>
        /// The first line is the header, followed by one line per quote. Quotes 1001 and 1002 share
        /// a contact and go out in one mail, so the four rows make three agent mails.
        /// </summary>
        private const string Quotes = "AE_EMAIL_ADDR\tCONTACT_EMAIL_ADDR\tCONTACT_NM\tCREATOR_AGENCY_NM\tINSD_NM\tQUOTE_NBR\n"
            + "ann@midebex.example\tbob@one.example\tBob\tOne\tAcme\t1001\n"
            + "ann@midebex.example\tbob@one.example\tBob\tOne\tBlue Lake\t1002\n"
            + "ann@midebex.example\tcarol@two.example\tCarol\tTwo\tCedar\t1003\n"
            + "dan@midebex.example\tdave@three.example\tDave\tThree\tDelta\t2001\n";
        /// <summary>
        /// The contact address of this row has no '@', so its mail is expected to fail while the
        /// other rows are still sent.
        /// </summary>
        private const string RefusedAgent = "dan@midebex.example\terin(at)four.example\tErin\tFour\tEagle\t2002\n";

        [Fact]
        public void M1_OneMailPerAgentFromItsExecutiveAndTheRowsRecorded()
        {
            using (StandIns standIns = new StandIns(Quotes))
            {
                RunProgram(standIns);

                string[] mails = Mails(standIns);
                // Three agent mails and the admin summary, which is delivered last.
                Assert.Equal(4, mails.Length);
                // The expected header uses the platform's line breaks.
                Assert.StartsWith("From: ann@midebex.example\r\nTo: bob@one.example\r\n".Replace("\r\n", Environment.NewLine), mails[0]);
                Assert.Contains("Acme, Quote # 1001<BR>Blue Lake, Quote # 1002<BR>", mails[0]);
                Assert.Contains("To: carol@two.example", mails[1]);
                Assert.Contains("From: dan@midebex.example", mails[2]);
                Assert.Contains("Delta, Quote # 2001<BR>", mails[2]);
                Assert.Contains("To: " + AdminAddress, mails[3]);
                // Attempts count mails, not rows: four quote rows give 3 attempts.
                Assert.Contains("made 3 attempts; 0 failed", mails[3]);
                Assert.DoesNotContain("failures", mails[3]); // the template without the MI log

                ClbrtDatabase db = standIns.Clbrt;
                Assert.All(db.Quotes, q => Assert.True(q.MailSent));
                // Each of the three successful notifications carries ErrorId -1, meaning no error
                // row.
                Assert.Equal(3, db.Notifications.Count(n => n.IsSuccess && n.ErrorId == -1));
                // Each quote number is mapped once, including both quotes of the shared mail.
                Assert.Equal(new[] { 1001, 1002, 1003, 2001 }, db.QuoteMappings.Select(m => m.QuoteNumber).OrderBy(n => n));
                Assert.Empty(db.Errors);
                EmailSummaryIs(db, 3, 0);
            }
        }

        [Fact]
        public void M2_RefusedAgentIsLoggedAndUnsentWhileTheOthersGoOut()
        {
            using (StandIns standIns = new StandIns(Quotes + RefusedAgent))
            {
                RunProgram(standIns);

                ClbrtDatabase db = standIns.Clbrt;
                // Only 2002 stays unsent, and the other four quotes are still marked sent.
                Assert.False(db.Quotes.Single(q => q.QuoteNumber == 2002).MailSent);
                Assert.Equal(4, db.Quotes.Count(q => q.MailSent));
                // The single failed notification leads to its error row through ErrorId, and to
                // quote 2002 through the quote mapping.
                ClbrtDatabase.Notification failed = db.Notifications.Single(n => !n.IsSuccess);
                ClbrtDatabase.ErrorLog error = db.Errors.Single(e => e.Id == failed.ErrorId);
                Assert.True(error.IsMailException);
                Assert.Contains("erin(at)four.example", error.Description);
                Assert.Equal(2002, db.QuoteMappings.Single(m => m.NotificationId == failed.Id).QuoteNumber);
                // Three agent mails plus the admin mail; the failed mail is never delivered.
                Assert.Equal(4, Mails(standIns).Length);
            }
        }

        [Fact]
        public void M3_AfterAFailureTheAdminMailCarriesTheMILogUntilItIsDisposed()
        {
            using (StandIns standIns = new StandIns(Quotes + RefusedAgent))
            {
                RunProgram(standIns);

                // The report name carries today's date as day, abbreviated month and four-digit
                // year.
                string reportName = string.Format("MI_Log_{0:ddMMMyyyy}.xls", DateTime.Now);
                // The last mail folder by name is the admin mail.
                string adminMail = Directory.GetDirectories(Path.Combine(standIns.Outbox, "mail")).OrderBy(d => d).Last();
                Assert.Contains("failed", File.ReadAllText(Path.Combine(adminMail, "mail.txt")));
                Assert.Contains("attached MI log", File.ReadAllText(Path.Combine(adminMail, "mail.txt")));
                // The report travels as an attachment and is not left in the root folder, which is
                // the program's temp folder.
                Assert.False(File.Exists(Path.Combine(standIns.Root, reportName)));

                ISheet sheet;
                using (FileStream stream = File.OpenRead(Path.Combine(adminMail, reportName)))
                {
                    sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                }
                Assert.Equal(new[] { "Sr No", "Notification Date/Time", "Agent Name", "Email Address of Agent", "List Of Quotation #", "Success Message", "Exception Logged" },
                             sheet.GetRow(0).Cells.Select(c => c.StringCellValue));
                // LastRowNum is zero-based, so 5 means the header plus five data rows, one for
                // each quote (1001, 1002, 1003, 2001 and 2002), as column 4 holds a single number.
                Assert.Equal(5, sheet.LastRowNum);
                // This finds the row of the refused quote by its number.
                IRow erin = Enumerable.Range(1, 5).Select(sheet.GetRow).Single(r => r.GetCell(4).NumericCellValue == 2002);
                Assert.Equal("Erin", erin.GetCell(2).StringCellValue);
                Assert.False(erin.GetCell(5).BooleanCellValue);
                Assert.Contains("erin(at)four.example", erin.GetCell(6).StringCellValue);
                Assert.Equal(DateTime.Today, erin.GetCell(1).DateCellValue.Date);
                // Four attempts, one of which failed, with no run-level error.
                EmailSummaryIs(standIns.Clbrt, 4, 1);
            }
        }

        [Fact]
        public void M4_AFailingRunIsLoggedAndANoticePrinted()
        {
            using (StandIns standIns = new StandIns(Quotes))
            {
                // A template path that does not exist makes the run fail inside the program. The
                // program still exits with 0, which RunProgram asserts, and prints a notice.
                string output = RunProgram(standIns, "Templates/Missing.xml");

                Assert.Contains("Exception occurred during Automated Email process", output);
                ClbrtDatabase.ErrorLog error = standIns.Clbrt.Errors.Single();
                Assert.False(error.IsMailException);
                Assert.Contains("Missing.xml", error.Description);
                // The run stops before any mail, so the outbox has no mail folder at all.
                Assert.False(Directory.Exists(Path.Combine(standIns.Outbox, "mail")));
            }
        }

        private const string AdminAddress = "clbrt.admin@midebex.example";

        /// <summary>
        /// Requires exactly one summary row, with the given counts and ErrorId -1.
        /// </summary>
        private static void EmailSummaryIs(ClbrtDatabase db, int attempts, int failed)
        {
            ClbrtDatabase.EmailSummary summary = db.Summaries.Single();
            Assert.Equal(new[] { attempts, failed, -1 }, new[] { summary.TotalAttempts, summary.FailedAttempts, summary.ErrorId });
        }

        /// <summary>
        /// The mails in the outbox, in the order they were delivered.
        /// </summary>
        private static string[] Mails(StandIns standIns)
        {
            // The folders are sorted by path, and each one holds one mail as mail.txt.
            return Directory.GetDirectories(Path.Combine(standIns.Outbox, "mail")).OrderBy(d => d)
                            .Select(d => File.ReadAllText(Path.Combine(d, "mail.txt"))).ToArray();
        }

        /// <summary>
        /// Copies the program (assemblies, shipped settings, templates) into the stand-ins' folder,
        /// points the connection string and RoutingService.config at the stand-ins, runs it (temp
        /// folder = that folder) and returns what it printed.
        /// </summary>
        private static string RunProgram(StandIns standIns, string agentTemplate = "Templates/AgentMailMessageFormat.xml")
        {
            // The test output folder holds the built program, its config and its templates.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string app = Path.Combine(standIns.Root, "app");
            Directory.CreateDirectory(Path.Combine(app, "Templates"));
            foreach (string file in Directory.GetFiles(bin).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".exe.config"))
                                                    .Concat(Directory.GetFiles(Path.Combine(bin, "Templates"))))
            {
                // Removing the bin prefix and the leading '/' leaves a relative path such as
                // Templates/AgentMailMessageFormat.xml, so templates keep their subfolder under
                // app.
                File.Copy(file, Path.Combine(app, file.Substring(bin.Length).TrimStart('/')));
            }
            string exe = Path.Combine(app, "Midebex.BI.CLBRT.SendAutomatedEmail.exe");
            XDocument config = XDocument.Load(exe + ".config");
            // Single throws unless exactly one add element has this key.
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "ConnectionString").SetAttributeValue("value", standIns.ConnectionString);
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "AgentsMailMessageFormatXMLFile").SetAttributeValue("value", agentTemplate);
            config.Save(exe + ".config");
            File.WriteAllText(Path.Combine(app, "RoutingService.config"), standIns.RoutingServiceConfig());

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = app
            };
            // With TMPDIR set to the root, the program's temp folder is the StandIns root, which
            // M3 checks for a leftover report.
            start.EnvironmentVariables["TMPDIR"] = standIns.Root;
            // Under mono this makes path lookups ignore case and accept backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // Reading all output before waiting keeps the child from blocking on a full pipe.
                string output = process.StandardOutput.ReadToEnd();
                // Waits at most 120000 ms, which is two minutes, and fails if the program is still
                // running.
                Assert.True(process.WaitForExit(120000));
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
