/*
 * Keeps assembly-wide string settings as writable static fields, so any code in this assembly can
 * reassign them at runtime.
 */
namespace Midebex.Enterprise.PortalFramework
{
    internal static class Globals
    {
        public static string DeveloperFileExtension = ".tmp";

        public static string WebPageDirectory = "wwwroot";

        public static string XMLDirectory = "XML";

        public static string gStyleSheet = "PDStyles.CSS";

        public static string DropDownMenus = "Dropdown Menus";
    }
}
