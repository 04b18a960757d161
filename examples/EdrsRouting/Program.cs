// Example of the EDRS routing library (007): calls EDRSccw through IEDRSccw with the argument
// arrays a COM client passes (there is no COM here), then Router directly. The service, drop
// folder and credentials come from RoutingService.config beside the library (the EDRS stand-in).
using System;
using System.IO;
using Midebex.Enterprise.EDRS.RoutingService;

namespace EdrsRoutingExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string letter = Path.Combine(Path.GetTempPath(), "edrs-example-letter.txt");
            System.IO.File.WriteAllText(letter, "Dear agent, please find the quote attached.");

            // As a COM client: ProgId RoutingService.EDRSccw, SAFEARRAYs of VARIANTs as object[].
            IEDRSccw ccw = new EDRSccw();
            Console.WriteLine("EDRS service {0} ({1}), drop {2}", ccw.GetEDRSUrlAddress(), ccw.GetEnvironment(), ccw.GetEDRSDropLocation());
            string rsd = ccw.GenerateSmtp("Example", "", "", new object[] { letter }, "agent@agency.example", "", "", "exec@midebex.example",
                                          "Generated only", "<p>Hello</p>", "", false, "Example");
            Console.WriteLine("GenerateSmtp: {0} characters of routing document", rsd.Length);
            ccw.ExecuteSmtp("Example", "", "", new object[] { letter }, "agent@agency.example", "", "", "exec@midebex.example",
                            "Your quote (COM)", "<p>Hello from EDRSccw</p>", "", false, "Example");
            ccw.ExecuteFile("Example", "", "", new object[] { new object[] { letter, "\\\\nas\\quotes" } }, "Example");
            ccw.ExecuteRecipient("Example", "", "", "", "Archive", new object[] { new object[] { letter, "Type:Letter,Year:2024" } },
                                 new object[] { new object[] { "Case", "42" } }, "Example");

            // Through Router: one document with a mail, a printer item and a refused copy.
            RoutingServiceDocument document = new RoutingServiceDocument();
            document.AppInfo = new AppInfo { AppName = "Example" };
            document.Smtp = new Smtp { MailTo = "agent@agency.example", MailFrom = "exec@midebex.example", MailSubject = "Your quote (Router)",
                                       MailBody = "Hello from Router", Attachments = new[] { new Attachment(letter) } };
            document.Printer = new Printer { Attachments = new[] { new Attachment(letter, "PRN-LOBBY") } };
            new Router().Execute(document);
            Console.WriteLine("Routed by EDRSccw and Router.");

            document.Smtp.MailTo = "not-an-address";
            try
            {
                new Router().Execute(document);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Refused as expected: " + ex.Message);
            }
        }
    }
}
