/*
 * Reports the Windows drive type for a drive letter or path by calling the kernel32 GetDriveType
 * function, and the key-file directory lookup uses it to find a fixed local disk.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    public class LocalMachine
    {
        /// <summary>
        /// Values match the return codes of the Win32 GetDriveType function.
        /// </summary>
        public const int DRIVE_CDROM = 5;
        public const int DRIVE_FIXED = 3;
        public const int DRIVE_NO_ROOT_DIR = 1;
        public const int DRIVE_RAMDISK = 6;
        public const int DRIVE_REMOTE = 4;
        public const int DRIVE_REMOVABLE = 2;
        public const int DRIVE_UNKNOWN = 0;

        [DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int GetDriveType(string lpRootPathName);

        public LocalMachine() { }

        /// <summary>
        /// Turns the input into a drive root: "D" becomes "D:", GetFullPath and GetPathRoot then
        /// give "D:\", and the trailing backslash is dropped to leave "D:". Any exception,
        /// including one from null input, yields DRIVE_UNKNOWN.
        /// </summary>
        public int GetDiskType(string directoryPath)
        {
            int ret_val = LocalMachine.DRIVE_UNKNOWN;

            try
            {
                string path = directoryPath;
                if (directoryPath.IndexOf(":") == -1)
                {
                    path = directoryPath + ":";
                }
            
            // UNC support starts here.
            string rootPath = Path.GetPathRoot(Path.GetFullPath(path));
            
            // added to support UNC drive
            if (rootPath[rootPath.Length-1] == '\\')
            {
                rootPath = rootPath.Substring(0,rootPath.Length -1);
            }

            ret_val = LocalMachine.GetDriveType(rootPath.ToString());
            // UNC support ends here.
            
            }
            catch
            {
                ret_val = LocalMachine.DRIVE_UNKNOWN;
            }

            return ret_val;
        }
    }
}
