using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Handles reading and writing user preferences for the Portal and Menus
    /// </summary>
    public class UserPreferenceStorage
    {
        private string _userPreferenceFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserPreferenceStorage"/> class.
        /// </summary>
        public UserPreferenceStorage()
            : this("UserData.xml")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserPreferenceStorage"/> class with the specified user preference file <paramref name="fn"/>.
        /// </summary>
        /// <param name="fn">The user preference file.</param>
        public UserPreferenceStorage(string fn)
        {
            //Initialize
            UserPreferenceFile = fn;
            //Create user file
            CreateIsolatedUserDataFile();
        }

        /// <summary>
        /// Gets or sets the user preference file.
        /// </summary>
        /// <value>The user preference file.</value>
        public string UserPreferenceFile
        {
            get { return _userPreferenceFile; }
            set { _userPreferenceFile = value; }
        }

        /// <summary>
        /// Creates the isolated user data file if it doesn't exist.
        /// </summary>
        private void CreateIsolatedUserDataFile()
        {
            // Each call opens the store scoped to the current user and this assembly, so every
            // instance given the same file name reads and writes the same file.
            var iStorageFile =
                IsolatedStorageFile.GetUserStoreForAssembly();

            // GetFileNames treats the name as a search pattern and returns an empty array only
            // when no file matches, so an existing file is never replaced here.
            if (iStorageFile.GetFileNames(UserPreferenceFile).GetLength(0) == 0)
            {
                var iStream = new IsolatedStorageFileStream(UserPreferenceFile,
                    FileMode.Create, FileAccess.Write, iStorageFile);

                // The UserPreference root element must exist, because StoreIsolatedData appends
                // new keys under it.
                var tx = new XmlDocument();
                tx.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?>" + "<UserPreference></UserPreference>");
                tx.Save(iStream);

                iStream.Close();
            }
        }

        /// <summary>
        /// Gets the actual storage filename.
        /// </summary>
        /// <returns>The root directory of the isolated user store</returns>
        public string GetActualStorageFilename()
        {
            var iStorageFile = IsolatedStorageFile.GetUserStoreForAssembly();
            // Reads the store's non-public m_RootDir field through reflection, so this depends on
            // the runtime keeping that private field name.
            var iStorageDirectory = (string)iStorageFile.GetType().GetField("m_RootDir", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(iStorageFile);

            return iStorageDirectory;
        }

        /// <summary>
        /// Stores the isolated data.
        /// </summary>
        public void StoreIsolatedData(string key, string userValue)
        {
            var iStorageFile =
                IsolatedStorageFile.GetUserStoreForAssembly();

            //Create user file
            CreateIsolatedUserDataFile();

            //Get stored xml data
            var xiStream = new IsolatedStorageFileStream(UserPreferenceFile,
                FileMode.Open, FileAccess.Read, iStorageFile);

            if (xiStream != null)
            {
                //Manipulate data
                var doc = new XmlDocument();
                doc.Load(xiStream);
                // The trimmed key becomes an element name, so it must be a valid XML name. Lookup
                // matches that tag anywhere in the document, and only the first match is used.
                var node = doc.GetElementsByTagName(key.Trim());

                //Check if node exists
                if (node.Count == 0)
                {
                    // A new key is created with no namespace, so a later GetElementsByTagName
                    // lookup with the same trimmed key finds it.
                    var newNode = doc.CreateElement("", key.Trim(), "");
                    newNode.InnerText = userValue;
                    var userPrefsNode = doc.GetElementsByTagName("UserPreference")[0];
                    userPrefsNode.AppendChild(newNode);
                }
                else
                {
                    var key_node = node.Item(0);
                    key_node.InnerText = userValue;
                }

                // The read stream must be closed before the file is reopened with FileMode.Create.
                // That mode truncates the file, so the whole in-memory document is written back.
                xiStream.Close();

                //Write back the file from memory
                var iStream = new IsolatedStorageFileStream(UserPreferenceFile,
                    FileMode.Create, FileAccess.Write, iStorageFile);
                doc.Save(iStream);
                iStream.Flush();
                iStream.Close();
            }
        }

        /// <summary>
        /// Reads the isolated data.
        /// </summary>
        public string ReadIsolatedData(string key)
        {
            // Stays null when the key has no element, so callers can tell a missing key from an
            // empty value.
            string rtVal = null;

            //create the user isolated file if it doesn't exist
            CreateIsolatedUserDataFile();

            var iStorageFile =
                IsolatedStorageFile.GetUserStoreForAssembly();

            var iStream = new IsolatedStorageFileStream(UserPreferenceFile,
                FileMode.Open, FileAccess.Read, iStorageFile);

            if (iStream != null)
            {
                var doc = new XmlDocument();
                doc.Load(iStream);

                // Keys are trimmed here just as StoreIsolatedData trims them, so " Theme" and
                // "Theme" refer to the same entry.
                var node = doc.GetElementsByTagName(key.Trim());

                //Check if node exists
                if ((node.Count > 0) && (node.Item(0) != null))
                {
                    // Only the first element with this tag name is read. Its InnerText includes
                    // the text of any nested elements.
                    rtVal = node.Item(0).InnerText;
                }
            }

            iStream.Close();

            return rtVal;
        }
    }
}
