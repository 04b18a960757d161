/*
 * Returns a directory path read from a string value under a local-machine registry key, or a fixed
 * default when the key or the value is missing.
 */
using Microsoft.Win32;

namespace Midebex.Enterprise.Security.Solutions.UserTypeInfo
{
  internal class RegistryHelper
	{
    private const string KEY_PATH = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Security Portal Support v2";
		private const string VALUE_NAME = "PortalBypassDir";
		/// <summary>
		/// Ends with a backslash because callers append a file name directly to the returned path.
		/// </summary>
		private const string DEFAULT_DIR = @"C:\PortalBypass\";
		
		internal static string getPath()
		{
			string path;
	
			// Opens the local machine's hive.
			RegistryKey hklm2 = Registry.LocalMachine;
			RegistryKey regKey = hklm2.OpenSubKey(KEY_PATH);

			if (regKey != null)
			{
				path = (string) regKey.GetValue(VALUE_NAME, DEFAULT_DIR);
			}
			else
			{
				path = DEFAULT_DIR;
			}

			return path;
			
		}
	}
}
