/*
 * Holds the stored procedure names that the data layer runs, so each call site uses a constant
 * instead of repeating the name. Each value must match a procedure in the configured database.
 */
using System;

namespace Midebex.BI.CLBRT.DAL
{
   internal class DBConstants
    {
        internal const String CLBRT_s_AgentPendingQuoteDetails = "CLBRT_s_AgentPendingQuoteDetails";
        internal const string CLBRT_i_EMAILNotification = "CLBRT_i_EmailNotification";
        internal const string CLBRT_i_Exception = "CLBRT_i_Exception";
        internal const string CLBRT_s_GetMILogData ="CLBRT_s_GetMILogData";
        internal const string CLBRT_i_EmailQuoteMapping = "CLBRT_i_EmailQuoteMapping";
        internal const string CLBRT_i_EmailSummaryNotification = "CLBRT_i_EmailSummary";
        internal const string CLBRT_u_UpdateMailSendStatusForQuote = "CLBRT_u_UpdateMailSendStatusForQuote";
    }
}
