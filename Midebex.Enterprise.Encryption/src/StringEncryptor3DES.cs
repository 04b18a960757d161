/*
 * Encrypts and decrypts strings with Triple DES, keeping one key per application name in a key
 * file. The constructor resolves the key directory, and each Encrypt or Decrypt first calls Init,
 * which loads the key file, creates it, or throws; the resulting TripleDESWrapper is cached on the
 * instance. Ciphertext is Base64 text of the encrypted UTF-8 bytes. The enterprise identifier name
 * skips the file and uses a key generated in memory.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    public class StringEncryptor3DES : IProtect
    {
        private const String ENV_PROGRAM_DATA				= "PROGRAMDATA";
        private const CipherMode CIPHER_MODE					= CipherMode.CFB;
        public const string ENTERPRISE_APPLICATION_IDENTIFIER	= "EnterpriseKeyValue";
        private const string KEYFILE_DIRECTORY				= "KeyFile";
        private const PaddingMode PADDING_MODE				= PaddingMode.PKCS7;
        private const string PRIMARY_KEYFILE_DRIVE_LETTER		= "D";
        private const string SECONDARY_KEYFILE_DRIVE_LETTER	= "C";
        /// <summary>
        /// Set once to the temp path, and also the fallback when the directory lookup throws.
        /// </summary>
        private static readonly string DEFAULT_KEYFILE_DIRECTORY;

        static StringEncryptor3DES()
        {
            DEFAULT_KEYFILE_DIRECTORY = Path.GetTempPath().ToString();
        }

        private string _applicationName;
        private bool _byPassKeyFile = false;	// used this if defaultValue must be used.
        private bool _canCreateKeyFile;
        /// <summary>
        /// Null until Init or GenerateKeyFile runs; once it is set, later changes to
        /// KeyfileDirectory do not affect it.
        /// </summary>
        private TripleDESWrapper _cryptoWrapper;
        private string _keyFileDir = DEFAULT_KEYFILE_DIRECTORY;
        private string _keySet = string.Empty;

        public StringEncryptor3DES(string applicationName): this(applicationName, true){}

        /// <summary>
        /// Rejects a null or empty name, because the name forms the key file name. The directory is
        /// resolved here, so KeyfileDirectory can still be overridden before the first Encrypt or
        /// Decrypt.
        /// </summary>
        public StringEncryptor3DES(string applicationName, bool createKeyFileIfNotPresent)
        {
            if (applicationName == null || applicationName.Length <= 0)
            {
                throw new Exception("applicationName is a required field.");	
            }

            _applicationName	= applicationName;
            _canCreateKeyFile	= createKeyFileIfNotPresent;
            _keyFileDir=GetKeyFileDirectory();
            
            // Case-insensitive match, so "enterprisekeyvalue" also bypasses the key file.
            if (applicationName.ToLower().CompareTo(ENTERPRISE_APPLICATION_IDENTIFIER.ToLower()) == 0)
            {
                _byPassKeyFile = true;
            }
        }

        /// <summary>
        /// Reverses Encrypt: the input's ASCII bytes are Base64-decoded with whitespace ignored,
        /// then decrypted, and the plaintext is read back as UTF-8. Each call takes a fresh
        /// decryptor from the wrapper.
        /// </summary>
        public string Decrypt(string valueToDecrypt)
        {			
            Init();
            Byte[] encBytes;
            encBytes = new Byte[ASCIIEncoding.ASCII.GetByteCount(valueToDecrypt)];
            ASCIIEncoding.ASCII.GetBytes(valueToDecrypt, 0, valueToDecrypt.Length, encBytes,0);
            System.IO.Stream cryttext = new MemoryStream(encBytes);
            System.IO.Stream cb = new CryptoStream(cryttext,new FromBase64Transform(FromBase64TransformMode.IgnoreWhiteSpaces),CryptoStreamMode.Read);
            System.IO.Stream cb2 = new CryptoStream(cb,_cryptoWrapper.Decryptor,CryptoStreamMode.Read);
            return new StreamReader(cb2,System.Text.Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// UTF-8 bytes of the input are pulled through the encryptor and then the Base64 transform,
        /// so the result is ASCII-only text that Decrypt accepts.
        /// </summary>
        public string Encrypt(string valueToEncrypt)
        {
            Init();
            Byte[] clearBytes;
            clearBytes = new Byte[Encoding.UTF8.GetByteCount(valueToEncrypt)];
            Encoding.UTF8.GetBytes(valueToEncrypt, 0, valueToEncrypt.Length, clearBytes,0);
            System.IO.Stream cleartext = new MemoryStream(clearBytes);
            System.IO.Stream cb = new CryptoStream(cleartext,_cryptoWrapper.Encryptor,CryptoStreamMode.Read);
            System.IO.Stream cb2 = new CryptoStream(cb,new ToBase64Transform(),CryptoStreamMode.Read);
            return new StreamReader(cb2,System.Text.Encoding.ASCII).ReadToEnd();
        }

        /// <summary>
        /// Picks &lt;PROGRAMDATA&gt;\KeyFile when that variable is set. Otherwise it probes D, then
        /// C, and stops at the first fixed disk; if neither is fixed, the loop ends on C, giving
        /// C:\KeyFile. Any exception falls back to the temp directory.
        /// </summary>
        private string GetKeyFileDirectory()
        {
            string [] drives = new string [ ]  {PRIMARY_KEYFILE_DRIVE_LETTER, SECONDARY_KEYFILE_DRIVE_LETTER};
            StringBuilder returnValue  = new StringBuilder();
            LocalMachine localMachine = new LocalMachine();
            try 
            {
                string programData = Environment.GetEnvironmentVariable(ENV_PROGRAM_DATA);
                if (programData == null)
                {
                    string selectedDrive = string.Empty;
                    for (int idx = 0; idx < drives.Length; ++idx)
                    {
                        selectedDrive = drives[idx];
                        if (localMachine.GetDiskType(selectedDrive) == LocalMachine.DRIVE_FIXED)
                            break;
                    }
                
                    if(selectedDrive==string.Empty) 
                    {
                        //Default to "C"
                        selectedDrive="C";
                    }

                    returnValue.Append(selectedDrive);
                    returnValue.Append(":\\");
                    returnValue.Append(KEYFILE_DIRECTORY);
                }
                else
                {
                    returnValue.AppendFormat ("{0}\\{1}", programData, KEYFILE_DIRECTORY );
                }
            }
            catch
            {
                returnValue.Append(DEFAULT_KEYFILE_DIRECTORY); //Default to the temp directory
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// Does work only while no wrapper is cached. The order of checks is: an existing file is
        /// read, otherwise a file is created when allowed, otherwise FileNotFoundException is
        /// thrown.
        /// </summary>
        public void Init()
        {
            if (_cryptoWrapper == null)
            {
                if(!_byPassKeyFile)
                {
                    if (File.Exists(this.KeyfileName))
                    {
                        System.IO.Stream st = File.OpenRead(this.KeyfileName);
                        // The wrapper checks the header and checksum while reading and throws on a
                        // bad file.
                        _cryptoWrapper = new TripleDESWrapper(st);
                        st.Close();
                    }
                    else if (this._canCreateKeyFile)
                    {
                        GenerateKeyFile(this.KeyfileName);
                    }
                    else
                    {
                        throw new FileNotFoundException("No key file : \"" + this.KeyfileName);
                    }
                }
                else
                {
                    // The key and IV are random and are not written to a file here; _keySet is
                    // captured from the wrapper.
                    _cryptoWrapper = new TripleDESWrapper(PADDING_MODE, CIPHER_MODE);
                    _keySet = _cryptoWrapper.KeySet;
                }
            }
        }
        
        /// <summary>
        /// Replaces the cached wrapper with a new random key and writes its record to keyFn. The
        /// directory must already exist, because File.OpenWrite does not create it.
        /// </summary>
        public void GenerateKeyFile(string keyFn)
        {
            _cryptoWrapper = new TripleDESWrapper(PADDING_MODE, CIPHER_MODE);
            System.IO.Stream st = File.OpenWrite(keyFn);
            _cryptoWrapper.ExportKeyset(st);
            st.Close();
        }

        public string KeyfileDirectory
        {
            get {return _keyFileDir;}
            set {_keyFileDir = value;}
        }
        
        /// <summary>
        /// Built on each read from the current directory; for example, directory
        /// C:\ProgramData\KeyFile and name Billing give C:\ProgramData\KeyFile\Billing.key.
        /// </summary>
        public string KeyfileName
        {
            get 
            {
                StringBuilder keyFileName = new StringBuilder();

                keyFileName.Append(_keyFileDir);
                keyFileName.Append("\\");
                keyFileName.Append(_applicationName);
                keyFileName.Append(".key");
                return keyFileName.ToString();
            }
        }

        public string KeySet
        {
            get{return _keySet;}
        }		
    }
}
