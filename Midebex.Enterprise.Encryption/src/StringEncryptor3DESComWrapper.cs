/*
 * Exposes encryption to COM clients through a dual interface that takes the application name on
 * every call. Each call builds a new StringEncryptor3DES, so directory resolution and key loading
 * repeat on every call.
 */
using System;
using System.Runtime.InteropServices;
using Midebex.Enterprise.Encryption;

namespace Midebex.Enterprise.Encryption
{
    [Guid("17628A98-5072-4c8f-981D-BE3739EE7091")]
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface _StringEncryptor3DESComWrapper
    {		
        /// <summary>
        /// Dispatch IDs fix the member numbers that late-bound COM callers use.
        /// </summary>
        [DispId(1)]		
        string Encrypt(string applicationName, string valueToEncrypt);		
        [DispId(2)]		
        string Decrypt(string applicationName, string valueToDecrypt);
    }

    [ProgId("Encryption.StringEncryptor3DESComWrapper")]	
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]	
    public class StringEncryptor3DESComWrapper : _StringEncryptor3DESComWrapper	
    {		
        public StringEncryptor3DESComWrapper() { }		
        
        public string Decrypt(string applicationName, string valueToDecrypt)		
        {						
            string returnVal;
            // Any failure, such as an empty name or a bad key file, reaches the COM caller as an
            // exception.
            try
            {
                // Uses the single-argument constructor, so a missing key file is created rather
                // than reported.
                IProtect protect = new StringEncryptor3DES(applicationName);				
                returnVal = protect.Decrypt(valueToDecrypt);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return returnVal;
        }		

        public string Encrypt(string applicationName, string valueToEncrypt)		
        {
            string returnVal;
            try
            {
                IProtect protect = new StringEncryptor3DES(applicationName);				
                returnVal = protect.Encrypt(valueToEncrypt);				
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return returnVal;
        }	
    }
}
