using System.Collections.Generic;

namespace Midebex.BI.CLBRT.Entities.DTO
{
    /// <summary>
    /// An account executive (the sender) with the agents that have pending quotes.
    /// </summary>
    public class AccountExecutive
    {
        public string EmailFrom { get; set; }
        public List<Agent> Agents { get; set; }
    }

    public class Agent
    {
        public string EmailTo { get; set; }
        public List<Quote> Quotes { get; set; }
    }

    public class Quote
    {
        public string InsuredName { get; set; }
        public int QuoteNumber { get; set; }
    }
}
