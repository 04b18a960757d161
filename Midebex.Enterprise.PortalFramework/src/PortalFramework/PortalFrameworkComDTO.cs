/*
 * Declares COM interface contracts whose names match the DTO types passed to the IPDFUtility
 * dialog methods. Each interface has its own Guid and numbers its dispatch IDs from 1. IDs
 * therefore repeat between interfaces but never within one. Four of the five carry an Operation
 * string alongside their data fields, and the new-portal settings travel only as strings and
 * booleans.
 */
namespace Midebex.Enterprise.PortalFramework
{
    using Midebex.Enterprise.Portal.Utilities;
    using System.Runtime.InteropServices;
    using System;

    [Guid("B0E82782-933D-4911-854E-F210C61682B5")]
    public interface IExternalNodeDialogDTO
    {
        [DispId(1)]
        string Description { get; set; }

        [DispId(2)]
        string Url { get; set; }

        /// <summary>
        /// Operation is a free-form string, and the interface sets no allowed values for it.
        /// </summary>
        [DispId(3)]
        string Operation { get; set; }
    }

    [Guid("874A99A4-A533-4322-99C0-B1DB710F760F")]
    public interface IIconPropertiesDTO
    {
        [DispId(1)]
        bool NewWindowWithToolbar { get; set; }

        [DispId(2)]
        string CdId { get; set; }

        [DispId(3)]
        bool ChkNewWindow { get; set; }

        [DispId(4)]
        string TxtTooltip { get; set; }

        [DispId(5)]
        string TxtOnClick { get; set; }

        [DispId(6)]
        string TxtImageUrl { get; set; }

        [DispId(7)]
        string TxtName { get; set; }

        [DispId(8)]
        string Operation { get; set; }

        /// <summary>
        /// This property is read-only for callers, and its values come in through
        /// SetExistingIconNames.
        /// </summary>
        [DispId(9)]
        string[] ExistingIconNames { get; }

        /// <summary>
        /// The names are marshaled as a SAFEARRAY passed by ref, since ExistingIconNames has no
        /// setter for callers to use.
        /// </summary>
        [DispId(10)]
        void SetExistingIconNames([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_EMPTY)] ref string[] arr);
    }

    [Guid("AD7E645D-E88B-44b4-8BC2-F8E561D21A4A")]
    public interface INewPortalDTO
    {
        /// <summary>
        /// This value is typed as a string, so any numeric limit arrives as text for the reader to
        /// interpret.
        /// </summary>
        [DispId(1)]
        string MaxSubPortals { get; set; }

        [DispId(2)]
        string DefaultPage { get; set; }

        [DispId(3)]
        string ThemeTitle { get; set; }

        [DispId(4)]
        string PortalDisplayName { get; set; }

        [DispId(5)]
        string PortalName { get; set; }

        [DispId(6)]
        bool SubOpenFull { get; set; }

        [DispId(7)]
        bool SubPortal { get; set; }

        [DispId(8)]
        string Containers { get; set; }

        [DispId(9)]
        string SubPortalFileName { get; set; }

        [DispId(10)]
        string ParentPortal { get; set; }

        [DispId(11)]
        string RoleCode { get; set; }

        [DispId(12)]
        bool OverrideRoleCode { get; set; }

        [DispId(13)]
        bool UserProfiles { get; set; }

        [DispId(14)]
        bool LockNavigation { get; set; }

        [DispId(15)]
        bool MultipleDomains { get; set; }

        [DispId(16)]
        bool SaveLogonData { get; set; }

        [DispId(17)]
        bool Ldap { get; set; }
    }

    [Guid("09BB010F-D644-4b0e-B150-FE41A8111A04")]
    public interface INewRoleDTO
    {
        [DispId(1)]
        string RoleName { get; set; }

        [DispId(2)]
        string RoleStartPage { get; set; }

        [DispId(3)]
        string Operation { get; set; }
    }

    [Guid("80880C7C-7424-45c9-9F38-0A133803D51A")]
    public interface IPDMenuPropertiesDTO
    {
        [DispId(1)]
        string MenuName { get; set; }

        [DispId(2)]
        string MenuDescription { get; set; }

        [DispId(3)]
        bool Enable { get; set; }

        [DispId(4)]
        bool Expand { get; set; }

        [DispId(5)]
        bool Display { get; set; }

        /// <summary>
        /// A two-dimensional string array, which crosses COM as a multi-dimensional SAFEARRAY.
        /// </summary>
        [DispId(6)]
        string[,] RoleList { get; set; }

        /// <summary>
        /// Typed as object, so the role data can arrive as any VARIANT, and SetRoleList likewise
        /// accepts an untyped object.
        /// </summary>
        [DispId(7)]
        object Rtrolelist { get; set; }

        [DispId(8)]
        string Operation { get; set; }

        [DispId(9)]
        void SetRoleList(object obj);
    }
}
