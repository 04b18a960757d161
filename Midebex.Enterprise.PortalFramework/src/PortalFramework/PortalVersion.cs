using System;
using System.Resources;

using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework {
    public class PortalVersion {
        public String origVersionString;
        public String version;
        public String build;

        public PortalVersion() {
            origVersionString = "";
            version = "";
            build = "";
        }

        /// <summary>
        /// "XII build 7" gives version "12" and build "7"; a null string gives empty version and
        /// build.
        /// </summary>
        public static PortalVersion InitializeFromVersionString(String versionString) {
            PortalVersion pver = new PortalVersion();
            pver.origVersionString = versionString;

            if (versionString == null) {
                return pver;
            }

            // Case-sensitive; "Build" is not recognised and stays part of the version.
            int buildIndex = versionString.IndexOf("build");

            // For now, assume separated by the word "build"; simple Index' handles this.
            if (-1 != buildIndex) {
                pver.version = PortalVersion.ProcessVersionString(versionString.Substring(0, buildIndex).Trim());

                // Get build, first trim of leading "build" then trim closing whitespaces
                string unprocessed_string = versionString.Substring(buildIndex).Trim();
                pver.build = StringUtility.TrimLeading(unprocessed_string, "build").Trim();
            }
            else {
                // No "build" label, so is a V12 style XmlDoc
                pver.version = PortalVersion.ProcessVersionString(versionString);
            }

            return pver;
        }

        /// <summary>
        /// Only the exact numeral XII, in any case, is converted; everything else passes through
        /// unchanged.
        /// </summary>
        private static String ProcessVersionString(String raw) {

            // Handle converting roman numeral into Arabic style numbers
            if ("XII" == raw.ToUpper()) return "12";

            return raw;
        }
    }
}
