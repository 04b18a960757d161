/*
 * Checks that StringEncryptor3DES round-trips strings and handles its key files, then tests the
 * COM wrapper and the section handler that decrypts configured connection settings. Key files are
 * expected as <application>.key in KeyfileDirectory. By default they live in a KeyFile folder
 * under PROGRAMDATA, which UseProgramData points at a fresh temp folder.
 */
using System;
using System.IO;
using Midebex.Enterprise.Encryption;
using Xunit;

namespace Midebex.Tests.Encryption
{
    public class StringEncryptor3DESTests
    {
        private static string NewDirectory()
        {
            // A GUID-named folder, so no two tests ever share a key file.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The key directory the application takes by default: %PROGRAMDATA%\KeyFile.
        private static string UseProgramData()
        {
            string programData = NewDirectory();
            Directory.CreateDirectory(Path.Combine(programData, "KeyFile"));
            // The variable is process-wide and stays set after the test. An AppDomain made by
            // ConfiguredDomain runs in the same process and so finds keys in the same folder.
            Environment.SetEnvironmentVariable("PROGRAMDATA", programData);
            return Path.Combine(programData, "KeyFile");
        }

        [Fact]
        public void KeyFileIsCreatedOnFirstUseInTheKeyDirectoryAndReusedLater()
        {
            string dir = NewDirectory();
            // The one-argument constructor is expected to create the key file on first Encrypt.
            // The constructor with false is expected only to use a key file that already exists.
            StringEncryptor3DES first = new StringEncryptor3DES("ClbrtApp");
            first.KeyfileDirectory = dir;
            string secret = first.Encrypt("Data Source=db;Password=pw");

            Assert.True(File.Exists(Path.Combine(dir, "ClbrtApp.key")));
            StringEncryptor3DES second = new StringEncryptor3DES("ClbrtApp", false);
            second.KeyfileDirectory = dir;
            Assert.Equal("Data Source=db;Password=pw", second.Decrypt(secret));
            Assert.NotEqual("Data Source=db;Password=pw", secret);
            // The round trip must keep non-ASCII characters intact.
            Assert.Equal("Zoë Müller", second.Decrypt(first.Encrypt("Zoë Müller")));
        }

        [Fact]
        public void MissingKeyFileIsRefusedWhenItMayNotBeCreated()
        {
            StringEncryptor3DES encryptor = new StringEncryptor3DES("NoKeyApp", false);
            encryptor.KeyfileDirectory = NewDirectory();

            Assert.Throws<FileNotFoundException>(() => encryptor.Encrypt("value"));
            // Assert.Throws needs the exact type, so an empty application name must raise
            // System.Exception itself, not a subclass.
            Assert.Throws<Exception>(() => new StringEncryptor3DES(""));
        }

        [Fact]
        public void EnterpriseKeyNeedsNoKeyFile()
        {
            // The enterprise identifier is expected to work with key-file creation forbidden and
            // an empty key folder, while still exposing a non-empty KeySet.
            StringEncryptor3DES encryptor = new StringEncryptor3DES(StringEncryptor3DES.ENTERPRISE_APPLICATION_IDENTIFIER, false);
            encryptor.KeyfileDirectory = NewDirectory();

            Assert.Equal("value", encryptor.Decrypt(encryptor.Encrypt("value")));
            Assert.NotEmpty(encryptor.KeySet);
        }

        [Fact]
        public void ComWrapperEncryptsWithTheApplicationsKeyFile()
        {
            string keyDir = UseProgramData();
            // The wrapper takes the application name on each call and uses the default key folder
            // under PROGRAMDATA.
            StringEncryptor3DESComWrapper wrapper = new StringEncryptor3DESComWrapper();

            string secret = wrapper.Encrypt("ComApp", "value");

            Assert.True(File.Exists(Path.Combine(keyDir, "ComApp.key")));
            Assert.Equal("value", wrapper.Decrypt("ComApp", secret));
        }

        [Fact]
        public void EncryptedConfigSectionIsReadAndDecrypted()
        {
            UseProgramData();
            // Values are encrypted here with the CfgApp key. The configured domain must decrypt
            // them with the same key file, found through the shared PROGRAMDATA.
            IProtect protect = new StringEncryptor3DES("CfgApp");
            object result = ConfiguredDomain.Run(
                "<configuration><configSections>" +
                "<section name=\"STA4N.encryptedData\" type=\"Midebex.Enterprise.Encryption.StringEncryptor3DESSectionHandler, Midebex.Enterprise.Encryption\"/>" +
                "</configSections><STA4N.encryptedData applicationName=\"CfgApp\"" +
                " dataSourceName=\"" + protect.Encrypt("Data Source=db") + "\"" +
                " basicAuthUser=\"" + protect.Encrypt("svc") + "\"" +
                " basicAuthPassword=\"" + protect.Encrypt("pw") + "\"" +
                " webStateDataSourceName=\"" + protect.Encrypt("Data Source=ws") + "\"" +
                " exceptionManagementDataSourceName=\"" + protect.Encrypt("Data Source=em") + "\"/></configuration>", ReadConfig);

            // The five decrypted values, joined by "|" in the order ReadConfig reads them.
            Assert.Equal("Data Source=db|svc|pw|Data Source=ws|Data Source=em", result);
        }

        private static void ReadConfig()
        {
            // Runs inside the configured domain, where GetConfig reads the STA4N.encryptedData
            // section through its handler.
            StringEncryptor3DESConfigData data = StringEncryptor3DESConfigData.GetConfig();
            AppDomain.CurrentDomain.SetData("result", string.Join("|", data.DataSourceName, data.BasicAuthUserName,
                data.BasicAuthPassword, data.WebStateDataSourceName, data.ExceptionManagementDataSourceName));
        }
    }
}
