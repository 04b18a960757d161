/*
 * Console job that sends the automated emails. It reads the agent mail template and date strings
 * from app settings and sends the agent emails through EmailGenerator. If any of those sends
 * failed, it builds an admin Excel report. It then sends an admin notification whose template
 * depends on whether today's MI_Log file exists in the temp folder. Unhandled exceptions and
 * failures reaching Main are written through DBOperations.LogException.
 */
using System;
using System.Collections.Specialized;
using Midebex.BI.CLBRT.BAL;
using Midebex.BI.CLBRT.DAL;
using Midebex.BI.CLBRT.Entities;
using Midebex.BI.CLBRT.Entities.DTO;
using Midebex.BI.CLBRT.Utilities;
using System.Configuration;
using System.IO;

namespace Midebex.BI.CLBRT.SendAutomatedEmail
{
    class Program
    {
        #region Constant Strings
        /// <summary>
        /// Each constant is an app-settings key, not a value; the actual file names, formats and
        /// addresses are looked up in ConfigurationManager.AppSettings.
        /// </summary>
        public const string AgentXMLFilePath = "AgentsMailMessageFormatXMLFile";
        public const string AdminXMLFilePath = "AdminMailMessageFormatXMLFile";
        public const string AdminXMLFilePathWithoutMIlog = "AdminMailMessageFormatXMLFilewitoutMIlog";
        public const string MailBodyDateformat = "MailBodyDateformat";
        public const string MailSubjectDateformat = "MailSubjectDateformat";
        public const string NotificationMailto = "NotificationMailto";
        public const string AgentLoginURL = "AgentLoginURL";
        public const string ImageFilePath = "ImageFilePath";
        #endregion

        #region Methods
        static void Main(string[] args)
        {
            try
            {
                // The handler is attached before any work starts, so exceptions that escape the
                // try block below, such as those on other threads, are still logged.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                StartSendingEmail();
            }
            catch (Exception ex)
            {
                DBOperations.LogException(ex, false);
                Console.WriteLine("Exception occurred during Automated Email process.. please check log file");
            }
        }
        #endregion

        #region private methods
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, so only Exception
            // instances are passed to the logger.
            if (e.ExceptionObject != null && e.ExceptionObject is Exception)
            {
               DBOperations.LogException(e.ExceptionObject as Exception, false);
            }
        }
        private static void StartSendingEmail()
        {
            string subjectDate;
            string bodyMonthDate;
            string bodyDate;
            string agentLoginURL;
            string toEmailAddress;
            string fromEmailAddress;
            string imageFilePath;
            MailMessageFormat mailMessageFormatForAgent = null;
            MailMessageFormat mailMessageFormatForAdmin = null;
            ExcelReportOperations objExcelReport = null;

            try
            {
                SetEmailDataForAgents(out agentLoginURL, out subjectDate, out bodyDate, out bodyMonthDate, out mailMessageFormatForAgent, out imageFilePath);
                EmailGenerator automatedEmailGenerator = new EmailGenerator();
                automatedEmailGenerator.SendEmailToAgents(agentLoginURL, mailMessageFormatForAgent, subjectDate, bodyDate, bodyMonthDate, imageFilePath);

                // Email.MailFailed is static state read after the agent run, so a positive count
                // from SendEmailToAgents is what triggers the admin report.
                if (Email.MailFailed > 0)
                {
                    objExcelReport = new ExcelReportOperations();
                    objExcelReport.CreateAdminExcelReport();
                }

                // The admin template and addresses are loaded only after the report is written,
                // so the MI_Log file check sees the state left by this run.
                SetEmailDataForAdmin(out fromEmailAddress, out toEmailAddress, out mailMessageFormatForAdmin);
                automatedEmailGenerator.SendEmailToAdmin(fromEmailAddress, toEmailAddress, mailMessageFormatForAdmin, subjectDate);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            finally
            {
                // Disposing in finally releases the report object even when the admin send throws.
                if (objExcelReport != null)
                {
                    objExcelReport.Dispose();
                    objExcelReport = null;
                }
            }
        }
        private static void SetEmailDataForAdmin(out string mailFromEmailAddress, out string mailToEmailAddress, out MailMessageFormat mailMessageFormatForAdmin)
        {
            string xmlFileName = string.Empty;
            string file = string.Empty;

            NameValueCollection appSettings = ConfigurationManager.AppSettings;
            // The name uses today's date as two-digit day, abbreviated month name and four-digit
            // year under the current culture, so only a file from the same calendar day is
            // matched.
            file = string.Format("{0}MI_Log_{1}.xls", System.IO.Path.GetTempPath(), System.DateTime.Now.ToString("ddMMMyyyy"));
            mailFromEmailAddress = appSettings[NotificationMailto];
            // Sender and recipient both come from the same NotificationMailto setting, so the
            // notification is sent from that address to itself.
            mailToEmailAddress = appSettings[NotificationMailto];

            // When the MI_Log file exists, the template from AdminMailMessageFormatXMLFile is
            // used; otherwise the template from AdminMailMessageFormatXMLFilewitoutMIlog is used.
            if (File.Exists(file))
            {
                xmlFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appSettings[AdminXMLFilePath]);
            }
            else
            {
                // If the chosen setting is missing, Path.Combine receives null and throws
                // ArgumentNullException before the emptiness check below.
                xmlFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appSettings[AdminXMLFilePathWithoutMIlog]);
            }

            if (!string.IsNullOrEmpty(xmlFileName))
            {
                mailMessageFormatForAdmin = Serialization.DeserializeFromXML<MailMessageFormat>(xmlFileName);
            }
            else
            {
                mailMessageFormatForAdmin = null;
            }

        }
        /// <summary>
        /// Fills every out value from app settings and the agent XML template; any failure
        /// propagates to StartSendingEmail and from there to Main.
        /// </summary>
        private static void SetEmailDataForAgents(out string agentLoginURL, out string mailSubjectDate, out string mailBodyDate, out string mailBodyPreviousMonthDate, out MailMessageFormat mailMessageFormatForAgent, out string imageFilePath)
        {
            try
            {
                NameValueCollection appSettings = ConfigurationManager.AppSettings;
                agentLoginURL = appSettings[AgentLoginURL];
                imageFilePath = appSettings[ImageFilePath];

                //Mail Subject and Body to be sent to agents.
                mailSubjectDate = string.Format(appSettings[MailSubjectDateformat], System.DateTime.Today);
                // The setting is used as a composite format string whose {0} receives the date;
                // AddMonths(-1) clamps the day, so the 31st of a month becomes the last day of a
                // shorter previous month.
                mailBodyPreviousMonthDate = string.Format(appSettings[MailBodyDateformat], System.DateTime.Now.AddMonths(-1));
                // Today is midnight of the current date, while the previous-month value above
                // keeps the current time of day.
                mailBodyDate = string.Format(appSettings[MailBodyDateformat], System.DateTime.Today);
                string xmlFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appSettings[AgentXMLFilePath]);

                //Open XML File for Agents
                mailMessageFormatForAgent = Serialization.DeserializeFromXML<MailMessageFormat>(xmlFileName);

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        #endregion
    }
}
