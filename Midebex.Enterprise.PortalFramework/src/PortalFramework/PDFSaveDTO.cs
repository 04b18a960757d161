/*
 * Carries a set of save options between callers as plain fields behind get/set properties: mostly
 * bool flags, a URL array length and three strings. No member validates, parses or derives
 * anything, and no setter touches another member, so each value reads back exactly as last
 * written. Since no constructor is declared, a fresh instance holds the C# defaults: false for
 * each flag, 0 for UrlArrayLength and null for each string.
 */
namespace Midebex.Enterprise.PortalFramework
{
    public class PDFSaveDTO
    {
        /// <summary>
        /// The three format flags (production, role-based HTML, developer) are separate bools, and
        /// nothing here keeps only one of them set, so a consumer that treats them as a single
        /// choice has to check that itself.
        /// </summary>
        private bool _productionFormat;
        /// <summary>
        /// Stored as given with no range check, so a zero or negative count passes through
        /// unchanged.
        /// </summary>
        private int _urlArrayLength;
        private bool _roleBasedHtmlFormat;
        private bool _developerFormat;
        private bool _removeDirectoryReferences;
        private bool _createPortalstartPage;
        private bool _createMenufile;
        private bool _aspVersionAllFiles;
        private bool _createBannerFile;
        private bool _createAspStartPage;
        private bool _createFrameset;
        private bool _createDropdown;
        /// <summary>
        /// OKClicked is a plain stored bool like the others; it stays false until a caller sets it.
        /// </summary>
        private bool _OKClicked;
        private string _portalType;
        private string _versionType;
        private bool _display_Name_File;
        private bool _display_name_Virtual;
        /// <summary>
        /// DropDownMenus is a free-form string with no tie to the CreateDropDown flag; setting one
        /// leaves the other as it was.
        /// </summary>
        private string dropDownMenus;

        public int UrlArrayLength
        {
            get { return _urlArrayLength; }
            set { _urlArrayLength = value; }
        }

        public bool ProductionFormat
        {
            get { return _productionFormat; }
            set { _productionFormat = value; }
        }

        public bool RoleBasedHtmlFormat
        {
            get { return _roleBasedHtmlFormat;}
            set { _roleBasedHtmlFormat = value;}
        }

        public bool DeveloperFormat
        {
            get { return _developerFormat; }
            set { _developerFormat = value; }
        }

        public bool RemoveDirectoryReferences
        {
            get { return _removeDirectoryReferences; }
            set { _removeDirectoryReferences = value; }
        }

        public bool CreatePortalstartPage
        {
            get { return _createPortalstartPage; }
            set { _createPortalstartPage = value; }
        }

        public bool CreateMenufile
        {
            get { return _createMenufile; }
            set { _createMenufile = value; }
        }
        public bool AspVersionAllFiles
        {
            get { return _aspVersionAllFiles; }
            set { _aspVersionAllFiles = value; }
        }
        public bool CreateBannerFile
        {
            get { return _createBannerFile; }
            set { _createBannerFile = value; }
        }

        public bool CreateAspStartPage
        {
            get { return _createAspStartPage; }
            set { _createAspStartPage = value; }
        }

        public bool CreateFrameset
        {
            get { return _createFrameset; }
            set { _createFrameset = value; }
        }

        public bool CreateDropDown
        {
            get { return _createDropdown; }
            set { _createDropdown = value; }
        }

        public bool OKClicked
        {
            get { return _OKClicked; }
            set { _OKClicked = value; }
        }

        public string PortalType
        {
            get { return _portalType; }
            set { _portalType = value; }
        }

        public string VersionType
        {
            get { return _versionType; }
            set { _versionType = value; }
        }

        public bool Display_Name_File
        {
            get { return _display_Name_File; }
            set { _display_Name_File = value; }
        }

        public bool Display_name_Virtual
        {
            get { return _display_name_Virtual; }
            set { _display_name_Virtual = value; }
        }

        public string DropDownMenus
        {
            get { return dropDownMenus; }
            set { dropDownMenus = value; }
        }
    }
}
