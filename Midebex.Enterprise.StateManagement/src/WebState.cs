/*
 * Stores per-session state for web or non-web callers in a SQL Server database through stored
 * procedures, keyed by a session GUID and an instance number, with container names prefixed by an
 * application code name. The session GUID comes from a constructor override, the WebState cookie
 * or a database call, and is written back as a cookie when a request is present. Attribute-level
 * reads and writes go through one XmlDocument and a per-instance cache of container XML text, and
 * SetProviderInfo sends a cached container back to the database. Whole-object SetState/GetState
 * overloads serialize as XML, SOAP or Base64 binary and go straight to the database, bypassing
 * that cache. Database credentials come from app settings or registry values and are cached
 * statically for all instances behind a reader/writer lock.
 */
namespace Midebex.Enterprise.StateManagement
{
    using System;
    using System.Collections;
  using System.ComponentModel.Design;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
  using System.Diagnostics;
  using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization.Formatters.Soap;
    using System.Globalization;
  using System.Reflection;
    using System.Text;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
  using System.Threading;
    using System.Web;
    using System.Xml;
    using System.Xml.Serialization;
    using Microsoft.Win32;

  /// <summary>
  /// Each instance is bound at construction to one session ID and instance ID. Its DOM and
  /// container cache belong to that instance, and only the static credential fields are guarded by
  /// the lock.
  /// </summary>
  public sealed class WebState : IWebState
  {
    /// <summary>
    /// Written only inside FetchSecureRegistryCredentials while the writer lock is held; other code
    /// reads it through CachedCredentials.
    /// </summary>
    private static UserCredentials _credentials = null;
    /// <summary>
    /// Takes the shared reader lock with the 100 ms LockTimeout, and AcquireReaderLock throws
    /// ApplicationException if that time passes. ReaderWriterLock lets a thread that already holds
    /// the reader lock, as FetchSecureRegistryCredentials does, take it again, provided each
    /// acquire is matched by a release.
    /// </summary>
    private static UserCredentials CachedCredentials
    {
      get
      {
        rwl.AcquireReaderLock(LockTimeout);
        try
        {
          return _credentials;
        }
        finally
        {
          rwl.ReleaseReaderLock();
        }
      }
    }
    /// <summary>
    /// Used by the constructors that take no connStr. Setting ConnectionString later affects only
    /// calls made after that, because InitWebState has already run.
    /// </summary>
    private string _connectionString = "Data Source=WebState;Initial Catalog=WebState;Integrated Security=SSPI;";
    /// <summary>
    /// GUID text set by a constructor override, the WebState cookie or GenerateSessionID.
    /// InitWebState refuses to finish without it.
    /// </summary>
    private string _sessionId;
    private string _appCN = string.Empty;
    private int _instanceId;
    /// <summary>
    /// Scratch XML text shared by several methods: LoadContainerIntoDOM, UpdateXml, SetProviderInfo
    /// and GetState(container) all overwrite it, so it holds whatever the last of them stored.
    /// </summary>
    private string _xmlData;
    /// <summary>
    /// Prefixed name of the container currently parsed into _xmlDoc. It starts empty so the first
    /// LoadContainerIntoDOM always loads.
    /// </summary>
    private string _containerInDom;
    private XmlDocument _xmlDoc;
    /// <summary>
    /// Maps a prefixed container name to its XML text. Once an entry exists, this instance never
    /// rereads that container from the database for attribute-level calls.
    /// </summary>
    private Hashtable _contXml;
    /// <summary>
    /// Set only by the private constructor. CurrentRequest and CurrentResponse prefer these over
    /// HttpContext.Current.
    /// </summary>
    private HttpResponse _response;
    private HttpRequest _request;
    /// <summary>
    /// The override flags tell CheckForIDs to keep the IDs the constructor already placed in the
    /// fields.
    /// </summary>
    private bool _overRideInstanceID = false;
    private bool _overRideSessionID = false;
    private bool _isWebContext = false;
    /// <summary>
    /// Gates every Trace.WriteLineIf in the class. Only SetUpPipeWriterTraceListener sets it, and
    /// only after a successful pipe connect.
    /// </summary>
    private bool _tracingEnabled = false;
    /// <summary>
    /// Starts at type-initialization time, and _credentials starts null, so the first fetch always
    /// loads credentials.
    /// </summary>
    private static DateTime _credentialCacheExpiry = DateTime.UtcNow;
    private static ReaderWriterLock rwl = new ReaderWriterLock();
    /// <summary>
    /// Registry-form setting: the "registry:" prefix, an HKLM key path, a comma, then the value
    /// name. GetRegistryValue parses exactly this shape.
    /// </summary>
    private const string RegistryKeyUserName = @"registry:HKLM\SOFTWARE\StateManagement.WebState\identity\ASPNET_SETREG,userName";
    private const string RegistryKeyPassword = @"registry:HKLM\SOFTWARE\StateManagement.WebState\identity\ASPNET_SETREG,password";
    /// <summary>
    /// Root document every container has. It is used for containers the database does not return
    /// and after a delete, and its root name matches the "//SessionData/..." XPath used for
    /// removals.
    /// </summary>
    private const string EmptySessionData = "<SessionData></SessionData>";
    private const string COOKIE_WEB_STATE = "WebState";
    private const string COOKIE_APPCN = "AppCN";
    private const string QUERY_STRING_INSTANCE_ID = "InstanceID";
    /// <summary>
    /// Used in three roles: the millisecond lock timeout, the VarChar size of container-name
    /// parameters, and the trace truncation length in getValue.
    /// </summary>
    private const int LockTimeout = 100;
    /// <summary>
    /// Container reads and writes with a retry loop make at most two attempts.
    /// </summary>
    private const int RETRY_MAX = 2;
    /// <summary>
    /// Filled by CurrentUser only when it falls back to the process identity.
    /// </summary>
    private string _currentUser;

    /// <summary>
    /// InitWebState calls this on every construction, so any new instance may refresh the shared
    /// credentials. While the cache is fresh it only takes and releases the reader lock.
    /// </summary>
    private static void FetchSecureRegistryCredentials()
    {
      // If the credentials are cached, return them immediately
      // If not, we need to get a writer lock before proceeding
      rwl.AcquireReaderLock(LockTimeout);
      try
      {
        // If we need to refresh the registry (or we need to set initial values) obtain a write lock
        // A write lock will block all other threads, so even after we've obtained the lock, we should check
        // to see if the credentials are new. (another thread may have already cached the credentials.)
        if (DateTime.UtcNow > _credentialCacheExpiry || CachedCredentials == null)
        {
          // UpgradeToWriterLock gives up the reader lock and waits for exclusive access. The
          // returned LockCookie must go to DowngradeFromWriterLock so the thread is a reader again
          // when the outer finally calls ReleaseReaderLock.
          LockCookie lc = rwl.UpgradeToWriterLock(LockTimeout);
          try
          {
            int cachePeriodSec;
            // The period is in seconds. For example, a setting of "60" makes the cache expire 60 s
            // from now, while a missing or non-integer value gives 900.
            if (!int.TryParse(ConfigurationManager.AppSettings["STA4N.WebState.CachePeriod"], out cachePeriodSec))
            {
              cachePeriodSec = 900; // 15 minutes
            }
            // Expiry moves forward before the values are read. If reading then throws, the
            // previous credentials stay, and a still-null cache forces another attempt on the next
            // call.
            _credentialCacheExpiry = DateTime.UtcNow.AddSeconds(cachePeriodSec);

            string userString = ConfigurationManager.AppSettings["STA4N.WebState.UserName"];
            string passString = ConfigurationManager.AppSettings["STA4N.WebState.Password"];
            // An app setting wins when present. Only a missing or empty setting falls back to the
            // registry-form constant.
            if (string.IsNullOrEmpty(userString))
            {
              userString = RegistryKeyUserName;
            }
            if (string.IsNullOrEmpty(passString))
            {
              passString = RegistryKeyPassword;
            }
            // Only values beginning "registry:" are looked up. A plain setting is used as the
            // literal value, and a setting may itself be in registry form to point at another key.
            if (userString.StartsWith("registry:"))
            {
              userString = GetRegistryValue(userString);
            }
            if (passString.StartsWith("registry:"))
            {
              passString = GetRegistryValue(passString);
            }

            string domain = string.Empty;
            string user = string.Empty;
            // For "DOM\name", Domain is "DOM" and Username is "name". A name without a backslash,
            // or one starting with it (index 0), becomes the whole Username with an empty Domain.
            // With more backslashes, only the first two parts are used.
            if (userString.IndexOf('\\') > 0)
            {
              string[] parts = userString.Split('\\');
              domain = parts[0];
              user = parts[1];
            }
            else
            {
              user = userString;
            }
            // Written with Trace.WriteLine rather than WriteLineIf, so it reaches any listener
            // regardless of _tracingEnabled. It logs domain and user but not the password.
            Trace.WriteLine("[Private] Caching credentials: " + domain + "\\" + user, "FetchSecureRegistryCredentials");
            // A new object replaces the reference, so a caller that already read CachedCredentials
            // keeps the object it got.
            _credentials = new UserCredentials() { Domain = domain, Password = passString, Username = user };
          }
          finally
          {
            rwl.DowngradeFromWriterLock(ref lc);
          }
        }
      }
      finally
      {
        rwl.ReleaseReaderLock();
      }
    }

