using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Midebex.Tests.PortalFramework
{
    /// <summary>
    /// The example portal site (examples/PortalSite), started with its own site.sh (nginx in front of
    /// fastcgi-mono-server4) on free ports of 127.0.0.1 for the tests of one class, and stopped after them.
    /// </summary>
    public sealed class PortalSite : IDisposable
    {
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/PortalSite"));
        private readonly int port;
        private readonly string mode;

        /// <summary>The host name the requests use.</summary>
        public string Host = "127.0.0.1";

        public PortalSite() : this("")
        {
        }

        /// <summary>The site in a mode of site.sh, e.g. "webstate 14330".</summary>
        internal PortalSite(string mode)
        {
            this.mode = mode;
            port = FreePortPair();
            Site("start");
            for (int i = 0; i < 120 && Get("/Help.htm", new CookieContainer()).Status != 200; i++)
                Thread.Sleep(500);
        }

        public void Dispose()
        {
            Site("stop");
        }

        public string BaseUrl
        {
            get { return "http://" + Host + ":" + port; }
        }

        /// <summary>A browser's GET that keeps the cookies of the given jar and does not follow redirects.</summary>
        public Reply Get(string path, CookieContainer cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            // As a browser does: Mono gives a request without one no control adapters.
            request.UserAgent = "Mozilla/5.0";
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            catch (WebException) { return new Reply { Status = 0, Body = "" }; }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return new Reply { Status = (int)response.StatusCode, Location = response.Headers["Location"], ContentType = response.ContentType, Body = reader.ReadToEnd() };
        }

        private void Site(string command)
        {
            using (Process p = Process.Start(new ProcessStartInfo("bash", "site.sh " + command + " " + port + " " + mode) { WorkingDirectory = Folder, UseShellExecute = false }))
                p.WaitForExit();
        }

        /// <summary>A free port whose next port (fastcgi's) is free too.</summary>
        private static int FreePortPair()
        {
            while (true)
            {
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int found = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    TcpListener next = new TcpListener(IPAddress.Loopback, found + 1);
                    next.Start();
                    next.Stop();
                    return found;
                }
                catch (SocketException) { }
                finally { first.Stop(); }
            }
        }

        public class Reply
        {
            public int Status;
            public string Location;
            public string ContentType;
            public string Body;
        }
    }
}
