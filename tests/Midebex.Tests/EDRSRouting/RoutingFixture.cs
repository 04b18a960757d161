using System;
using System.IO;
using Midebex.Enterprise.EDRS.RoutingService;
using File = System.IO.File;

namespace Midebex.Tests.EDRSRouting
{
    /// <summary>
    /// The EDRS stand-in, with the RoutingService.config beside the routing assembly pointed at it
    /// (environment "test", plus a "prod" environment); disposing puts the shipped file back.
    /// </summary>
    public sealed class RoutingFixture : IDisposable
    {
        public readonly StandIns StandIns = new StandIns();
        private readonly string _config = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Router).Assembly.CodeBase).LocalPath), "RoutingService.config");
        private readonly string _shipped;

        public RoutingFixture()
        {
            _shipped = File.ReadAllText(_config);
            Replace(StandIns.RoutingServiceConfig().Replace("</appSettings>",
                "<prod.EDRS.WebService.Url>http://edrs.prod.example/EDRS</prod.EDRS.WebService.Url><prod.EDRS.DropLocation.Api>/prod/drop</prod.EDRS.DropLocation.Api></appSettings>"));
        }

        /// <summary>
        /// A file to attach, in the stand-ins' folder.
        /// </summary>
        public string NewFile(string name)
        {
            string folder = Path.Combine(StandIns.Root, "files", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), "content of " + name);
            return Path.Combine(folder, name);
        }

        public string[] Delivered(string kind)
        {
            string folder = Path.Combine(StandIns.Outbox, kind);
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0];
        }

        public void Dispose()
        {
            Replace(_shipped);
            StandIns.Dispose();
        }

        // Written beside and renamed over, so a reader never sees a part-written file.
        private void Replace(string text)
        {
            File.WriteAllText(_config + ".new", text);
            File.Replace(_config + ".new", _config, null);
            Configuration.FlushCache();
        }
    }

    /// <summary>
    /// Run in an application domain whose folder holds the routing assembly without its config.
    /// </summary>
    public static class MissingConfigProbe
    {
        public static void ReadSetting()
        {
            try
            {
                Configuration.GetValue("EDRS.Version");
            }
            catch (Exception ex)
            {
                AppDomain.CurrentDomain.SetData("error", ex.GetType().Name + ": " + ex.Message);
            }
        }
    }
}
