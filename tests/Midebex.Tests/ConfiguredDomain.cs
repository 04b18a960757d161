using System;
using System.IO;

namespace Midebex.Tests
{
    /// <summary>
    /// Runs a callback in a new AppDomain whose configuration file holds the given XML, so code
    /// that reads ConfigurationManager sees the settings a program's own .config would give it.
    /// The callback hands its result back with AppDomain.CurrentDomain.SetData("result", ...).
    /// </summary>
    public static class ConfiguredDomain
    {
        public static object Run(string configurationXml, CrossAppDomainDelegate callback)
        {
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, configurationXml);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = config;
            AppDomain domain = AppDomain.CreateDomain("configured", null, setup);
            try
            {
                domain.DoCallBack(callback);
                return domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }
    }
}
