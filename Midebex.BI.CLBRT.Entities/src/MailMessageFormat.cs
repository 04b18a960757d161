namespace Midebex.BI.CLBRT.Entities
{
    /// <summary>
    /// A mail template, read from its XML file: the subject and body are format strings.
    /// </summary>
    public class MailMessageFormat
    {
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
    }
}