    /// <summary>
    /// Worked parse: "registry:HKLM\SOFTWARE\X\Y,password" split on ':' gives
    /// "HKLM\SOFTWARE\X\Y,password", and splitting that on ',' gives the key path
    /// "HKLM\SOFTWARE\X\Y" and the value name "password".
    /// </summary>
    private static string GetRegistryValue(string registryKey)
    {
      string ret = string.Empty;
      string[] parts = registryKey.Split(':');
      parts = parts[1].Split(',');

      // open the registry key identified by the branch
      RegistryKey rk = Registry.LocalMachine;
      // The "HKLM\" text is dropped because the path is opened relative to Registry.LocalMachine.
      // A missing subkey returns null, which leaves the result as an empty string.
      RegistryKey rkSub = rk.OpenSubKey(parts[0].Replace("HKLM\\", ""));
      if (rkSub != null)
      {
        // extract the encrypted value from the registry
        Byte[] bytValue = (Byte[])rkSub.GetValue(parts[1]);
        // The value is cast to byte[] and passed to DataProtector.Decrypt, and the result is
        // decoded as UTF-16. Then any "valueName=" text is removed; for the value name "password",
        // that is "password=".
        string val = System.Text.Encoding.Unicode.GetString(DataProtector.Decrypt(bytValue));
        val = val.Replace(parts[1] + "=", "");
        ret = val;
      }
      return ret;
    }

    /// <summary>
    /// Reads app settings on every access. A missing setting gives "proc_", while a setting present
    /// but empty gives no prefix at all.
    /// </summary>
    private string _procPrefix
    {
      get
      {
        string hasPrefix = ConfigurationManager.AppSettings["STA4N.WebState.WSProcPrefix"];
        if (hasPrefix == null)
        {
          return "proc_";
        }
        else
        {
          return hasPrefix;
        }
      }
    }

    /// <summary>
    /// With the default prefix, "GetState" becomes "proc_GetState". With prefix "sp_", "SetState"
    /// becomes "sp_SetState2" and "GetState" becomes "sp_GetState".
    /// </summary>
    private string GetProcName(string procName)
    {
      if ((_procPrefix == "sp_") && (procName == "SetState"))
      {
        //This guy must be a first-class procedure
        return "sp_SetState2";
      }
      else
      {
        return _procPrefix + procName;
      }
    }
    #region " Public Properities "
    /// <summary>
    /// Gets/Sets the connection string for the webstate database.
    /// </summary>
    /// <value>String</value>
    public string ConnectionString
    {
      get
      {
        return _connectionString;
      }
      set
      {
        this._connectionString = value;
      }
    }

    /// <summary>
    /// Gets/Sets the Application Code Name for the webstate database (Multiple Applications).
    /// </summary>
    /// <value>String</value>
    public string AppCN
    {
      get
      {
        return this._appCN;
      }
      // The prefix is applied on each container call, so changing AppCN makes later calls address
      // different containers. Cache entries under the old prefix stay in _contXml.
      set
      {
        this._appCN = value;
      }
    }

    /// <summary>
    /// Gets the SessionID set in this WebState object.
    /// </summary>
    /// <value>String</value>
    public string SessionID
    {
      get
      {
        return this._sessionId;
      }
    }

    /// <summary>
    /// Gets the Container that is currently residing in the document object model.
    /// </summary>
    /// <value>String</value>
    public string CurrentContainer
    {
      get
      {
        return this._containerInDom;
      }
    }

    /// <summary>
    /// Instance ID used in web farm scenarios only.
    /// </summary>
    /// <value>Integer</value>
    public int InstanceID
    {
      get
      {
        return this._instanceId;
      }
    }

    /// <summary>
    /// If the application were a Web Application is a Web Application is should return the Request object of referrer web page. Otherwise, Nothing is return.
    /// </summary>
    private HttpRequest CurrentRequest
    {
      // The explicit field wins. Otherwise the ambient HttpContext request is used, and outside a
      // request the result is the field, which is null here.
      get
      {
        if (this._request != null)
        {
          return this._request;
        }
        if (HttpContext.Current != null)
        {
          return HttpContext.Current.Request;
        }
        else
        {
          return this._request;
        }
      }
      set
      {
        this._request = value;
      }
    }

    /// <summary>
    /// If the application were a Web Application is a Web Application is should return the Response object of referrer web page. Otherwise, Nothing is return.
    /// </summary>
    private HttpResponse CurrentResponse
    {
      // Same precedence as CurrentRequest: explicit field first, then HttpContext.Current, then
      // null.
      get
      {
        if (this._response != null)
        {
          return this._response;
        }
        if (HttpContext.Current != null)
        {
          return HttpContext.Current.Response;
        }
        else
        {
          return this._response;
        }
      }
      set
      {
        this._response = value;
      }
    }
    /// <summary>
    /// Returns the current user name used to ensure
    /// that only the user that created a session can
    /// read or edit webstate that is in a container.
    /// </summary>
    /// <value>String</value>
    /// <remarks>The user that created 
    /// the session is the only way to retrieve webstate for
    /// that particular session. The website user is 
    /// derived from CurrentRequest.ServerVariables("LOGON_USER")
    /// or CurrentRequest.ServerVariables("REMOTE_USER").  
    /// If actual user's login can not be 
    /// determined then the current website's process identity
    /// domain\user will be returned.</remarks>
    public string CurrentUser
    {
      // Only the process-identity fallback is stored in _currentUser. LOGON_USER and REMOTE_USER
      // results are returned without being stored, so they are read again on each call.
      get
      {
        if (this._currentUser != null)
        {
          {
            return this._currentUser;
          }
        }

        string user = string.Empty;
        try
        {
          // With no request, CurrentRequest is null and this throws NullReferenceException. The
          // catch below then uses the process identity.
          user = this.CurrentRequest.ServerVariables["LOGON_USER"];

          // It is possible (e.g. if using Microsoft.Owin.Security.Cookies, OpenID, or other providers) that the LOGON_USER value
          // will be set to empty string. If that happens, we should attempt to use the RemoteUser value, and if that fails, we should use
          // the same identity as would be used if we did not have request information.
          if (!string.IsNullOrEmpty(user))
          {
            return user;
          }

          user = this.CurrentRequest.ServerVariables["REMOTE_USER"];
          // If we managed to get a valid remote user, use it, otherwise fall back to using the current identity as a result.
          if (!string.IsNullOrEmpty(user))
          {
            return user;
          }
          // Produces "DOMAIN\account" for the identity the process runs under.
          user = Environment.UserDomainName + @"\" + Environment.UserName;

        }
        catch
        {
          // If even the environment lookup throws, user keeps its earlier value: an empty string,
          // or a null or empty server variable.
          try
          {
            user = Environment.UserDomainName + @"\" + Environment.UserName;
          }
          catch
          {
          }
        }
        this._currentUser = user;
        return this._currentUser;

      }
    }
    #endregion
    #region " Private Methods "

    /// <summary>
    /// The order matters: credentials first, then the web-context flag, then the IDs. DOM and cache
    /// are created last.
    /// </summary>
    private void InitWebState()
    {
      // Must come before CheckForIDs, because GenerateSessionID passes CachedCredentials to the
      // data access layer.
      FetchSecureRegistryCredentials();
      // Decided from CurrentRequest, so a request passed to the private constructor counts as web
      // context even without HttpContext.
      this._isWebContext = (this.CurrentRequest != null);
      this.CheckForIDs();
      // A database that returns no session ID makes construction fail here.
      if (((this._sessionId == null)) || (this._sessionId.Equals(string.Empty)))
      {
        throw new ArgumentNullException("Could not find or create a Session ID");
      }
      // Each instance starts with an empty DOM and cache. Nothing is read from the database until
      // the first container call.
      this._xmlDoc = new XmlDocument();
      this._contXml = new Hashtable();
      this._contXml.Clear();
      this._containerInDom = string.Empty;
    }

