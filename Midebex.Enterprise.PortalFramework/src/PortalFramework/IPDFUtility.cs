/*
 * Defines a late-bound COM interface for portal-definition utilities: reading and saving files,
 * building HTML and start pages from portal XML, checking role permissions, and showing editor
 * dialogs. Each member has a fixed dispatch ID from 1 to 44, and IDispatch callers invoke members
 * by that number. The dialog methods exchange their data through DTO objects passed by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
  /// <summary>
  /// The Guid is the interface's COM identity, and clients built against it depend on it staying
  /// the same.
  /// </summary>
  [Guid("BB9B729E-8EE4-4a65-9139-4DA86811ADD2")]
  public interface IPDFUtility
  {
    /// <summary>
    /// Dispatch IDs must stay unique and unchanged, because renumbering a member would send
    /// existing late-bound calls to a different method.
    /// </summary>
    [DispId(1)]
    string GetFileContents(string filename);
    [DispId(2)]
    string WrapCDATA(string str);
    [DispId(3)]
    string BuildHTML(string portalXml, string style, string appPath);
    [DispId(4)]
    string MakeAllItemsVisible(string buf);
    [DispId(5)]
    int RightMostSlashPos(string searchStr);
    [DispId(6)]
    string NormalizeName(string name);
    [DispId(7)]
    string GUIDTo36ByteString();
    [DispId(8)]
    bool FileExists(string fn);
    [DispId(9)]
    void ShowHelp(string fn);
    /// <summary>
    /// Parameters typed object accept any VARIANT, so the implementation receives these values
    /// untyped.
    /// </summary>
    [DispId(10)]
    string BuildStartPageString(object sRole, object sStartPage);
    [DispId(11)]
    void BuildBannerMenuHTML(string portalName, string buf, string gStyleSheet, bool ASPVersion, bool frame, string appPath, string strFileName);
    [DispId(12)]
    void BuildPersistFramePage(string strOutFileName, bool blnMultDomains, string strStartPage, string AppPath);
    [DispId(13)]
    void BuildRoleHTMLApplyPermissions(string buf, string rolesXML, string strFileName, string stylesheet);
    [DispId(14)]
    void BuildRoleHTML(string portalXml, string appPath, string outFilePath);
    [DispId(15)]
    string BuildRoleStartPageList(string portalXml);
    [DispId(16)]
    string BuildStartPageByRolesXML(string strRoleStart);
    /// <summary>
    /// Returns object rather than a typed value, so callers get back a VARIANT whose shape the
    /// implementation decides.
    /// </summary>
    [DispId(17)]
    object SetRoleStartPageType(string sLoadString, int arrayNo, int lstRole_ListCount, int cmbTabRoleCount_ListCount);
    [DispId(18)]
    bool HasPermission(string CdID, string OptionalRoleCode, string CmbRole_Text, string PermsXML);
    [DispId(19)]
    void SetPersistentURLArray(string strUrl);
    [DispId(20)]
    void RemovePersistentURLArray(string strUrl);
    [DispId(21)]
    int GetPersistentURLArrayLength();
    [DispId(22)]
    void ErasePersistentURLArray();

    [DispId(23)]
    void ShowAboutPage();

    /// <summary>
    /// The DTO is passed by ref and marshaled in and out, so the implementation can hand a replaced
    /// object back to the caller.
    /// </summary>
    [DispId(24)]
    void ShowExternalNodeDialog(ref ExternalNodeDialogDTO dto);

    [DispId(25)]
    void ShowNewRoleDialog(ref NewRoleDTO dto);

    [DispId(26)]
    void ShowSaveTabDialog(ref SaveTabDTO dto);

    [DispId(27)]
    void ShowMenuEditDialog(ref MenuPropertiesDTO dto);

    [DispId(28)]
    void ShowXmlViewer(string xml);

    [DispId(29)]
    string BuildTabStartPageString(object sRole);

    [DispId(30)]
    object BuildTabStartPageArray(string sRole);

    [DispId(31)]
    void ShowTabEditDialog(ref TabEditDialogDTO dto);

    /// <summary>
    /// Both DTOs are taken by ref, so the portal properties and the security settings can each come
    /// back changed.
    /// </summary>
    [DispId(32)]
    void ShowPortalProperitesDialog(ref PortalPropertiesDTO dto, ref SecurityFormDTO secDto);

    /// <summary>
    /// This is the only dialog member that returns a value; the others return void.
    /// </summary>
    [DispId(33)]
    bool ShowNewPortalDialog(ref NewPortalDTO dto);

    [DispId(34)]
    void ShowIconPropertiesDialog(ref IconPropertiesDTO dto);

    [DispId(35)]
    void ShowPageEditDialog(ref PageEditDialogDTO dto);

    [DispId(36)]
    void ShowSaveTypeDialog(ref SaveTypeDTO dto);

    [DispId(37)]
    string SetModifiedFileIndicator(string title);

    [DispId(38)]
    void SaveStringToFile(string fn, string contents, bool promptForOverwriteViaGui);

    [DispId(39)]
    string GetPathFromFn(string fn);

    [DispId(40)]
    string GetBuildNumber();

    [DispId(41)]
    bool IsStartPageStringValid(string queryStringParam, string applicationExceptions);

    [DispId(42)]
    string GetMultilineASPScriptSafeString(string txt);

    [DispId(43)]
    void ReportBackUsage(string username, string msg);

    [DispId(44)]
    void SaveFramedV12Files(string portalName, string pdfFn, string outputBannerFn, string outputMenuFn, string outputPortalMainFn);
  }
}
