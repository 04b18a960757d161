/*
 * Holds the options chosen for saving a portal: bool flags named after checkboxes and radio
 * buttons, output file names, a caption and a few type strings. Every member is a stored field
 * behind get/set with no checks and no links between members, so the class does no work beyond
 * keeping values. A new instance holds false, 0 and null.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Exposed to COM without a class interface, so callers use the implemented interface; the Guid
    /// fixes the class identifier, and changing it would break clients bound to the old one.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("A7066617-084F-434f-A8E3-37D65E7B3AC7")]
    public class SaveTypeDTO: ISaveTypeDTO
    {
        private bool _chkASPStartPage;
        private bool _chkFrameset;
        private bool _chkCreateASPVersion;
        private bool _chkCreatePortalStartPage;
        private bool _chkCreatePortalFramesets;
        private bool _chkCreateBannerHTML;
        private bool _chkCreateMenuHTML;
        private bool _chkRemoveDirReferences;
        /// <summary>
        /// The three Rad flags are separate bools; nothing here keeps exactly one of them true, so
        /// a caller may see zero, one or several set.
        /// </summary>
        private bool _radRoleBasedHTML;
        private bool _radDeveloperFormat;
        private bool _radProductionFormat;
        /// <summary>
        /// Operation, VersionType and PortalType are free strings; no set of allowed values is
        /// checked here.
        /// </summary>
        private string _operation;
        private string _versionType;
        private string _portalType;
        /// <summary>
        /// URLArrayLength is stored with no range check, so zero or negative values pass through.
        /// </summary>
        private int _urlArrayLength;
        /// <summary>
        /// These back the NodePropsDisplayNameFile and NodePropsDisplayNameVirtual properties; the
        /// two flags are independent, so both can be true at once.
        /// </summary>
        private bool _displayNameFile;
        private bool _displayNameVirtual;
        /// <summary>
        /// The output file names are plain strings with no path or extension checks; a null or
        /// empty name is stored as given.
        /// </summary>
        private string _outputPortalDefintionFn;
        private string _outputMenuFn;
        private string _outputBannerFn;
        /// <summary>
        /// _lblPortalCaption backs LblPortalCaption and is held as text like the file names.
        /// </summary>
        private string _lblPortalCaption;
        private string _outputPortalMainFn;
        /// <summary>
        /// CreateJustDefinitionFile does not clear or override the create flags above; any rule
        /// that it makes them moot has to be applied by the consumer.
        /// </summary>
        private bool _createJustDefinitionFile;

        public SaveTypeDTO(){}

        public bool AspStartPage
        {
            get { return _chkASPStartPage; }
            set { _chkASPStartPage = value; }
        }

        public bool Frameset
        {
            get { return _chkFrameset; } 
            set {_chkFrameset = value;}
        }

        public bool CreateAspVersion
        {
            get { return _chkCreateASPVersion; } 
            set {_chkCreateASPVersion = value;}
        }

        public bool CreatePortalStartPage
        {
            get { return _chkCreatePortalStartPage; } 
            set {_chkCreatePortalStartPage = value;}
        }

        public bool CreatePortalFramesets
        {
            get { return _chkCreatePortalFramesets; } 
            set {_chkCreatePortalFramesets = value;}
        }

        public bool CreateBannerHtml
        {
            get { return _chkCreateBannerHTML; } 
            set {_chkCreateBannerHTML = value;}
        }

        public bool CreateMenuHtml
        {
            get { return _chkCreateMenuHTML; }
            set {_chkCreateMenuHTML = value;}
        }

        public bool RemoveDirReferences
        {
            get { return _chkRemoveDirReferences; } 
            set {_chkRemoveDirReferences = value;}
        }

        public bool RadRoleBasedHtml
        {
            get { return _radRoleBasedHTML; } 
            set {_radRoleBasedHTML = value;}
        }

        public bool RadDeveloperFormat
        {
            get { return _radDeveloperFormat; }
            set {_radDeveloperFormat = value;}
        }

        public bool RadProductionFormat
        {
            get { return _radProductionFormat; }
            set {_radProductionFormat = value;}
        }

        public string Operation
        {
            get { return _operation; }
            set {_operation = value;}
        }

        public string VersionType
        {
            get { return _versionType; } 
            set {_versionType = value;}
        }

        public string PortalType
        {
            get {return _portalType;}
            set {_portalType = value;}
        }

        public int URLArrayLength
        {
            get { return _urlArrayLength; }
            set { _urlArrayLength = value; }
        }

        public bool NodePropsDisplayNameFile
        {
            get { return _displayNameFile; }
            set { _displayNameFile = value; }
        }

        public bool NodePropsDisplayNameVirtual
        {
            get { return _displayNameVirtual; }
            set { _displayNameVirtual = value; }
        }

        public string OutputPortalDefintionFn
        {
            get { return _outputPortalDefintionFn; } 
            set {_outputPortalDefintionFn = value;}
        }

        public string OutputMenuFn
        {
            get { return _outputMenuFn; } 
            set {_outputMenuFn = value;}
        }

        public string OutputBannerFn
        {
            get { return _outputBannerFn; } 
            set {_outputBannerFn = value;}
        }

        public string LblPortalCaption
        {
            get { return _lblPortalCaption; }
            set { _lblPortalCaption = value; }
        }

        public string OutputPortalMainFn
        {
            get { return _outputPortalMainFn; } 
            set {_outputPortalMainFn = value;}
        }

        public bool CreateJustDefinitionFile
        {
            get { return _createJustDefinitionFile; } 
            set {_createJustDefinitionFile = value;}
        }
    }
}