    //Take care of all the configuration for logging in this one function.
    private void SetUpPipeWriterTraceListener()
    {
      // Connects out to the local pipe "StateManagement". The listener is installed even if
      // Connect fails, but then _tracingEnabled stays false and this instance's WriteLineIf calls
      // write nothing.
      CustomNamedPipeClientStream stream = new CustomNamedPipeClientStream(@".", "StateManagement", CustomPipeDirection.Out);
      if (stream.Connect())
      {
        _tracingEnabled = true;
      }
      PipeWriterTraceListener pw = new PipeWriterTraceListener(stream);
      // The listener name combines the assembly version, AppDomain name, process ID and managed
      // thread ID of the setting-up thread.
      pw.Name = "StateManagement.WebState v" + Assembly.GetExecutingAssembly().GetName().Version +
        " [" + Thread.GetDomain().FriendlyName + "]" +
        "[ProcessID: " + Process.GetCurrentProcess().Id + "] " +
        "[Managed ThreadID: " + Thread.CurrentThread.ManagedThreadId + "]";
      // Trace.Listeners is shared by the whole AppDomain, so Clear removes every listener,
      // including the default one and any added elsewhere.
      Trace.Listeners.Clear(); //remove any duplicates
      Trace.Listeners.Add(pw);
    }

    /// <summary>
    /// Accepts five hex groups of 8-4-4-4-12 digits joined by hyphens. Each surrounding brace is
    /// optional on its own, and the Regex is rebuilt on every call.
    /// </summary>
    private static bool IsGUID(string expression)
    {
      if ((expression != null))
      {
        // Define a regular expression for GUIDs.
        Regex guidregex = new Regex("^(\\{{0,1}([0-9a-fA-F]){8}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){12}\\}{0,1})$");

        // Find matches.
        return guidregex.IsMatch(expression);
      }

      return false;
    }

    /// <summary>
    /// Checks referrer passed web state cookies in web
    /// referrer Session ID (Creates a new one 
    /// if needed). Sets apcn to the referrer
    /// app code name
    /// </summary>
    private void CheckForIDs()
    {
      // Web branch: instance ID from the query string, session ID and AppCN from cookies unless
      // overridden, then the WebState cookie is written back.
      if ((this._isWebContext))
      {
        HttpCookie cookie = null;
        HttpCookie appcn = null;
        StringBuilder url = new StringBuilder(this.CurrentRequest.Url.ToString());
        // Try SQL Server for a new session ID...
        // create a new sessionID unless
        // overRideSessionID = True
        if (!_overRideInstanceID)
        {
          int parsedValue;
          // "InstanceID=3" gives 3, while a missing or non-numeric value such as "abc" gives 0.
          bool success = int.TryParse(CurrentRequest.QueryString[QUERY_STRING_INSTANCE_ID], out parsedValue);
          this._instanceId = success ? parsedValue : 0;
        }
        cookie = this.CurrentRequest.Cookies[COOKIE_WEB_STATE];
        appcn = this.CurrentRequest.Cookies[COOKIE_APPCN];
        // With an overridden session ID neither cookie is read, so _appCN keeps the value it
        // already had, which is empty unless set.
        if ((!this._overRideSessionID))
        {
          if ((cookie == null))
          {
            this._sessionId = this.GenerateSessionID();
          }
          else
          {
            // The cookie value is URL-decoded and must look like a GUID, otherwise the constructor
            // throws.
            this._sessionId = System.Web.HttpUtility.UrlDecode(cookie.Value);
            if (!IsGUID(this._sessionId))
            {
              throw new Exception("Webstate cookie has invalid value for SessionID.");
            }
          }

          if ((appcn == null))
          {
            this._appCN = string.Empty;
          }
          else
          {
            this._appCN = System.Web.HttpUtility.UrlDecode(appcn.Value);
          }
        }

        // Runs on every construction in web context, including overridden IDs, so the response
        // then carries whichever session ID this instance uses.
        this.SetWebStateCookie(this._sessionId);
      }
      else
      {
        // Not running as web site
        if ((!this._overRideInstanceID))
        {
          // Outside a request there is no query string, so the instance ID is 0 unless a
          // constructor supplied one.
          this._instanceId = 0;
        }
        if ((!this._overRideSessionID))
        {
          this._sessionId = this.GenerateSessionID();
        }
        if ((this._appCN == null))
        {
          this._appCN = string.Empty;
        }
      }
    }

    private void SetWebStateCookie(string cookieValue)
    {
      HttpCookie cookie = null;
      string cookiePath = "/";
      StringBuilder cookieDomain = new StringBuilder(this.CurrentRequest.Url.ToString());

      // we have to remove the HTTP:// or HTTPS:// prefix from the referringUrl...

      cookieDomain.Replace("http://", "");
      cookieDomain.Replace("https://", "");

      // ... we have to remove everything behind the TLD in the referringUrl,
      // but remove all trailing "/components/Default(.aspx)" statements from the referringUrl

      cookieDomain.Replace(this.CurrentRequest.RawUrl.ToString(), "");
      // Whatever remains from the first '/' onward is cut off, in case RawUrl did not match the
      // URL text exactly.
      if (cookieDomain.ToString().IndexOf("/") > 0)
        cookieDomain.Remove(cookieDomain.ToString().IndexOf("/"), (cookieDomain.ToString().Length - cookieDomain.ToString().IndexOf("/")));

      // we have to remove all port statements trailing the domain portion of the referringUrl

      cookieDomain = new StringBuilder(StripTrailingPortNumber(cookieDomain.ToString()));

      // ... and finally, we need to move up the domain tree if there are more than 2 dots
      // until we only have one dot left. Example: www.sub.example.com
      // becomes example.com

      while (!cookieDomain.ToString().IndexOf(".").Equals(cookieDomain.ToString().LastIndexOf(".")))
      {
        if ((cookieDomain.ToString().IndexOf(".")).ToString().Equals("-1"))
        {
          break;
        }
        // Each pass drops the leftmost label and its dot. The loop ends when one dot remains, or
        // none, because IndexOf and LastIndexOf then agree.
        cookieDomain.Remove(0, cookieDomain.ToString().IndexOf(".") + 1);
      }

      // An empty value writes no cookie at all.
      if ((cookieValue.Length > 0))
      {
        // Reuses the incoming cookie object when the browser sent one, otherwise creates a new
        // one.
        if ((this.CurrentRequest.Cookies[COOKIE_WEB_STATE] == null))
        {
          // Create a new cookie, passing the name into the constructor
          cookie = new HttpCookie(COOKIE_WEB_STATE);
        }
        else
        {
          cookie = this.CurrentRequest.Cookies[COOKIE_WEB_STATE];
        }
        // No Expires is set, so the browser treats this as a session cookie.
        cookie.Value = cookieValue;

        // Path "/" and Domain are set only when the derived host contains a dot. A single-label
        // host such as "localhost" gets a host-only cookie with the default path.
        if (!cookieDomain.ToString().IndexOf(".").ToString().Equals("-1"))
        {
          if ((cookiePath.Length > 0))
            cookie.Path = cookiePath;
          if ((cookieDomain.Length > 0))
            cookie.Domain = StripTrailingPortNumber(cookieDomain.ToString());
        }

        // Add the cookie

        if ((this.CurrentResponse != null))
        {
          // Add when the response has no WebState cookie yet, otherwise Set replaces it, so only
          // one is sent.
          if ((this.CurrentResponse.Cookies[COOKIE_WEB_STATE] == null))
          {
            this.CurrentResponse.Cookies.Add(cookie);
          }
          else
          {
            this.CurrentResponse.Cookies.Set(cookie);
          }
        }
      }
    }

    /// <summary>
    /// Cuts at the last colon, so "a.b.c:8080" becomes "a.b.c". Text without a colon is returned
    /// unchanged, and null is returned as null.
    /// </summary>
    private string StripTrailingPortNumber(string s)
    {
      if ((s == null))
        return s;

      // The index is held as a double, compared with -1d, and cast back to int for Substring.
      double intPort = (double)(s.LastIndexOf(":"));
      //e.g., "www.example.com:1234" 
      if ((-1d).Equals(intPort))
      {
        return s;
      }
      return s.Substring(0, (int)intPort);
    }

