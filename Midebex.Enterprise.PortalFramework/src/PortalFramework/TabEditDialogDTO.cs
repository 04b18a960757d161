/*
 * Holds the values of a tab edit dialog: tab name and description, default start page, menu image
 * URL, enable, default and display flags, include file and iframe layout strings, a style sheet
 * and an operation string, plus a role list kept as an untyped object. All members are stored
 * values with no checks, and SetObjRoleList is the only member with logic.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// With ClassInterfaceType.None, COM callers go through the implemented interface; the fixed
    /// Guid keeps the class identifier stable across builds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("6B39CCCB-6EA5-48b5-B7F9-163F82C8B617")]
    public class TabEditDialogDTO : IPDTabEditDialogDTO
    {
        private Object _rtRoleList;
        private string _tabName;
        private string _tabDescription;
        private string _defaultStartPage;
        private string _tabMenuImageUrl;
        private bool _enable;
        private bool _tabDefault;
        private bool _display;
        private string _includeFile;
        /// <summary>
        /// The offset, width, top and height values are strings stored as given, with no numeric
        /// parsing or unit check.
        /// </summary>
        private string _leftOffset;
        private string _sourceWidth;
        private string _iframeTop;
        private string _iframeHeight;
        /// <summary>
        /// _gStyleSheet backs StyleSheet.
        /// </summary>
        private string _gStyleSheet;
        private string _operation;

        public TabEditDialogDTO() { }

        /// <summary>
        /// Casts obj to string[,] before storing it in RtRoleList, so any other type throws
        /// InvalidCastException while null is stored as null; the value is kept as object, so
        /// readers must cast it back.
        /// </summary>
        public void SetObjRoleList(Object obj)
        {
            this.RtRoleList = (string[,])obj;
        }

        public object RtRoleList
        {
            get { return _rtRoleList; }
            set { _rtRoleList = value; }
        }

        public string TabName
        {
            get { return _tabName; }
            set { _tabName = value; }
        }

        public string TabDescription
        {
            get { return _tabDescription; }
            set { _tabDescription = value; }
        }

        public string DefaultStartPage
        {
            get { return _defaultStartPage; }
            set { _defaultStartPage = value; }
        }

        public string TabMenuImageUrl
        {
            get { return _tabMenuImageUrl; }
            set { _tabMenuImageUrl = value; }
        }

        public bool Enable
        {
            get { return _enable; }
            set { _enable = value; }
        }

        public bool TabDefault
        {
            get { return _tabDefault; }
            set { _tabDefault = value; }
        }

        public bool Display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string IncludeFile
        {
            get { return _includeFile; }
            set { _includeFile = value; }
        }

        public string LeftOffSet
        {
            get { return _leftOffset; }
            set { _leftOffset = value; }
        }

        public string SourceWidth
        {
            get { return _sourceWidth; }
            set { _sourceWidth = value; }
        }

        public string IframeTop
        {
            get { return _iframeTop; }
            set { _iframeTop = value; }
        }

        public string IframeHeight
        {
            get { return _iframeHeight; }
            set { _iframeHeight = value; }
        }

        public string StyleSheet
        {
            get { return _gStyleSheet; }
            set { _gStyleSheet = value; }
        }

        public string Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
    }
}
