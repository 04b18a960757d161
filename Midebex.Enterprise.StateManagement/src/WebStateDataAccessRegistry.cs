/*
 * Runs stored procedures and raw SQL against SQL Server while impersonating a Windows identity.
 * The constructor starts the impersonation and Dispose ends it, so every query call must fall
 * between the two, on the same thread. Each query method checks its inputs and builds a fresh
 * connection and command. It turns the four-column parameter array into SqlParameters through
 * SetParameters and runs the command. A finally block then closes and disposes the reader, command
 * and connection, so they are released even when execution throws. The methods differ only in how
 * they shape the results.
 */
using System.Security;
using System.Security.Principal;
using System.Data.SqlClient;
using System.Data;
using System;
using System.Web;
using System.Collections;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Midebex.Enterprise.StateManagement
{
    internal class WebStateDataAccessRegistry : IWebStateDataAccess, IDisposable
    {
        /// <summary>
        /// Holds the impersonation context that Dispose undoes; only the constructor sets it.
        /// </summary>
        private WindowsImpersonationContext impersonatedUser = null;

        /// <summary>
        /// Impersonation begins here and stays in effect on the calling thread until Dispose.
        /// Connections opened in between use this identity when the connection string asks for
        /// integrated security.
        /// </summary>
        public WebStateDataAccessRegistry(WindowsIdentity id)
        {
            this.impersonatedUser = id.Impersonate();
        }

        #region Dispose

        /// <summary>
        /// Reverts the thread to its prior identity; without this call, code that runs later on the
        /// same thread keeps the impersonated identity.
        /// </summary>
        public void Dispose()
        {
            impersonatedUser.Undo();
        }

        #endregion

        #region ExecNonQuery

        /// <summary>
        /// Runs a stored procedure that returns no rows; the procedure name and the parameter array
        /// are both required.
        /// </summary>
        public virtual void ExecNonQuery(string connStr, string spName, Object[,] sqlParams)
        {
            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            if (String.IsNullOrEmpty(spName))
            {
                throw new ArgumentNullException("WebState stored procedure name is missing.");
            }
            // Requires exactly four columns per parameter row. For new object[2,4], the upper
            // bound of dimension 1 is 3 and the lower bound is 0, giving 3, which passes. A [2,3]
            // array gives 2 and is rejected.
            if (sqlParams.GetUpperBound(1) - sqlParams.GetLowerBound(1) != 3)
            {
                throw new ArgumentNullException("WebState stored procedure parameters are invalid.");
            }
            SqlConnection conn = new SqlConnection(connStr);
            SqlCommand oCmd = new SqlCommand(spName, conn);

            oCmd.CommandType = CommandType.StoredProcedure;
            SetParameters(ref oCmd, sqlParams);

            try
            {
                conn.Open();
                oCmd.ExecuteNonQuery();
            }
            finally
            {
                oCmd.Dispose();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Runs the text as given, so any values in it must already be safe SQL. The connection is
        /// closed even if Open or the command throws.
        /// </summary>
        public virtual void ExecNonQuery(string connStr, string strSql)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;

            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            conn = new SqlConnection(connStr);
            cmd = new SqlCommand(strSql, conn);
            cmd.CommandType = CommandType.Text;
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }

        }

        #endregion

        #region ExecQuery

        /// <summary>
        /// Runs a stored procedure and returns the column named by ret as a string, or null when no
        /// rows come back.
        /// </summary>
        public virtual String ExecQuery(string connStr, string spName, Object[,] sqlParams, string ret)
        {
            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            if (String.IsNullOrEmpty(spName))
            {
                throw new ArgumentNullException("WebState stored procedure name is missing.");
            }
            if (sqlParams.GetUpperBound(1) - sqlParams.GetLowerBound(1) != 3)
            {
                throw new ArgumentNullException("WebState stored procedure parameters are invalid.");
            }

            String value = null;
            SqlConnection conn = new SqlConnection(connStr);
            SqlCommand oCmd = new SqlCommand(spName, conn);
            SqlDataReader reader = null;

            oCmd.CommandType = CommandType.StoredProcedure;
            SetParameters(ref oCmd, sqlParams);

            try
            {
                conn.Open();
                reader = oCmd.ExecuteReader();

                // Each row overwrites value, so with several rows the last one wins; a database
                // NULL becomes an empty string through Convert.ToString.
                while (reader.Read())
                {
                    value = Convert.ToString(reader[ret]);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn != null)
                {
                    conn.Close();
                }

                oCmd.Dispose();
                conn.Dispose();
            }
            return value;
        }

        #endregion

        #region ExecQueryStringArray

        /// <summary>
        /// Returns the first column of every row as strings, in row order; an empty result gives an
        /// empty array.
        /// </summary>
        public virtual string[] ExecQueryStringArray(string connStr, string spName, Object[,] sqlParams)
        {
            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            if (String.IsNullOrEmpty(spName))
            {
                throw new ArgumentNullException("WebState stored procedure name is missing.");
            }
            if (sqlParams.GetUpperBound(1) - sqlParams.GetLowerBound(1) != 3)
            {
                throw new ArgumentNullException("WebState stored procedure parameters are invalid.");
            }

            SqlConnection conn = new SqlConnection(connStr);
            SqlCommand oCmd = new SqlCommand(spName, conn);
            SqlDataReader reader = null;

            oCmd.CommandType = CommandType.StoredProcedure;
            SetParameters(ref oCmd, sqlParams);

            ArrayList list = new ArrayList();
            try
            {
                conn.Open();
                // SequentialAccess streams each row, which suits this loop because only column 0
                // is read.
                reader = oCmd.ExecuteReader(CommandBehavior.SequentialAccess);

                while (reader.Read())
                {
                    Object container = reader.GetValue(0);
                    if (container != null)
                    {
                        list.Add(container.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening or reading is rethrown as ArgumentNullException
                // carrying only the original message. Callers catching the original exception type
                // will not see it, and the inner exception is not kept.
                throw new ArgumentNullException(ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn != null)
                {
                    conn.Close();
                }

                oCmd.Dispose();
                conn.Dispose();
            }

            // Converts the ArrayList to a typed string array; every element was added through
            // ToString, so the conversion holds only strings.
            return (string[])list.ToArray(typeof(string));
        }

        #endregion

        #region ExecQueryOPENXML

        /// <summary>
        /// Reads a two-column result into a Hashtable, keyed by the trimmed first column with the
        /// second column as the value.
        /// </summary>
        public virtual Hashtable ExecQueryOPENXML(string connStr, string spName, Object[,] sqlParams)
        {
            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            if (String.IsNullOrEmpty(spName))
            {
                throw new ArgumentNullException("WebState stored procedure name is missing.");
            }
            // Unlike the methods above, this one accepts a null parameter array, and the procedure
            // then runs with no parameters because SetParameters skips null.
            if ((sqlParams != null) && (sqlParams.GetUpperBound(1) - sqlParams.GetLowerBound(1) != 3))
            {
                throw new ArgumentNullException("WebState stored procedure parameters are invalid.");
            }

            SqlConnection conn = new SqlConnection(connStr);
            SqlCommand oCmd = new SqlCommand(spName, conn);
            SqlDataReader reader = null;
            Hashtable hash = new Hashtable();

            oCmd.CommandType = CommandType.StoredProcedure;
            SetParameters(ref oCmd, sqlParams);

            try
            {
                conn.Open();
                reader = oCmd.ExecuteReader(CommandBehavior.SequentialAccess);

                while (reader.Read())
                {
                    // SequentialAccess requires columns to be read in order, which holds because
                    // column 0 is read before column 1. Keys are trimmed, so "ab " and "ab"
                    // collide, and Hashtable.Add throws ArgumentException on a duplicate key. A
                    // NULL in either column makes GetString throw.
                    hash.Add(reader.GetString(0).Trim(), reader.GetString(1));
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn != null)
                {
                    conn.Close();
                }

                oCmd.Dispose();
                conn.Dispose();
            }
            return hash;
        }

        #endregion

        #region ExecQueryDataSet

        /// <summary>
        /// Fills a DataSet with every result set the procedure returns; as in ExecQueryOPENXML, a
        /// null parameter array is allowed.
        /// </summary>
        public virtual DataSet ExecQueryDataSet(string connStr, string spName, Object[,] sqlParams)
        {
            if (String.IsNullOrEmpty(connStr))
            {
                throw new ArgumentNullException("WebState connection string is missing.");
            }
            if (String.IsNullOrEmpty(spName))
            {
                throw new ArgumentNullException("WebState stored procedure name is missing.");
            }
            if ((sqlParams != null) && (sqlParams.GetUpperBound(1) - sqlParams.GetLowerBound(1) != 3))
            {
                throw new ArgumentNullException("WebState stored procedure parameters are invalid.");
            }

            SqlConnection conn = new SqlConnection(connStr);
            SqlCommand oCmd = new SqlCommand(spName, conn);
            SqlDataAdapter adapter = new SqlDataAdapter();

            oCmd.CommandType = CommandType.StoredProcedure;
            SetParameters(ref oCmd, sqlParams);

            DataSet dataSet = new DataSet();
            try
            {
                // The connection is opened before Fill, so the adapter leaves it open and the
                // finally block must close it.
                conn.Open();
                adapter.SelectCommand = oCmd;
                // The first result table is named AllTables; further result sets become
                // AllTables1, AllTables2 and so on.
                adapter.Fill(dataSet, "AllTables");
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }

                oCmd.Dispose();
                conn.Dispose();
            }
            return dataSet;
        }

        #endregion

        #region SetParameters

        private void SetParameters(ref SqlCommand oCmd, Object[,] sqlParams)
        {
            if (sqlParams != null)
            {
                for (int i = sqlParams.GetLowerBound(0); i <= sqlParams.GetUpperBound(0); i++)
                {
                    SqlParameter oParam = new SqlParameter();
                    oParam.ParameterName = Convert.ToString(sqlParams[i, 0]);
                    // Column 1 is unboxed straight to SqlDbType, so it must hold an SqlDbType
                    // value or its underlying int; a string there throws InvalidCastException.
                    oParam.SqlDbType = (System.Data.SqlDbType)sqlParams[i, 1];
                    if (sqlParams[i, 2] != null)
                    {
                        oParam.Size = Convert.ToInt32(sqlParams[i, 2]);
                    }
                    // Guid values pass through their string form, so column 3 may hold a Guid or a
                    // Guid string, and a malformed or empty string throws FormatException. Int
                    // values go through Convert.ToInt32, which also accepts numeric strings. All
                    // other types are passed on unconverted.
                    if (oParam.SqlDbType == SqlDbType.UniqueIdentifier)
                    {
                        oParam.Value = new Guid(Convert.ToString(sqlParams[i, 3]));
                    }
                    else if (oParam.SqlDbType == SqlDbType.Int)
                    {
                        oParam.Value = Convert.ToInt32(sqlParams[i, 3]);
                    }
                    else
                    {
                        oParam.Value = sqlParams[i, 3];
                    }
                    oCmd.Parameters.Add(oParam);
                    oParam = null;
                }
            }
        }

        #endregion
    }
}