    /// <summary>
    /// Must follow every DOM edit, because SetProviderInfo and later cache hits use the cached
    /// text, not the DOM.
    /// </summary>
    private void UpdateXml(string container)
    {
      this._xmlData = this._xmlDoc.InnerXml;
      this._contXml[container] = this._xmlData;
    }

    private string GenerateSessionID()
    {
      string sessionID = null;
      {
        // Each row of this parameter array is name, SqlDbType, size (null when none) and value,
        // and the same layout is used for every stored procedure call in the class.
        object[,] parms = new object[1, 4];
        parms[0, 0] = "@USER";
        parms[0, 1] = SqlDbType.VarChar;
        parms[0, 2] = 50;
        parms[0, 3] = this.CurrentUser;

        using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
        {
          // The ID is generated by the database for the current user, and the "SESSIONID" column
          // is returned. There is no retry, so a failure propagates out of the constructor.
          sessionID = da.ExecQuery(_connectionString, GetProcName("GenerateSessionID"), parms, "SESSIONID");
        }
      }
      Trace.WriteLineIf(this._tracingEnabled, "[Private] SessionId: " + sessionID, "GenerateSessionID");

      return sessionID;
    }

    /// <summary>
    /// Keeps exactly one container parsed in _xmlDoc. Switching containers reparses from the cache
    /// or the database, and a repeat call for the current container does nothing.
    /// </summary>
    private void LoadContainerIntoDOM(string container)
    {
      // put container in local memory only if not already in memory
      if (container.Equals(this._containerInDom))
        return;

      // Cache hit: the DOM is rebuilt from cached text without a database call, so unsaved
      // attribute edits are kept.
      if (this._contXml.ContainsKey(container))
      {
        this._xmlData = this._contXml[container].ToString();
        this._xmlDoc.PreserveWhitespace = true;
        this._xmlDoc.LoadXml(this._xmlData);
        this._containerInDom = container;
      }
      else
      {
        object[,] parms = new object[3, 4];
        parms[0, 0] = "@SESSIONID";
        parms[0, 1] = SqlDbType.VarChar;
        parms[0, 2] = 50;
        parms[0, 3] = this._sessionId;
        parms[1, 0] = "@SESSIONVALNAME";
        parms[1, 1] = SqlDbType.VarChar;
        // LockTimeout doubles as the 100-character size of the container-name parameter.
        parms[1, 2] = LockTimeout;
        parms[1, 3] = container;
        parms[2, 0] = "@INSTANCE";
        parms[2, 1] = SqlDbType.Int;
        parms[2, 2] = null;
        parms[2, 3] = this._instanceId;

        Exception re = null;
        using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
        {
          // Worked flow: if attempt 1 throws a retryable error, it is wrapped as "Retry #1" and
          // attempt 2 runs. If attempt 2 succeeds, re is cleared; if it fails retryably, it is
          // wrapped as "Retry #2" and thrown after the loop.
          for (int retry = 1; retry <= RETRY_MAX; retry++)
          {
            try
            {
              this._xmlData = da.ExecQuery(this._connectionString, GetProcName("GetState"), parms, "SESSIONVALDATA");
              re = null;
              break;
            }
            catch (Exception e)
            {
              // The assignment inside the call keeps the raw exception in re, so a non-retryable
              // error leaves the loop and is thrown unwrapped.
              if (!IsThisAnErrorWhereWeCanRetry(re = e))
                break;
              re = new Exception("Webstate LoadContainerIntoDOM Retry #" + retry, e);
            }
          }
        }// using
        if ((re != null))
          throw re;
        // A null or empty result becomes the empty root, and from then on the container is cached
        // even though the database had nothing.
        if (string.IsNullOrEmpty(this._xmlData))
          this._xmlData = EmptySessionData;
        this._xmlDoc.PreserveWhitespace = true;
        this._xmlDoc.LoadXml(this._xmlData);
        this._containerInDom = container;
        // Add cannot hit a duplicate here, because this branch runs only when the key is absent.
        this._contXml.Add(container, this._xmlData);
      }
    }

    /// <summary>
    /// '&amp;' is replaced first so the entities added afterwards are not escaped again;
    /// "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". The result is assigned to InnerText, which
    /// the DOM escapes once more when serialized.
    /// </summary>
    public string XMLSafe(string xmlValue)
    {
      xmlValue = xmlValue.Replace("&", "&amp;");
      xmlValue = xmlValue.Replace("\"", "&quot;");
      xmlValue = xmlValue.Replace("<", "&lt;");
      xmlValue = xmlValue.Replace(">", "&gt;");
      xmlValue = xmlValue.Replace("'", "&apos;");
      return xmlValue;
    }

    /// <summary>
    /// "&amp;amp;" is restored last so "&amp;amp;lt;" becomes "&amp;lt;" rather than "&lt;". The
    /// method also restores "&amp;CDataEnd;" from CDataSafe values.
    /// </summary>
    public string UnSafeXML(string xmlValue)
    {
      xmlValue = xmlValue.Replace("&quot;", "\"");
      xmlValue = xmlValue.Replace("&lt;", "<");
      xmlValue = xmlValue.Replace("&gt;", ">");
      xmlValue = xmlValue.Replace("&apos;", "'");
      xmlValue = xmlValue.Replace("&CDataEnd;", "]]>");
      xmlValue = xmlValue.Replace("&amp;", "&");
      return xmlValue;
    }

    /// <summary>
    /// A literal "]]&gt;" would close the CDATA section early, so "a]]&gt;b" is stored as
    /// "a&amp;CDataEnd;b". Only the apostrophe and that sequence are replaced.
    /// </summary>
    private string CDataSafe(string CDataValue)
    {
      StringBuilder CDataValueSB = new StringBuilder(CDataValue);
      CDataValueSB.Replace("'", "&apos;");
      CDataValueSB.Replace("]]>", "&CDataEnd;");
      return CDataValueSB.ToString();
    }

    /// <summary>
    /// Reverses CDataSafe for values read back from a CDATA section.
    /// </summary>
    private string UnSafeCData(string CDataValue)
    {
      StringBuilder CDataValueSB = new StringBuilder(CDataValue);
      CDataValueSB.Replace("&apos;", "'");
      CDataValueSB.Replace("&CDataEnd;", "]]>");
      return CDataValueSB.ToString();
    }

    /// <summary>
    /// Trace helper: null or empty gives "Null or Empty", and a 250-character value gives its first
    /// 100 characters plus "...".
    /// </summary>
    private string getValue(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        return "Null or Empty";
      }
      else if (value.Length <= LockTimeout)
      {
        return value;
      }
      else
      {
        return value.Substring(0, LockTimeout) + "...";
      }
    }
    #endregion

    #region "  Serialize Functions "
    /// <summary>
    /// The MemoryStream is rewound to 0 so ReadToEnd reads the whole SOAP envelope from the start.
    /// </summary>
    private string SoapSerialize(object obj)
    {
      Stream stream = new MemoryStream();
      SoapFormatter ser = new SoapFormatter();
      ser.Serialize(stream, obj);
      stream.Position = 0;
      StreamReader strData = new StreamReader(stream);
      return strData.ReadToEnd();
    }

    /// <summary>
    /// The string is turned into UTF-8 bytes for the formatter to read.
    /// </summary>
    private object SoapDeserialize(string strXmlObject)
    {
      UTF8Encoding encoding = null;

      encoding = new UTF8Encoding();
      byte[] arrByteData = encoding.GetBytes(strXmlObject);
      Stream stream = new MemoryStream(arrByteData);
      SoapFormatter ser = new SoapFormatter();
      return ser.Deserialize(stream);
    }

    /// <summary>
    /// Base64 makes the binary form fit a text column; for example, 3 bytes become 4 characters.
    /// </summary>
    private string BinarySerialize(object obj)
    {

      BinaryFormatter bf = new BinaryFormatter();
      var memStream = new MemoryStream();
      bf.Serialize(memStream, obj);

      return Convert.ToBase64String(memStream.ToArray());
    }

    /// <summary>
    /// Null or empty text gives null, and text that is not valid Base64 makes FromBase64String
    /// throw FormatException.
    /// </summary>
    private object BinaryDeserialize(string strXmlObject)
    {
      byte[] arrByteData = null;
      if (!string.IsNullOrEmpty(strXmlObject))
      {
        arrByteData = Convert.FromBase64String(strXmlObject);
        Stream stream = new MemoryStream(arrByteData);
        BinaryFormatter ser = new BinaryFormatter();
        return ser.Deserialize(stream);
      }
      else
      {
        return null;
      }
    }

