/*
 * Sends the batch notification mails for a run. Executives are loaded from the database with their
 * agents, and each agent gets an HTML mail listing their quotes, sent from the executive's
 * address. Each outcome is written back to the quote status and to a notification record.
 * Successes and failures are tallied in counters read through the Email type, which the admin mail
 * later reports as total and failed, so the agent pass has to run before SendEmailToAdmin for
 * those figures to mean anything. A failure on one agent is logged and recorded without stopping
 * the loop over the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Midebex.BI.CLBRT.Utilities;
using Midebex.BI.CLBRT.Entities;
using Midebex.BI.CLBRT.DAL;
using Midebex.BI.CLBRT.Entities.DTO;

namespace Midebex.BI.CLBRT.BAL
{
    public class EmailGenerator
    {
        private const string CONST_QUOTE_NUMBER_INSURED_NAME_FORMAT = "{0}, Quote # {1}<BR>";
        /// <summary>
        /// Today's MI log in the temp folder, named with the date in ddMMMyyyy form; it is computed
        /// when the instance is created, so an instance created before midnight and used after it
        /// looks for the previous day's file.
        /// </summary>
        private string AEReportFilePath = string.Format("{0}MI_Log_{1}.xls", Path.GetTempPath(), DateTime.Now.ToString("ddMMMyyyy"));

        /// <summary>
        /// Loads the executives with their agents and hands them to the private overload; a null
        /// list from the database means nothing is sent.
        /// </summary>
        public void SendEmailToAgents(string agentLoginURL, MailMessageFormat mailMessageFormat, string mailSubjectDate, string mailBodyDate, string mailBodyPreviousMonthDate, string ImageFilePath)
        {
            List<AccountExecutive> accountExecutives;
            accountExecutives = DBOperations.GetAccoutExecutives();
            SendEmailToAgents(accountExecutives, agentLoginURL, mailMessageFormat, mailSubjectDate, mailBodyDate, mailBodyPreviousMonthDate, ImageFilePath);
        }
        
        /// <summary>
        /// Sends the admin notification of the run, with the MI log report attached when it exists,
        /// then records the run's totals (linked to the error id when the admin mail failed).
        /// </summary>
        public void SendEmailToAdmin(string mailFromEmailAddress, string mailToEmailAddress, MailMessageFormat mailMessageFormatForAdmin, string mailSubjectDate)
        {
            int exceptionID = -1;
            try
            {
                Email mailMessage = new Email();
                mailMessage.Sender = mailFromEmailAddress;
                mailMessage.Receipent = mailToEmailAddress;
                mailMessage.Subject = string.Format(mailMessageFormatForAdmin.MailSubject, mailSubjectDate);
                // {0} receives the total attempts (sent plus failed) and {1} the failures; for
                // example 8 sent and 2 failed give 10 and 2.
                mailMessage.Body = string.Format(mailMessageFormatForAdmin.MailBody, Email.MailSent + Email.MailFailed, Email.MailFailed);
                // The attachment is optional; the mail still goes out without it if the report
                // file was never written or was already removed.
                if (File.Exists(AEReportFilePath))
                {
                    mailMessage.Attachments = new Midebex.Enterprise.EDRS.RoutingService.Attachment[] { new Midebex.Enterprise.EDRS.RoutingService.Attachment(AEReportFilePath) };
                }
                mailMessage.Status = EmailHelper.SendHTMLEmail(mailMessage);
            }
            catch (Exception ex)
            {
                // A failure here is not rethrown; its log id replaces -1 so the summary row can
                // point at it.
                exceptionID = DBOperations.LogException(ex, true);
            }
            // Runs whether or not the admin mail succeeded, with -1 meaning no error.
            DBOperations.AddEmailSummary(exceptionID);
        }

        /// <summary>
        /// Each agent is handled in its own try block, so one failure does not stop the remaining
        /// agents or executives.
        /// </summary>
        private void SendEmailToAgents(List<AccountExecutive> accountExecutives, string agentLoginURL, MailMessageFormat mailMessageFormatForAgent, string mailSubjectDate, string mailBodyDate, string mailBodyPreviousMonthDate, string ImageFilePath)
        {
            int exceptionID = 0;
            if (accountExecutives != null)
            {
                foreach (AccountExecutive accountExecutive in accountExecutives)
                {
                    foreach (Agent item in accountExecutive.Agents)
                    {
                        Email mailMessage = null;
                        try
                        {
                            mailMessage = CreateMailMessageForAgent(item,agentLoginURL, mailMessageFormatForAgent, mailSubjectDate, mailBodyDate, mailBodyPreviousMonthDate, ImageFilePath);
                            // The sender is the owning executive's address and the recipient the
                            // agent's, set only after the body has been built.
                            mailMessage.Sender = accountExecutive.EmailFrom;
                            mailMessage.Receipent = item.EmailTo;
                            mailMessage.Status = EmailHelper.SendHTMLEmail(mailMessage);
                            // Anything thrown from here on, including these database writes after
                            // a successful send, falls through to the catch, which counts the
                            // agent as failed and marks the quote false.
                            DBOperations.UpdateMailSentStatusForQuote(item, mailMessage.Status);
                            // Log success record
                            DBOperations.AddNotification(item, mailMessage.Status, -1);
                            Email.MailSent++;
                        }
                        catch (Exception ex)
                        {
                            // mailMessage is still null if building the message threw, hence the
                            // check below.
                            Email.MailFailed++;

                            if (mailMessage != null)
                            {
                                mailMessage.Status = false;
                            }
                            DBOperations.UpdateMailSentStatusForQuote(item, false);
                            exceptionID = DBOperations.LogException(ex, true);
                            // The failure notification carries the logged exception id, where the
                            // success path passes -1.
                            DBOperations.AddNotification(item, false, exceptionID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the subject and body only; sender, recipient and status are filled in by the
        /// caller, and any exception is logged and rethrown so the caller's catch records the
        /// failure.
        /// </summary>
        private Email CreateMailMessageForAgent(Agent agent, string agentLoginURL, MailMessageFormat mailMessageFormatForAgent, string mailSubjectDate, string mailBodyDate, string mailBodyPreviousMonthDate, string ImageFilePath)
        {
            StringBuilder unitLevelQuoteInfo = null;
            Email mailMessage = null;
            try
            {
                mailMessage = new Email();
                // Adding quote list to the email body
                if (agent != null && agent.Quotes != null && agent.Quotes.Count > 0)
                {
                    unitLevelQuoteInfo = new StringBuilder();
                    foreach (Quote quote in agent.Quotes)
                    {
                        // One line per quote; for example insured name "A" and quote number 7 give
                        // "A, Quote # 7<BR>".
                        unitLevelQuoteInfo.Append(String.Format(CONST_QUOTE_NUMBER_INSURED_NAME_FORMAT, quote.InsuredName, quote.QuoteNumber));
                    }
                }
                mailMessage.Subject = string.Format(mailMessageFormatForAgent.MailSubject, mailSubjectDate); ;
                // Body {0} covers both months: previous-month text "P" and current text "C" become
                // "P and C".
                mailBodyDate = mailBodyPreviousMonthDate + " and " + mailBodyDate;
                // Placeholders are {0} the combined dates, {1} the quote list, {2} the login URL
                // and {3} the image path; with no quotes the list is null and formats as empty
                // text.
                mailMessage.Body = string.Format(mailMessageFormatForAgent.MailBody, mailBodyDate, unitLevelQuoteInfo,agentLoginURL,ImageFilePath);

            }
            catch (Exception ex)
            {
                DBOperations.LogException(ex, true);
                throw ex;
            }
            return mailMessage;
        }
    }
}
