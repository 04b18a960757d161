/*
 * Holds a single int setting for the primary menu, shown with designer attributes.
 */
using System.ComponentModel;

namespace Midebex.Enterprise.PortalFramework
{
    [DefaultProperty("Primary Menu Container Properties")]
    public class PrimaryMenuContainerProperties
    {
        public PrimaryMenuContainerProperties()
        {
            // DefaultValue on the property only informs designers and serializers and assigns
            // nothing, so the constructor sets 3.
            LeftNavMirrorLevel = 3;
        }

        [DefaultValue("3")]
        [Description("The primary menu and the Left navigation mirror one another, however, the primary menu goes only this levels deep.")]
        public int LeftNavMirrorLevel { get; set; }
    }
}