    private string XMLSerialize(object obj)
    {
      // The empty prefix-to-namespace mapping keeps XmlSerializer from adding xmlns:xsi and
      // xmlns:xsd to the root.
      XmlSerializer x = new XmlSerializer(obj.GetType());
      StringWriter sw = new StringWriter();
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      ns.Add("", "");
      x.Serialize(sw, obj, ns);
      sw.Close();
      // Trace: "<?xml ...?>\r\n<Cart>\r\n  <Id>1</Id>\r\n</Cart>" loses everything up to the first
      // '>', then its newlines, then ">  ", giving "<Cart><Id>1</Id></Cart>".
      return sw.ToString().Substring(sw.ToString().IndexOf(">") + 1).ToString().Replace(Environment.NewLine, "").ToString().Replace(">  ", ">");
    }

    private object XMLDeserialize(string strXmlObject, Type objType)
    {
      // The caller supplies the target type, because the stored text carries no type information.
      XmlSerializer x = new XmlSerializer(objType);
      StringReader sr = new StringReader(strXmlObject);
      return x.Deserialize(sr);
    }
    #endregion

    /// <summary>
    /// Runs inline SQL against the sessions table through ExecQuery with a parameter, not a stored
    /// procedure. A null user is sent as an empty string.
    /// </summary>
    private string[] GetSessionsForUser(string user)
    {
      string[] RetSessions = new string[] { };
      string query = string.Empty;

      query = query + "select sessionid from sessions" + Environment.NewLine;
      query = query + "where sessionuser = @user";

      RetSessions = this.ExecQuery(this._connectionString, query, "sessionid", new SqlParameter("@user", user ?? string.Empty));
      return RetSessions;
    }

    private string[] GetSessionsForUser()
    {
      // currentuser
      string user = this.CurrentUser;
      return this.GetSessionsForUser(user);
    }

    /// <summary>
    /// Uses SqlConnection with connStr directly, not the credential-aware data access used
    /// elsewhere. Reader and connection are closed in the finally block even when the query throws.
    /// </summary>
    private string[] ExecQuery(string connStr, string query, string col, params SqlParameter[] parameters)
    {
      string[] retStr = new string[] { };

      SqlConnection con = new SqlConnection(connStr);
      SqlCommand cmd = new SqlCommand(query, con);
      cmd.CommandType = CommandType.Text;
      if (parameters != null)
        cmd.Parameters.AddRange(parameters);
      SqlDataReader dr = null;

      try
      {
        con.Open();
        dr = cmd.ExecuteReader();
        ArrayList aList = new ArrayList();

        while (dr.Read())
        {
          // Convert.ToString turns DBNull into an empty string, so null columns come back as "".
          string value = Convert.ToString(dr[col]);
          aList.Add(value);
        }
        // The array is sized to the row count, so no rows give an empty array, not null.
        Array.Resize(ref retStr, aList.Count);
        aList.CopyTo(retStr);
      }
      finally
      {
        if (dr != null)
        {
          dr.Close();
        }
        if (con != null)
        {
          con.Close();
        }
        cmd.Dispose();
        con.Dispose();
      }
      return retStr;
    }

