/*
 * Collects the script and stylesheet includes requested during one request and turns them into
 * markup, merging URLs that share a location group into a single handler URL such as
 * base?a.js+b.js. Registration stores one row per type and key in a per-instance ScriptFiles
 * table, with a sequence number and a group. A process-wide static ScriptFiles holds URLs that
 * must never be merged. Markup generation selects rows by location, takes their group keys, orders
 * each group's rows and then either lists the URLs separately or joins them. On the handler side,
 * such a key is split back into URLs and each mapped .js or .css file is written to a stream.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.IO;

namespace Midebex.Enterprise.PortalFramework
{
	public class ConsolidatedClientScriptManager
	{
		private HttpContext mCurrentContext;
		/// <summary>
		/// Holds rows requested through this instance only. The property setter replaces null with
		/// an empty ScriptFiles, so the field is never null.
		/// </summary>
		private ScriptFiles mClientScriptIncludesRequested = new ScriptFiles();

		public ConsolidatedClientScriptManager(HttpContext context)
		{
			CurrentContext = context;
		}
	
		/// <summary>
		/// Returns a fresh manager for the given context with an empty request list. Subclasses
		/// override it so that the handler's per-request clone keeps their type.
		/// </summary>
		public virtual ConsolidatedClientScriptManager Clone(HttpContext context)
		{
			return new ConsolidatedClientScriptManager(context);
		}

		public HttpContext CurrentContext
		{
			get {return mCurrentContext;}
			set {mCurrentContext = value;}
		}

		#region Utility to SET Scripts for Consolidation
		/// <summary>
		/// Static, so its exclusion table is shared by every instance and every request. Assigning
		/// null installs an empty ScriptFiles.
		/// </summary>
		private static ScriptFiles _consolidatedScriptFiles = new ScriptFiles();
		public static ScriptFiles ConsolidatedScriptFiles
		{
			get {return _consolidatedScriptFiles;}
			set {_consolidatedScriptFiles = (value == null) ? new ScriptFiles() : value;}
		}

		/// <summary>
		/// Null or empty input does nothing. The exclusion table is locked while rows are added;
		/// null or empty entries are skipped, and a URL already present is not added again, so
		/// adding "a.js" twice leaves one row.
		/// </summary>
		public static void AddScriptsExcludedFromConsolidation(params string[] excludedRelativeUrls)
		{
			excludedRelativeUrls = excludedRelativeUrls == null ? new string[0] : excludedRelativeUrls;
			if (excludedRelativeUrls.Length <= 0) return;

			ScriptFiles.ScriptsExcludedFromConsolidationDataTable excludedScripts = ConsolidatedScriptFiles.ScriptsExcludedFromConsolidation;
			lock (excludedScripts)
			{
				foreach (string item in excludedRelativeUrls)
				{
					string url = (item == null) ? string.Empty : item;
					if (url.Length > 0 && excludedScripts.FindByRelativeUrl(url) == null)
					{
						ScriptFiles.ScriptsExcludedFromConsolidationRow newRow = excludedScripts.NewScriptsExcludedFromConsolidationRow();
						newRow.RelativeUrl = url;
						excludedScripts.AddScriptsExcludedFromConsolidationRow(newRow);
					}
				}
			}
		}
		#endregion

		protected ScriptFiles ClientScriptIncludesRequested
		{
			get {return mClientScriptIncludesRequested;}
			set {mClientScriptIncludesRequested = (value == null) ? new ScriptFiles() : value;}
		}

		public void ClearRegisteredClientScriptIncludes()
		{
			mClientScriptIncludesRequested.ClientScripts.Clear();
		}

		public bool IsClientScriptIncludeRegistered(String key)
		{
			return IsClientScriptIncludeRegisteredImpl(null, key);
		}
			
		public bool IsClientScriptIncludeRegistered(Type type, String key)
		{
			return IsClientScriptIncludeRegisteredImpl(type, key);
		}

		/// <summary>
		/// A row matches on the type's full name (empty for a null type) together with the key
		/// (empty for null). All key-only registrations therefore share the empty type name.
		/// </summary>
		protected virtual bool IsClientScriptIncludeRegisteredImpl(Type type, String key)
		{
			ScriptFiles.ClientScriptsDataTable clientScripts = mClientScriptIncludesRequested.ClientScripts;
			String typeName = (type == null) ? string.Empty : type.FullName;
			key = (key != null) ? key : string.Empty;
			return (clientScripts.FindByKeyTypeNameKeyIdOrName(typeName, key) != null);
		}

		public void RegisterClientScriptInclude(string key, string url)
		{
			RegisterClientScriptIncludeImpl(null, key, url, new ScriptMarkupLocationGroup(url));
		}

		public void RegisterClientScriptInclude(string key, string url, bool atTopLocation)
		{
			RegisterClientScriptIncludeImpl(null, key, url, new ScriptMarkupLocationGroup(url, atTopLocation));
		}

		public void RegisterClientScriptInclude(String key, String url, ScriptMarkupLocationGroup atLocation)
		{
			RegisterClientScriptIncludeImpl(null, key, url, atLocation);
		}

		public void RegisterClientScriptInclude(Type type, String key, String url)
		{
			RegisterClientScriptIncludeImpl(type, key, url, new ScriptMarkupLocationGroup(url));
		}

		public void RegisterClientScriptInclude(Type type, String key, String url, bool atTopLocation)
		{
			RegisterClientScriptIncludeImpl(type, key, url, new ScriptMarkupLocationGroup(url, atTopLocation));
		}

		public void RegisterClientScriptInclude(Type type, String key, String url, ScriptMarkupLocationGroup atLocation)
		{
			RegisterClientScriptIncludeImpl(type, key, url, atLocation);
		}

		/// <summary>
		/// Registration is first-wins: if the type and key already exist, the call returns and any
		/// different url or location is ignored.
		/// </summary>
		protected virtual void RegisterClientScriptIncludeImpl(System.Type type, String key, String url, ScriptMarkupLocationGroup atLocation)
		{
			url = (url != null) ? url : string.Empty;
			key = (key != null) ? key : string.Empty;

			if (IsClientScriptIncludeRegisteredImpl(type, key)) return;

			ScriptFiles.ClientScriptsRow row = mClientScriptIncludesRequested.ClientScripts.NewClientScriptsRow();
			
			// Sequence follows insertion order, so with two rows present the new row gets 3.
			// ClearRegisteredClientScriptIncludes removes every row, after which numbering
			// restarts at 1.
			row.Sequence = mClientScriptIncludesRequested.ClientScripts.Count + 1;
			row.KeyTypeName = (type == null) ? string.Empty : type.FullName;
			row.KeyIdOrName = key;
			row.Url = url;
			row.ScriptType = atLocation.ScriptType;
			row.LocationTag = atLocation.HtmlTag;
			row.LocationOffset = atLocation.HtmlTagOffset;

			// Absolute URLs, and URLs listed in the exclusion table, get a new GUID as their
			// group, so no other row can share it and they stay separate. Every other row takes
			// its group from atLocation.
			row.ScriptGroup = 
				(!IsUrlRelative(row.Url) || ConsolidatedScriptFiles.ScriptsExcludedFromConsolidation.FindByRelativeUrl(url) != null)
				? Guid.NewGuid().ToString()
				: atLocation.Group;

			mClientScriptIncludesRequested.ClientScripts.AddClientScriptsRow(row);
		}

		/// <summary>
		/// Joins URLs with '+': {"a.js","b.js"} gives "a.js+b.js", and null gives an empty string.
		/// </summary>
		public string CreateKey(params string[] clientScriptsRelativeUrls)
		{
			return string.Join("+", clientScriptsRelativeUrls == null ? new string[0] : clientScriptsRelativeUrls);	
		}

		/// <summary>
		/// Reverses CreateKey and drops empty parts, so "a.js++b.js+" gives {"a.js","b.js"}, while
		/// null or "" gives an empty array.
		/// </summary>
		public string[] SplitKey(string consolidatedClientScriptsKey)
		{
			string key = (consolidatedClientScriptsKey != null) ? consolidatedClientScriptsKey : string.Empty;
			consolidatedClientScriptsKey = key;
			string[] urls = key.Split(new char[] {'+'});
			
			// Clean up possible Empty URLs being included as parts
			ArrayList urlParts = new ArrayList();
			foreach (string urlPart in urls)
			{
				if (urlPart.Length > 0) urlParts.Add(urlPart);
			}

			return urls = (string[]) urlParts.ToArray(typeof(string));
		}

		public string GenerateClientScriptIncludesMarkup()
		{
			// Uses exclusion mode with no locations. The null list becomes an empty array, so
			// nothing is excluded and includes for every location are produced.
			return GenerateClientScriptIncludesMarkupImpl(true, null);
		}

		public string GenerateClientScriptIncludesMarkup(params ScriptMarkupLocation[] targetLocations)
		{
			// Only the given locations are included here.
			return GenerateClientScriptIncludesMarkupImpl(false, targetLocations);
		}

		public string GenerateClientScriptIncludesMarkup(bool excludeSpecifiedLocations, params ScriptMarkupLocation[] targetLocations)
		{
			return GenerateClientScriptIncludesMarkupImpl(excludeSpecifiedLocations, targetLocations);
		}

		/// <summary>
		/// Produces one tag per URL returned by consolidation and concatenates them in that order.
		/// </summary>
		protected virtual string GenerateClientScriptIncludesMarkupImpl(bool excludeSpecifiedLocations, params ScriptMarkupLocation[] targetLocations)
		{
			string sResult = String.Empty;

			System.Collections.Specialized.StringCollection relativeUrls = ConsolidateClientScriptIncludes(excludeSpecifiedLocations, targetLocations);
			foreach (string url in relativeUrls)
			{
				sResult += GenerateClientScriptIncludesMarkupImpl(url, String.Empty);
			}						    			

			return sResult;
		}

		/// <summary>
		/// Builds a script tag for .js or a stylesheet link for .css. The URL's extension must name
		/// a ScriptType member, because Enum.Parse is used. An empty id, or one equal to the url,
		/// gives no id attribute; id must not be null.
		/// </summary>
		protected virtual string GenerateClientScriptIncludesMarkupImpl(string url, string id)
		{
			String sResult = String.Empty;
			url = (url != null) ? url : String.Empty;
			if (url.Length <= 0) return sResult;

			String strID = (id.Length > 0 && id != url) ? " id='" + id + "' " : " ";
			ScriptType type = (ScriptType) Enum.Parse(typeof(ScriptType), (new FileUtils()).GetExtension(url));
			switch (type)
			{
				case ScriptType.js:		sResult = "\n\t<script" + strID + "language='javascript' type='text/javascript' src='" + url + "'></script>"; break;
				case ScriptType.css:	sResult = "\n\t<link" + strID + "rel='stylesheet' type='text/css' href='" + url + "' />"; break;
			}											

			return sResult;
		}

		/// <summary>
		/// First finds the rows at the chosen locations and returns an empty collection if there
		/// are none. Their LocationGroupKey values then drive one per-group consolidation each, and
		/// the resulting URL lists are appended in that key order.
		/// </summary>
		protected System.Collections.Specialized.StringCollection ConsolidateClientScriptIncludes(bool excludeSpecifiedLocations, params ScriptMarkupLocation[] targetLocations)
		{
			System.Collections.Specialized.StringCollection relativeUrls = new System.Collections.Specialized.StringCollection();

			targetLocations = targetLocations != null ? targetLocations : new ScriptMarkupLocation[0];
			ClientScriptsRowList selectedRows = mClientScriptIncludesRequested.ClientScripts
				.Select(!excludeSpecifiedLocations, targetLocations);
			
			if (selectedRows.Count <= 0) return relativeUrls;

			object[] locationGroupKeys = mClientScriptIncludesRequested.ClientScripts
				.Select(null, selectedRows, ScriptFiles.ClientScriptsRow.ColumnName.LocationGroupKey.ToString());

			foreach (string targetLocationKey in locationGroupKeys)
			{
				relativeUrls.AddRange(ConsolidateClientScriptIncludes(targetLocationKey));
			}
			
			return relativeUrls;
		}

		/// <summary>
		/// Holds one group key so that IsAtTargetLocation can be passed to Select as a row
		/// predicate; a null row counts as a match.
		/// </summary>
		class TargetLocationGroupSelector
		{
			private string targetLocationGroup;
			public TargetLocationGroupSelector(string targetLocationGroup)
			{
				this.targetLocationGroup = targetLocationGroup;
			}

			public bool IsAtTargetLocation(DataRowLite target)
			{
				if (target == null) return true;
				ScriptFiles.ClientScriptsRow row = target as ScriptFiles.ClientScriptsRow;
				return (row.LocationGroupKey.Equals(targetLocationGroup));
			}
		}

		/// <summary>Consolidates the client script including of the specified target location and returns it</summary>
		protected string[] ConsolidateClientScriptIncludes(string targetLocationGroup)
		{
			string[] relativeUrls = new string[0];
			if (targetLocationGroup == null) return relativeUrls;

			ScriptFiles.ClientScriptsDataTable clientScripts = mClientScriptIncludesRequested.ClientScripts;
			ScriptFiles.ClientScriptsRow[] orderedRows = (ScriptFiles.ClientScriptsRow[]) clientScripts.Select();
			Array.Sort(orderedRows);

			string[] allUrls = (string[])mClientScriptIncludesRequested.ClientScripts.Select(
				new TargetLocationGroupSelector(targetLocationGroup).IsAtTargetLocation,
				orderedRows, ScriptFiles.ClientScriptsRow.ColumnName.Url.ToString());

			if (!ConsolidationSettings.ParticipateInScriptConsolidation) return relativeUrls = allUrls;

			string url = this.CreateKey(allUrls);
			if (allUrls.Length > 1) url = ConsolidationSettings.ConsolidatedWebResourceBaseUrl + "?" + url;
			return relativeUrls = new string[] {url};
		}

		/// <summary>
		/// Only a leading http: or https:, checked case-insensitively after trimming, marks a URL
		/// as absolute; "/x.js" and "//host/x.js" both count as relative.
		/// </summary>
		protected virtual bool IsUrlRelative(string url)
		{
			string mUrl = (url != null) ? url : string.Empty;
			url = mUrl;
			return !mUrl.Trim().ToLower().StartsWith("http:") && !mUrl.Trim().ToLower().StartsWith("https:");
		}

		/// <summary>
		/// Accepts a key with or without one leading '?', and returns 0 for an empty key or a null
		/// stream. Otherwise it writes each URL's content in key order, sums the byte counts and
		/// sets the out flag if any part was missing.
		/// </summary>
		public int ReadScriptContents(string consolidatedClientScriptsKey, Stream target, out bool weHaveMissingResources)
		{
			int totalLength = 0;
			weHaveMissingResources = false;

			consolidatedClientScriptsKey = (consolidatedClientScriptsKey != null) ? consolidatedClientScriptsKey : string.Empty;
			if (consolidatedClientScriptsKey.Length > 0 && consolidatedClientScriptsKey[0] == '?') consolidatedClientScriptsKey = consolidatedClientScriptsKey.Substring(1);
			if (consolidatedClientScriptsKey.Length <= 0) return totalLength;
			if (target == null) return totalLength;

			string[] urls = SplitKey(consolidatedClientScriptsKey);
			foreach (string relativeUrl in urls)
			{
				bool missingResourceFound; 
				int length = WriteFileOrResourceContents(relativeUrl, target, out missingResourceFound);
				weHaveMissingResources |= missingResourceFound; 
				totalLength += length;
			}
			return totalLength;
		}

		/// <summary>Writes Content of file or Resource Data to the target stream, if file does not exist or if the Resource File is missing, it is ignored</summary>
		protected virtual int WriteFileOrResourceContents(string relativeUrl, Stream target, out bool isMissingFile)
		{
			int length = 0; 
			isMissingFile = true;
			
			relativeUrl = (relativeUrl == null) ? string.Empty : relativeUrl;
			if (relativeUrl.Length <= 0) return length;
			if (!IsUrlRelative(relativeUrl)) return length;

			string url = CurrentContext.Request.MapPath(relativeUrl);
			if (!IsScriptFilePath(url)) return length;
			byte[] bytes = (new FileUtils()).ReadBytes(url, "\n/* {0} */\n", out isMissingFile);
			byte[] commentBytes = System.Text.Encoding.UTF8.GetBytes(String.Format("\n/* {0} */\n", url));
			
			target.Write(commentBytes, 0, commentBytes.Length);
			target.Write(bytes, 0, bytes.Length);

			return length = isMissingFile ? 0 : bytes.Length;
		}

		/// <summary>
		/// Compares the lower-cased extension, without its dot, to the ScriptType names, so only
		/// .js and .css paths pass, in any letter case.
		/// </summary>
		private static bool IsScriptFilePath(string physicalPath)
		{
			string extension = (Path.GetExtension(physicalPath ?? string.Empty) ?? string.Empty).TrimStart('.').ToLowerInvariant();
			return extension == ScriptType.js.ToString() || extension == ScriptType.css.ToString();
		}
	}
}
