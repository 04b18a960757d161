namespace Midebex.Enterprise.PortalFramework
{
	using System;
	using System.IO;
	using System.Text;
	using Midebex.Enterprise.Portal.Utilities;

	using System.Xml;
	using System.Xml.XPath;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Xml.Xsl;
	using System.Runtime.InteropServices;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using Midebex.Enterprise.ExceptionManagement;

	[ClassInterface(ClassInterfaceType.None)]
	[Guid("BB9B729E-C7D9-4346-8E06-B93ED73C86FA")]
	public class PDFUtility : IPDFUtility
	{
		public XmlNode perms;

		private string[] PersistentURLArray = new string[0];
		
		public string webPageDirectory = @"c:\project area\dynamicportal\bin\xml\";
		
		
		/// <summary>
		/// These lists are not read by any member here. The start page builders take arrays passed
		/// in as object instead.
		/// </summary>
		public System.Collections.ArrayList sRole = new System.Collections.ArrayList();
		public System.Collections.ArrayList sStartPage = new System.Collections.ArrayList();
		
		#region archaic...

		// all these functions used to be in the main PDF utilities C# class, but we found out that ASP.NET 
		// does not cope with 15 nested if statements, or switch statements with 20 choices.  To fix this we had to
		// write some functions in this new Midebex.Enterprise.PortalFramework component.  The only problem is, how do we call
		// the functions in ASP.NET - we cannot, as it refuses to do any typrcasting from IDispatch to these functions (even
		// though the functions are exactly the same).  
		// Therefore we add this wrapper PDFUtility component with wrapper functions that just refer to the new functions we have
		// written.

		public static bool ContainsCharactersRequiringWrapping(string str)
		{
			if (null == str)
			{
				return false;
			}
			string specialCharacters = @"!@$%^&*+|\><'";
			foreach (char c in str)
			{
				if ((-1 != specialCharacters.IndexOf(c)))
				{
					return true;
				}
			}

			return false;
		}

		public static string GetNonNullString(string s)
		{
			if (IsUsableString(s))
			{
				return s;
			}

			return "";
		}


		private static bool IsUsableString(string s)
		{
			return ((null != s) && 0 < s.Length);
		}

		// This is the public wrapper around the PersistentURLArray member variable.
		// We make it a function call because there are instances where we need to reset
		// the array to null, and the only way to do this is to create a completely new array.
		public string[] GetPersistentURLArray()
		{
			return PersistentURLArray;
		}

		/// <summary>Read file text from supplied file name.</summary>
		public string GetFileContents(String filename)
		{
			return FileSystemServices.ReadAllText(filename);
		}


		public string WrapCDATA(string str)
		{
			// Text is left unwrapped unless it holds one of the listed characters. Text already
			// holding a CDATA opener is left alone so that it is not nested.
			if (!ContainsCharactersRequiringWrapping(str))
			{
				return str;
			}
			if (str.Contains("<![CDATA["))
			{
				return str;
			}

			return "<![CDATA[" + str + "]]>";
		}


		/// <summary>
		/// This version has no check for an existing CDATA section, so text that is already wrapped
		/// gets wrapped again.
		/// </summary>
		public static string WrapCDATAStatic(string str)
		{
			if (!ContainsCharactersRequiringWrapping(str))
			{
				return str;
			}

			return "<![CDATA[" + str + "]]>";
		}

		

		internal string WrapElement(string propName, string propVal, string attributes) 
		{
			// An empty value with attributes set falls through to the last branch, which drops the
			// attributes.
			if ((propVal == string.Empty) && (attributes == string.Empty))
			{
				return "\r\n <" + propName + "></" + propName + ">";
			}
			else if ((propVal != string.Empty) && (attributes != string.Empty))
			{
				return "\r\n  <" + propName + " " + attributes + ">" + propVal + "</" + propName + ">";
			}
			else
			{
				return "\r\n  <" + propName + ">" + propVal + "</" + propName + ">";
			}
		}


		public string PdfVersion
		{
			get
			{
				return ("10xR (framed)  build " + GetBuildNumber());
			}
		}

		public string BuildHTML(string portalXml, string stylesheetFn, string appPath)
		{
			if (!IsUsableString(portalXml))
			{
				throw new Exception("Portal Definition is Empty");
			}

			if (!IsUsableString(stylesheetFn))
			{
				throw new Exception("Stylesheet Is Empty");
			}

			if (!File.Exists(stylesheetFn))
			{
				throw new FileNotFoundException(stylesheetFn);
			}

			XmlDocument perms = new System.Xml.XmlDocument();
			perms.LoadXml(portalXml);
			// The node list and loop index are taken before any import. ImportNodes reselects the
			// tabs and uses i, so it must be called with the same tab ordering.
			XmlNodeList nodes = perms.SelectNodes(@"Portal/Tab");
			//	Merges the contents of the Files that are "to Add"
			for (int i = 0; i <= nodes.Count - 1; i++)
			{
				// In this version each FiletoAdd needs a Url child. The other two builders read
				// FiletoAdd's own text instead.
				XmlNodeList sNodes = nodes.Item(i).SelectNodes(@"FiletoAdd");
				for (int j = 0, sNodesCount = sNodes.Count; j <= sNodesCount - 1; j++)
				{
					if (null != sNodes.Item(j))
					{
						string localFnToMerge = @sNodes.Item(j).SelectSingleNode(@"Url").InnerText;
						if (@localFnToMerge != string.Empty)
						{
							ImportNodes(perms, @localFnToMerge, i, "BuildHTML", appPath);
						}
						@localFnToMerge = "";
					}
				}
			}
			//Transform to HTML
			string realStyleSheet = FileSystemServices.ReadAllText(stylesheetFn);
			string buf = MSXMLWrapper.TransformNode(perms.InnerXml, realStyleSheet);
			// The transform output escapes ampersands. They are put back because query strings in
			// generated links need a raw "&". A literal "&amp;" written by the stylesheet is
			// unescaped as well.
			buf = buf.Replace("&amp;", "&");
			
			return buf;
		}


		public string BuildHTMLForV10(string portalXml, string stylesheetFn, string appPath)
		{
			if (!IsUsableString(portalXml))
			{
				throw new Exception("Portal Definition is Empty");
			}

			if (!IsUsableString(stylesheetFn))
			{
				throw new Exception("Stylesheet Is Empty");
			}

			// The deserialized result is not used, so the call only serves to throw when the XML
			// does not fit PortalDefinitionV10.
			PortalDefinitionV10 portal = DeserializeObject<PortalDefinitionV10>(portalXml);

			XmlDocument perms = new System.Xml.XmlDocument();
			perms.LoadXml(portalXml);
			
			XmlNodeList nodes = perms.SelectNodes(@"Portal/Tab");
			//	Merges the contents of the Files that are "to Add"
			for (int i = 0; i <= nodes.Count - 1; i++)
			{
				XmlNodeList sNodes = nodes.Item(i).SelectNodes(@"FiletoAdd");
				for (int j = 0, sNodesCount = sNodes.Count; j <= sNodesCount - 1; j++)
				{
					if (null != sNodes.Item(j))
					{
						// A saved external node (ExNode) holds Name, ToolTip and CdId children; the file
						// name is the element's own text.
						string localFnToMerge = @sNodes.Item(j).CreateNavigator().Evaluate("string(text())").ToString();
						if (@localFnToMerge != string.Empty)
						{
							ImportNodes(perms, @localFnToMerge, i, "BuildHTML", appPath);
						}
						@localFnToMerge = "";
					}
				}
			}
			//Transform to HTML
			string buf = MSXMLWrapper.TransformNode(perms.InnerXml, stylesheetFn);
			buf = buf.Replace("&amp;", "&");

			return buf;
		}

		public string BuildHtmlUsingDotNetXsltTransform(string portalXml, string xslUri)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(xslUri);
			
			XPathDocument input = new XPathDocument(new StringReader(portalXml));
			StringWriter writer = new StringWriter();
			// The writer is disposed before reading the StringWriter so that all buffered output
			// has been flushed.
			using(XmlWriter output = XmlWriter.Create(writer))
			{
				transform.Transform(input, null, output);
			}
			return writer.ToString();
		}

		
		public string BuildHTMLUsingDotNetXsltTransform(string portalXml, string stylesheetFn, string appPath)
		{
			if (!IsUsableString(portalXml))
			{
				throw new Exception("Portal Definition is Empty");
			}

			if (!IsUsableString(stylesheetFn))
			{
				throw new Exception("Stylesheet Is Empty");
			}

			XmlDocument perms = new System.Xml.XmlDocument();
			perms.LoadXml(portalXml);
			
			XmlNodeList nodes = perms.SelectNodes(@"Portal/Tab");
			//	Merges the contents of the Files that are "to Add"
			for (int i = 0; i <= nodes.Count - 1; i++)
			{
				XmlNodeList sNodes = nodes.Item(i).SelectNodes(@"FiletoAdd");
				for (int j = 0, sNodesCount = sNodes.Count; j <= sNodesCount - 1; j++)
				{
					if (null != sNodes.Item(j))
					{
						string localFnToMerge = @sNodes.Item(j).InnerText;
						if (@localFnToMerge != "")
						{
							ImportNodes(perms, @localFnToMerge, i, "BuildHTML", appPath);
						}
						@localFnToMerge = "";
					}
				}
			}

			// Transform to HTML
			string buf = XsltTransform.TransformFromStringAndFile(perms.InnerXml, stylesheetFn);
			
			return buf;
		}

		public string MakeAllItemsVisible(string portalXml)
		{

			portalXml = portalXml.Replace("<Visible>false</Visible>", "<Visible>true</Visible>");

			return portalXml;
		}

		public int RightMostSlashPos(string searchStr)
		{
			// The variable names are swapped: bslashpos holds the '/' position and fslashpos holds
			// the '\\' position.
			int bslashpos = searchStr.LastIndexOf('/');
			int fslashpos = searchStr.LastIndexOf('\\');
			int foundPos = System.Math.Max(bslashpos, fslashpos);
			// With no slash the result is 1, not 0. GetPathFromFn then returns the first
			// character, and callers that test "> 1" treat the string as having no path.
			if (-1 == foundPos)
			{
				return 1;
			}
			// The result is the length of the prefix that includes the slash. For "a/b.htm" it is
			// 2.
			return foundPos + 1;
		}

		public string NormalizeName(string name)
		{
			string s = "";
			foreach (char c in name)
			{
				if (IsAcceptable(c))
				{
					s = s + c;
				}
			}
			return s;
		}

		static private bool IsAcceptable(char c)
		{
			// Only ASCII letters and digits are kept. For example, "My Portal-1" becomes
			// "MyPortal1".
			int isAcceptable = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".IndexOf(c);
			return !(-1 == isAcceptable);
		}


		public bool FileExists(string fn) 
		{
			return File.Exists(@fn); 
		}


		public string GUIDTo36ByteString()
		{
			return GUIDUtils.GUIDTo36ByteString();
		}

		public void ShowHelp(string fn)
		{
			Help.ShowHelp(new Form(), fn);
		}
		
		
		public string BuildStartPageString(object sRole, object sStartPage)
		{
			StringBuilder sb = new StringBuilder();
			
			string[] rlist = (string[]) sRole;
			string[] slist = (string[]) sStartPage;
			
			// The role and start page arrays are paired by index, and slist must be at least as
			// long as rlist. Roles with no start page are left out, for example
			// "R1==p.htm|R3==q.htm".
			if (0 == rlist.Length) return "";
			for (int i = 0; i < rlist.Length; i++)
			{
				if (slist[i] != "" && slist[i] != null)
				{
					if (sb.Length > 0) sb.Append("|");
					sb.Append(rlist[i] + "==" + slist[i]);
				}
			}
			string s = sb.ToString();
			return s;
		}
		
		
		
		public void BuildBannerMenuHTML(string portalName, string buf, string gStyleSheet, bool ASPVersion, bool frame, string appPath, string strFileName)
		{

			if (null == strFileName || 0 == strFileName.Length)
			{
				return;
			}

			// portalName, ASPVersion and frame are not used here. Only the output file name
			// matters, and a missing name skips the build entirely.
			string outFileContents = this.BuildHTML(buf, gStyleSheet, appPath);
			FileSystemServices.SaveStringToFile(strFileName, outFileContents);
			
		}

		public static string GetBuildBannerOrMenuFilename (string portalName, bool aspVersion, bool buildBanner) 
		{
			string suffix = ".html";
			string bannerOrMenu = "Banner";
			if (!buildBanner)
			{
				bannerOrMenu = "Menu";
			}
			if (aspVersion)
			{
				suffix = ".asp";
			}
			string defaultBannerFn = portalName + "Portal" + bannerOrMenu + suffix;
			return defaultBannerFn;
		}

		public void BuildPersistFramePage(string strOutFileName, bool blnMultDomains, string strStartPage, string AppPath)
		{
			//Purpose: Creates a unique persistant frame Main HTML page. This page is
			//	created from several snippets of code embeded in this routine.  The
			//	code creates the frames based on the portal URL list.  Then a
			//	javascript procedure is added to the page to populate the main
			//	portal frames with the URL pages.  Static code at the bottom of the
			//	page is also added.
			//	
			//Objects: The code uses a template called persiststart.htm to create this
			//	new page.  It then creates four key string variables: strvar, strcase,
			//	strdefault, strbodyRows.  These are substituted into specific areas of
			//	the template (persiststart.htm) and the whole page is written out to a new file.
			//Arguments: a new file name
			//	a bool variable to indicate if the portal has multiple domains.

			string strFinal = BuildPersistFramePage(blnMultDomains, strStartPage, AppPath);
			
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.FileName = strOutFileName;
			saveFileDialog1.InitialDirectory = @"\project area\dynamicportal\web\";
			
			DialogResult rc = saveFileDialog1.ShowDialog();
			if (DialogResult.OK == rc)
			{
				strOutFileName = saveFileDialog1.FileName;
				FileSystemServices.SaveStringToFile(strOutFileName, strFinal);
			}
		}

		public string BuildPersistFramePage(bool blnMultDomains, string strStartPage, string inputTemplate)
		{
			// The third parameter holds the template text and not a path, even though the wrapper
			// passes its AppPath argument into it. Every replc* placeholder in that text is
			// replaced with generated markup.
			string[] arrURL = PersistentURLArray;
			string strFinal;
			string strRows = "";
			StringBuilder strVar = new StringBuilder();
			StringBuilder strDefault = new StringBuilder();
			StringBuilder strFrmSet = new StringBuilder();
			StringBuilder strBodyRows = new StringBuilder();
			StringBuilder strCase = new StringBuilder();
			bool blnStart = false;
			string strSisStart;

			if (blnMultDomains)
			{
				strSisStart = "portal_persiststart_domains.htm";
			}
			else
			{
				strSisStart = "portal_persiststart.htm";
			}

			// A null array gives an empty page, but the field starts as an empty array and the
			// members shown here never set it to null.
			if (null == arrURL)
			{
				return "";
			}

			// Starts at 0 because URLs added through SetPersistentURLArray fill the array from
			// slot 0.
			for (int i = 0; i < arrURL.Length; i++)
			{
				string urlStr = arrURL[i];
				string[] nameSplit = urlStr.Split('.');
				if (0 < nameSplit.Length)
				{
					// The frame name is the segment just before the extension. "a/b/page.htm"
					// splits into two parts and gives "a/b/page", while "x.y.page.htm" gives
					// "page". A URL with no dot gives the whole URL.
					int nameSplitIdx = 0;
					if (nameSplit.Length > 2)
					{
						nameSplitIdx = nameSplit.Length - 2;
					}
					string frameName = nameSplit[nameSplitIdx];
					if (urlStr == strStartPage)
					{
						strRows = strRows + "100%,";
						blnStart = true;
						strFrmSet.AppendFormat(@"<frame src=""{0}"" name=""{1}"" noresize>", urlStr, frameName);
					}
					else
					{
						strRows = strRows + "0%,";
						strFrmSet.AppendFormat(@"<frame src=""{0}"" name=""{1}"" noresize>", strSisStart, frameName);
					}
					// Each frame gets a script variable x1, x2, ... that is numbered by its array
					// slot. The case branch sets it to 100 so that the named frame takes the full
					// height.
					string strTemp = "x" + i;
					strVar.Append("var " + strTemp + "=0;");
					strDefault.Append(strTemp + "=0;");
					strCase.AppendFormat(@"case""{0}"": var {1}=100;break;", frameName, strTemp);
					strBodyRows.Append(strTemp + " + \"%, \" + ");
				}
			}

			inputTemplate = inputTemplate.Replace(@"replcFrmSet", strFrmSet.ToString());

			// The rows string gets one entry per frame plus a trailing entry. When the start page
			// is one of the frames, that frame already holds 100% and the extra row is 0%.
			// Otherwise the extra row holds the start page at 100%.
			if (blnStart)
			{
				strRows = strRows + "0%";
				inputTemplate = inputTemplate.Replace(@"replcStartPage", @"blankhtm.htm");
			}
			else
			{
				strRows = strRows + "100%";
				inputTemplate = inputTemplate.Replace(@"replcStartPage", strStartPage);
			}

			inputTemplate = inputTemplate.Replace(@"replcRows", strRows);
			inputTemplate = inputTemplate.Replace(@"replcVar", strVar.ToString());

			inputTemplate = inputTemplate.Replace(@"replcDefault", strDefault.ToString());

			inputTemplate = inputTemplate.Replace(@"replcCase", strCase.ToString());

			inputTemplate = inputTemplate.Replace(@"replcBodyRows", strBodyRows.ToString());

			if (blnMultDomains)
			{
				inputTemplate = inputTemplate.Replace(@"replcInitScript", @"scripts/PortalFrameworkSystemCSGlobalsDomains.js");
				inputTemplate = inputTemplate.Replace(@"replcPerSisStartPage", @"portal_persiststart_domains.htm");
			}
			else
			{
				inputTemplate = inputTemplate.Replace(@"replcInitScript", @"scripts/PortalFrameworkSystemCSGlobals.js");
				inputTemplate = inputTemplate.Replace(@"replcPerSisStartPage", @"portal_persiststart.htm");
			}

			inputTemplate = inputTemplate + "\r\n";

			return inputTemplate;
		}

		internal void ImportNodes(XmlDocument parentNode, string filename, int i, string buildType, string appPath)
		{
			XmlNodeList parentNodes = parentNode.SelectNodes(@"Portal/Tab");
			// The imported children go in front of the last FiletoAdd under tab i. If the tab has
			// none, nodeToAddBefore stays null and the insert below throws.
			XmlNodeList nodesToAdd = parentNodes[i].SelectNodes(@"FiletoAdd");
			XmlNode nodeToAddBefore = null;

			if (nodesToAdd != null && nodesToAdd.Count > 0)
			{
				foreach (XmlNode nodeloop in nodesToAdd)
				{
					nodeToAddBefore = nodeloop;
				}
			}

			XmlNode permissionsNode = parentNode.SelectSingleNode(@"Portal/Permissions");
			XmlNodeList permissionsList = permissionsNode.ChildNodes;

			XmlDocument importXmlDoc = new XmlDocument();

			// An appPath outside the expected xml folder is replaced with the same fixed folder on
			// its own drive, for example "D:\web\x" becomes "D:\project
			// area\DynamicPortal\bin\xml\". The check is case-sensitive and the replacement is
			// mixed-case.
			if (appPath.IndexOf(@"project area\dynamicportal\bin\xml") == -1)
			{
				string sPath = appPath.Split(System.Convert.ToChar("\\"))[0];
				appPath = sPath + @"\project area\DynamicPortal\bin\xml\";
			}

			string xmlToAddPath = Path.Combine(appPath, filename);

			if (FileExists(xmlToAddPath))
			{
				importXmlDoc.Load(xmlToAddPath);
			}
			else
			{
				throw new FileNotFoundException("ImportNode: Could not find file: " + xmlToAddPath);
			}

			// A BuildHTML merge marks every imported Page and Menu visible, so that imported
			// content always shows up in the designer output. Each of those nodes must have a
			// Visible child, or the assignment throws.
			if (buildType == "BuildHTML")
			{
				XmlNodeList pageNodes = importXmlDoc.SelectNodes(@"Portal/Tab/Page");
				for (int child = 0; child < pageNodes.Count; child++)
				{
					XmlNode childTag = pageNodes[child].SelectSingleNode(@"Visible");
					childTag.InnerText = "true";
				}

				XmlNodeList menuNodes = importXmlDoc.SelectNodes(@"Portal/Tab/Menu");
				for (int child = 0; child < menuNodes.Count; child++)
				{
					XmlNode childTag = menuNodes[child].SelectSingleNode(@"Visible");
					childTag.InnerText = "true";
				}

				XmlNodeList menuPageNodes = importXmlDoc.SelectNodes(@"Portal/Tab/Menu/Page");
				for (int child = 0; child < menuPageNodes.Count; child++)
				{
					XmlNode childTag = menuPageNodes[child].SelectSingleNode(@"Visible");
					childTag.InnerText = "true";
				}
			}

			XmlNode tabNodeToImport = importXmlDoc.SelectSingleNode(@"Portal/Tab");
			XmlNodeList tabNodes = tabNodeToImport.ChildNodes;
			foreach (XmlNode tabNodeloop in tabNodes)
			{
				// The identity and display fields of the imported tab are skipped, so the host tab
				// keeps its own Id, CdId, Description and Display. The name check ignores case.
				if (!tabNodeloop.Name.ToLower().Equals("id") && !tabNodeloop.Name.ToLower().Equals("cdid") && !tabNodeloop.Name.ToLower().Equals("description") && !tabNodeloop.Name.ToLower().Equals("display"))
				{
					XmlNode newNode = nodeToAddBefore.ParentNode.OwnerDocument.ImportNode(tabNodeloop, true);
					nodeToAddBefore.ParentNode.InsertBefore(newNode, nodeToAddBefore);
				}
			}

			// Only a role merge copies Permission nodes. They are appended to each host
			// PermissionGroup whose RoleId equals the RoleId of a group in the import file.
			if (buildType == "BuildRoleHTML")
			{
				for (int i1 = 0; i1 < permissionsList.Count; i1++)
				{
					XmlNode thisXPath = permissionsList[i1].SelectSingleNode(@"RoleId");

					XmlNode exportPermissions = importXmlDoc.SelectSingleNode(@"Portal/Permissions");
					XmlNodeList exportPermGroupList = exportPermissions.ChildNodes;

					for (int i2 = 0; i2 < exportPermGroupList.Count; i2++)
					{
						XmlNode permGroup = exportPermGroupList[i2];
						XmlNode exportXPath = permGroup.SelectSingleNode(@"RoleId");
						XmlNodeList permNodeList = permGroup.SelectNodes("Permission");

						// The RoleId of the imported group is compared with the host group's.
						if (exportXPath != null && exportXPath.InnerText == thisXPath.InnerText)
						{
							XmlNode nodeToImport = thisXPath.ParentNode;

							for (int i3 = 0; i3 < permNodeList.Count; i3++)
							{
								XmlNode newNode = nodeToImport.OwnerDocument.ImportNode(permNodeList[i3], true);
								nodeToImport.AppendChild(newNode);
							}
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Called from XSLT to create portal html and permission xml documents.
		/// </summary>
		/// <param name="portalXml">portal definition file</param>
		public void BuildRoleHTML(string portalXml, string appPath, string outFilePath)
		{
			ArrayList roleDescriptions = new ArrayList();
			ArrayList roleCds = new ArrayList();

			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(portalXml);

			string portalId = GetPortalIdFromXml(xDoc);

			int TabCounter = 0;
			//	ADDS imports all the FILES!
			XmlNodeList nodes = xDoc.SelectNodes(@"Portal/Tab");
			foreach (XmlNode node in nodes)
			{
				XmlNodeList sNodes = node.SelectNodes(@"FiletoAdd");
				if (sNodes != null)
				{
					foreach (XmlNode Filenode in sNodes)
					{
						string localFnToMerge = Filenode.InnerText;
						if (IsUsableString(localFnToMerge))
						{
							ImportNodes(xDoc, localFnToMerge, TabCounter, "BuildRoleHTML", appPath);
						}
					}
					// TabCounter only counts Tab nodes, because SelectNodes never returns null. It
					// therefore lines up with the tab index that ImportNodes expects.
					TabCounter++;
				}
			}

			// The first Permissions element anywhere in the document is detached from its parent
			// before the roles are read. After this it no longer appears in xDoc.
			XmlNode performsNode = xDoc.SelectSingleNode(@"//Permissions");
			if(performsNode != null)
			{
				XmlNode portalNode = performsNode.ParentNode;
				if(portalNode != null)
				{
					//	We want to get all the data out of the performance XML file, ready to do transformations
					XmlNode RemovedPerformsNode = portalNode.RemoveChild(performsNode);
					XmlDocument perms = new System.Xml.XmlDocument();
					perms.LoadXml(RemovedPerformsNode.OuterXml);
					//	NOW we want to get the list of all the roles!!
					XmlNodeList roleNodes = perms.SelectNodes(@"//Permissions/PermissionGroup");

					//	We need to process the document once per role; eg is the maximum number of docs we end up with.

					//Loop once for each role.
					for (int roleCdLoop = 0, roleCdCount = roleNodes.Count; roleCdLoop < roleCdCount; roleCdLoop++)
					{
						XmlNode thisRoleNode = roleNodes.Item(roleCdLoop);
						//	Get the rolecode id
						XmlNode roleCdNode = thisRoleNode.SelectSingleNode(@"RoleId");
						string thisRoleCd = roleCdNode.InnerText;
					// Select all the permission nodes for this role
						XmlNodeList cdIdNodes = thisRoleNode.SelectNodes(@"Permission/XPath");
						//Create an array of strings
						string[] cdIdArray = null;
						if (cdIdNodes.Count > 0)
						{
							// Load the strings into an array with enough length
							int cdIdArrLen = cdIdNodes.Count;
							// The array is one longer than the count and slot 0 stays null, the
							// same 1-based layout that GetPersistantArray uses.
							// SetPermissionVariables therefore writes one empty <XPath> element
							// first.
							cdIdArray = new string[cdIdArrLen + 1];
							for (int cdIdLoop = 0; cdIdLoop < cdIdArrLen; cdIdLoop++)
							{
								XmlNode cdIdNode = cdIdNodes[cdIdLoop];
								cdIdArray[cdIdLoop + 1] = cdIdNode.InnerText;
							}
						}
						SetPermissionVariables(thisRoleCd, cdIdArray, roleDescriptions, roleCds);
					}

					string bannerXSL;
					string menuXSL;
					this.GetStyleSheetFilename(GetPortalStyleFromXml(xDoc), out bannerXSL, out menuXSL);
					//	We build the HTML document ONCE, but pass in a different permission object each time

					for (int roleCdLoop = 0; roleCdLoop < roleDescriptions.Count; roleCdLoop++)
					{
						// The output name is the portal name followed by the role text, for
						// example "Sales" + "Admin" + "Banner.html".
						string roleDesciption = portalId + roleDescriptions[roleCdLoop];
						string permStringForStyleSheet = "<Permissions>" + roleCds[roleCdLoop] + "</Permissions>";

						
						// Both banner and menu are built from the merged xDoc, so imported tabs
						// appear in these files. Each build opens its own save dialog.
						this.BuildRoleHTMLApplyPermissions(xDoc.OuterXml, permStringForStyleSheet, roleDesciption + "Banner.html", Path.Combine(appPath, bannerXSL));
						this.BuildRoleHTMLApplyPermissions(xDoc.OuterXml, permStringForStyleSheet, roleDesciption + "Menu.html", Path.Combine(appPath, menuXSL));
					}
				}
			}
		}
			
	private void SetPermissionVariables(string thisRole, string[] arrCdIds, ArrayList arrRoleNames, ArrayList arrRolePermissions)
		{
			string openPermGroup = "\r\n   <PermissionGroup>";
			string closePermGroup = "\r\n   </PermissionGroup>";
			string openRoleName = "    <Name>";
			string closeRoleName = "</Name>";
			string xpathStr             = "    <XPath>";
			string closeXpathTag    = "</XPath>";
			
			//set roleCdStr to the correct code for this role
			//these tags have to be added to each role, because they are unique to each role

			string roleCdStr = openPermGroup + "\r\n" + openRoleName + thisRole.Trim() + closeRoleName;

			//loop through cd ids for this role
			for (int cdIdLoop = 0; null != arrCdIds && cdIdLoop < arrCdIds.Length; cdIdLoop++)
			{
				roleCdStr = roleCdStr + "\r\n" +
					xpathStr +
					arrCdIds[cdIdLoop] + 
					closeXpathTag; 
			}

			roleCdStr = roleCdStr + "\r\n" + closePermGroup;
			arrRoleNames.Add(thisRole);
			arrRolePermissions.Add(roleCdStr);
		}


		public void BuildRoleHTMLApplyPermissions(string portalXml, string rolesXML, string strFileName, string stylesheet)
		{
			string outFile = BuildRoleHTMLApplyPermissions(portalXml, rolesXML, stylesheet);
			SaveDialog(strFileName, outFile);
		}
	
	public string BuildRoleHTMLApplyPermissions(string portalXml, string rolesXML, string stylesheet)
	{
		XmlDocument perms = new System.Xml.XmlDocument();
		perms.LoadXml(portalXml);
		
		XmlDocument rolesDoc = new System.Xml.XmlDocument();
		rolesDoc.LoadXml(rolesXML);
		XmlNodeList xPathNodes = rolesDoc.SelectNodes("//PermissionGroup/XPath");
		foreach(XmlNode n in xPathNodes)
		{
			string xpath = n.InnerText;
			if(xpath != "")
			{
				// Takes out "textNode()" together with the one character before it, 11 characters
				// in all, so that "Page/Visible/textNode()" becomes "Page/Visible". The match must
				// not be at index 0, because Remove would then get -1.
				int index = xpath.IndexOf("textNode()");
				if(index >= 0)xpath = xpath.Remove(index-1,11);
				XmlNodeList foundNodes = perms.SelectNodes(xpath);
				foreach(XmlNode foundNode in foundNodes)
				{
					// Each node the role's XPath selects is set to "true", which marks the
					// matching items visible before the transform runs.
					foundNode.InnerText = "true";

				}
			}
		}	

		string realStyleSheet = FileSystemServices.ReadAllText(stylesheet);
		string buf = MSXMLWrapper.TransformNode(perms.InnerXml, realStyleSheet);
		buf = buf.Replace(@"&amp;", @"&");
		return buf;
	}
		

		/// <summary> Builds Case statements for use in ASP files, one per role that has a start page.</summary>
		public string BuildRoleStartPageList (string portalXml)
		{
			string DocStartPage = "";
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(portalXml);


			XmlNodeList permissionGroupNodeList = xDoc.SelectNodes(@"Permissions/PermissionGroup");
			foreach (XmlNode permissionGroupNodeLoop in permissionGroupNodeList)
			{
				string RoleCode = permissionGroupNodeLoop.SelectSingleNode(@"RoleId").InnerText;
				XmlNode StartPageNode = permissionGroupNodeLoop.SelectSingleNode(@"StartPageByRole");
				if(StartPageNode != null) 
				{
					string StartPage = StartPageNode.InnerText;

					if ("" != StartPage)
					{
						DocStartPage = DocStartPage + "\r\n      Case ";
						DocStartPage = DocStartPage + "\"" + RoleCode + "\"";
						DocStartPage = DocStartPage + " setStartPagebyRole = ";
						DocStartPage = DocStartPage + "\"" + StartPage + "\"";
					}
				}
			}

			return DocStartPage;
		}


		/// <summary>Takes a formatted string argument (of the form Role1==Page1|Role2==Page2) and
		/// outputs it as XML.  This XML can be inserted into permissions file to give a role a
		/// start page.
		/// </summary>
		public string BuildStartPageByRolesXML(string strRoleStart)
		{
			string sXml = string.Empty;
			if (!string.IsNullOrEmpty(strRoleStart))
			{
				//Split the string up and loop through them.
				string[] arrRoleStart = strRoleStart.Split('|');
				for (int rs = 0; rs < arrRoleStart.Length; rs++)
				{
					// Go through all of them.
					string roleStart = arrRoleStart[rs];
					// The length check needs more than two characters. An entry without "==" makes
					// IndexOf return -1, and Substring then throws.
					if ("" != roleStart && roleStart.Length > 2) // Do not have to add 2 for
					{							//premature endings.
						//Extract the role and portal
						int iEquals = arrRoleStart[rs].IndexOf("==");
						// The text before the first "==" becomes the role and the rest becomes the
						// start page. For example, "R1==home.htm" gives <Role
						// value="R1">home.htm</Role>.
						string role = roleStart.Substring(0, iEquals);
						string portal = roleStart.Substring(iEquals + 2);

						sXml = sXml + " <Role value=\"" + role + "\">" + portal + "</Role>\r\n";
					}
				}
				return sXml;
			}
			else
			{
				return sXml;
			}
		}
			

		
		public INode GetNodeByCdId<T>(List<T> collection, string cdID)
		{
			// "Root" and null both stand for "no node". The search is depth-first through TabNode
			// and MenuNode children and stops at the first match.
			if (null == cdID || cdID == @"Root")
			{
				return null;
			}
			
			foreach(T t in collection)
			{
				// Every element must implement INode, or the cast gives null and the next line
				// throws.
				INode node = t as INode;
				if(node.CdId == cdID)
				{
					return node;
				}
				else
				{
					INode foundNode = null;
					if(node is TabNode)
					{
						foundNode = GetNodeByCdId<Node>(((TabNode)node).ChildNodes, cdID);
					}
					else if(node is MenuNode)
					{
						foundNode = GetNodeByCdId<Node>(((MenuNode)node).ChildNodes, cdID);
					}
					

					if(foundNode != null)
					{
						return foundNode;
					}
				}

			}
			
			return null;
		}

		
		/// <summary>
		/// Matches on Description in depth-first order, so the first of several items with the same
		/// text wins.
		/// </summary>
		public INode GetNodeByText<T>(List<T> collection, string text)
		{
			if (null == text || text == "")
			{
				return null;
			}

			foreach (T t in collection)
			{
				INode node = t as INode;
				if (node.Description == text)
				{
					return node;
				}
				
				INode foundNode = null;

				if (node is TabNode)
				{
					foundNode = GetNodeByText<Node>(((TabNode)node).ChildNodes, text);
				}
				else if(node is MenuNode)
				{
					foundNode = GetNodeByText<Node>(((MenuNode)node).ChildNodes, text);
				}
						

				if(foundNode != null)
				{
					return foundNode;
				}
				

			}

			return null;
		}

		private void SaveDialog(string origFn, string htmlContentToBeSaved)
		{
			// The save dialog is shared through SingleSaveFileDialog, so the folder and file name
			// set here remain for the next caller.
			SaveFileDialog saveFileDialog1 = SingleSaveFileDialog.Instance.openFileDialog;
			saveFileDialog1.InitialDirectory = @"c:\project area\dynamicportal\web\";
			saveFileDialog1.FileName = origFn;
			DialogResult rc = saveFileDialog1.ShowDialog();
			if (DialogResult.OK == rc)
			{
				string fn = saveFileDialog1.FileName;
				if (!FileSystemServices.IsFileNameUsable(fn))
				{
					return;
				}
				
				FileSystemServices.SaveStringToFile(fn, htmlContentToBeSaved);
			}
		}

		/// <summary>Takes a Portal Definition file (XmlDocument) as input.  
		/// Extracts the stylesheet (style) from the definition.
		/// </summary>
		public static string GetPortalStyleFromXml(XmlDocument xdoc)
		{

			return GetInnerText(xdoc, "Portal/StyleSheet");
		}
		

		/// <summary> Used to grab the main StyleSheet(theme) off of the main PortalDefinition.
		/// This function is normally called when the say clicks the banner or menu button.  The
		/// stylesheet can be one of three styles (ORIG,STA,SPT) and the method transforms a
		/// generic stylesheetImput to the specific stylesheet the user wants, for example,
		/// PortalMenuSTA.xsl</summary>
		/// <param name="gStyleSheet">The theme</param>
		/// <param name="BannerXSL">Output param, the banner stylesheet file name, does not include path.</param>
		/// <param name="MenuXSL">Same as the banner but for the menu.</param>
		public void GetStyleSheetFilename(string gStyleSheet, out string BannerXSL, out string MenuXSL)
		{
			// Any style other than SPT or STA, including null, falls back to the plain
			// PortalBanner and PortalMenu stylesheets.
			switch (gStyleSheet)
			{
				case "SPT":
					BannerXSL = "PortalBannerSPT.xsl";
					MenuXSL = "PortalMenuSPT.xsl";
					break;
				case "STA":
					BannerXSL = "PortalBannerSTA.xsl";
					MenuXSL = "PortalMenuSTA.xsl";
					break;
				default:
					BannerXSL = "PortalBanner.xsl";
					MenuXSL = "PortalMenu.xsl";	
					break;
			}
		}


	
		public static string GetPortalIdFromXml(XmlDocument xdoc)
		{

			return GetInnerText(xdoc, "Portal/Name");

		}
	
		//used to be procedure GetMultDomain() .... now it is a function 
		public static bool GetMultipleDomains(XmlDocument xdoc)
		{
			return "true" == GetInnerText(xdoc, @"Portal/MultipleDomains");
		}


		public static string GetRoleCodeNameFromXml(XmlDocument xdoc) 
		{
			return GetInnerText(xdoc, @"Permissions/PermissionGroup/Name");
		}

		public static XmlNodeList GetRoleCodesFromXml(XmlDocument xdoc)
		{
			return xdoc.SelectNodes(@"Portal/Permissions/PermissionGroup");
		}



		/// <summary>Dangerous Xpath call in C# goes here</summary>
		public static string GetInnerText(XmlNode node, string xPath)
		{
			// A null node or a path that matches nothing gives null and not "", so callers that
			// call Trim or ToUpper need the element to be present.
			if (null == node)
			{
				return null;
			}

			XmlNode n1 = node.SelectSingleNode(xPath);
			if (null == n1)
			{
				return null;
			}

			return n1.InnerText;
		}

		/// <summary>Given an XML PortalDefinition, grab all the pages
		/// that are to be persistant and return it as a string array.</summary>
		public static string[] GetPersistantArray(string xml)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(xml);

			XmlNodeList persistantPages = xDoc.SelectNodes("//Page[Persistant = 'true']");
			if (persistantPages != null)
			{
				// Slot 0 is left null and the URLs sit at 1..Count, so the result always has Count
				// + 1 entries. For example, 3 persistent pages give a length of 4 with slot 0
				// empty.
				string[] urlPersistArray = new string[persistantPages.Count + 1];
				for (int i = 1; i <= persistantPages.Count; i++)
				{
					XmlNode URLpers = persistantPages.Item(i - 1).SelectSingleNode("Url");
					urlPersistArray[i] = URLpers.InnerText;
				}

				return urlPersistArray;
			}

			return null; 
		}


		public bool HasPermission(string CdID, string OptionalRoleCode, string CmbRole_Test, Permissions permissions)
		{
			string role = string.Empty;
			// An empty role code falls back to the role chosen in the combo box. Only the first
			// group with that RoleId is checked.
			if(string.IsNullOrEmpty(OptionalRoleCode))
			{
				role = CmbRole_Test;
			}
			else
			{
				role = OptionalRoleCode;
			}

			PermissionGroup permissionGroup = null;
			foreach(PermissionGroup groupLoop in permissions.PermissionGroups)
			{
				if(groupLoop.RoleId == role) 
				{
					permissionGroup = groupLoop;
					break;
				}
			}
			if(permissionGroup != null)
			{
				foreach(Permission permLoop in permissionGroup.Permissions)
				{
					if(permLoop.Id == CdID)
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool HasPermission(string CdID, string OptionalRoleCode, string CmbRole_Text, string PermsXML)
		{
			// The role is put straight into the XPath literal, so a role holding an apostrophe
			// breaks the query.
			string rolePathOne = "Permissions/PermissionGroup[RoleId = '";
			if (OptionalRoleCode == "")
			{
				rolePathOne = rolePathOne + CmbRole_Text;
			}
			else 
			{
				rolePathOne = rolePathOne + OptionalRoleCode;
			}
			rolePathOne = rolePathOne + "']/Permission";

			XmlDocument perms = new System.Xml.XmlDocument();
			
			perms.LoadXml(PermsXML);
			XmlNodeList owners = perms.SelectNodes(rolePathOne);
			for (int i = 0; i < owners.Count; i++)
			{
				XmlNode nodeloop = owners.Item(i);
				// Each Permission must have a CdId with text, or CdIDNode is null and the
				// comparison throws.
				XmlNode CdIDNode = nodeloop.SelectSingleNode("CdId/text()");
				if (CdIDNode.Value == CdID)
				{
					return true;
				}
			}

			return false;
		}


		public object SetRoleStartPageType(string sLoadString, int arrayNo, int lstRole_ListCount, int cmbTabRoleCount_ListCount) 
		{
			string[] sArray;

			// The array length follows the role list and not the number of entries. More "|"
			// entries than roles overflows the array.
			if (lstRole_ListCount > 0)
			{
			   sArray = new string[lstRole_ListCount];
			}
			else
			{
				sArray = new string[2];
			}

			if (sLoadString == "")
			{
				if (cmbTabRoleCount_ListCount == 0)
				{
					return sArray;
				}
	
				sArray[0] = "";
				return sArray;
			}

			char[] delimiterChars = { '|' };
			int stringLength;

			// One trailing "|" is removed so that Split does not make an empty last entry, which
			// would otherwise end the loop early.
			if (sLoadString.EndsWith("|"))
			{
				stringLength = sLoadString.Length;
				sLoadString = sLoadString.Substring(0, stringLength - 1);
			}

			string[] words = sLoadString.Split(delimiterChars);

			for (int iy = 0; iy < words.Length; iy++)
			{
					int iLocation = words[iy].IndexOf("==");

					// An entry with "==" missing or at position 0 stops parsing, and the slots
					// filled so far are returned. arrayNo 1 picks roles, any other value picks
					// pages.
					if (iLocation < 1)
					{
						return sArray;
					}

					if (arrayNo == 1)
					{
						sArray[iy] = words[iy].Substring(0, iLocation);
					}
					else
					{
						sArray[iy] = words[iy].Substring(iLocation + 2);
					}

			} //end of for loop

			return sArray;
		}


		public void SetPersistentURLArray(string strUrl)
		{
			int arrayLenOld = PersistentURLArray.Length;
			int i;
			for (i = 0; i < arrayLenOld; i++)
			{
				// Adding is idempotent, because a URL that is already present is not added twice.
				if (PersistentURLArray[i] == strUrl)
				{
					return;
				}
			}

			// Create a new array with an increased length
			string[] strArray = new string[arrayLenOld + 1];

			for (int j = 0; j < arrayLenOld; j++)
			{
				strArray[j] = PersistentURLArray[j];
			}

			strArray[arrayLenOld] = strUrl;
			PersistentURLArray = strArray;
		}

		public void RemovePersistentURLArray(string strUrl)
		{
			bool blnFound = false;
			int arrayLenOld = PersistentURLArray.Length;
			int i;
			for (i = 0; i < arrayLenOld; i++)
			{
				// Entries after the match are shifted left by one, and the copy below then drops
				// the last slot. Only the first match is removed and later duplicates are shifted
				// along with the rest.
				if (PersistentURLArray[i] == strUrl)
				{
					blnFound = true;
				}
				else if (blnFound)
				{
					PersistentURLArray[i-1] = PersistentURLArray[i];
				}
			}
			
			if (false == blnFound)
			{
				return;	// The URL was not persistant anyway.  Just exit still.
			}

			// Create a new array with a decreased length
			string[] strArray = new string[arrayLenOld - 1];

			for (i = 0; i < arrayLenOld - 1; i++)
			{
				strArray[i] = PersistentURLArray[i];
			}

			PersistentURLArray = strArray;
		}

		public void ErasePersistentURLArray()
		{
			PersistentURLArray = new string[0];		
		}

		public int GetPersistentURLArrayLength()
		{
			int i;

			i = PersistentURLArray.Length;
			return i;
		}

		public void ResetPersistentURLArrayLength()
		{
		}

		public void ShowAboutPage()
		{
			new AboutPage(BuildNumber.GetBuildNumber()).ShowDialog();
		}


		public void ShowExternalNodeDialog(ref ExternalNodeDialogDTO dto)
		{
			FrmExternalNodeEdit newfrm = new FrmExternalNodeEdit();
			newfrm.DTO = dto;
			
			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}

		public void ShowNewRoleDialog(ref NewRoleDTO dto)
		{
			FrmNewRole newfrm = new FrmNewRole();
			newfrm.DTO = dto;

			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}

		public void ShowSaveTabDialog(ref SaveTabDTO dto)
		{
			if (null == dto.TabPairList || 0 == dto.TabPairList.Length)
			{
				dto.Operation = "cancel";
				dto.ExportTabIdx = -1;
				return;
			}

			FrmSaveTab newfrm = new FrmSaveTab();
			newfrm.DTO = dto;

			newfrm.ShowDialog();
			
			// The DTO is copied back whatever the result, so cancel is reported through
			// dto.Operation and not through DialogResult.
			dto = newfrm.DTO;
		}

		public void ShowMenuEditDialog(ref MenuPropertiesDTO dto)
		{
			FrmMenuEdit newfrm = new FrmMenuEdit();
			newfrm.DTO = dto;
			
			newfrm.ShowDialog();
			if (System.Windows.Forms.DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}

		public void ShowXmlViewer(string xml)
		{
			FrmXMLViewer xmlview = new FrmXMLViewer();
			xmlview.Bind(xml);
			xmlview.ShowDialog();
		}

		//Security Notes: This is used when creating Ranges and getting startPage for 12+ versions
		public string BuildTabStartPageStringFragment(object sRole)
		{
			StringBuilder sb = new StringBuilder();

			string[,] rlist = (string[,])sRole;
			// A zero-row array gives an upper bound of -1. Columns 1 and 2 are read, so each row
			// needs at least three columns.
			if (rlist.GetUpperBound(0) < 0)
			{
				return "";
			}

			string startPageByRoles = @"<StartPageByRoles>";
			for (int i = 0; i <= rlist.GetUpperBound(0); i++)
			{
				if (rlist[i, 2] != "" && rlist[i, 2] != null)
				{
					sb.Append(string.Format(@"<Role value=""{0}"">{1}</Role>", rlist[i, 1], rlist[i, 2]));
				}
			}

			startPageByRoles += sb.ToString();
			startPageByRoles += @"</StartPageByRoles>";

			return startPageByRoles;
		}
		public string BuildTabStartPageString(object sRole)
		{
			StringBuilder sb = new StringBuilder();

			//This is an array of arrays.  It appears the 'sRoleString' variable
			//is composed of a string in the form Role1==Page1|Role2==Page2.  This
			//array of arrays is simply an array created from each whose index corresponds
			//to the index in the string, each an array of the form [Roll1 Page1] etc.
			string[,] rlist = (string[,])sRole;
			// This test is "== 0" and not "< 0", so a single-role array returns "" and an empty
			// array goes into the loop with no rows.
			if (rlist.GetUpperBound(0) == 0)
			{
				return "";
			}

			for (int i = 0; i <= rlist.GetUpperBound(0); i++)
			{
				if (rlist[i, 2] != "" && rlist[i, 2] != null)
				{
					if (sb.Length > 0) sb.Append("|");
					sb.Append(rlist[i, 1] + "==" + rlist[i, 2]);
				}
			}

			string s = sb.ToString();
			return s;
		}

		//Args: string - the loaded startpage string
		public object BuildTabStartPageArray(string sRole)
		{
			char[] delimiterChars = {'|'};

			string[] words = sRole.Split(delimiterChars);
			// This has two columns, 0 and 1, while the two builders above read columns 1 and 2, so
			// its output does not feed them directly.
			string[,] returnArray = new string[words.Length, 2];
			//Split up the string via the '|' character
			for (int iy = 0; iy < words.Length; iy++)
			{
				//check for an = sign
				int iLocation = words[iy].IndexOf("==");
				if (iLocation < 1)
				{
					return returnArray;
				}
				returnArray[iy, 0] = words[iy].Substring(0, iLocation);
				returnArray[iy, 1] = words[iy].Substring(iLocation + 2);
			}
			return returnArray;
		}


		public void ShowTabEditDialog(ref TabEditDialogDTO dto)
		{
			FrmTabEdit newfrm = new FrmTabEdit();
			newfrm.DTO = dto;
			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}


		public void ShowPortalProperitesDialog(ref PortalPropertiesDTO dto, ref SecurityFormDTO secDto)
		{
			dto.SecurityDto = secDto;

			FrmPortalEdit newfrm = new FrmPortalEdit();
			newfrm.DTO = dto;
			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
				secDto = dto.SecurityDto;
			}
		}

		public bool ShowNewPortalDialog(ref NewPortalDTO dto)
		{
			
			FrmNewPortal newfrm = new FrmNewPortal();
			newfrm.DTO = dto;
			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
				return true;
			}
			
			return false;
		}


		public void ShowIconPropertiesDialog(ref IconPropertiesDTO dto)
		{
			FrmIconProperties newfrm = new FrmIconProperties();
			newfrm.DTO = dto;
			newfrm.RefreshUIState();
			newfrm.ShowDialog();
			dto = newfrm.DTO;
		}


		public void ShowPageEditDialog(ref PageEditDialogDTO dto)
		{
			FrmPageEdit newfrm = new FrmPageEdit();
			newfrm.DTO = dto;
			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}
		

		public void ShowSaveTypeDialog(ref SaveTypeDTO dto)
		{
			FrmSaveType12 newfrm = new FrmSaveType12();
			newfrm.DTO = dto;

			newfrm.ShowDialog();
			if (DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}






		public string SetModifiedFileIndicator (string title)
		{
			if (title.EndsWith("*")) 
			{
				return title;
			}
			else 
			{
				return title + "*";
			}
		}

		public void SaveStringToFile(string fn, string contents, bool promptForOverwriteViaGui)
		{
			if (promptForOverwriteViaGui && FileExists(fn))
			{
				DialogResult rc1 = MessageBox.Show (fn + " exists, overwrite?", "Confirm Overwrite", MessageBoxButtons.YesNo);
				if (rc1 == DialogResult.No)
				{
					return;
				}
			}

			FileSystemServices.SaveStringToFile(fn, contents);
		}

		/// <summary>Grab everything from string that is before the right most "\" including the "\";  Knows how to deal with URL based paths.</summary>
		public string GetPathFromFn(string fn)
		{
			int mslash = RightMostSlashPos(fn);
			string path = fn.Substring(0, mslash);
			return path;
		}
		
		/// <summary>Grab the build number from XML.  Used in ASP Files.</summary>
		public string GetBuildNumber()
		{
			return BuildNumber.GetBuildNumber();
		}
		

		public void ShowSecurityForm(ref SecurityFormDTO dto)
		{
			FrmSecurity newfrm = new FrmSecurity();
			newfrm.DTO = dto;

			newfrm.ShowDialog();
			if(DialogResult.OK == newfrm.DialogResult)
			{
				dto = newfrm.DTO;
			}
		}


		public bool IsStartPageStringValid(string queryStringParam, string applicationExceptions)
		{
			SecurityFormDTO dto = new SecurityFormDTO();

			

			// A new DTO is built here, so the triggers come from its construction. The filter
			// returns false whenever the triggers are empty.
			if (null == dto.EnterpriseTriggers)
			{
				//This means that the filters are disabled
				return false;
			}

			if (0 == dto.EnterpriseTriggers.Length)
			{
				//This means that the filters are disabled
				return false;
			}
			
			if (!Regex.IsMatch(queryStringParam, dto.EnterpriseTriggers))
			{
				//	It does not match a trigger so pass
				return true;
			}

			//	Enterprise checks
			if (null != dto.EnterpriseExceptions && 0 != dto.EnterpriseExceptions.Length)
			{
				// Each line in the exception list becomes one regex alternative. For example,
				// "a\r\nb" becomes "a|b".
				if (Regex.IsMatch(queryStringParam, dto.EnterpriseExceptions.Replace("\r\n", "|")))
				{
					return true;
				}
			}

			if (null == applicationExceptions)
			{
				return false;
			}
			
			if (0 == applicationExceptions.Length)
			{
				return false;
			}
			
			//	Application checks
			if (Regex.IsMatch(queryStringParam, applicationExceptions.Replace("\r\n", "|")))
			{
				return true;
			}
			
			return false;
		}

		//	The persistent frame startpage stuff gets passed into a clientscript.registerarrayvariable call or a clientscript.registerarraydeclaration
		//	as part of the aspx generation.  Both of those do not create a string with embedded line feeds but our string is actually a multiline
		//	string from an xml node.  The function mashes our string so that we DO NOT have any embedded line feeds and ensures that quotes are
		//	closed.
		public string GetMultilineASPScriptSafeString(string txt)
		{
			// Each line break closes the VBScript string and continues it on the next line. For
			// example, "a\r\nb" becomes "\"a\"&_\r\n\"b\"". The trailing continuation is trimmed
			// so that no empty literal is left dangling.
			txt = txt.Replace("\r\n", @"""&_" + "\r\n" + @"""");
			txt = StringUtility.TrimTrailing(txt, @"""&_" + "\r\n" + @"""");
			return @"""" + txt + @"""";
		}

		public void ReportBackUsage(string username, string msg)
		{
			try
			{
				// Usage is not reported on a developer machine, which is detected by a fixed build
				// file. Any failure while reporting is swallowed.
				bool runningOnPortalDevelopersMachine = CheckIfRunningOnPortalDevelopersMachine();
				if (!runningOnPortalDevelopersMachine)
				{
					//	Dump it in the drop folder
					string fldrOfUsageDrop =
						@"\\usage-drop.example\PortalUsageDrop$";
					string dropLocationForUser = Path.Combine(fldrOfUsageDrop, username + ".log");
					FileSystemServices.AppendToFile(dropLocationForUser, msg);
				}
			}
			catch 
			{ 
				//	Swallow the error , if we can not report, its really no big deal!
			}
		}
		
		
		public static string GetFramedMenuHtml(string definitionFn, string themeBaseUrl)
		{
			// This sets the static _drive that GetServerPreferredURI needs, so it must run first.
			// It is shared across all callers.
			CheckIfRunningOnServer(definitionFn);
			definitionFn = GetServerPreferredURI(definitionFn);
			themeBaseUrl = GetServerPreferredURI(themeBaseUrl);

			return GetHtml(definitionFn, themeBaseUrl, true);
		}

		public static string GetFramedBannerHtml(string definitionFn, string themeBaseUrl)
		{
			CheckIfRunningOnServer(definitionFn);

			definitionFn = GetServerPreferredURI(definitionFn);
			themeBaseUrl = GetServerPreferredURI(themeBaseUrl);
			string buf = GetHtml(definitionFn, themeBaseUrl, false);
			
			XmlDocument xdoc = new XmlDocument();
			xdoc.Load(@definitionFn);
			string style = GetPortalStyleFromXml(xdoc);
			// A SKI banner gets no system CSS link because its template supplies its own.
			if("SKI" == style.ToUpper())
			{
				return buf;
			}

			return "<link rel=\"stylesheet\" TYPE=\"text/css\" href=\"StyleSheets/PortalFrameworkSystem.css\" />" + buf;
		}

		private static string GetHtml(string definitionFn, string themeBaseUrl, bool menu)
		{
			string portalXml = FileSystemServices.ReadAllText(definitionFn);
			
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml(portalXml);
			string style = GetPortalStyleFromXml(xdoc);
			
			PDFUtility pdf = new PDFUtility();
			if (null != style && "SKI" == style.ToUpper() && (!menu))
			{
				return GetFramedSkiBannerHtml(xdoc, themeBaseUrl);
			}
			string bannerXSL;
			string menuXSL;
			pdf.GetStyleSheetFilename(style, out bannerXSL, out menuXSL);
			
			string appPath = themeBaseUrl;
			string portalBannerOrMenuXsl = appPath;
			if (menu)
			{
				portalBannerOrMenuXsl += menuXSL;
			}
			else
			{
				portalBannerOrMenuXsl += bannerXSL;
			}
			
			portalBannerOrMenuXsl =  MassageThemeBaseUrl(portalBannerOrMenuXsl, style);
			string framedPortalXmlAbsolutePath = Path.GetDirectoryName(definitionFn);
			string buf = pdf.BuildHTML(portalXml, portalBannerOrMenuXsl, framedPortalXmlAbsolutePath);
			return buf;
		}

		private static bool CheckIfRunningOnPortalDevelopersMachine()
		{
			string guarenteedTrueFileslocation = @"C:\Project Area\PortalFramework\PortalFramework.build";
			return File.Exists(guarenteedTrueFileslocation);
		}

		//	We need to determine whether we are running on a server: if we
		//	are running on a server then the D: drive will be valid.
		private static void CheckIfRunningOnServer(string portalDefinitionFile)
		{
			//	String gets passed in that has a D: in it STILL and exists then we are on the server!
			string possibleServerAccessibleFileName = "D" + portalDefinitionFile.Substring(1);
			// The drive letter is assumed to be the single first character. For example,
			// "C:\x.xml" is checked as "D:\x.xml".
			if (File.Exists(possibleServerAccessibleFileName))
			{
				_drive = "D";
			}
			else
			{
				_drive = "C";
			}
		}
		
		
		#region Static

		private static string _drive = string.Empty;

		private static string GetServerPreferredURI(string fn) {
			// The first character is replaced with the current drive letter. Before
			// CheckIfRunningOnServer has run, _drive is empty and the letter is just dropped.
			return _drive + fn.Substring(1);
		}

		public static string GetFramedSkiMenuHtml(XmlDocument xDoc, string themeBaseUrl)
		{
			return "";
		}


		/// <summary>  Frame banner XSL to return the SKI Banner of the String Template
		/// Style.  This should be ported to an XSl file that is in the framework - in 
		/// themes/SKI... but XML_NAME is TOTALLY SYSTEM inflexible...
		/// </summary>
		public static string GetFramedSkiBannerHtml(XmlDocument xdoc, string themeBaseUrl)
		{

			StringTemplateGroup stg = new StringTemplateGroup(themeBaseUrl);
			StringTemplate st = stg.GetInstanceOf("Banner");
			PDFUtility pdfUtil = new PDFUtility();

			st.SetAttribute("GENERATED", "Generated on " + DateTime.Now + " by build " + pdfUtil.GetBuildNumber());
			
			string xmlName = GetInnerText(xdoc,"Portal/BannerIncludeFile/Url");
			// GetInnerText returns null when BannerIncludeFile/Url is absent, and then no iframe
			// is set.
			if (null != xmlName && xmlName.Trim().Length > 0)
			{
				st.SetAttribute("BANNER_IFRAME_SCR", xmlName);
				st.SetAttribute("BANNER_IFRAME_TAG", BuildIframeTag(xdoc));
			}
			
			st.SetAttribute("LOGO", @"images/BlankBannerHeaderBottom.gif");
			st.SetAttribute("LOGO_TEXT", GetInnerText(xdoc, @"Portal/Description"));

			st.SetAttribute("TAB_DECLARATIONS", GetTabDeclarationsForSkiBanner(xdoc));
			st.SetAttribute("PRIMARY_MENU", GetPrimaryMenuForSkiBanner(xdoc));

			string buf = st.ToString();
			return buf;
		}

		/// <summary>Builds the IFRAME tag.</summary>
		public static string BuildIframeTag(XmlDocument xdoc)
		{	
			StringBuilder htmlFramgnet = new StringBuilder();

			string marginTop = GetInnerText(xdoc, "Portal/BannerIncludeFile/MarginTop");
			string marginLeft = GetInnerText(xdoc, "Portal/BannerIncludeFile/MarginLeft");
			string width = GetInnerText(xdoc, "Portal/BannerIncludeFile/Width");
			string height = GetInnerText(xdoc, "Portal/BannerIncludeFile/Height");

			htmlFramgnet.AppendFormat("<iframe src=\"\" allowTransparency=\"true\" style=\"position: absolute;left: {0};top: {1};width: {2};height: {3};display: ;visibility:visible;\" marginwidth=\"0px\" marginheight=\"0px\" id=\"bannerIFrame\" name=\"bannerIFrame\" scrolling=\"no\" frameborder=\"0\">&nbsp;</iframe>", marginLeft, marginTop, width, height);
			
			return htmlFramgnet.ToString();

		}


		/// <summary> Given an xml doc, generates the HTML that represents the primary menu.
		/// </summary>
		public static string GetPrimaryMenuForSkiBanner(XmlDocument xdoc)
		{	
			StringBuilder sb = new StringBuilder();
			sb.Append("<div id=\"divTabTable\">\r\n");
			sb.Append("<table border='0' cellPadding='0' cellSpacing='0' id='TabTable' class='clsTabTable'>\r\n");
			sb.Append("<tr>\r\n");

			
			XmlNodeList tabNodes = xdoc.SelectNodes("Portal/Tab[Visible='true']");
			
			foreach (XmlNode t in tabNodes)
			{
				string strid = GetInnerText(t,"Id");
				string selectedText = GetTabSelectedText(t);
				string strName = GetInnerText(t,"Name");
				string strDescription = GetInnerText(t,"Description");
				string strHoverText = string.Format( "onmouseover=\"PFSTabMouseOver(this.id)\" onmouseout=\"PFSTabMouseOut(this.id)\"");
				string tabLink = string.Format("<A HREF=\"javascript:PFSTabClick('{0}','user')\" id=\"{0}\" name=\"{0}\" value=\"{2}\" class=\"clsTabLinkActive{1}\">{3}<br /></A>", strid, selectedText, strName, strDescription);

				//The "End" tag has to happen first, because of what we'll need to do to it later.
				sb.AppendFormat("<td class='clsTabEnd' id='{0}End'>| </td>\r\n", strid);
				//This sets the string for the first tab
				sb.AppendFormat("\r\n<!--Tab Starts Here-->\r\n<td class='clsTab{0}' id='{1}Main' {3}>{2}</td>\r\n",  selectedText, strid, tabLink, strHoverText);
			}

			sb.Append("</tr>\r\n");
			sb.Append("</table>\r\n");
			sb.Append("</div>\r\n");

			return sb.ToString();
		}

		private static string GetTabSelectedText(XmlNode node)
		{
			bool isDefault = XmlUtility.GetInnerTextAsBoolean(node, "Default");
			
			if (!isDefault)
			{
				return "";
			}

			return "Selected";
		}

		public static string GetTabDeclarationsForSkiBanner(XmlDocument xdoc)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("var g_Tabs = new Array;\r\n");
			sb.Append("var g_TabLength = new Array;\r\n");
			string tabDefault = "";
			int i = 0;

			XmlNodeList tabNodes = xdoc.SelectNodes("Portal/Tab[Visible='true']");

			foreach (XmlNode t in tabNodes)
			{
				string strName = GetInnerText(t, "Id");
				if (i == 0)
				{
					tabDefault = strName;
				}
				string strDefault = GetInnerText(t, "Default");
				// Every visible tab needs a Default element that holds "true" or "false", or
				// bool.Parse throws. A later default tab overrides an earlier one, and the first
				// tab is used when none is marked.
				if (bool.Parse(strDefault))
				{
					tabDefault = strName;  // Stores the default tab button so & so knows which CSS to apply to it, i.e. we need to store which one is selected
				}
				
				int strNameLength = GetInnerText(t, "Description").Length;
				sb.AppendFormat("g_Tabs[{0}] = '{1}';\r\n", i, strName);
				sb.AppendFormat("g_TabLength[{0}] = '{1}';\r\n", i, strNameLength);				
				i++;
			}
			sb.AppendFormat("\r\ndefaultTab = '{0}';", tabDefault);
			return sb.ToString();
		}

		public static string GetThemeFolderBasedOnStyle(string style)
		{
			if (null == style || 0 == style.Length || @"ORIG" == style)
			{
				return "ORIG";
			}
			
			return style;
		}

		public static string MassageThemeBaseUrl(string url, string style)
		{
			string highlyPreferredFolder = @"\" + GetThemeFolderBasedOnStyle(style) + @"\";
			// Any known theme folder in the path is swapped for the folder of the current style.
			// An empty style maps to ORIG.
			url = url.Replace(@"\ORIG\", highlyPreferredFolder);
			url = url.Replace(@"\STA\", highlyPreferredFolder);
			url = url.Replace(@"\STP\", highlyPreferredFolder);
			url = url.Replace(@"\SKI\", highlyPreferredFolder);
			return url;
		}

		private static string GetLegacyPortalDefinitionFacilityFileTemplate(string fn)
		{
			// Candidate locations are tried in a fixed order: the name as given, then each install
			// folder. A file is used only if it is found.
			if (File.Exists(fn))
			{
				return fn;
			}

			//	Try to find it in Portal Facility Install
			string filefullpath = @"C:\Program Files\Midebex Property Casualty\PortalFacility\" + fn;
			if (File.Exists(filefullpath))
			{
				return filefullpath;
			}
			
			//	Try to find it at the old styleline
			filefullpath = @"C:\Project Area\PortalFramework\PortalDefinitionFacility\" + fn;
			if (File.Exists(filefullpath))
			{
				return filefullpath;
			}
			
			//	Try to find it at later file system place
			filefullpath = @"C:\Program Files\Midebex Property Casualty\Portal Definition Facility\" + fn;
			if (File.Exists(filefullpath))
			{
				return filefullpath;
			}

			//	We failed!
			throw new FileNotFoundException("File not found! " + fn);
		}

		public static void PopulateTemplate(string baseTemplateFn, string outFn, string pdfFn)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.Load(@pdfFn);
			
			string stPath = GetLegacyPortalDefinitionFacilityFileTemplate(baseTemplateFn + ".st");
			FileInfo f = new FileInfo(@stPath);
			StringTemplateGroup StringTemplateGroup = new StringTemplateGroup(f.DirectoryName);
			StringTemplate StringTemplate = StringTemplateGroup.GetInstanceOf(@baseTemplateFn);

			// The drive letter is replaced with "?" so that it can be filled in later, matching
			// THEME_URL below.
			string defFile = "?" + pdfFn.Substring(1);
			StringTemplate.SetAttribute("DEFINITION_FN", defFile);

			string stylesheet = GetPortalStyleFromXml(xDoc);
			string themeUrl = @"?:\Project Area\DynamicPortal\Web\theme\" + stylesheet + @"\";
			StringTemplate.SetAttribute("THEME_URL", themeUrl);
			
			PDFUtility pdf = new PDFUtility();
			StringTemplate.SetAttribute("GENERATED", "Generated on " + DateTime.Now + " by build " + pdf.GetBuildNumber());
			
			string pname = GetInnerText(xDoc, @"Portal/Name");
			
			StringTemplate.SetAttribute("BANNER_URL", pname + "PortalBanner.aspx");
			StringTemplate.SetAttribute("MENU_URL", pname + "PortalMenu.aspx");
			
			StringTemplate.SetAttribute("START_PAGE_URL", GetInnerText(xDoc,  @"Portal/MainStartPage"));
			StringTemplate.SetAttribute("DEFAULT_PAGE_URL", GetInnerText(xDoc, @"Portal/DefaultPage"));
			StringTemplate.SetAttribute("TITLE_TAG", GetInnerText(xDoc, @"Portal/Description"));

			//	Are we to hide the left nav?  Pop in a 0 if so
			bool hideLeftNav = XmlUtility.GetInnerTextAsBoolean(xDoc, @"Portal/HideLeftNav");
			// A hidden left nav writes a width of 0. Otherwise the portal's MenuWidth is used.
			string portalmenuwidthval = hideLeftNav ? @"0" : GetInnerText(xDoc, @"Portal/MenuWidth");
			StringTemplate.SetAttribute("HIDE_LEFT_NAVIGATION", portalmenuwidthval);

			//	Banner Heights Vary between Portal Styles so go off of the style element to determine the banner height?
			string bannerHeight = @"89";
			// The SKI banner is shorter than the other styles.
			if (@"SKI" == stylesheet)
			{
				bannerHeight = @"76";
			}
			StringTemplate.SetAttribute("BANNER_HEIGHT", bannerHeight);
			
			string buf = StringTemplate.ToString();

			FileSystemServices.SaveStringToFile(@outFn, buf);
		}
		#endregion
		
		public void SaveFramedV12Files(string portalName, string pdfFn, string outputBannerFn, string outputMenuFn, string outputPortalMainFn)
		{
			PDFUtility.PopulateTemplate(@"PortalBanner", @outputBannerFn, @pdfFn);
			PDFUtility.PopulateTemplate(@"PortalMenu", @outputMenuFn, @pdfFn);
			PDFUtility.PopulateTemplate(@"PortalMain", @outputPortalMainFn, @pdfFn);
		}

		public static string SerializeObject<T>(T obj)
		{
			return SerializeObject(obj, true);
		}


		public static string SerializeObject<T>(T obj, bool omitXmlDeclaration)
		{
			Type objToCall = typeof(T);
			MethodInfo onSerializingMethod = null;
			MethodInfo onSerializedMethod = null;

			// Only public methods are searched. If several carry the same attribute, the last one
			// found is used.
			MethodInfo[] mi = objToCall.GetMethods();
			foreach(MethodInfo mloop in mi)
			{
				if(Attribute.IsDefined(mloop, typeof(OnSerializingAttribute)))
				{
					onSerializingMethod = mloop;
				}
			    if( Attribute.IsDefined(mloop, typeof(OnSerializedAttribute)))
				{
					onSerializedMethod = mloop;
				}
			}
			if(onSerializingMethod != null)
			{
				onSerializingMethod.Invoke(obj, new object[]{new StreamingContext()});
			}

			XmlSerializer ser = new XmlSerializer(obj.GetType());
			XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
			// An empty prefix mapping stops the serializer from adding the xsi and xsd namespace
			// declarations to the root.
			xsn.Add(string.Empty, string.Empty);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			if (omitXmlDeclaration){ settings.OmitXmlDeclaration = true;}
			
			MemoryStream ms = new MemoryStream();
			using(XmlWriter xw = XmlWriter.Create(ms, settings))
			{
				ser.Serialize(xw, obj, xsn);
			}

			if(onSerializedMethod != null)
			{
				onSerializedMethod.Invoke(obj, new object[]{new StreamingContext()});
			}

			// The writer has been disposed, which flushes it, so the stream holds the full text
			// and is read back from the start.
			ms.Position = 0;
			StreamReader sr = new StreamReader(ms);
			return sr.ReadToEnd();
		}


		public static T DeserializeObject<T>(string xml)
		{
			XmlSerializer ser = new XmlSerializer(typeof(T));
			using(StringReader sr = new StringReader(xml))
			{
				return (T)ser.Deserialize(sr);
			}
		}


		public List<TabNode> GetTabNodesByRole(List<TabNode> tabs, Permissions permissions, string role)
		{
			List<TabNode> foundTabs = new List<TabNode>();
		
			foreach(TabNode tabloop in tabs)
			{
				if(HasPermission(tabloop.CdId, string.Empty, role, permissions))
				{
					foundTabs.Add(tabloop);
				}
			}

			return foundTabs;
		}


		public string GetRoleCodeStartPage(List<PermissionGroup> permissionGroups, string roleCode)
		{
			PermissionGroup groupFound = null;
			
			foreach(PermissionGroup foreachgroup in permissionGroups)
			{
				if(foreachgroup.RoleId == roleCode)
				{
					groupFound = foreachgroup;
					break;
				}
			}
			if(groupFound != null)
			{
				return groupFound.StartPageByRole;
			}

			return string.Empty;
		}

		public void SetRoleCodeStartPage(string roleCode, string startPage, List<PermissionGroup> permissionGroups)
		{
			PermissionGroup groupFound = null;
			
			foreach(PermissionGroup foreachgroup in permissionGroups)
			{
				if(foreachgroup.RoleId == roleCode)
				{
					// This has no break, so the last group with a matching RoleId is updated,
					// whereas GetRoleCodeStartPage reads the first.
					groupFound = foreachgroup;
				}
			}
			if(groupFound != null)
			{
				groupFound.StartPageByRole = startPage;
			}
		}

		public PermissionGroup AddRole(string roleId, string startPage)
		{
			return new PermissionGroup(){RoleId = roleId, StartPageByRole = startPage};
		}

		public string BuildRoleStartPageList (List<PermissionGroup> permissionGroups)
		{
			string DocStartPage = string.Empty;

			foreach(PermissionGroup foreachgroup in permissionGroups)
			{
				// A null StartPageByRole still passes this test and produces an empty case value.
				if(foreachgroup.StartPageByRole != string.Empty)
				{
					DocStartPage += " \r\n  Case \"" + foreachgroup.RoleId + "\" setStartPagebyRole = \"" + foreachgroup.StartPageByRole + "\" ";
				}
			}

			return DocStartPage;
		}


		//	Passes back a dictionary of cdId -> text value for the supplied rolecode.  Used in preview html.
		public Dictionary<string, string> GetPermissionIdsAndDescriptions(List<PermissionGroup> permissionGroups, string roleCd)
		{
			Dictionary<string, string> idAndDescrs = new Dictionary<string, string>();
			PermissionGroup foundPermGroup = null;
			foreach(PermissionGroup permgrouploop in permissionGroups)
			{
				if(permgrouploop.RoleId == roleCd) 
				{
					foundPermGroup = permgrouploop;
				}
			}
			if(foundPermGroup != null)
			{
				foreach(Permission permloop in foundPermGroup.Permissions)
				{
					// A repeated permission Id keeps its first description.
					if(!idAndDescrs.ContainsKey(permloop.Id))
					{
						idAndDescrs.Add(permloop.Id, permloop.ItemDescription);
					}
				}
			}
			return idAndDescrs;
		}


	//        'Securing the local portal: Recognize that we don't want to display full path to
	//        'user. So, go ahead and removes all directory references from the open document.
	//        'Not the most efficient way to handle this problem, but it leaves the
	//        'original interface mostly as is.
	public string RemoveDirReferences(ref string buf)
		{
		XmlDocument xDoc = new XmlDocument();
		xDoc.LoadXml(buf);
		XmlNode nonSpecific = xDoc.SelectSingleNode(@"*");
		XmlNodeList nonSpecificsChildren = nonSpecific.ChildNodes;
			foreach(XmlNode x in nonSpecificsChildren)
			{	//This is a non-specific tag.  IE this is the tag that
				//Started off the XML Doc, we don't know what it at this 
				//point (though we may later on.  
				if(x.Name == @"Url" || 
					x.Name == @"StartPage" || 
					x.Name == @"SubPortalFileName" || 
					x.Name == @"DefaultPage")
				{
					string s = x.InnerText;
					int rMSS = RightMostSlashPos(s);
					// Only paths with a slash past the first character are cut down to the file
					// name. For example, "c:\x\p.htm" becomes "p.htm".
					if (rMSS > 1)
					{//We found the end of one of the paths in the xml
						s = s.Substring(rMSS);//Get the part
						x.InnerText = s;//And put it back into the element
					}
				}
				if(x.Name == @"Tab")
				{	//We are now in a tab
					foreach(XmlNode y in x.ChildNodes)
					{	
						if(y.Name == @"Menu")
						{	//In the child
							foreach(XmlNode z in y.ChildNodes)
							{
								if(z.Name == @"Page")
								{
									foreach(XmlNode q in z.ChildNodes)
									{
										if(q.Name == @"Url")
										{
											string s1 = q.InnerText;
											int rMSS1 = RightMostSlashPos(s1);
											if (rMSS1 > 1)
											{//We found the end of one of the paths in the xml
												s1 = s1.Substring(rMSS1);//Get the part
												q.InnerText = s1;//And put it back into the element
											}
										}		
									}
								}
							}
						}
						if(y.Name == @"Page")
						{
							foreach(XmlNode z1 in y.ChildNodes)
							{
								if(z1.Name == @"Url")
								{
									string s2 = z1.InnerText;
									int rMSS2 = RightMostSlashPos(s2);
									if (rMSS2 > 1)
									{//We found the end of one of the paths in the xml
										s2 = s2.Substring(rMSS2);//Get the part
										z1.InnerText = s2;//And put it back into the element
									}
								}		
							}
						}
					}
				
				}
				
			}
		return xDoc.OuterXml;
		}

		public void LoadTabsFromXml(XmlDocument xmlDoc)
		{

			XmlNode portalNode = xmlDoc.DocumentElement;
			XmlNodeList portTabs = portalNode.SelectNodes("Tab");

			foreach(XmlNode x in portTabs)
			{
				TabNode n = PDFUtility.DeserializeObject<TabNode>(x.OuterXml);
				XmlNode s = x.SelectSingleNode("StartPageByRoles"); 
			}
			return;
			}

		public bool ShowSavePDF10Dialog(ref PDFSaveDTO dto)
		{
			FrmSaveTypeV10 frm = new FrmSaveTypeV10(dto);
			frm.ShowDialog();
			if (DialogResult.OK == frm.DialogResult)
			{
				dto = frm.dto;
				return true;
			}
			return false;
		}

	    public string OpenPortalXSL(string xsl)
	    {
	        var file = GetEmbededResource(xsl);
	        if (string.IsNullOrEmpty(file))
	        {
	            // The message shows the empty file result and not the requested name.
	            MessageBox.Show("Unable to open file " + file);
	            return null;
	        }
	        return file;
	    }

	    public string GetEmbededResource(string resourceName)
	    {
	        Assembly assembly = Assembly.GetExecutingAssembly();
			// The resource name comes from a config override key. A missing resource gives a null
			// stream, and the StreamReader constructor then throws.
			Stream data = assembly.GetManifestResourceStream(ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.ResourceOverride." + resourceName));
	        StreamReader sr = new StreamReader(data);
	        return sr.ReadToEnd();
	    }
		#endregion
	}
}
