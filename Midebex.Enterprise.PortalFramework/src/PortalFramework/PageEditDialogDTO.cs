/*
 * Holds the values of a page edit dialog: page text fields, several behaviour flags, a
 * two-dimensional role table and an untyped role object. Members are plain stored values with no
 * validation, and a new instance holds false and null until set. The one piece of logic is
 * SetObjRoleList, which lets a caller hand in the role table as an untyped object and casts it
 * into RoleList.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// When the class is exposed to COM, ClassInterfaceType.None means no class interface is
    /// generated, so clients reach it through the implemented interface; the fixed Guid keeps its
    /// class identifier the same across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("DD5A1E83-8287-4b82-8EBF-326CB1431880")]
    public class PageEditDialogDTO: IPDPageEditDialogDTO
    {
        private string _pagename;
        private string _description;
        private string _url;
        private string _tooltip;
        private bool _launchreplace;
        private bool _secure;
        private bool _newwindow;
        /// <summary>
        /// NewWindowFullScreen is a string, unlike the neighbouring NewWindow bool, so whatever
        /// text is set is kept as is with no parsing.
        /// </summary>
        private string _newWindowFullScreen;
        private bool _enabled;
        private bool _pagedefault;
        private bool _display; 
        private bool _persistantpage;
        private bool _withtoolbar;
        private string[,] _rolelist;
        /// <summary>
        /// These two fields are public as well as wrapped by RtRoleList and Operation, so writing
        /// either the field or the property changes the same value.
        /// </summary>
        public Object _rtrolelist;
        public string _operation;

        public PageEditDialogDTO() {}

        public string Operation {
            get {return _operation;} 
            set {_operation = value;}
        }

        public string PageName
        {
            get { return _pagename; }
            set { _pagename = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        public string ToolTip
        {
            get { return _tooltip; }
            set { _tooltip = value; }
        }
        public bool  LaunchReplace
        {
            get { return _launchreplace; }
            set { _launchreplace = value; }
        }
        public bool  Secure
        {
            get { return _secure; }
            set { _secure = value; }
        }
        public bool NewWindow
        {
            get { return _newwindow; } 
            set {_newwindow = value;}
        }

        public string NewWindowFullScreen
        {
            get { return _newWindowFullScreen; }
            set { _newWindowFullScreen = value; }
        }

        public bool  Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool  Display
        {
            get { return _display; }
            set { _display= value; }
        }
        public bool PersistantPage
        {
            get { return _persistantpage; }
            set { _persistantpage = value; }
        }

        public string[,] RoleList
        {
            get { return _rolelist; }
            set { _rolelist = value; }
        }
        public bool   DefaultPage
        {
            get { return _pagedefault; }
            set { _pagedefault = value; }
        }

        public bool WithToolBar
        {
            get { return _withtoolbar; }
            set { _withtoolbar = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException if obj is not a string[,], while a null obj casts
        /// to null and clears RoleList; this fills RoleList, not RtRoleList.
        /// </summary>
        public void SetObjRoleList(object obj)
        {
            this.RoleList = (string[,])obj;
        }

        public Object RtRoleList
        {
            get { return _rtrolelist; }
            set { _rtrolelist = value; }
        }
    }
}
