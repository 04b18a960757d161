/*
 * Gives tests a loopback SQL Server and EDRS service to point client code at, and builds the
 * connection string and RoutingService.config text that lead to them. Both ports are chosen by
 * field initialisers, which run before the constructor body. The constructor then creates the
 * folders, registers stored procedures on one SqlDatabase and only after that starts the TDS
 * server on it. Dispose stops both servers before it deletes everything under Root.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Midebex.Stubs.EdrsService;
using Midebex.Stubs.SqlServer;

namespace Midebex.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (WebState procedures, and CLBRT ones over the given pending
    /// quotes when any) and the EDRS service stand-in on free ports of 127.0.0.1, with a drop folder
    /// and an outbox in a temp folder; disposing stops both and deletes the folder.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public const string User = "clbrt";
        public const string Password = "clbrt-edrs";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "standins-" + Guid.NewGuid().ToString("N"));
        public readonly ClbrtDatabase Clbrt = new ClbrtDatabase();
        public readonly WebStateDatabase WebState = new WebStateDatabase();
        public readonly int SqlPort = FreePort();
        public readonly int EdrsPort = FreePort();
        private readonly TdsServer _sql;
        private readonly EdrsService _edrs;

        public StandIns(string pendingQuotesTsv = null)
        {
            // CreateDirectory also makes every missing parent, so this creates Root, which Dispose
            // later deletes.
            Directory.CreateDirectory(DropFolder);
            SqlDatabase database = new SqlDatabase();
            WebState.Register(database);
            // With no quotes given, the CLBRT procedures are never registered and only the
            // WebState ones answer.
            if (pendingQuotesTsv != null)
            {
                // LoadQuotes takes a path, so the text is written to a file under Root, which goes
                // with Root on Dispose.
                string dataFile = Path.Combine(Root, "pending-quotes.tsv");
                File.WriteAllText(dataFile, pendingQuotesTsv);
                Clbrt.LoadQuotes(dataFile);
                Clbrt.Register(database);
            }
            // The database is complete before the server starts, so no client can reach it half
            // registered.
            _sql = new TdsServer(database, SqlPort);
            _sql.Start();
            _edrs = new EdrsService(EdrsPort, DropFolder, Outbox, User, Password);
            _edrs.Start();
        }

        public string DropFolder { get { return Path.Combine(Root, "drop"); } }
        public string Outbox { get { return Path.Combine(Root, "outbox"); } }
        public string EdrsUrl { get { return string.Format("http://127.0.0.1:{0}/EDRS/edrsService", EdrsPort); } }
        public string ConnectionString { get { return string.Format("Data Source=127.0.0.1,{0};User ID=clbrt;Password=clbrt", SqlPort); } }

        /// <summary>
        /// The RoutingService.config text for these stand-ins (environment "test").
        /// </summary>
        public string RoutingServiceConfig()
        {
            // The user goes into the config as plain text, but the password goes in as the Base64
            // of its ASCII bytes.
            return string.Format("<configuration><appSettings><EDRS.Version>test</EDRS.Version><EDRS.Convert.International>no</EDRS.Convert.International>"
                + "<test.EDRS.WebService.Url>{0}</test.EDRS.WebService.Url><test.EDRS.WebService.User>{1}</test.EDRS.WebService.User>"
                + "<test.EDRS.WebService.Password>{2}</test.EDRS.WebService.Password><test.EDRS.DropLocation.Api>{3}</test.EDRS.DropLocation.Api>"
                + "</appSettings></configuration>", EdrsUrl, User, Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Password)), DropFolder);
        }

        public void Dispose()
        {
            // Both servers are stopped first, and the recursive delete then removes the drop
            // folder, the outbox and the quotes file with Root.
            _sql.Dispose();
            _edrs.Dispose();
            Directory.Delete(Root, true);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
