/*
 * Contract for encrypting and decrypting strings with a key file located by a settable directory
 * and a read-only file name.
 */
using System.Runtime.InteropServices;	

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    public interface IProtect
    {
        string Decrypt(string valueToDecrypt);

        string Encrypt(string valueToEncrypt);

        string KeyfileDirectory
        {
            get;set;
        }
        string KeyfileName
        {
            get;
        }
    }
}
