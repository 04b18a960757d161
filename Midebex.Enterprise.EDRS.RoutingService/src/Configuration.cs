/*
 * Reads key/value settings from RoutingService.config and caches them in a process-wide hashtable.
 * GetValue is the entry point: on first use it starts a file watcher, then ConfigData loads the
 * file lazily from the directory GetConfigurationLocation finds. A create, change or delete of the
 * file clears the cache, so the next GetValue rereads it. errMsg is shared static state that the
 * location search fills and the GetValue error message reports.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Configuration;
using System.Text;


namespace Midebex.Enterprise.EDRS.RoutingService
{
    public sealed class Configuration
    {
        internal const string ConfigFilename = "RoutingService.config";
        private static FileSystemWatcher _watcher;
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Marked volatile so the unlocked null test in ConfigData sees a table fully published by
        /// another thread; null means not loaded yet.
        /// </summary>
        private static volatile Hashtable _configData;
        private static string errMsg = String.Empty;

        private Configuration()
        {
        }

        private static Hashtable ConfigData()
        {
            // Double-checked locking: the second test inside the lock stops two threads that both
            // saw null from loading twice. If LoadData returns null, the cache stays null and
            // every call tries again.
            if (_configData == null)
            {
                lock (SyncRoot)
                    if (_configData == null)
                        _configData = LoadData();
            }

            return _configData;
        }

        /// <summary>
        /// Get a value from the specified key.
        /// </summary>
        public static string GetValue(string key)
        {
            string s = String.Empty;
            try
            {
                // The watcher is started lazily; if FileWatcher fails it leaves _watcher null, so
                // the next call tries again.
                if (_watcher == null)
                {
                    FileWatcher();
                }

                if (ConfigData().ContainsKey(key))
                    s = (string)ConfigData()[key];
            }
            catch (Exception ex)
            {
                // Any failure, including a null table when no file was loaded, is rethrown as
                // ApplicationException. errMsg is appended before GetConfigurationLocation runs
                // again, so it shows the previous search.
                StringBuilder msg = new StringBuilder("Unable to read EDRS configuration information (");
                msg.Append(ConfigFilename);
                msg.Append(" / ");
                msg.Append(errMsg);
                msg.Append(" - ");
                msg.Append(GetConfigurationLocation(ConfigFilename));
                msg.Append(").");
                throw new ApplicationException(msg.ToString(), ex);
            }
            return s;
        }

        /// <summary>
        /// Read configuration file, and place into a hashtable.
        /// </summary>
        private static Hashtable LoadData()
        {
            Hashtable hashTable = null;

            string config = Path.Combine(GetConfigurationLocation(ConfigFilename), ConfigFilename);
            XmlDocument doc = null;
            if (System.IO.File.Exists(config))
            {
                doc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                doc.XmlResolver = null;
                doc.Load(config);
            }

            if (doc != null)
            {
                XmlNode node = doc.GetElementsByTagName("appSettings").Item(0);
                System.Diagnostics.Debug.Assert(node != null, "appSettings != null");

                if (node.HasChildNodes && node.ChildNodes.Count > 0)
                {
                    hashTable = new Hashtable();
                    // Each child of appSettings becomes one entry keyed by its element name, e.g.
                    // <Timeout>30</Timeout> gives "Timeout" mapped to "30"; Hashtable.Add throws
                    // on a repeated name.
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        XmlNode prop = node.ChildNodes.Item(i);
                        System.Diagnostics.Debug.Assert(prop != null, "prop != null");
                        hashTable.Add(prop.Name, prop.InnerText);
                    }
                }
            }
            return hashTable;
        }

        /// <summary>
        /// Force ConfigData to reload the next time the property value is accessed.
        /// </summary>
        public static void FlushCache()
        {
            _configData = null;
        }

        /// <summary>
        /// The location of the ConfigFilename
        /// </summary>
        public static string GetConfigurationLocation(string configName)
        {
            // Search order is the running assembly's directory, then a versioned folder under
            // ProgramFiles(x86), then the same under ProgramFiles; the first holding configName
            // wins, and null is returned if none does.
            string dllDirectory = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            if (!String.IsNullOrEmpty(dllDirectory)
                && System.IO.File.Exists(System.IO.Path.Combine(dllDirectory, configName)))
            {
                errMsg = dllDirectory;
                return dllDirectory;
            }

            string shortVer = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            int lastDotPos = shortVer.LastIndexOf(".", StringComparison.Ordinal);
            StringBuilder sb = new StringBuilder(@"Midebex Property Casualty\Midebex Shared\v");
            sb.Append(shortVer.Substring(0, lastDotPos));
            sb.Append(@"\EDRS\[v");
            sb.Append(shortVer.Substring(lastDotPos + 1));
            sb.Append("]");

            string drivePath = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            if (!String.IsNullOrEmpty(drivePath)
                && System.IO.File.Exists(System.IO.Path.Combine(drivePath, Path.Combine(sb.ToString(), configName))))
            {
                errMsg = System.IO.Path.Combine(drivePath, Path.Combine(sb.ToString(), configName));
                return System.IO.Path.Combine(drivePath, sb.ToString());
            }

            drivePath = Environment.GetEnvironmentVariable("ProgramFiles") ?? String.Empty;
            // errMsg is set to this candidate before the check, so on failure it names the last
            // path tried followed by the not-found note.
            errMsg = System.IO.Path.Combine(drivePath, Path.Combine(sb.ToString(), configName));
            if (!String.IsNullOrEmpty(drivePath)
                && System.IO.File.Exists(System.IO.Path.Combine(drivePath, Path.Combine(sb.ToString(), configName))))
            {
                return System.IO.Path.Combine(drivePath, sb.ToString());
            }

            errMsg = errMsg + Environment.NewLine + "file was never found.";
            return null;
        }

        private static void FileWatcher()
        {
            try
            {
                // A null location makes this constructor throw, and the empty catch swallows that
                // like any other setup error; only ConfigFilename name or write changes raise
                // events.
                _watcher = new FileSystemWatcher(GetConfigurationLocation(ConfigFilename))
                               {
                                   Filter = ConfigFilename,
                                   NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite
                               };
                _watcher.Created += ConfigFileChanged;
                _watcher.Changed += ConfigFileChanged;
                _watcher.Deleted += ConfigFileChanged;
                _watcher.EnableRaisingEvents = true;
            }
            catch
            {
            }
        }

        private static void ConfigFileChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Events are paused while the cache is cleared and turned back on in finally, so
                // the watcher stays active even if flushing fails.
                _watcher.EnableRaisingEvents = false;
                FlushCache();
            }
            finally
            {
                _watcher.EnableRaisingEvents = true;
            }
        }
    }
}
