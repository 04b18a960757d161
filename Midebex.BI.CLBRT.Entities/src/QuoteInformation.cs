using System;

namespace Midebex.BI.CLBRT.Entities.DTO
{
    /// <summary>
    /// One pending quote row.
    /// </summary>
    public class QuoteInformation
    {
        public string EmailTo { get; set; }
        public string EmailFrom { get; set; }
        public string Name { get; set; }
        public string InsuredName { get; set; }
        public int QuoteNumber { get; set; }
    }

    /// <summary>
    /// One row of the MI log: a notification for one quote of an agent.
    /// </summary>
    public class ReportInformation
    {
        public DateTime NotificationDate { get; set; }
        public string AgentName { get; set; }
        public string AgentMailAddress { get; set; }
        public int QuoteNumber { get; set; }
        public bool IsSuccess { get; set; }
        public string ExceptionLogged { get; set; }
    }
}
