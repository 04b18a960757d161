// Part of the SQL Server stand-in (see TdsServer.cs): the CLBRT tables and the seven procedures the
// automated agent mail program (008 DBOperations) calls. Pending quotes come from a tab-separated
// data file with a header row naming the columns of CLBRT_s_AgentPendingQuoteDetails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Midebex.Stubs.SqlServer
{
    public class ClbrtDatabase
    {
        public class PendingQuote
        {
            public string AeEmail, ContactEmail, ContactName, AgencyName, InsuredName;
            public int QuoteNumber;
            public bool MailSent;
        }

        public class ErrorLog
        {
            public int Id;
            public string Description, StackTrace;
            public bool IsMailException;
            public DateTime Date;
        }

        public class Notification
        {
            public int Id, ErrorId;
            public bool IsSuccess;
            public DateTime Date;
        }

        public class QuoteMapping
        {
            public int NotificationId, QuoteNumber;
        }

        public class EmailSummary
        {
            public int ErrorId, TotalAttempts, FailedAttempts;
            public DateTime Date;
        }

        public readonly List<PendingQuote> Quotes = new List<PendingQuote>();
        public readonly List<ErrorLog> Errors = new List<ErrorLog>();
        public readonly List<Notification> Notifications = new List<Notification>();
        public readonly List<QuoteMapping> QuoteMappings = new List<QuoteMapping>();
        public readonly List<EmailSummary> Summaries = new List<EmailSummary>();

        /// <summary>
        /// Reads the pending quotes: a header row, then one tab-separated row per quote.
        /// </summary>
        public void LoadQuotes(string dataFile)
        {
            string[] lines = System.IO.File.ReadAllLines(dataFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToArray();
            List<string> header = lines[0].Split('\t').Select(h => h.Trim()).ToList();
            foreach (string line in lines.Skip(1))
            {
                string[] fields = line.Split('\t');
                Func<string, string> field = name => fields[header.IndexOf(name)].Trim();
                Quotes.Add(new PendingQuote
                {
                    AeEmail = field("AE_EMAIL_ADDR"),
                    ContactEmail = field("CONTACT_EMAIL_ADDR"),
                    ContactName = field("CONTACT_NM"),
                    AgencyName = field("CREATOR_AGENCY_NM"),
                    InsuredName = field("INSD_NM"),
                    QuoteNumber = int.Parse(field("QUOTE_NBR"))
                });
            }
        }

        public void Register(SqlDatabase database)
        {
            database.Procedures["CLBRT_s_AgentPendingQuoteDetails"] = AgentPendingQuoteDetails;
            database.Procedures["CLBRT_u_UpdateMailSendStatusForQuote"] = UpdateMailSendStatusForQuote;
            database.Procedures["CLBRT_i_Exception"] = InsertException;
            database.Procedures["CLBRT_i_EmailNotification"] = InsertEmailNotification;
            database.Procedures["CLBRT_i_EmailQuoteMapping"] = InsertEmailQuoteMapping;
            database.Procedures["CLBRT_i_EmailSummary"] = InsertEmailSummary;
            database.Procedures["CLBRT_s_GetMILogData"] = GetMILogData;
        }

        private List<SqlResultSet> AgentPendingQuoteDetails(SqlCall call)
        {
            SqlResultSet result = new SqlResultSet()
                .Column("AE_EMAIL_ADDR", typeof(string)).Column("CONTACT_EMAIL_ADDR", typeof(string)).Column("CONTACT_NM", typeof(string))
                .Column("CREATOR_AGENCY_NM", typeof(string)).Column("INSD_NM", typeof(string)).Column("QUOTE_NBR", typeof(int));
            foreach (PendingQuote quote in Quotes.Where(q => !q.MailSent))
            {
                result.Rows.Add(new object[] { quote.AeEmail, quote.ContactEmail, quote.ContactName, quote.AgencyName, quote.InsuredName, quote.QuoteNumber });
            }
            return new List<SqlResultSet> { result };
        }

        private List<SqlResultSet> UpdateMailSendStatusForQuote(SqlCall call)
        {
            int quoteNumber = Convert.ToInt32(call["@v_QUOTE_NUMBER"]);
            foreach (PendingQuote quote in Quotes.Where(q => q.QuoteNumber == quoteNumber))
            {
                quote.MailSent = Convert.ToBoolean(call["@v_MAIL_SENT_STATUS"]);
            }
            return new List<SqlResultSet>();
        }

        private List<SqlResultSet> InsertException(SqlCall call)
        {
            ErrorLog error = new ErrorLog
            {
                Id = Errors.Count + 1,
                Description = (string)call["@v_ERROR_DESCRIPTION"],
                StackTrace = (string)call["@v_STACKTRACE"],
                IsMailException = Convert.ToBoolean(call["@v_IS_MAIL_EXCEPTION"]),
                Date = DateTime.Now
            };
            Errors.Add(error);
            call.SetOutput("@v_ERRORID", error.Id);
            return new List<SqlResultSet>();
        }

        private List<SqlResultSet> InsertEmailNotification(SqlCall call)
        {
            Notification notification = new Notification
            {
                Id = Notifications.Count + 1,
                ErrorId = Convert.ToInt32(call["@v_ERROR_ID"]),
                IsSuccess = Convert.ToInt32(call["@v_IS_SUCCESS"]) != 0,
                Date = DateTime.Now
            };
            Notifications.Add(notification);
            call.SetOutput("@v_NOTIFICATION_ID", notification.Id);
            return new List<SqlResultSet>();
        }

        private List<SqlResultSet> InsertEmailQuoteMapping(SqlCall call)
        {
            QuoteMappings.Add(new QuoteMapping
            {
                NotificationId = Convert.ToInt32(call["@v_NOTIFICATION_ID"]),
                QuoteNumber = Convert.ToInt32(call["@v_QUOTE_NUMBER"])
            });
            return new List<SqlResultSet>();
        }

        private List<SqlResultSet> InsertEmailSummary(SqlCall call)
        {
            Summaries.Add(new EmailSummary
            {
                ErrorId = Convert.ToInt32(call["@v_ERROR_ID"]),
                TotalAttempts = Convert.ToInt32(call["@v_TOTAL_ATTEMPTS"]),
                FailedAttempts = Convert.ToInt32(call["@v_FAILED_ATTEMPTS"]),
                Date = DateTime.Now
            });
            return new List<SqlResultSet>();
        }

        /// <summary>
        /// Today's notifications, one row per mapped quote, with the agent and the error text.
        /// </summary>
        private List<SqlResultSet> GetMILogData(SqlCall call)
        {
            SqlResultSet result = new SqlResultSet()
                .Column("DATE_TIME", typeof(DateTime)).Column("CONTACT_NM", typeof(string)).Column("CONTACT_EMAIL_ADDR", typeof(string))
                .Column("QUOTE_NUMBER", typeof(int)).Column("IS_SUCCESS", typeof(bool)).Column("ERROR_DESCRIPTION", typeof(string));
            foreach (Notification notification in Notifications.Where(n => n.Date.Date == DateTime.Today))
            {
                ErrorLog error = Errors.FirstOrDefault(e => e.Id == notification.ErrorId);
                foreach (QuoteMapping mapping in QuoteMappings.Where(m => m.NotificationId == notification.Id))
                {
                    PendingQuote quote = Quotes.FirstOrDefault(q => q.QuoteNumber == mapping.QuoteNumber) ?? new PendingQuote();
                    result.Rows.Add(new object[]
                    {
                        notification.Date, quote.ContactName, quote.ContactEmail, mapping.QuoteNumber, notification.IsSuccess,
                        error == null ? null : error.Description
                    });
                }
            }
            return new List<SqlResultSet> { result };
        }
    }
}
