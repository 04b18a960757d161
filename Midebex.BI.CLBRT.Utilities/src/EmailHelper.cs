/*
 * Turns an Email into an Smtp message and passes it, inside a RoutingServiceDocument, to
 * Router.Execute. Its receiver, sender, subject, body and attachments are copied onto the Smtp
 * object. A single AppInfo, built once in the static constructor, is attached to every document,
 * so all sends share the same application name and error text.
 */
using System;
using Midebex.Enterprise.EDRS.RoutingService;
using Midebex.BI.CLBRT.DAL;
using Midebex.BI.CLBRT.Entities;
namespace Midebex.BI.CLBRT.Utilities
{
    /// <summary>
    /// sends email to the receipent. 
    /// </summary>
    public class EmailHelper
    {
        private static AppInfo _currentAppicationInfo;

        #region static constructor
        /// <summary>
        /// Runs once before the first call to SendHTMLEmail, so the shared AppInfo is ready for
        /// every send.
        /// </summary>
        static EmailHelper()
        {
            _currentAppicationInfo = new AppInfo();
            _currentAppicationInfo.AppName = "CLBRT";
            _currentAppicationInfo.AppErrorText = "Include this text on any logging";
        }
        #endregion

        #region public static methods

        /// <summary>
        /// Sends HTML email in the Email object
        /// </summary>
        /// <param name="email">gets an instance of Email object</param>
        /// <returns></returns>
        public static bool SendHTMLEmail(Email email)
        {
            RoutingServiceDocument routingServiceDocument = null;
            // The result is true whenever Router.Execute returns without throwing. Any failure is
            // logged and rethrown, so callers never receive false.
            try
            {
                Smtp smtp = new Smtp();
                smtp.MailTo = email.Receipent;
                smtp.MailFrom = email.Sender;
                smtp.MailSubject = email.Subject;
                smtp.MailBody = email.Body;
                // Every message is flagged this way, whatever the Email body contains.
                smtp.bodyIsXML = true;
                smtp.Attachments = email.Attachments;

                routingServiceDocument = new RoutingServiceDocument();
                routingServiceDocument.AppInfo = _currentAppicationInfo;
                routingServiceDocument.Smtp = smtp;
                Router router = new Router();

                router.Execute(routingServiceDocument);
            }
            catch (Exception exception)
            {
                // The exception is recorded before it is rethrown, so failures reach both the log
                // and the caller.
                DBOperations.LogException(exception, true);
                throw exception;
            }
            return true;
        }

        #endregion
    }
}
