using System;
using System.IO;
using Microsoft.Win32;

namespace Midebex.Tests.XmlUserStore
{
    /// <summary>
    /// Points the store folder setting that 005, 010 and 017 read (HKLM PortalBypassDir) at the
    /// sample store (examples/UserStore) copied beside the tests.
    /// </summary>
    internal static class SampleStore
    {
        internal static void Use()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserStore") + Path.DirectorySeparatorChar;
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\Security Portal Support v2");
            key.SetValue("PortalBypassDir", folder);
            // Written to Mono's registry file now, for the application domains that read it there.
            key.Flush();
        }
    }
}
