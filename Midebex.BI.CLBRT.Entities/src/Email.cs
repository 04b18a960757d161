using Midebex.Enterprise.EDRS.RoutingService;

namespace Midebex.BI.CLBRT.Entities
{
    /// <summary>
    /// One mail to send. The static counters total the sent and failed agent mails of the run.
    /// </summary>
    public class Email
    {
        public static int MailSent;
        public static int MailFailed;

        public string Sender { get; set; }
        public string Receipent { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool Status { get; set; }
        public Attachment[] Attachments { get; set; }
    }
}
