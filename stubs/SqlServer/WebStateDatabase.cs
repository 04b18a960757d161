// Part of the SQL Server stand-in (see TdsServer.cs): the WebState session tables and the procedures
// that 006 WebState calls, under the "proc_" prefix and the "sp_" one (where SetState is
// sp_SetState2). A container's data is kept per session, instance and container name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Midebex.Stubs.SqlServer
{
    public class WebStateDatabase
    {
        public class Session
        {
            public string Id, User;
            public DateTime Created;
        }

        public class SessionValue
        {
            public string SessionId, Name, Data, User;
            public int Instance;
            public DateTime Updated;
        }

        /// <summary>
        /// Both tables are held only in memory and are lost when the process stops, unlike tables
        /// in SQL Server, which persist.
        /// </summary>
        public readonly List<Session> Sessions = new List<Session>();
        public readonly List<SessionValue> Values = new List<SessionValue>();

        public void Register(SqlDatabase database)
        {
            Dictionary<string, Func<SqlCall, List<SqlResultSet>>> procedures = new Dictionary<string, Func<SqlCall, List<SqlResultSet>>>
            {
                { "GenerateSessionID", GenerateSessionID },
                { "GetState", GetState },
                { "SetState", SetState },
                { "GetSessionContainers", GetSessionContainers },
                { "DeleteProviderInfo", DeleteProviderInfo },
                { "GetOrigDataCont", GetOrigDataCont },
                { "CopySession", CopySession },
                { "GetStateOPENXML", GetStateOPENXML }
            };
            foreach (KeyValuePair<string, Func<SqlCall, List<SqlResultSet>>> procedure in procedures)
            {
                database.Procedures["proc_" + procedure.Key] = procedure.Value;
                database.Procedures[procedure.Key == "SetState" ? "sp_SetState2" : "sp_" + procedure.Key] = procedure.Value;
            }
        }

        private List<SqlResultSet> GenerateSessionID(SqlCall call)
        {
            Session session = new Session { Id = Guid.NewGuid().ToString(), User = (string)call["@USER"], Created = DateTime.Now };
            Sessions.Add(session);
            return Result("SESSIONID", session.Id);
        }

        private List<SqlResultSet> GetState(SqlCall call)
        {
            SessionValue value = Find((string)call["@SESSIONID"], Convert.ToInt32(call["@INSTANCE"]), (string)call["@SESSIONVALNAME"]);
            return Result("SESSIONVALDATA", value == null ? new string[0] : new[] { value.Data });
        }

        private List<SqlResultSet> SetState(SqlCall call)
        {
            string sessionId = (string)call["@SESSIONID"];
            if (!Sessions.Any(s => s.Id == sessionId))
            {
                Sessions.Add(new Session { Id = sessionId, User = (string)call["@USER"], Created = DateTime.Now });
            }
            Store(sessionId, Convert.ToInt32(call["@INSTANCE"]), (string)call["@SESSIONVALNAME"], (string)call["@SESSIONDATA"] ?? string.Empty, (string)call["@USER"]);
            return new List<SqlResultSet>();
        }

        private List<SqlResultSet> GetSessionContainers(SqlCall call)
        {
            string sessionId = (string)call["@SESSIONID"];
            int instance = Convert.ToInt32(call["@INSTANCE"]);
            return Result("SESSIONVALNAME", Values.Where(v => v.SessionId == sessionId && v.Instance == instance).Select(v => v.Name).ToArray());
        }

        private List<SqlResultSet> DeleteProviderInfo(SqlCall call)
        {
            SessionValue value = Find((string)call["@SESSIONID"], Convert.ToInt32(call["@INSTANCE"]), (string)call["@SESSIONVALNAME"]);
            Values.Remove(value);
            return new List<SqlResultSet>();
        }

        /// <summary>
        /// Copies a container of the original session, from the first instance that holds it, into
        /// the new session's instance.
        /// </summary>
        private List<SqlResultSet> GetOrigDataCont(SqlCall call)
        {
            string origSessionId = (string)call["@ORIGSESSIONID"];
            string container = (string)call["@CONTAINER"];
            SessionValue original = Values.Where(v => v.SessionId == origSessionId && v.Name == container).OrderBy(v => v.Instance).FirstOrDefault();
            if (original != null)
            {
                Store((string)call["@NEWSESSIONID"], Convert.ToInt32(call["@NEWINSTANCE"]), container, original.Data, original.User);
            }
            return new List<SqlResultSet>();
        }

        /// <summary>
        /// Copies a container of the source session's instance into the same instance of this session.
        /// </summary>
        private List<SqlResultSet> CopySession(SqlCall call)
        {
            int instance = Convert.ToInt32(call["@INSTANCE"]);
            string container = (string)call["@SESSIONVALNAME"];
            SessionValue source = Find((string)call["@SOURCESESSIONID"], instance, container);
            if (source != null)
            {
                Store((string)call["@SESSIONID"], instance, container, source.Data, source.User);
            }
            return new List<SqlResultSet>();
        }

        /// <summary>
        /// The containers named by the list (&lt;R&gt;&lt;I VN="name"/&gt;...&lt;/R&gt;) that the session
        /// holds: one row of name and data each.
        /// </summary>
        private List<SqlResultSet> GetStateOPENXML(SqlCall call)
        {
            string sessionId = (string)call["@SESSIONID"];
            int instance = Convert.ToInt32(call["@INSTANCE"]);
            XmlDocument list = new XmlDocument();
            list.LoadXml((string)call["@List"]);
            SqlResultSet result = new SqlResultSet().Column("SESSIONVALNAME", typeof(string)).Column("SESSIONVALDATA", typeof(string));
            foreach (XmlAttribute name in list.SelectNodes("/R/I/@VN"))
            {
                SessionValue value = Find(sessionId, instance, name.Value);
                if (value != null)
                {
                    result.Rows.Add(new object[] { value.Name, value.Data });
                }
            }
            return new List<SqlResultSet> { result };
        }

        private SessionValue Find(string sessionId, int instance, string name)
        {
            return Values.FirstOrDefault(v => v.SessionId == sessionId && v.Instance == instance && v.Name == name);
        }

        private void Store(string sessionId, int instance, string name, string data, string user)
        {
            SessionValue value = Find(sessionId, instance, name);
            if (value == null)
            {
                value = new SessionValue { SessionId = sessionId, Instance = instance, Name = name };
                Values.Add(value);
            }
            value.Data = data;
            value.User = user;
            value.Updated = DateTime.Now;
        }

        private static List<SqlResultSet> Result(string column, params string[] values)
        {
            SqlResultSet result = new SqlResultSet().Column(column, typeof(string));
            foreach (string value in values)
            {
                result.Rows.Add(new object[] { value });
            }
            return new List<SqlResultSet> { result };
        }
    }
}
