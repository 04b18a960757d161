// Console entry of the EDRS routing server stand-in (see EdrsService.cs): serves the SOAP calls on
// 127.0.0.1 until the process is stopped.
//   mono Midebex.Stubs.EdrsService.exe [--port 8731] [--drop /tmp/EDRS/Drop] [--outbox /tmp/EDRS/Outbox]
//                                      [--user clbrt] [--password clbrt-edrs]
using System;
using System.Collections.Generic;
using System.Threading;

namespace Midebex.Stubs.EdrsService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>
            {
                { "--port", "8731" }, { "--drop", "/tmp/EDRS/Drop" }, { "--outbox", "/tmp/EDRS/Outbox" },
                { "--user", "clbrt" }, { "--password", "clbrt-edrs" }
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                settings[args[i]] = args[i + 1];
            }
            EdrsService service = new EdrsService(int.Parse(settings["--port"]), settings["--drop"], settings["--outbox"],
                                                  settings["--user"], settings["--password"]);
            service.Start();
            Console.WriteLine("EDRS service stand-in on http://127.0.0.1:{0}/ (drop {1}, outbox {2})",
                              settings["--port"], settings["--drop"], settings["--outbox"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
