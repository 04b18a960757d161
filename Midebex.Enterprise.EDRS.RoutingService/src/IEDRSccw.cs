/*
 * Declares the late-bound COM interface through which unmanaged callers reach the routing
 * operations. The marshaller turns the plain strings, VARIANT safe arrays and VARIANT_BOOL flags
 * that callers pass into .NET strings, object arrays and bools. Its nine members fall into three
 * groups: three getters with no arguments, two Generate methods returning a string, and four
 * Execute methods returning a bool. GenerateRSD and Execute take the same full parameter list.
 * GenerateSmtp and ExecuteSmtp share a shorter list, so a change to one member of a pair leaves
 * the pair out of step unless the other follows.
 */
namespace Midebex.Enterprise.EDRS.RoutingService
{
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using Midebex.Enterprise.EDRS.RoutingService.edrsWS;
    
    
    /// <summary>
    /// The fixed GUID is the interface's COM identity, and InterfaceIsIDispatch exposes it only
    /// through IDispatch, so clients bind by name at run time; changing the GUID or a member's name
    /// or parameters breaks clients built against the current registration.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("DD5386F0-F055-4df9-BE82-D9C4333D5DC4")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEDRSccw
    {
        /// <summary>
        /// Each SafeArray of VT_VARIANT arrives as an object[] whose elements carry no type beyond
        /// object, so code reading smtpAttachments, filesToRoute, recipientAttachments or
        /// recipientNameValues gets whatever VARIANT type the caller stored; smtpIsSecure crosses
        /// as a VARIANT_BOOL, where COM true is -1.
        /// </summary>
        string GenerateRSD(string appName, string appErrorText, string appID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool smtpIsSecure, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] filesToRoute, string recipientName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientAttachments, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientNameValues, string cameFrom);
        
        /// <summary>
        /// Takes the first twelve parameters of GenerateRSD, the application and SMTP fields, plus
        /// cameFrom: 13 in all against GenerateRSD's 17, dropping filesToRoute and the three
        /// recipient arguments.
        /// </summary>
        string GenerateSmtp(string appName, string appErrorText, string appID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool smtpIsSecure, string cameFrom);
        
        string GetEDRSUrlAddress();
        
        string GetEnvironment();
        
        string GetEDRSDropLocation();
        
        /// <summary>
        /// Same seventeen parameters, in the same order, as GenerateRSD, but the result is a bool,
        /// which reaches IDispatch callers as a VARIANT_BOOL.
        /// </summary>
        bool Execute(string appName, string appErrorText, string appID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool smtpIsSecure, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] filesToRoute, string recipientName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientAttachments, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientNameValues, string cameFrom);
        
        /// <summary>
        /// Mirrors GenerateSmtp's thirteen parameters exactly, returning a bool instead of a
        /// string.
        /// </summary>
        bool ExecuteSmtp(string appName, string appErrorText, string appID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool smtpIsSecure, string cameFrom);
        
        /// <summary>
        /// Carries only the three application fields, filesToRoute and cameFrom, with no mail or
        /// recipient arguments.
        /// </summary>
        bool ExecuteFile(string appName, string appErrorText, string appID, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] filesToRoute, string cameFrom);
        
        /// <summary>
        /// uncDropPoint is a parameter of this member alone; the recipient arguments match those of
        /// Execute and GenerateRSD, but no SMTP fields are taken.
        /// </summary>
        bool ExecuteRecipient(string appName, string appErrorText, string appID, string uncDropPoint, string recipientName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientAttachments, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_VARIANT)] object[] recipientNameValues, string cameFrom);
    }
}
