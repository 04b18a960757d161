using System.Security;
using System.Security.Principal;
using System.Data.SqlClient;
using System;
using System.Web;
using System.Runtime.InteropServices;


namespace Midebex.Enterprise.StateManagement
{
    internal static class WebStateDataAccessFactory
    {
        public static IWebStateDataAccess GetDataAccess(UserCredentials credentials)
        {
            // The returned object starts impersonating this identity in its constructor, so every
            // later call runs as that account until it is disposed.
            WindowsIdentity id = ImpersonateUser.GetLogonUserId(credentials);
            // The caller owns the result and must dispose it to undo the impersonation.
            return new WebStateDataAccessRegistry(id);
        }
    }

    /// <summary>
    /// Decrypts blobs that DPAPI protected, using the key of the account the thread is running as
    /// when Decrypt is called.
    /// </summary>
    public sealed class DataProtector
    {
        /// <summary> The struct that holds the data input and output.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct DATA_BLOB
        {
            /// <summary>
            /// Byte count of the buffer at pbData; the native side reads exactly this many bytes.
            /// </summary>
            public int cbData;
            public IntPtr pbData;
        }

        /// <summary>
        /// Tells DPAPI never to show a prompt, which a web request has no user to answer.
        /// </summary>
        private const int CRYPTPROTECT_UI_FORBIDDEN = 0x1;

        [DllImport("Crypt32.dll", SetLastError = true,
            CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool CryptUnprotectData(
            ref DATA_BLOB pDataIn,
            string szDataDescr,
            IntPtr pOptionalEntropy,
            IntPtr pvReserved,
            IntPtr pPromptStruct,
            int dwFlags,
            ref DATA_BLOB pDataOut
            );

        /// <summary>
        /// decrypt Data
        /// </summary>
        public static Byte[] Decrypt(Byte[] cipherText)
        {
            bool retVal = false;
            DATA_BLOB outBlob = new DATA_BLOB();
            DATA_BLOB inBlob = new DATA_BLOB();

            //Use int. Will use Int64 if more than 4 gig of data need to be encrypted/decrypted.
            Int32 cipherTextSize;

            try
            {
                //marshal from manged to unmanged code.
                try
                {
                    //Get size of encrypted data
                    cipherTextSize = cipherText.Length;

                    // The cipher text is copied into unmanaged memory because the native call
                    // takes a raw pointer and length.
                    inBlob.pbData = Marshal.AllocHGlobal(cipherTextSize);
                    if (IntPtr.Zero == inBlob.pbData)
                        throw new Exception("Unable to allocate cipherText buffer.");
                    inBlob.cbData = cipherTextSize;
                    Marshal.Copy(cipherText, 0, inBlob.pbData, inBlob.cbData);
                }
                catch (Exception ex)
                {
                    // Any marshalling failure is rethrown with only its message, so the original
                    // exception type and stack are lost.
                    throw new Exception("Exception marshalling data. " + ex.Message);
                }

                //Use the Data protection API to decrypt the data
                retVal = CryptUnprotectData(ref inBlob, null, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, CRYPTPROTECT_UI_FORBIDDEN,  ref outBlob);

                //throw error if decrypt failed
                if (!retVal)
                    throw new Exception("Decryption failed. " + GetErrorMessage(Marshal.GetLastWin32Error()));

            }
            catch (Exception ex)
            {
                // The outer wrapper puts a second prefix on messages that were already wrapped
                // above.
                throw new Exception("Exception decrypting. " + ex.Message);
            }
            finally
            {
                //free the unmanaged buffers
                if (IntPtr.Zero != inBlob.pbData)
                    Marshal.FreeHGlobal(inBlob.pbData);
            }

            //Free data allocated by DPAPI.
            //marshal the text back to manged code array and return
            Byte[] plainText = new Byte[outBlob.cbData];
            // DPAPI allocates the output buffer; its bytes are copied into a managed array before
            // that buffer is released.
            Marshal.Copy(outBlob.pbData, plainText, 0, outBlob.cbData);
            Marshal.FreeHGlobal(outBlob.pbData);

            return plainText;
        }//end decrypt

        //Get the error message from the error code.
        unsafe private static String GetErrorMessage(int errorCode)
        {
            // Asks the system to allocate the message buffer, to look the text up in the system
            // message table, and to leave any inserts in the text unfilled.
            int FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100;
            int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
            int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
            // When the system allocates the buffer, this is treated as a minimum size and does not
            // cap the message length.
            int messageSize = 255;

            String lpMsgBuf = "";
            int dwFlags = FORMAT_MESSAGE_ALLOCATE_BUFFER |
                FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS;

            IntPtr ptrlpSource = IntPtr.Zero;
            IntPtr prtArguments = IntPtr.Zero;

            int retVal = FormatMessage(dwFlags, ref ptrlpSource, errorCode, 0, ref lpMsgBuf, messageSize, &prtArguments);
            // A zero return means no text was found for the code, and the method throws rather
            // than returning an empty message.
            if (0 == retVal)
            {
                throw new Exception("Failed to format message for error code " + errorCode + ". ");
            }

            return lpMsgBuf;
        }//end GetErrorMessage


        //Use to get the error message string for a given error code.
        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        unsafe private static extern int FormatMessage(int dwFlags, ref IntPtr lpSource,
    int dwMessageId, int dwLanguageId, ref String lpBuffer, int nSize, IntPtr* Arguments);
    }//end DataProtector
}
