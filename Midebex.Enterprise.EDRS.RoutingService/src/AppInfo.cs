/*
 * Holds application identity and error text in two shapes: AppInfo exposes plain get/set
 * properties, while EDRSAppInfo carries similar data as public fields that XmlSerializer writes
 * under an <AppInfo> root element.
 */
using System.Xml.Serialization;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class AppInfo
    {
        private string _appName;
        private string _appErrorText;
        private string _cameFrom;
        private string _id;

        #region AppInfo Properties
        public string AppName
        {
            get
            {
                return _appName;
            }
            set
            {
                _appName = value;
            }
        }

        public string AppErrorText
        {
            get
            {
                return _appErrorText;
            }
            set
            {
                _appErrorText = value;
            }
        }

        public string CameFrom
        {
            get
            {
                return _cameFrom;
            }
            set
            {
                _cameFrom = value;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Each public field serializes as a child element with no namespace, and IsNullable false
    /// means a null root is not written with xsi:nil.
    /// </summary>
    [XmlRoot("AppInfo", Namespace = "", IsNullable = false)]
    public class EDRSAppInfo
    {

        public string AppName;

        public string AppId;

        public string AppErrorText;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances when
        /// reading XML.
        /// </summary>
        public EDRSAppInfo()
        {
        }
    }
}
