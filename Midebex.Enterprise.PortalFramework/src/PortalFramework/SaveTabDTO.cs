/*
 * Carries tab data for a save: a two-dimensional tab pair table plus a selected index, an export
 * tab name and index, and an operation string.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
    [ClassInterface(ClassInterfaceType.None),Guid("8B684294-1C2A-43c0-A625-B4945D0895F7")]
    public class SaveTabDTO:ISaveTabDTO
    {
        /// <summary>
        /// Read-only through TabPairList; the only way to set it is SetTabPairs.
        /// </summary>
        private string[,] _tabPairList;
        private int _treeViewSelectedIdx;
        private string _exportTab;
        private int _exportTabIdx;
        private string _operation;

        public SaveTabDTO(){}

        public string[,] TabPairList
        {
            get {return _tabPairList;} 
        }

        /// <summary>
        /// The MarshalAs attribute describes the parameter to COM as a SAFEARRAY; the method keeps
        /// the array reference it receives rather than copying the array.
        /// </summary>
        public void SetTabPairs([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_EMPTY)] ref string[,] arr)
        {
            _tabPairList = arr;
        }

        public int TreeViewSelectedIdx
        {
            get { return _treeViewSelectedIdx; }
            set { _treeViewSelectedIdx = value; }
        }

        public string ExportTab
        {
            get { return _exportTab; }
            set { _exportTab = value; }
        }

        public int ExportTabIdx
        {
            get { return _exportTabIdx; }
            set { _exportTabIdx = value; }
        }

        public string Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
    }
}
