// Console entry of the SQL Server stand-in (see TdsServer.cs): serves the CLBRT and WebState procedures over TDS
// on 127.0.0.1 until the process is stopped.
//   mono Midebex.Stubs.SqlServer.exe [--port 14330] [--data pending-quotes.tsv]
using System;
using System.Threading;

namespace Midebex.Stubs.SqlServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 14330;
            string dataFile = "pending-quotes.tsv";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataFile = args[i + 1];
            }
            SqlDatabase database = new SqlDatabase();
            ClbrtDatabase clbrt = new ClbrtDatabase();
            clbrt.LoadQuotes(dataFile);
            clbrt.Register(database);
            new WebStateDatabase().Register(database);
            TdsServer server = new TdsServer(database, port);
            server.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1,{0} ({1} pending quotes from {2})", server.Port, clbrt.Quotes.Count, dataFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
