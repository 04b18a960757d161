// Stand-in for the EDRS routing server (which can't be had here): a small SOAP 1.1 service on
// 127.0.0.1 answering the Edrs and resubmit calls of 007's edrsWS.doSubmitRequestService. It checks
// the Basic credentials, validates each routed recipient of the RoutingServiceDocument it receives,
// answers with the validation errors found (RoutingServiceOutput) and delivers the recipients that
// passed into an outbox folder: mail/<n>/ (mail.txt and the attachments taken from the drop folder),
// files/<RouteToLocation>/, printers/<RouteToLocation>/ and recipients/<Id>/<n>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Midebex.Stubs.EdrsService
{
    public class EdrsService : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace EdrsNs = "http://stpaulmidebex.com/ea/edrs";
        private static readonly XNamespace ResubmitNs = "http://midebex.com/ea/edrs/resubmit";
        private static readonly XNamespace OutputNs = "http://stpaulmidebex.com/ea/edrs/output";
        private static readonly Regex MailAddress = new Regex(@"^[^@\s;,()<>]+@[^@\s;,()<>]+\.[^@\s;,()<>]+$");

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dropFolder;
        private readonly string _outbox;
        private readonly string _user;
        private readonly string _password;
        private int _delivered;

        public EdrsService(int port, string dropFolder, string outbox, string user, string password)
        {
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _dropFolder = dropFolder;
            _outbox = outbox;
            _user = user;
            _password = password;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("EDRS request failed: " + ex.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_user + ":" + _password));
            if (context.Request.Headers["Authorization"] != expected)
            {
                context.Response.StatusCode = 401;
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"EDRS\"");
                context.Response.Close();
                return;
            }
            XElement call;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
            {
                call = XDocument.Parse(reader.ReadToEnd()).Root.Element(Soap + "Body").Elements().First();
            }
            XElement result;
            int status = 200;
            if (call.Name == EdrsNs + "Request")
            {
                string output = Route((string)call.Element("RequestString"));
                result = new XElement(EdrsNs + "Response", new XElement("ResponseString", output));
            }
            else if (call.Name == ResubmitNs + "ResubmitRequest")
            {
                // A resubmit routes the saved request again, given as its payload.
                string errors = string.Empty;
                string payload = (string)call.Element("Payload");
                if (string.IsNullOrEmpty(payload))
                {
                    errors = "No payload to resubmit for detail " + (string)call.Element("DetailID");
                }
                else
                {
                    errors = string.Join("; ", XDocument.Parse(Route(payload)).Descendants(OutputNs + "ValidationError")
                        .Where(e => !(bool)e.Attribute("validationSuccess")).Select(e => (string)e.Attribute("validationMessage")));
                }
                result = new XElement(ResubmitNs + "ResubmitResponse",
                    new XElement("UserID", (string)call.Element("UserName")),
                    new XElement("ErrorMessage", errors),
                    new XElement("ErrorCode", errors.Length == 0 ? "0" : "1"),
                    new XElement("ExceptionMessage", string.Empty));
            }
            else
            {
                status = 500;
                result = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "Unknown operation " + call.Name));
            }
            byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", result))).ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Validates every recipient of the document and delivers those that passed; returns the
        /// RoutingServiceOutput with one ValidationError entry per recipient.
        /// </summary>
        public string Route(string requestXml)
        {
            XElement document = XDocument.Parse(requestXml).Root;
            Dictionary<string, XElement> attachments = document.Elements("Attachments").Elements("Attachment")
                .ToDictionary(a => (string)a.Attribute("Id"));
            List<XElement> results = new List<XElement>();
            List<XElement> recipients = document.Elements("Recipients").Elements("Recipient").ToList();
            if (recipients.Count == 0)
            {
                results.Add(Result(false, 100, "The document has no recipients."));
            }
            foreach (XElement recipient in recipients)
            {
                string id = (string)recipient.Attribute("Id");
                Dictionary<string, string> info = recipient.Elements("RecipientInfo").Elements("Property")
                    .ToDictionary(p => (string)p.Attribute("Id"), p => p.Value);
                List<Dictionary<string, string>> items = recipient.Elements("RecipientAttachments").Elements("RecipientAttachment")
                    .Select(a => a.Elements("Property").ToDictionary(p => (string)p.Attribute("Id"), p => p.Value)).ToList();
                string error = Validate(id, info, items, attachments);
                if (error != null)
                {
                    results.Add(Result(false, 200, id + ": " + error));
                    Console.WriteLine("{0:HH:mm:ss} refused {1}: {2}", DateTime.Now, id, error);
                    continue;
                }
                Deliver(id, info, items, attachments);
                results.Add(Result(true, 0, id + ": delivered"));
                Console.WriteLine("{0:HH:mm:ss} delivered {1}", DateTime.Now, id);
            }
            return new XElement(OutputNs + "RoutingServiceOutput", new XElement(OutputNs + "ValidationErrors", results)).ToString();
        }

        private static XElement Result(bool success, long code, string message)
        {
            return new XElement(OutputNs + "ValidationError", new XAttribute("validationSuccess", success),
                new XAttribute("validationCode", code), new XAttribute("validationMessage", message));
        }

        private string Validate(string id, Dictionary<string, string> info, List<Dictionary<string, string>> items, Dictionary<string, XElement> attachments)
        {
            foreach (Dictionary<string, string> item in items)
            {
                string uid;
                if (!item.TryGetValue("Uid", out uid) || !attachments.ContainsKey(uid))
                {
                    return "a recipient attachment names no attachment of the document";
                }
                if (!System.IO.File.Exists(DropPath(attachments[uid])))
                {
                    return "attachment " + (string)attachments[uid].Attribute("Name") + " is not in the drop location";
                }
                if ((id == "NAS" || id == "Printer") && string.IsNullOrEmpty(Get(item, "RouteToLocation")))
                {
                    return "an attachment has no RouteToLocation";
                }
            }
            if (id == "EMail" || id == "SecureEmail")
            {
                if (string.IsNullOrEmpty(Get(info, "EmailMailTo")))
                {
                    return "EmailMailTo is missing";
                }
                foreach (string key in new[] { "EmailMailTo", "EmailMailFrom", "EmailMailCc", "EmailMailBcc" })
                {
                    foreach (string address in Get(info, key).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!MailAddress.IsMatch(address.Trim()))
                        {
                            return key + " is not a well-formed address: " + address.Trim();
                        }
                    }
                }
            }
            return null;
        }

        private void Deliver(string id, Dictionary<string, string> info, List<Dictionary<string, string>> items, Dictionary<string, XElement> attachments)
        {
            string folder;
            StringBuilder text = new StringBuilder();
            if (id == "EMail" || id == "SecureEmail")
            {
                folder = NewFolder("mail");
                foreach (string key in new[] { "From", "To", "Cc", "Bcc", "Subject", "Priority" })
                {
                    if (info.ContainsKey("EmailMail" + key))
                    {
                        text.AppendLine(key + ": " + info["EmailMail" + key]);
                    }
                }
                if (info.ContainsKey("SecureEmail"))
                {
                    text.AppendLine("Secure: " + info["SecureEmail"]);
                }
                text.AppendLine().AppendLine(Get(info, "EmailMailBodyXML") + Get(info, "EmailMailBody"));
                System.IO.File.WriteAllText(Path.Combine(folder, "mail.txt"), text.ToString());
                foreach (Dictionary<string, string> item in items)
                {
                    Copy(attachments[item["Uid"]], folder);
                }
            }
            else if (id == "NAS" || id == "Printer")
            {
                foreach (Dictionary<string, string> item in items)
                {
                    folder = Path.Combine(_outbox, id == "NAS" ? "files" : "printers", Regex.Replace(item["RouteToLocation"], @"[\\/:*?""<>|]+", "_").Trim('_'));
                    Directory.CreateDirectory(folder);
                    Copy(attachments[item["Uid"]], folder);
                }
            }
            else
            {
                folder = NewFolder(Path.Combine("recipients", Regex.Replace(id, @"[\\/:*?""<>|.]+", "_")));
                foreach (KeyValuePair<string, string> property in info)
                {
                    text.AppendLine(property.Key + ": " + property.Value);
                }
                foreach (Dictionary<string, string> item in items)
                {
                    XElement attachment = attachments[item["Uid"]];
                    Copy(attachment, folder);
                    text.AppendLine("Attachment: " + (string)attachment.Attribute("Name") + " "
                        + string.Join(", ", item.Where(p => p.Key != "Uid").Select(p => p.Key + "=" + p.Value)));
                }
                System.IO.File.WriteAllText(Path.Combine(folder, "recipient.txt"), text.ToString());
            }
        }

        private string NewFolder(string kind)
        {
            string folder = Path.Combine(_outbox, kind, string.Format("{0:yyyyMMdd-HHmmss}-{1:000}", DateTime.Now, Interlocked.Increment(ref _delivered)));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private string DropPath(XElement attachment)
        {
            return Path.Combine(_dropFolder, (string)attachment.Attribute("Id"), (string)attachment.Attribute("Name"));
        }

        private void Copy(XElement attachment, string folder)
        {
            System.IO.File.Copy(DropPath(attachment), Path.Combine(folder, (string)attachment.Attribute("Name")), true);
        }

        private static string Get(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }
    }
}
