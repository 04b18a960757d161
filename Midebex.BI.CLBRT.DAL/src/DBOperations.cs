/*
 * Reads pending quote rows and log rows from SQL Server into entity objects, and writes exception,
 * notification, quote-mapping, summary and mail-status records through stored procedures. Every
 * public method opens the one static connection at entry, runs its commands, and closes and nulls
 * that connection in a finally block. The static command field is shared in the same way. Nested
 * calls close the connection the outer method opened: any catch that calls LogException does this,
 * and so does AddNotification when it calls AddEmailQuoteMapping, which leaves the outer finally
 * with nothing to close. Failures are logged through LogException and then rethrown.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Midebex.BI.CLBRT.Entities;
using Midebex.BI.CLBRT.Entities.DTO;

namespace Midebex.BI.CLBRT.DAL
{
    public class DBOperations
    {
        /// <summary>
        /// Shared by every method. When it is null or not open, the next openConnection builds a
        /// new connection from configuration.
        /// </summary>
        private static SqlConnection sqlConnection;
        /// <summary>
        /// Used for every stored procedure call, not only inserts. setCommand and the per-quote
        /// loops overwrite it each time.
        /// </summary>
        private static SqlCommand cmdInsert;

        /// <summary>
        /// Returns empty for a null or empty key. For a key missing from appSettings the indexer
        /// yields null, and that null is passed on unchanged.
        /// </summary>
        private static string GetConfigSettings(string key)
        {
            var result = string.Empty;
            if (!string.IsNullOrEmpty(key))
            {
                result = ConfigurationManager.AppSettings[key];
            }
            return result;
        }

        private static void openConnection()
        {
            try
            {
                // An open connection is reused, so a second openConnection during one operation
                // creates nothing new. A closed or broken connection is replaced rather than
                // reopened.
                if (sqlConnection == null || sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection = new SqlConnection(GetConfigSettings("ConnectionString"));
                    sqlConnection.Open();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void closeConnection()
        {
            try
            {
                if (sqlConnection != null)
                {
                    sqlConnection.Close();
                    // Nulling the field makes a repeated close do nothing. This matters because
                    // nested calls and the catch-path LogException close the connection before the
                    // outer finally runs.
                    sqlConnection = null;
                }              
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Binds to whatever sqlConnection holds at this moment, so openConnection must run first
        /// or the command has no open connection to run on.
        /// </summary>
        private static void setCommand(CommandType commandType, string storedProcName)
        {
            cmdInsert = new SqlCommand();
            cmdInsert.Connection = sqlConnection;
            cmdInsert.CommandType = commandType;
            cmdInsert.CommandText = storedProcName;
        }

        private static void resetCommand()
        {
            cmdInsert = null;
        }

        public static IList<QuoteInformation> GetEmailRecords()
        {
            DataSet dataSet = null;
            IList<QuoteInformation> quoteList = null;

            try
            {
                openConnection();
                // The adapter's command type defaults to text, so the procedure name is sent as a
                // batch. SQL Server runs it as a procedure call because it is the first statement.
                var dataAdapter = new SqlDataAdapter(DBConstants.CLBRT_s_AgentPendingQuoteDetails, sqlConnection);
                dataSet = new DataSet();
                // Fill leaves the connection open afterwards because it was already open when Fill
                // started.
                dataAdapter.Fill(dataSet);

                if (dataSet != null && dataSet.Tables != null && dataSet.Tables.Count > 0)
                {
                    // Field<string> yields null for a database NULL, but Field<int> on QUOTE_NBR
                    // throws for one. A table with no rows gives an empty list, and no table at
                    // all leaves the result null.
                    quoteList = dataSet.Tables[0].AsEnumerable().Select(row =>
                          new QuoteInformation
                          {
                              EmailTo = row.Field<string>("CONTACT_EMAIL_ADDR"),
                              EmailFrom = row.Field<string>("AE_EMAIL_ADDR"),
                              Name = row.Field<string>("CREATOR_AGENCY_NM"),
                              InsuredName = row.Field<string>("INSD_NM"),
                              QuoteNumber = row.Field<int>("QUOTE_NBR")
                          }).ToList();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                closeConnection();
            }
            return quoteList;
        }

        /// <summary>
        /// Groups the pending-quote rows into three levels: one AccountExecutive per distinct
        /// AE_EMAIL_ADDR, one Agent per distinct CONTACT_EMAIL_ADDR under it, and one Quote per
        /// matching row. For rows (ae1,a1,100), (ae1,a1,101), (ae1,a2,102) and (ae2,a1,103), it
        /// returns ae1, whose agent a1 holds 100 and 101 and whose agent a2 holds 102, and ae2,
        /// whose agent a1 holds 103. Returns null, not an empty list, when the query yields no
        /// table or no rows.
        /// </summary>
        public static List<AccountExecutive> GetAccoutExecutives()
        {
            DataSet dataSet = null;
            DataTable dataTable = null;
            Quote quote = null;
            Agent agent = null;
            AccountExecutive accoutExecutive = null;
            List<AccountExecutive> lstAccoutExecutives = null;

            try
            {
                openConnection();
                var dataAdapter = new SqlDataAdapter(DBConstants.CLBRT_s_AgentPendingQuoteDetails, sqlConnection);
                dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                if (dataSet != null && dataSet.Tables != null && dataSet.Tables.Count > 0)
                {
                    dataTable = dataSet.Tables[0];

                    if (dataTable.Rows.Count > 0)
                    {
                        lstAccoutExecutives = new List<AccountExecutive>();
                        // ToString turns a NULL address into an empty string, so rows without an
                        // AE address are grouped together under an empty sender.
                        foreach (var emailFrom in dataTable.AsEnumerable().Select(row => row["AE_EMAIL_ADDR"].ToString()).Distinct())
                        {
                            accoutExecutive = new AccountExecutive();
                            accoutExecutive.Agents = new List<Agent>();
                            accoutExecutive.EmailFrom = emailFrom;

                            // Distinct on the anonymous type compares the boxed values by value,
                            // so duplicate contact addresses under one sender produce a single
                            // Agent.
                            foreach (var contact in dataTable.AsEnumerable().Where(row => row["AE_EMAIL_ADDR"].ToString() == emailFrom)
                                                                            .Select(row => new { agentEmail = row["CONTACT_EMAIL_ADDR"] })
                                                                            .Distinct())
                            {
                                agent = new Agent();
                                agent.Quotes = new List<Quote>();
                                agent.EmailTo = contact.agentEmail.ToString();
                                // Scans the whole table again for each sender and contact pair, so
                                // the work grows with the number of groups times the row count.
                                foreach (var row3 in dataTable.AsEnumerable().Where(row => (row["AE_EMAIL_ADDR"].ToString() == emailFrom) &&
                                                                                            (row["CONTACT_EMAIL_ADDR"].ToString() == agent.EmailTo)))
                                {
                                    quote = new Quote();
                                    quote.InsuredName = row3["INSD_NM"].ToString();
                                    // Convert.ToInt32 throws on a NULL quote number, which stops
                                    // the whole grouping and goes to the catch.
                                    quote.QuoteNumber = Convert.ToInt32(row3["QUOTE_NBR"]);
                                    agent.Quotes.Add(quote);
                                }
                                accoutExecutive.Agents.Add(agent);
                            }
                            lstAccoutExecutives.Add(accoutExecutive);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                closeConnection();
            }
            return lstAccoutExecutives;
        }  

        public static IList<ReportInformation> GetAllExceptions()
        {
            DataSet dataSet = null;
            IList<ReportInformation> logList = null;

            try
            {
                openConnection();
                var dataAdapter = new SqlDataAdapter(DBConstants.CLBRT_s_GetMILogData, sqlConnection);
                dataSet = new DataSet();
                dataAdapter.Fill(dataSet);

                if (dataSet != null && dataSet.Tables != null && dataSet.Tables.Count > 0)
                {
                    // Field<DateTime>, Field<int> and Field<bool> throw on NULL in DATE_TIME,
                    // QUOTE_NUMBER or IS_SUCCESS, so every log row needs values in those columns.
                    // A NULL error description maps to null.
                    logList = dataSet.Tables[0].AsEnumerable().Select(row =>
                          new ReportInformation
                          {
                              NotificationDate = row.Field<DateTime>("DATE_TIME"),
                              AgentName = row.Field<string>("CONTACT_NM"),
                              AgentMailAddress = row.Field<string>("CONTACT_EMAIL_ADDR"),
                              QuoteNumber = row.Field<int>("QUOTE_NUMBER"),
                              IsSuccess = row.Field<bool>("IS_SUCCESS"),
                              ExceptionLogged = row.Field<string>("ERROR_DESCRIPTION")
                          }).ToList();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                closeConnection();
            }
            return logList;
        }

        public static void LogException(Exception ex)
        {
            // Records an ordinary failure with the mail-exception flag off and discards the
            // returned error id.
            LogException(ex, false);
        }

        public static int LogException(Exception ex, bool isMailException)
        {
            int errId = 0;
            SqlParameter prmErrorId = null;

            try
            {
                prmErrorId = new SqlParameter("@v_ERRORID", SqlDbType.Int);
                // The output direction lets the procedure write the new row id, which is read back
                // after the call runs.
                prmErrorId.Direction = ParameterDirection.Output;

                openConnection();
                setCommand(CommandType.StoredProcedure, DBConstants.CLBRT_i_Exception);
                cmdInsert.Parameters.Add("@v_ERROR_DESCRIPTION", SqlDbType.VarChar).Value = ex.Message;
                cmdInsert.Parameters.Add("@v_STACKTRACE", SqlDbType.VarChar).Value = ex.StackTrace;
                // The flag is sent as bit 1 or 0, so the log can tell mail-sending failures apart
                // from other failures.
                cmdInsert.Parameters.Add("@v_IS_MAIL_EXCEPTION", SqlDbType.Bit).Value = isMailException ? 1 : 0;
                cmdInsert.Parameters.Add(prmErrorId);

                cmdInsert.ExecuteNonQuery();

                // The output value is only filled in once ExecuteNonQuery has completed, so it
                // must be read after that call.
                errId = Convert.ToInt32(cmdInsert.Parameters["@v_ERRORID"].Value);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                closeConnection();
            }

            return errId;
        }

        public static void AddNotification(Agent agent, bool isEmailSent, int errorId)
        {
            int notificationId = 0;
            SqlParameter prmNotificationId = null;

            try
            {
                prmNotificationId = new SqlParameter("@v_NOTIFICATION_ID", SqlDbType.Int);
                prmNotificationId.Direction = ParameterDirection.Output;

                openConnection();
                setCommand(CommandType.StoredProcedure, DBConstants.CLBRT_i_EMAILNotification);
                cmdInsert.Parameters.Add("@v_ERROR_ID", SqlDbType.VarChar).Value = errorId;
                cmdInsert.Parameters.Add("@v_IS_SUCCESS", SqlDbType.VarChar).Value = isEmailSent ? 1 : 0;
                cmdInsert.Parameters.Add(prmNotificationId);

                cmdInsert.ExecuteNonQuery();

                notificationId = Convert.ToInt32(cmdInsert.Parameters["@v_NOTIFICATION_ID"].Value);

                // AddEmailQuoteMapping opens and closes the shared connection itself, so the
                // finally below finds it already null.
                AddEmailQuoteMapping(agent, notificationId);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                // Clears the command left by the mapping loop before the connection is released.
                resetCommand();
                closeConnection();
            }
        }

        public static void AddEmailQuoteMapping(Agent agent, int notificationId)
        {
            try
            {
                openConnection();

                // Makes one procedure call per quote, with a new command each time. An empty
                // Quotes list inserts nothing. No transaction spans the loop, so rows already
                // inserted stay if a later call fails.
                foreach (var quote in agent.Quotes)
                {
                    cmdInsert = new SqlCommand();
                    cmdInsert.Connection = sqlConnection;
                    cmdInsert.CommandType = CommandType.StoredProcedure;
                    cmdInsert.CommandText =  DBConstants.CLBRT_i_EmailQuoteMapping;
                    cmdInsert.Parameters.Add("@v_NOTIFICATION_ID", SqlDbType.VarChar).Value = notificationId;
                    cmdInsert.Parameters.Add("@v_QUOTE_NUMBER", SqlDbType.VarChar).Value = quote.QuoteNumber;

                    cmdInsert.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {              
                closeConnection();
            }
        }

        public static void AddEmailSummary(int errorId)
        {
            try
            {
                openConnection();
                setCommand(CommandType.StoredProcedure, DBConstants.CLBRT_i_EmailSummaryNotification);
                cmdInsert.Parameters.Add("@v_ERROR_ID", SqlDbType.Int).Value = errorId;
                // Total attempts is the sum of the two values read at the moment of the call. With
                // 8 sent and 2 failed, the row stores 10 attempts and 2 failures.
                cmdInsert.Parameters.Add("@v_TOTAL_ATTEMPTS", SqlDbType.Int).Value = Email.MailSent + Email.MailFailed;
                cmdInsert.Parameters.Add("@v_FAILED_ATTEMPTS", SqlDbType.Int).Value = Email.MailFailed;

                cmdInsert.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                closeConnection();
            }
        }

        /// <summary>
        /// Writes the same status to every quote of the agent, one update call per quote, so all of
        /// that agent's quotes end up with one shared status.
        /// </summary>
        public static void UpdateMailSentStatusForQuote(Agent agent, bool status)
        {
            try
            {
                openConnection();

                foreach (var quote in agent.Quotes)
                {
                    cmdInsert = new SqlCommand();
                    cmdInsert.Connection = sqlConnection;
                    cmdInsert.CommandType = CommandType.StoredProcedure;
                    cmdInsert.CommandText = DBConstants.CLBRT_u_UpdateMailSendStatusForQuote;
                    cmdInsert.Parameters.Add("@v_QUOTE_NUMBER", SqlDbType.Int).Value = quote.QuoteNumber;
                    // The status is sent as bit 1 or 0. Quotes updated before a failing call keep
                    // their new value, because no transaction spans the loop.
                    cmdInsert.Parameters.Add("@v_MAIL_SENT_STATUS", SqlDbType.Bit).Value = status ? 1 : 0;

                    cmdInsert.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw ex;
            }
            finally
            {
                closeConnection();
            }
        }
    }
}
