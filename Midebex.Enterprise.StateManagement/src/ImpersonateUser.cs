/*
 * Logs on a Windows account from UserCredentials and caches the resulting WindowsIdentity and
 * token in static fields, so all callers in the process share one logon. GetLogonUserId reuses the
 * cached identity while it matches the requested user, and otherwise logs on again. A failed logon
 * is raised as a Win32Exception carrying the last Win32 error. CloseHandle releases the cached
 * token.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Midebex.Enterprise.StateManagement
{
    internal class ImpersonateUser
    {
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);
        
        private UserCredentials _impersonateUser;
        private static WindowsIdentity _id = null;
        private static IntPtr _token = IntPtr.Zero;

        public ImpersonateUser(UserCredentials impersonateUser)
        {
            _impersonateUser = impersonateUser;
        }

        public static WindowsIdentity GetLogonUserId(UserCredentials credentials)
        {
            // The match is by suffix, so a cached name "CORP\svc" is reused for Username "svc".
            if (_id != null && !_id.Name.EndsWith(credentials.Username))
            {
                CloseHandle();
                _id = null;
            }
            if (_id == null)
            {
                // Logon type 9 gives a token whose new credentials apply only to outbound network
                // access, while local access keeps the caller's own identity.
                const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
                const int LOGON32_PROVIDER_DEFAULT = 0;

                if (LogonUser(credentials.Username, credentials.Domain, credentials.Password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_DEFAULT, out _token))
                {
                    _id = new WindowsIdentity(_token);
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }

            return _id;
        }

        public static void CloseHandle()
        {
            if (_token != IntPtr.Zero)
            {
                CloseHandle(_token);
            }
        }
    }
}
