/*
 * Reads a directory path from a value under a local machine registry key, and falls back to a
 * fixed default directory when the key or the value is missing.
 */
using Microsoft.Win32;

namespace Midebex.Enterprise.Security.Solutions.XmlUserStore
{
	internal class RegistryHelper
	{
		private const string KEY_PATH = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Security Portal Support v2";
		private const string VALUE_NAME = "PortalBypassDir";
		private const string DEFAULT_DIR = @"C:\PortalBypass\";

		internal static string getPath()
		{
			string returnValue;

			// Opens the local machine's HKLM.
			RegistryKey topKey = Registry.LocalMachine;
			RegistryKey subKey = topKey.OpenSubKey(KEY_PATH);

			// OpenSubKey returns null for a missing key, and GetValue returns DEFAULT_DIR for a
			// missing value.
			if( subKey != null )
				returnValue = (string)subKey.GetValue(VALUE_NAME, DEFAULT_DIR);
			else
				returnValue = DEFAULT_DIR;

			return returnValue;
		}

	}
}
