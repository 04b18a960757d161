// Example of the encryption library (011) used as its callers use it. The key folder is
// %PROGRAMDATA%\KeyFile (see the README); EncryptionExample.exe.config holds the STA4N.encryptedData
// section, whose values are encrypted with the key of the application it names (EncryptionExample.key).
using System;
using System.IO;
using Midebex.Enterprise.Encryption;

namespace EncryptionExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // An application's own key file, created on first use.
            IProtect protect = new StringEncryptor3DES("ExampleClient");
            Console.WriteLine("Key file {0} ({1})", protect.KeyfileName, File.Exists(protect.KeyfileName) ? "found" : "created on first use");
            string secret = protect.Encrypt("Data Source=127.0.0.1,14330;User ID=clbrt");
            Console.WriteLine("Encrypted: {0}", secret);
            Console.WriteLine("Decrypted: {0}", protect.Decrypt(secret));

            // No key file, and creating one is not allowed.
            try
            {
                new StringEncryptor3DES("ExampleWithoutKey", false).Encrypt("value");
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("Refused as expected: " + ex.Message);
            }

            // As a COM client: ProgId Encryption.StringEncryptor3DESComWrapper. The value (the first
            // argument, if given) is encrypted with the key the config section's values use.
            _StringEncryptor3DESComWrapper com = new StringEncryptor3DESComWrapper();
            string value = args.Length > 0 ? args[0] : "pw";
            string encrypted = com.Encrypt("EncryptionExample", value);
            Console.WriteLine("COM wrapper: {0} -> {1} -> {2}", value, encrypted, com.Decrypt("EncryptionExample", encrypted));

            // The encrypted section of this program's config file, decrypted.
            StringEncryptor3DESConfigData config = StringEncryptor3DESConfigData.GetConfig();
            Console.WriteLine("dataSourceName: {0}", config.DataSourceName);
            Console.WriteLine("basicAuthUser: {0}", config.BasicAuthUserName);
            Console.WriteLine("basicAuthPassword: {0}", config.BasicAuthPassword);
            Console.WriteLine("webStateDataSourceName: {0}", config.WebStateDataSourceName);
            Console.WriteLine("exceptionManagementDataSourceName: {0}", config.ExceptionManagementDataSourceName);
        }
    }
}