    private Boolean DoesSpSetState2Exist(string connectionString)
    {
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        object[,] parms = new object[1, 4];
        parms[0, 0] = "@sp_name";
        parms[0, 1] = SqlDbType.NVarChar;
        parms[0, 2] = 390;
        parms[0, 3] = "sp_SetState2";
        // sp_stored_procedures filters by the given name, and any returned row means the procedure
        // exists.
        var r = da.ExecQuery(connectionString, "sp_stored_procedures", parms, "procedure_name");
        return (r.Length > 0);

      }
    }

    private DataSet getWebStateStats(string connectionString)
    {
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        // The procedure name is fixed and not passed through GetProcName, so the WSProcPrefix
        // setting has no effect here.
        return da.ExecQueryDataSet(connectionString, "" + "proc_GetStatistics", null);
      }
    }

    private DataSet GetBlockingQueries(string connectionString, int blockingTimeLimitBeforeFailureInSeconds)
    {
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        object[,] parms = new object[1, 4];
        parms[0, 0] = "@waitTimeInSeconds";
        parms[0, 1] = SqlDbType.Int;
        parms[0, 2] = null;
        parms[0, 3] = blockingTimeLimitBeforeFailureInSeconds;

        // Also uses a fixed "proc_" name. The wait limit is an Int parameter with no size.
        return da.ExecQueryDataSet(connectionString, "proc_GetBlockingQueries", parms);
      }
    }

    #region "  SetProviderInfo Functions "

    /// <summary>
    /// Writes the cached XML of one container to the database. Attribute-level SetState changes
    /// reach the database only through this method.
    /// </summary>
    public void SetProviderInfo(string container)
    {
      container = this._appCN + container;
      Trace.WriteLineIf(this._tracingEnabled, "[Container: " + container + "]", "SetProviderInfo");

      // A container this instance never loaded or edited is not in the cache, and the method
      // returns without writing.
      if (this._contXml.ContainsKey(container))
      {
        this._xmlData = this._contXml[container].ToString();
      }
      else
      {
        return;
      }

      object[,] parms = new object[5, 4];
      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@SESSIONVALNAME";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = LockTimeout;
      parms[1, 3] = container;
      parms[2, 0] = "@SESSIONDATA";
      parms[2, 1] = SqlDbType.VarChar;
      // The size is the exact text length; for example, an empty container
      // "<SessionData></SessionData>" gives 27.
      parms[2, 2] = this._xmlData.Length;
      parms[2, 3] = this._xmlData;
      parms[3, 0] = "@INSTANCE";
      parms[3, 1] = SqlDbType.Int;
      parms[3, 2] = null;
      parms[3, 3] = this._instanceId;
      parms[4, 0] = "@USER";
      parms[4, 1] = SqlDbType.VarChar;
      parms[4, 2] = 50;
      parms[4, 3] = this.CurrentUser;

      Exception re = null;
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        for (int retry = 1; retry <= RETRY_MAX; retry++)
        {
          try
          {
            // GetProcName maps this to "proc_SetState", or to "sp_SetState2" with the "sp_"
            // prefix. The cache is left as it is after the write.
            da.ExecNonQuery(this._connectionString, GetProcName("SetState"), parms);
            re = null;
            break;
          }
          catch (Exception e)
          {
            if (!IsThisAnErrorWhereWeCanRetry(re = e))
              break;
            re = new Exception("Webstate SetProviderInfo Retry #" + retry, e);
          }
        }
      }
      if ((re != null))
        throw re;
    }

    #endregion

    #region "  SetState Functions "

    /// <summary>
    /// Changes only the in-memory container; SetProviderInfo must be called to store it. A null or
    /// empty value removes the attribute.
    /// </summary>
    public void SetState(string container, string attrib, string value)
    {
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "][Attrib: " + attrib + "][Value: " + getValue(value) + "]", "SetState");

      string xpath = null;
      XmlNode newElem = null;
      XmlNode eleToDelete = null;
      XmlNodeList nodeList = null;

      container = this._appCN + container;
      this.LoadContainerIntoDOM(container);
      // The attribute name is uppercased, so "email" is the element EMAIL. GetElementsByTagName
      // finds it anywhere in the document, and the first match is updated.
      nodeList = this._xmlDoc.GetElementsByTagName(attrib.ToUpper());

      if (!string.IsNullOrEmpty(value))
      {
        if (nodeList.Count == 0)
        {
          // A new element goes at the end of the root, with its text escaped by XMLSafe and again
          // by the DOM.
          newElem = this._xmlDoc.CreateNode(XmlNodeType.Element, attrib.ToUpper(), null);
          newElem.InnerText = this.XMLSafe(value);
          this._xmlDoc.DocumentElement.AppendChild(newElem);
        }
        else
        {
          nodeList.Item(0).InnerText = this.XMLSafe(value);
        }
      }
      else
      {
        // Removal uses an XPath that matches the element only as a direct child of a SessionData
        // element.
        xpath = "//SessionData/" + attrib.ToUpper();
        eleToDelete = this._xmlDoc.DocumentElement.SelectSingleNode(xpath);
        if (eleToDelete != null)
        {
          eleToDelete.ParentNode.RemoveChild(eleToDelete);
        }
      }
      this.UpdateXml(container);
    }

    /// <summary>
    /// Serializes the object and writes it straight to the database. _contXml and _xmlDoc are not
    /// touched, so a later SetProviderInfo for the same container writes the cached text over this
    /// value.
    /// </summary>
    public void SetState(string container, object obj, SerializationType enc)
    {
      string value = string.Empty;
      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "][Object]" + "[SerializationType: " + enc.ToString() + "]", "SetState");
      // A SerializationType not handled here leaves value empty, and an empty string is stored.
      switch (enc)
      {
        case SerializationType.Xml:
          value = this.XMLSerialize(obj);
          break;
        case SerializationType.Soap:
          value = this.SoapSerialize(obj);
          break;

        case SerializationType.Binary:
          value = this.BinarySerialize(obj);
          break;
      }

      object[,] parms = new object[5, 4];
      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@SESSIONVALNAME";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = LockTimeout;
      parms[1, 3] = container;
      parms[2, 0] = "@SESSIONDATA";
      parms[2, 1] = SqlDbType.VarChar;
      parms[2, 2] = null;
      parms[2, 3] = value;
      parms[3, 0] = "@INSTANCE";
      parms[3, 1] = SqlDbType.Int;
      parms[3, 2] = null;
      parms[3, 3] = this._instanceId;
      parms[4, 0] = "@USER";
      parms[4, 1] = SqlDbType.VarChar;
      parms[4, 2] = 50;
      parms[4, 3] = this.CurrentUser;

      Exception re = null;
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        for (int retry = 1; retry <= RETRY_MAX; retry++)
        {
          try
          {
            da.ExecNonQuery(this._connectionString, GetProcName("SetState"), parms);
            re = null;
            break;
          }
          catch (Exception e)
          {
            if (!IsThisAnErrorWhereWeCanRetry(re = e))
              break;
            re = new Exception("Webstate SetState(3) Retry #" + retry, e);
          }
        }
      }
      if ((re != null))
        throw re;
    }

    /// <summary>
    /// Stores the value as a CDATA section rather than escaped text. A null value returns before
    /// anything is loaded, and an empty value removes the attribute.
    /// </summary>
    public void SetState(string container, string attrib, string value, DataType type)
    {
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "][Attr: " + attrib + "][Value: " + getValue(value) + "][DataType]", "SetState");
      string xpath = null;
      XmlNode eleToDelete = null;
      XmlNodeList nodeList = null;

      if (value == null)
        return;
      container = this._appCN + container;
      this.LoadContainerIntoDOM(container);
      nodeList = this._xmlDoc.GetElementsByTagName(attrib.ToUpper());
      XmlNode newElem = null;
      XmlNode cData = null;

      if (!string.IsNullOrEmpty(value))
      {
        if (nodeList.Count == 0)
        {
          newElem = this._xmlDoc.CreateElement(attrib.ToUpper());
          cData = this._xmlDoc.CreateCDataSection(CDataSafe(value));
          newElem.AppendChild(cData);
          this._xmlDoc.DocumentElement.AppendChild(newElem);
        }
        else
        {
          // An existing element is removed and a new CDATA element is appended, so the attribute
          // moves to the last position in the container.
          xpath = "//SessionData/" + attrib.ToUpper();
          eleToDelete = this._xmlDoc.DocumentElement.SelectSingleNode(xpath);
          if (eleToDelete != null)
          {
            eleToDelete.ParentNode.RemoveChild(eleToDelete);
            newElem = this._xmlDoc.CreateElement(attrib.ToUpper());
            cData = this._xmlDoc.CreateCDataSection(CDataSafe(value));
            newElem.AppendChild(cData);
            this._xmlDoc.DocumentElement.AppendChild(newElem);
          }
        }
      }
      else
      {
        xpath = "//SessionData/" + attrib.ToUpper();
        eleToDelete = this._xmlDoc.DocumentElement.SelectSingleNode(xpath);
        if (eleToDelete != null)
        {
          eleToDelete.ParentNode.RemoveChild(eleToDelete);
        }
      }
      this.UpdateXml(container);
    }

    /// <summary>
    /// Applies each pair like the three-argument SetState. Every key must be a string, because the
    /// foreach casts each one.
    /// </summary>
    public void SetState(string container, Hashtable NameValuePairs)
    {
      XmlNode newElem = null;
      XmlNode eleToDelete = null;
      XmlNodeList nodeList = null;

      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "][Hashtable]", "SetState");

      this.LoadContainerIntoDOM(container);
      string nodeName = null;
      string nodeValue = null;
      foreach (string key in NameValuePairs.Keys)
      {
        nodeName = key;
        // Convert.ToString turns null into "", which removes the element, while a value such as 5
        // is stored as "5".
        nodeValue = Convert.ToString(NameValuePairs[nodeName]);

        nodeList = this._xmlDoc.GetElementsByTagName(nodeName.ToUpper());
        if (!string.IsNullOrEmpty(nodeValue))
        {
          if (nodeList.Count == 0)
          {
            newElem = this._xmlDoc.CreateNode(XmlNodeType.Element, nodeName.ToUpper(), null);
            newElem.InnerText = this.XMLSafe(nodeValue);
            this._xmlDoc.DocumentElement.AppendChild(newElem);
          }
          else
          {
            nodeList.Item(0).InnerText = this.XMLSafe(nodeValue);
          }
        }
        else
        {
          string xpath = "//SessionData/" + nodeName.ToUpper();
          eleToDelete = this._xmlDoc.DocumentElement.SelectSingleNode(xpath);
          if (eleToDelete != null)
          {
            eleToDelete.ParentNode.RemoveChild(eleToDelete);
          }
        }
        // The cache is updated after each key, so it stays current up to the last pair applied.
        this.UpdateXml(container);
      }
    }
    #endregion

    #region "  Get Functions "
    public string[] GetSessionContainers()
    {
      // Defaults to listing only containers of the current application prefix.
      return GetSessionContainers(true);
    }
    public string[] GetSessionContainers(bool CurrentAppOnly)
    {
      string[] x = null;

      // With no application prefix, filtering is turned off and every name is returned as stored.
      if (this._appCN.Length == 0)
      {
        CurrentAppOnly = false;
      }

      {
        string procname = GetProcName("GetSessionContainers");
        object[,] parms = new object[2, 4];
        parms[0, 0] = "@SESSIONID";
        parms[0, 1] = SqlDbType.VarChar;
        parms[0, 2] = 50;
        parms[0, 3] = this._sessionId;
        parms[1, 0] = "@INSTANCE";
        parms[1, 1] = SqlDbType.Int;
        parms[1, 2] = null;
        parms[1, 3] = this._instanceId;

        using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
        {
          // Returns the container names stored for this session and instance.
          x = da.ExecQueryStringArray(this._connectionString, procname, parms);
        }

        // Two passes over the names: count the matches, then copy them without the prefix. With
        // AppCN "HR", ["HRProfile","Cart","HRPrefs"] gives ["Profile","Prefs"].
        if (CurrentAppOnly)
        {
          int itmp = 0;
          int itmp2 = 0;
          itmp = x.GetLowerBound(0);
          for (; itmp <= x.GetUpperBound(0); ++itmp)
          {
            if (x[itmp].StartsWith(this._appCN))
              ++itmp2;
          }
          string[] xx = new string[itmp2];

          if ((itmp2 > 0))
          {
            itmp2 = 0;

            itmp = x.GetLowerBound(0);
            for (; itmp <= x.GetUpperBound(0); ++itmp)
            {
              if (x[itmp].StartsWith(this._appCN))
              {
                xx[itmp2] = x[itmp].Substring(this._appCN.Length);
                ++itmp2;
              }
            }
          }
          return xx;
        }
        else
        {
          return x;
        }
      }
    }

    /// <summary>
    /// Returns every attribute of one container as uppercase name to unescaped text. Any exception,
    /// including a duplicate element name rejected by Hashtable.Add, gives null instead.
    /// </summary>
    public Hashtable GetContainer(string container)
    {
      Hashtable retHash = new Hashtable();
      try
      {
        container = this._appCN + container;
        this.LoadContainerIntoDOM(container);
        if ((this._xmlDoc.HasChildNodes))
        {
          // The document's first child is taken as the SessionData root, and its children are the
          // attributes.
          XmlNode node = this._xmlDoc.FirstChild;
          if ((node.HasChildNodes))
          {
            node = node.FirstChild;
            while (!(node == null))
            {
              retHash.Add(node.Name, this.UnSafeXML(node.InnerText));
              node = node.NextSibling;
            }
          }
        }
      }
      catch
      {
        retHash = null;
      }
      return retHash;
    }

    /// <summary>
    /// Reads the whole container XML from the database, bypassing the cache and DOM, but it
    /// overwrites the shared _xmlData.
    /// </summary>
    public string GetState(string container)
    {
      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "]", "GetState");

      object[,] parms = new object[3, 4];
      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@SESSIONVALNAME";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = LockTimeout;
      parms[1, 3] = container;
      parms[2, 0] = "@INSTANCE";
      parms[2, 1] = SqlDbType.Int;
      parms[2, 2] = null;
      parms[2, 3] = this._instanceId;

      Exception re = null;
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        for (int retry = 1; retry <= RETRY_MAX; retry++)
        {
          try
          {
            this._xmlData = da.ExecQuery(this._connectionString, GetProcName("GetState"), parms, "SESSIONVALDATA");
            re = null;
            break;
          }
          catch (Exception e)
          {
            if (!IsThisAnErrorWhereWeCanRetry(re = e))
              break;
            re = new Exception("Webstate GetState(1) Retry #" + retry, e);
          }
        }
      }
      if ((re != null))
        throw re;

      // A container missing from the database comes back as a SessionData document with an ERROR
      // element naming it.
      if (string.IsNullOrEmpty(this._xmlData))
        this._xmlData = "<SessionData><ERROR>" + container + " Container Not Found</ERROR></SessionData>";
      // UnSafeXML runs over the whole document text, so entities inside element values are turned
      // back into their characters.
      string tmpReturnValue = this.UnSafeXML(this._xmlData);
      Trace.WriteLineIf(_tracingEnabled, "Value Returned: " + getValue(tmpReturnValue), "GetState");
      return tmpReturnValue;
    }

    /// <summary>
    /// Reads one attribute from the cached or freshly loaded container and returns "" when it is
    /// absent or has no content.
    /// </summary>
    public string GetState(string container, string attrib)
    {
      XmlNodeList elemCollection = null;

      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "][Attr: " + attrib + "]", "GetState");

      this.LoadContainerIntoDOM(container);
      // Compares the shared _xmlData; if the container was already in the DOM, this is the value
      // the last load, update or direct read left there.
      if (!(this._xmlData == EmptySessionData))
      {
        elemCollection = this._xmlDoc.GetElementsByTagName(attrib.ToUpper());
        if (elemCollection.Count > 0 && elemCollection.Item(0) != null && elemCollection.Item(0).FirstChild != null)
        {
          // A CDATA first child marks a value written by the DataType overload, which is decoded
          // with UnSafeCData; other values go through UnSafeXML.
          if (elemCollection.Item(0).FirstChild.GetType().ToString() == "System.Xml.XmlCDataSection")
          {
            string tempReturnValue = this.UnSafeCData(elemCollection.Item(0).InnerText);
            Trace.WriteLineIf(_tracingEnabled, "Value Returned: " + getValue(tempReturnValue), "GetState");
            return tempReturnValue;
          }
          else
          {
            string tempReturnValue = this.UnSafeXML(elemCollection.Item(0).InnerText);
            Trace.WriteLineIf(_tracingEnabled, "Value Returned: " + tempReturnValue, "GetState");
            return tempReturnValue;
          }
        }
        Trace.WriteLineIf(_tracingEnabled, "GetState returned an empty string", "GetState");
        return string.Empty;
      }
      else
      {
        Trace.WriteLineIf(_tracingEnabled, "GetState returned an empty string", "GetState");
        return string.Empty;
      }
    }

    /// <summary>
    /// obj only supplies the target type for XML deserialization; SOAP and binary text carry their
    /// own type.
    /// </summary>
    public object GetState(string container, object obj, SerializationType enc)
    {
      string xmlData = null;
      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "]" + "[Object]" + "[SerializationType: " + enc.ToString() + "]", "GetState");
      object[,] parms = new object[3, 4];
      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@SESSIONVALNAME";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = LockTimeout;
      parms[1, 3] = container;
      parms[2, 0] = "@INSTANCE";
      parms[2, 1] = SqlDbType.Int;
      parms[2, 2] = null;
      parms[2, 3] = this._instanceId;

      Exception re = null;
      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        for (int retry = 1; retry <= RETRY_MAX; retry++)
        {
          try
          {
            xmlData = da.ExecQuery(this._connectionString, GetProcName("GetState"), parms, "SESSIONVALDATA");
            re = null;
            break;
          }
          catch (Exception e)
          {
            if (!IsThisAnErrorWhereWeCanRetry(re = e))
              break;
            re = new Exception("Webstate GetState(3) Retry #" + retry, e);
          }
        }
      }
      if ((re != null))
        throw re;
      // A null result means nothing was stored, and null is returned without deserializing.
      if (xmlData == null)
      {
        return null;
      }
      else
      {
        switch (enc)
        {
          case SerializationType.Xml:
            Trace.WriteLineIf(_tracingEnabled, "GetState returned an xml serialized object", "GetState");
            return this.XMLDeserialize(xmlData, obj.GetType());
          case SerializationType.Soap:
            Trace.WriteLineIf(_tracingEnabled, "GetState returned a soap serialized  object", "GetState");
            return this.SoapDeserialize(xmlData);
          case SerializationType.Binary:
            Trace.WriteLineIf(_tracingEnabled, "GetState returned a binary serialized object", "GetState");
            return this.BinaryDeserialize(xmlData);
          // A SerializationType not handled here returns null.
          default:
            return null;
        }
      }
    }
    #endregion

    #region "  Enhanced Methods "
    public void DupContainer(string container)
    {
      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "]", "DupContainer");

      object[,] parms = new object[4, 4];
      parms[0, 0] = "@ORIGSESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@NEWSESSIONID";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = 50;
      parms[1, 3] = this._sessionId;
      parms[2, 0] = "@CONTAINER";
      parms[2, 1] = SqlDbType.VarChar;
      parms[2, 2] = LockTimeout;
      parms[2, 3] = container;
      parms[3, 0] = "@NEWINSTANCE";
      parms[3, 1] = SqlDbType.Int;
      parms[3, 2] = null;
      parms[3, 3] = this._instanceId;

      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        da.ExecNonQuery(this._connectionString, GetProcName("GetOrigDataCont"), parms);
      }
    }

    public void RemoveAttribute(string container, string attrib)
    {
      string value = string.Empty;
      // An empty value makes SetState remove the element. The change stays in memory until
      // SetProviderInfo.
      this.SetState(container, attrib.ToUpper(CultureInfo.InvariantCulture), value);
    }

    /// <summary>
    /// Deletes the container in the database, then resets any cached copy to the empty root so
    /// later reads in this instance see it empty.
    /// </summary>
    public void DeleteProviderInfo(string container)
    {
      container = this._appCN + container;
      Trace.WriteLineIf(_tracingEnabled, "[Container: " + container + "]", "DeleteProviderInfo");

      object[,] parms = new object[3, 4];
      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@SESSIONVALNAME";
      parms[1, 1] = SqlDbType.VarChar;
      parms[1, 2] = LockTimeout;
      parms[1, 3] = container;
      parms[2, 0] = "@INSTANCE";
      parms[2, 1] = SqlDbType.Int;
      parms[2, 2] = null;
      parms[2, 3] = this._instanceId;

      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        da.ExecNonQuery(this._connectionString, GetProcName("DeleteProviderInfo"), parms);
      }

      if (this._contXml.ContainsKey(container))
      {
        this._contXml[container] = EmptySessionData;
        // _containerInDom starts as string.Empty, so Equals is safe even before any container was
        // loaded.
        if (this._containerInDom.Equals(container))
        {
          this._xmlData = EmptySessionData;
          this._xmlDoc.LoadXml(this._xmlData);
        }
      }
    }

    /// <summary>
    /// Constructor for new randomly generated SessionID w/o connectionstring
    /// </summary>
    public WebState()
    {
      // Uses the default connection string, with IDs from cookie and query string, or from the
      // database.
      this.InitWebState();
    }

    /// <summary>
    /// Constructor for overriding randomly generated SessionID
    /// </summary>
    public WebState(Guid overRideSessionID)
    {
      // The flag is set before InitWebState so CheckForIDs keeps this ID; Guid.ToString gives the
      // hyphenated form that IsGUID accepts.
      this._overRideSessionID = true;
      this._sessionId = overRideSessionID.ToString();
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for overriding randomly generated SessionID
    /// w/ instance ID override
    /// </summary>
    public WebState(Guid overRideSessionID, int OverRideInstanceId)
    {
      // Both override flags are set, so CheckForIDs changes neither ID, but a web request still
      // gets the cookie.
      this._overRideSessionID = true;
      this._sessionId = overRideSessionID.ToString();
      this._overRideInstanceID = true;
      this._instanceId = OverRideInstanceId;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for overriding randomly generated SessionID
    /// w/ connection string override
    /// </summary>
    public WebState(Guid overRideSessionID, string connStr)
    {
      this._overRideSessionID = true;
      this._sessionId = overRideSessionID.ToString();
      // The connection string is stored before InitWebState, although with an overridden session
      // ID no session is generated during construction.
      this._connectionString = connStr;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for overriding randomly generated SessionID
    /// w/ connection string & instance ID override
    /// </summary>
    public WebState(Guid overRideSessionID, int OverRideInstanceId, string connStr)
    {
      this._overRideSessionID = true;
      this._sessionId = overRideSessionID.ToString();
      this._overRideInstanceID = true;
      this._instanceId = OverRideInstanceId;
      this._connectionString = connStr;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for new randomly generated SessionID
    /// w/ instance ID override
    /// </summary>
    public WebState(int OverRideInstanceId)
    {
      // Only the instance ID is fixed, and the session still comes from the cookie or the
      // database.
      this._overRideInstanceID = true;
      this._instanceId = OverRideInstanceId;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for new randomly generated SessionID
    /// w/ instance ID & connection string override
    /// </summary>
    public WebState(int OverRideInstanceId, string connStr)
    {
      this._overRideInstanceID = true;
      this._instanceId = OverRideInstanceId;
      this._connectionString = connStr;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for new randomly generated SessionID
    /// w/ connection string override
    /// </summary>
    public WebState(string connStr)
    {
      // The connection string must be set before InitWebState so a generated session ID comes from
      // this database.
      this._connectionString = connStr;
      this.InitWebState();
    }
    /// <summary>
    /// Constructor for new randomly generated SessionID
    /// w/ HTTPRequest & HTTPResponse object override
    /// (setting these explicitly was a workaround for
    /// Session State being loaded only at the AcquireRequestState event,
    /// so the state module loaded in the WebState Dll was NOT being
    /// called before the HTTPHandler and it was not returning the 
    /// most recent session data.)  This also was solving the problem of session data 
    /// not being completely updated between contexts (i.e. the logon page to the welcome page)
    /// </summary>
    private WebState(string connStr, HttpRequest request, HttpResponse response)
    {
      // Storing request and response before InitWebState makes CurrentRequest return them, so the
      // instance runs in web context even without HttpContext.
      this._connectionString = connStr;
      this._request = request;
      this._response = response;
      this.InitWebState();
    }

    private static Object CreateInstance(string connStr, HttpRequest request, HttpResponse response)
    {
      // Returns the instance typed as object through the private constructor.
      return new WebState(connStr, request, response);
    }
    #endregion

    #region "  Stored Procedures 5.4.3 Db Methods"

    /// <summary>
    /// Copies a container from another session and instance into this session under the same
    /// prefixed name, with no retry. Any cached copy of that container in this instance keeps its
    /// old text.
    /// </summary>
    public void DuplicateContainer(Guid SourceSessionID, int InstanceID, string container)
    {
      container = this._appCN + container;
      Trace.WriteLineIf(this._tracingEnabled, "[Guid: " + SourceSessionID + "][InstanceID: " + InstanceID + "][Container: " + container + "]", "DuplicateContainer");

      object[,] parms = new object[4, 4];
      parms[0, 0] = "@SOURCESESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = SourceSessionID.ToString();
      parms[1, 0] = "@INSTANCE";
      parms[1, 1] = SqlDbType.Int;
      parms[1, 2] = null;
      // This is the source instance; the current _instanceId is not sent.
      parms[1, 3] = InstanceID;
      parms[2, 0] = "@SESSIONID";
      parms[2, 1] = SqlDbType.VarChar;
      parms[2, 2] = 50;
      parms[2, 3] = this._sessionId;
      parms[3, 0] = "@SESSIONVALNAME";
      parms[3, 1] = SqlDbType.VarChar;
      parms[3, 2] = LockTimeout;
      parms[3, 3] = container;

      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        da.ExecNonQuery(this._connectionString, GetProcName("CopySession"), parms);
      }
    }

    /// <summary>
    ///   Summary: GetState is very useful in getting a batch
    ///   of objects back from Webstate. objList should
    ///   contain object references and the values
    ///   will be set on return. If successful enc
    ///   will be returned as integer with a 0 or 1
    ///   and the index number will be set with the
    ///   index number of the first object failed to
    ///   set. 
    ///   </summary>
    ///   <param name="enc">Serialization Type</param>
    /// <param name="objList"> ArrayList preloaded with objects
    /// types to populate
    /// </param>

    public ArrayList GetState(ArrayList objList, SerializationType enc)
    {

      // Reads one container per object in a single database call; the containers are named after
      // each object's type.
      Trace.WriteLineIf(_tracingEnabled, "[ArrayList][SerializationType: " + enc.ToString() + "]", "GetState");


      string procname = GetProcName("GetStateOPENXML");
      Hashtable htbl = new Hashtable(objList.Count);
      ArrayList retList = new ArrayList(objList.Count);

      StringBuilder objsb = new StringBuilder(objList.Count);
      StringBuilder sb = new StringBuilder(3);
      string[] arrClassNames = new string[objList.Count];
      string strClass = string.Empty;

      int i = 0;
      //PUT THIS LIST INTO XML
      for (i = 0; i <= (objList.Count - 1); i++)
      {
        strClass = objList[i].GetType().ToString();
        // The name is the prefix plus the type name after its last dot, so type "Shop.Cart" with
        // AppCN "HR" gives "HRCart". Two objects of the same type map to the same container.
        arrClassNames[i] = this._appCN + strClass.Substring(strClass.LastIndexOf(".") + 1);
        // Each entry becomes <I VN="HRCart"/>, and all are wrapped in <R>...</R> for the
        // procedure.
        objsb.Append("<I VN=\"").Append(arrClassNames[i]).Append("\"/>");
      }

      sb.Append("<R>").Append(objsb.ToString()).Append("</R>");


      htbl.Clear();

      object[,] parms = new object[3, 4];

      parms[0, 0] = "@SESSIONID";
      parms[0, 1] = SqlDbType.VarChar;
      parms[0, 2] = 50;
      parms[0, 3] = this._sessionId;
      parms[1, 0] = "@List";
      parms[1, 1] = SqlDbType.VarChar;
      // The request XML is sent as VarChar of size 8000.
      parms[1, 2] = 8000;
      parms[1, 3] = sb.ToString();
      parms[2, 0] = "@INSTANCE";
      parms[2, 1] = SqlDbType.Int;
      parms[2, 2] = null;
      parms[2, 3] = this._instanceId;

      using (IWebStateDataAccess da = WebStateDataAccessFactory.GetDataAccess(CachedCredentials))
      {
        // The result is keyed by container name and replaces the empty table made above.
        htbl = da.ExecQueryOPENXML(this._connectionString, procname, parms);
      }

      // Results follow the order of objList. A missing key becomes "" through Convert.ToString,
      // which BinaryDeserialize turns into null; a SerializationType not handled here returns an
      // empty list.
      switch (enc)
      {
        case SerializationType.Xml:
          for (i = 0; i <= (objList.Count - 1); i++)
          {
            retList.Add(this.XMLDeserialize(Convert.ToString(htbl[arrClassNames[i]]), objList[i].GetType()));
          }

          break;

        case SerializationType.Binary:
          for (i = 0; i <= (objList.Count - 1); i++)
          {
            retList.Add(this.BinaryDeserialize(Convert.ToString(htbl[arrClassNames[i]])));
          }
          break;

        case SerializationType.Soap:
          for (i = 0; i <= (objList.Count - 1); i++)
          {
            retList.Add(this.SoapDeserialize(Convert.ToString(htbl[arrClassNames[i]])));
          }
          break;
      }
      Trace.WriteLineIf(_tracingEnabled, "GetState returned an ArrayList object", "GetState");
      return retList;
    }
    /// <summary>
    /// Decides retries by exception type plus message prefix: a primary-key violation from SQL
    /// Server, or a NullReferenceException with its standard message. Null and every other
    /// exception return false.
    /// </summary>
    private static bool IsThisAnErrorWhereWeCanRetry(Exception e)
    {
      if (e == null)
        return false;
      if (e is SqlException && e.Message.StartsWith("Violation of PRIMARY KEY constraint"))
        return true;

      if (e is NullReferenceException && e.Message.StartsWith("Object reference not set to an instance of an object."))
        return true;

      return false;
    }

    #endregion
  }
}
