/*
 * Holds connection and credential settings decrypted from the attributes of an application config
 * section. The section handler passes the XML node to the constructor, which removes each known
 * attribute, takes the key name from the applicationName attribute or the running AppDomain, and
 * decrypts every non-empty value with that key. GetConfig is the entry point: it rejects the
 * section in machine.config and returns the object the configuration system built. Properties
 * return empty strings for absent attributes.
 */
using System;
using System.Xml;
using System.Configuration;
using System.Text;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    public class StringEncryptor3DESConfigData
    {
        /// <summary>
        /// Section name looked up in both machine and application configuration.
        /// </summary>
        private const string ENCRYPTED_DATA_CONFIG_SECTION = "STA4N.encryptedData";
        private const string ENCRYPTED_DATA_MACHINECONFIG_EXCEPTION = "Found configuration section for '{0}' in machine.config file; this information may only be placed in the application configuration file.";
        
        private string _basicAuthPassword;
        private string _basicAuthUserName;
        private string _dataSourceName;
        private string _exceptionManagementDataSourceName;
        private string _webStateDataSourceName;

        public StringEncryptor3DESConfigData(Object parent, Object configContext, XmlNode section)
        {
            _dataSourceName = string.Empty;
            _basicAuthUserName = string.Empty;
            _basicAuthPassword = string.Empty;
            _webStateDataSourceName = string.Empty;
            _exceptionManagementDataSourceName = string.Empty;

            // Each lookup removes its attribute from section, so after these six calls only
            // unknown attributes remain for the check below.
            XmlNode dataSourceName			= this.GetSectionValue(ref section, "dataSourceName");
            XmlNode basicAuthUser			= this.GetSectionValue(ref section, "basicAuthUser");
            XmlNode basicAuthPassword		= this.GetSectionValue(ref section, "basicAuthPassword");
            XmlNode applicationName			= this.GetSectionValue(ref section, "applicationName"); // attribute
            XmlNode webStateDataSourceName	= this.GetSectionValue(ref section, "webStateDataSourceName");
            XmlNode exceptionDataSourceName	= this.GetSectionValue(ref section, "exceptionManagementDataSourceName");
            // An empty or missing applicationName attribute falls back to a name derived from the
            // AppDomain. If that yields an empty string, the encryptor constructor throws.
            string appName=string.Empty;

            // FIND FRIENDLY APP NAME TO DECRYPT IF NOT IN CONFIG FILE
            if (applicationName!=null && applicationName.Value.Length > 0){appName=applicationName.Value.ToString();}
            else{appName=GetApplicationName();}
            
            // One encryptor serves all five values, so its key file is loaded only once.
            IProtect protect = new StringEncryptor3DES(appName);
            
            // Values are expected in Encrypt's Base64 form; a decryption failure propagates and
            // aborts reading the section.
            if (dataSourceName != null && dataSourceName.Value.Length > 0)
            {
                _dataSourceName						= protect.Decrypt(dataSourceName.Value.ToString());
            }
            if (basicAuthUser != null && basicAuthUser.Value.Length > 0)
            {
                _basicAuthUserName					= protect.Decrypt(basicAuthUser.Value.ToString());
            }
            if (basicAuthPassword != null && basicAuthPassword.Value.Length > 0)
            {
                _basicAuthPassword					= protect.Decrypt(basicAuthPassword.Value.ToString());
            }
            if (webStateDataSourceName != null && webStateDataSourceName.Value.Length > 0)
            {
                _webStateDataSourceName				= protect.Decrypt(webStateDataSourceName.Value.ToString());
            }
            if (exceptionDataSourceName != null && exceptionDataSourceName.Value.Length > 0)
            {
                _exceptionManagementDataSourceName	= protect.Decrypt(exceptionDataSourceName.Value.ToString());
            }

            // The leftover-attribute check runs only when all five value attributes were present.
            // In that case any remaining attribute, such as a misspelled one, throws an error
            // naming the first one. A null section stops at the first test.
            if (dataSourceName != null &&
                    basicAuthUser != null &&
                    basicAuthPassword != null &&
                    webStateDataSourceName != null &&
                    exceptionDataSourceName != null &&
                    section.Attributes.Count != 0)
            {
                StringBuilder message = new StringBuilder();

                message.Append("Unrecognized attribute in config section <");
                message.Append(StringEncryptor3DESConfigData.ENCRYPTED_DATA_CONFIG_SECTION);
                message.Append(">: ");
                message.Append(section.Attributes[0].Name);

                throw new ConfigurationErrorsException(message.ToString());
            }
        }

        /// <summary>
        /// A desktop process name such as Payroll.exe becomes Payroll. Otherwise, when the domain
        /// has an .appPath entry, the last '/' segment is cut at its first '-', so
        /// /LM/W3SVC/1/ROOT/Billing-1-42 gives Billing. Exceptions yield an empty string.
        /// </summary>
        private string GetApplicationName()
        {
            string appName=string.Empty;

            try
            {
                string localApp = AppDomain.CurrentDomain.FriendlyName.ToString();
                // helps with unit testing...
                if (localApp.IndexOf(".exe")>0 ||
                    AppDomain.CurrentDomain.GetData(".appPath") == null)
                {
                    appName=localApp.Replace(".exe", string.Empty);
                }
                else
                {
                    char []webAppSplitC  = new char[] {'/'};
                    char [] webAppSplitD = new char[] {'-'};
                    //something to the effect of: /PubSecureWeb/en-US/Accounting/Payment/Payment.aspx
                    string[] listOfNames = localApp.Split( webAppSplitC );
                    string webAppName = listOfNames[ listOfNames.GetUpperBound(0) ];
                    appName = webAppName.Split(webAppSplitD)[0];
                }
            }
            catch
            {
                appName = string.Empty;
            }
            return appName;
        }

        /// <summary>
        /// Throws if the section appears in machine.config or is absent from the application's
        /// configuration; otherwise returns the StringEncryptor3DESConfigData created by the
        /// section handler.
        /// </summary>
        public static StringEncryptor3DESConfigData GetConfig()
        {
            if (ConfigurationManager.OpenMachineConfiguration().GetSection(ENCRYPTED_DATA_CONFIG_SECTION) != null)
            {
                throw new ConfigurationErrorsException (string.Format(ENCRYPTED_DATA_MACHINECONFIG_EXCEPTION, ENCRYPTED_DATA_CONFIG_SECTION));
            }

            if (ConfigurationManager.GetSection(ENCRYPTED_DATA_CONFIG_SECTION) == null)
            {
                throw new ConfigurationErrorsException("Encrypted data configuration section not found");
            }

            return (StringEncryptor3DESConfigData) (ConfigurationManager.GetSection(ENCRYPTED_DATA_CONFIG_SECTION));
        }

        /// <summary>
        /// Returns and removes the named attribute, or returns null when section is null, the
        /// attribute is absent, or removal throws. The ref parameter is never reassigned; the
        /// removal changes the caller's node.
        /// </summary>
        private XmlNode GetSectionValue(ref XmlNode section, String localName)
        {
            XmlNode returnValue;

            if (section == null)return null;

            try
            {
                returnValue = section.Attributes.RemoveNamedItem(localName);
            }
            catch
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Decrypted value, or empty when the attribute was missing or empty.
        /// </summary>
        public string BasicAuthPassword
        {
            get
            {
                return _basicAuthPassword;
            }
        }

        public string BasicAuthUserName
        {
            get
            {
                return _basicAuthUserName;
            }
        }

        public string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        public string ExceptionManagementDataSourceName
        {
            get
            {
                return _exceptionManagementDataSourceName;
            }
        }

        public string WebStateDataSourceName
        {
            get
            {
                return _webStateDataSourceName;
            }
        }
    }
}
