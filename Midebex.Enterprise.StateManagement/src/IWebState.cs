/*
 * Declares the contracts for web state storage and for the data layer beneath it.
 * SerializationType chooses Xml, Soap or Binary encoding for state held as objects. IWebState,
 * exposed to COM, stores and reads state in named containers: by XML tag, as serialized objects,
 * as name-value Hashtables or as lists. It also copies containers and manages provider info.
 * IWebStateDataAccess is the disposable data layer. It runs SQL against a connection string and
 * returns nothing, one string, a string array, a Hashtable or a DataSet.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Soap;
using System.Security;
using System.Security.Principal;
using System.Xml;

namespace Midebex.Enterprise.StateManagement {
    //
    // Enums exposed
    //
    #region ENUMS

    [ComVisible(true)]
    public enum SerializationType : int
    {
        Xml = 1,
        Soap = 2,
        Binary = 3
    }

    #endregion

    //
    // Interface exposed
    //
    #region INTERFACES
    [ComVisible(true)]
    public interface IWebState {

        void SetState(string container, string xmlTag, string value);
        void SetState(string container, string xmlTag, string value, Midebex.Enterprise.StateManagement.DataType type);
        void SetState(string container, object obj, SerializationType enc);
        void SetState(string container, Hashtable NameValuePairs);

        string[] GetSessionContainers();
        string[] GetSessionContainers(bool CurrentAPPOnly);
        Hashtable GetContainer(string container);
        string GetState(string container);
        string GetState(string container, string xmlTag);
        object GetState(string container, object obj, SerializationType enc);
        ArrayList GetState(ArrayList list, SerializationType enc);
        void DupContainer(string container);
        void RemoveAttribute(string container, string attrib);
        void SetProviderInfo(string container);
        void DeleteProviderInfo(string container);

    }

    public interface IWebStateDataAccess : IDisposable
    {
        /// <summary>
        /// Each row of sqlParams describes one parameter as name, SqlDbType, size (null to leave it
        /// unset) and value, so the second dimension must hold exactly four columns.
        /// </summary>
        void ExecNonQuery(string connStr, string spName, Object[,] sqlParams);
        void ExecNonQuery(string connStr, string strSql);
        string ExecQuery(string connStr, string spName, Object[,] sqlParams, string ret);
        string[] ExecQueryStringArray(string connStr, string spName, Object[,] sqlParams);
        Hashtable ExecQueryOPENXML(string connStr, string spName, Object[,] sqlParams);
        DataSet ExecQueryDataSet(string connStr, string spName, Object[,] sqlParams);
    }
    #endregion
}
