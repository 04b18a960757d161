/*
 * Turns a portal definition XML document into a PortalDefinition, writes one back out as XML, and
 * checks a saved file against a DTD or an XSD. InitializeFromDefinitionXml first records the
 * validation style and display width. It then strips the root's default namespace so that
 * unprefixed XPath queries match, and fills the version, description, menus (through
 * MenuController) and roles (through RoleManager). For version 12 files it also builds the two
 * container property objects. SaveToFile rebuilds the document from those property objects, the
 * role string and the menu lists passed in, so it needs a definition that went through the version
 * 12 path. The two Validate methods work on a temp copy and collect error messages through
 * ValidationHandler into the shared _validationError buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Security.Principal;
using System.IO;

using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;

using Midebex.Enterprise.PortalFramework;
using Midebex.Enterprise.Portal.Utilities;
using Midebex.Enterprise.Portal.PortalBuilderTool;

using V12FramelessPortalRootContainerProperties = Midebex.Enterprise.PortalFramework.V12FramelessPortalRootContainerProperties;

namespace Midebex.Enterprise.PortalFramework
{
    public class PortalDefinition : ICloneable
    {
        // This class encapsulates everything required to initialize a fully operational Portal instance.
        // It can be created (with initialize...), discarded, or used directly as needed.

        // This object contains the definition data, cached (if needed) and in XML form.
        // So when we need to save, we are not defence, we can blow away the old physic XML file and make a new one.

        // The PortalType will tell us what container needs to be created and what runtime is required
        // to materialize it.
        public PortalType typeOfPortal;

        /// <summary>
        /// Null unless the document has a Description element.
        /// </summary>
        public String descriptionInfo;

        /// <summary>
        /// Parsed from the PDFVersion text by PortalVersion; for example "XII" becomes version
        /// "12", which IsVersion12 then accepts.
        /// </summary>
        public PortalVersion versionInfo;
        public String lastRevised;

        /// <summary>
        /// Static, so every PortalDefinition shares it, and each InitializeFromDefinitionXml call
        /// overwrites it. SaveToFile writes the copy kept in v12PortalRootProperties.displayWidth,
        /// not this field.
        /// </summary>
        public static V12FramelessPortalRootContainerProperties.displayWidthType displayWidth;
        /// <summary>
        /// Nothing in this class assigns these; DoValidationErrorsExist reads them, while the
        /// Validate methods return their messages instead of storing them.
        /// </summary>
        public String xsdValidationError, dtdValidationError;

        public MenuController mc;
        public RoleManager rm;

        /// <summary>
        /// Set only when the version starts with "12" or "v12". SaveToFile dereferences both, so
        /// they must be non-null before saving.
        /// </summary>
        public V12FramelessPortalRootContainerProperties v12PortalRootProperties;
        public PrimaryMenuContainerProperties v12PortalPrimarymenuProperties;

        /// <summary>
        /// Replaced with a fresh buffer at the start of each Validate call and filled by
        /// ValidationHandler while the reader runs.
        /// </summary>
        private StringBuilder _validationError;

        /// <summary>
        /// Only the portal type gets a value; every other instance field starts null until
        /// InitializeFromDefinitionXml or a caller fills it.
        /// </summary>
        public PortalDefinition()
        {
            typeOfPortal = PortalType.FRAMELESS;
        }

        public static PortalDefinition InitializeFromDefinitionXml(XmlDocument xdoc)
        {
            PortalDefinition pd = new PortalDefinition();

            // save validation type (slight wrinkle...this will be destroyed when on save, strip end)
            V12FramelessPortalRootContainerProperties.XML_SourceType xmlValidation = GetXmlValidationType(xdoc);

            // Both values are read before StripXmlValidation because GetXmlValidationType looks
            // for the "Portal xmlns=" text that stripping removes.
            displayWidth = GetDisplayWidthType(xdoc);
            
            // get rid of the "external" indications
            xdoc = StripXmlValidation(xdoc);

            // Process version info.
            XmlNode pNode = xdoc.SelectSingleNode("//PDFVersion");
            // PDFVersion is required: SelectSingleNode returns null when it is absent and
            // InnerText then throws a NullReferenceException.
            string rawVersionString = pNode.InnerText;
            pd.versionInfo = PortalVersion.InitializeFromVersionString(rawVersionString);

            // Process description.
            if (xdoc.SelectSingleNode("//Description") != null)
                pd.descriptionInfo = xdoc.SelectSingleNode("//Description").InnerText;

            // LastRevised is required in the same way; its raw text is kept as is.
            pd.lastRevised = xdoc.SelectSingleNode("//LastRevised").InnerText;

            //##########################
            // Setup menu controllers
            //##########################
            pd.mc = new MenuController(xdoc);
            // The controller is loaded before the roles are built because the fallback branch
            // below reads its menu lists.
            pd.mc.LoadDefinitionXml();

            //#############################################################################
            // Build aggregate list of available roles (uses the menu controller object)
            //#############################################################################
            pd.rm = new RoleManager();

            if (xdoc.SelectSingleNode("//AvailableRoles") != null)     // may or may not be present, belt and suspenders
            {
                string availableRoles = xdoc.SelectSingleNode("//AvailableRoles").InnerText;
                // Example: "Admin, Users,,Admin" splits into "Admin", " Users", "" and "Admin".
                // The empty piece is dropped, and AddRole trims, skips the duplicate and sorts,
                // leaving Admin and Users.
                pd.rm.AddRange(pd.rm.ConvertRoleStringToRoleList(availableRoles));      // these come in already sorted and trimmed
            }
            else
            {
                ArrayList rolesFromPrimary, rolesFromSecondary, rolesFromLeftNav, rolesFromCustomMenu;

                rolesFromPrimary = pd.mc.GetPrimaryMenuList();
                rolesFromSecondary = pd.mc.GetSecondaryMenuList();
                rolesFromLeftNav = pd.mc.GetLeftNavList();
                rolesFromCustomMenu = pd.mc.GetCustomMenuList();

                // Get aggregate role list
                ArrayList aggregateRoles = new ArrayList();
                // The four menu lists go in as four separate elements, not flattened, so
                // GetAllSpecifiedRoles receives a list of lists.
                aggregateRoles.Add(rolesFromPrimary);
                aggregateRoles.Add(rolesFromSecondary);
                aggregateRoles.Add(rolesFromLeftNav);
                aggregateRoles.Add(rolesFromCustomMenu);

                ArrayList roleList = NavigationServices.GetAllSpecifiedRoles(aggregateRoles);

                // Set aggregate role list
                pd.rm.AddRange(roleList);
            }

            // The check runs on the processed version string, so a file whose PDFVersion reads
            // "XII" also takes this branch.
            if (IsVersion12(pd.versionInfo.version))
            {
                // We care about preserving both "container bindings" as well as the specific known
                // "configurables" (placement strategies, level definitions, positioned roles, etc).
                V12FramelessPortalRootContainerProperties v12pw = new V12FramelessPortalRootContainerProperties();
                v12pw.Description = pd.mc.portalDescription;
                v12pw.BreadCrumbDepth = pd.mc.breadCrumbDepth;
                v12pw.EnableFixedHeaderScrolling = pd.mc.enableFixedHeaderScrolling;
                v12pw.DefaultLogoHyperlink = pd.mc.defaultLogoHyperlink;
                v12pw.LeftNavWidth = pd.mc.GetLeftNavWidth();
                v12pw.Name = pd.mc.portalName;
                v12pw.displayWidth = displayWidth;
                // Kept so that SaveToFile can put back the DOCTYPE or the namespace that stripping
                // removed at load time.
                v12pw.XmlValidation = xmlValidation;
                pd.v12PortalRootProperties = v12pw;

                PrimaryMenuContainerProperties pmp = new PrimaryMenuContainerProperties();
                // The primary menu display depth is stored as LeftNavMirrorLevel; SaveToFile
                // writes it back as PrimaryMenu's DisplayDepth attribute.
                pmp.LeftNavMirrorLevel = pd.mc.GetPrimaryDisplayDepth();
                pd.v12PortalPrimarymenuProperties = pmp;
            }
            pd.mc.InitListsIfRequired();

            return pd;
        }

        /// <summary>
        /// Works on the raw text. When "Portal xmlns=" appears anywhere, everything from the first
        /// " xmlns=" up to the next "&gt;" is cut and the text is reloaded. Example: &lt;Portal
        /// xmlns="u" a="1"&gt;&lt;Name/&gt; becomes &lt;Portal&gt;&lt;Name/&gt;, so any attribute
        /// after xmlns on that tag goes too.
        /// </summary>
        public static XmlDocument StripXmlValidation(XmlDocument xdoc)
        {
            // first, see if the XSD is mentioned
            if (xdoc.InnerXml.IndexOf("Portal xmlns=") > -1)
            {
                int start = xdoc.InnerXml.IndexOf(@" xmlns="); ;
                int end = xdoc.InnerXml.IndexOf(">", start);

                // remove xmlns="
                string transxml = xdoc.InnerXml.Remove(start, (end - start));

                // now, push it back in
                xdoc.RemoveAll();
                // RemoveAll followed by LoadXml refills the same object, so the caller's reference
                // also sees the stripped content.
                xdoc.LoadXml(transxml);
            }
            return xdoc;
        }

        /// <summary>
        /// XSD takes precedence when both are present. A DTD counts only when the parsed document
        /// has a DocumentType node and its text contains "&lt;!DOCTYPE".
        /// </summary>
        public static V12FramelessPortalRootContainerProperties.XML_SourceType GetXmlValidationType(XmlDocument xdoc)
        {
            bool usingXsdValidation = false;
            bool usingDtdValidation = false;

            // first, see if the XSD is mentioned
            if (xdoc.InnerXml.IndexOf("Portal xmlns=") > -1)
            {
                usingXsdValidation = true;
            }

            // now, see if there is a DTD in this file
            if (xdoc.DocumentType != null)
            {
                int start = xdoc.InnerXml.IndexOf(@"<!DOCTYPE");

                if (start > -1) usingDtdValidation = true;
            }

            if (usingXsdValidation) return V12FramelessPortalRootContainerProperties.XML_SourceType.XSD;
            if (usingDtdValidation) return V12FramelessPortalRootContainerProperties.XML_SourceType.EmdeddedDTD;

            return V12FramelessPortalRootContainerProperties.XML_SourceType.NoValidation;
        }

        public static V12FramelessPortalRootContainerProperties.displayWidthType GetDisplayWidthType(XmlDocument xdoc)
        {
            if (xdoc != null)
            {
                // Only the exact text "centered" selects centered; any other value, and a null
                // document, give fullWidth.
                if (XmlUtility.GetInnerText(xdoc, "//DisplayWidth") == "centered") return V12FramelessPortalRootContainerProperties.displayWidthType.centered;
            }

            return V12FramelessPortalRootContainerProperties.displayWidthType.fullWidth;
        }

        private static bool IsVersion12(string version) {
            // Prefix test on the version string, for example "12" and "v12.0" both pass.
            return version.StartsWith("12") || version.StartsWith("v12");
        }

        public static PortalDefinition InitializeFromDefinitionFile(String fn)
        {
            XmlDocument xdoc = new XmlDocument();
            // Load errors propagate to the caller; the loaded document goes to
            // InitializeFromDefinitionXml unchanged.
            xdoc.Load(fn);
            return InitializeFromDefinitionXml(xdoc);
        }

        public static String GetLastRevisedString()
        {
            WindowsIdentity wi = WindowsIdentity.GetCurrent();    

            string nom = wi.Name;

            String str = String.Format("{0} - {1}", DateTime.Now, nom);
            return str;
        }

        /// <summary>
        /// Writes a complete definition file to outFn. The root is in the XSD namespace, carries
        /// the DTD text or has neither, following v12PortalRootProperties.XmlValidation. The menu
        /// lists are written in the order given.
        /// </summary>
        public static void SaveToFile(
            PortalDefinition definition, 
            ArrayList primaryMenu, 
            ArrayList secondaryMenu, 
            ArrayList leftNav,
            ArrayList customMenu,
            String outFn, 
            String dateTime, 
            String userName)
        {
            FileSystemServices.CreateTargetDirectory(outFn);

            PDFUtility pdfUtil = new PDFUtility();
            // Overwrites the build on the passed definition's versionInfo; the PDFVersion element
            // below writes only the version part.
            definition.versionInfo.build = pdfUtil.GetBuildNumber();

            // Create target directory (first) if it does not exist.
            FileSystemServices.CreateTargetDirectory(outFn);
            XmlTextWriter xtw = new XmlTextWriter(
                outFn, 
                new UTF8Encoding(false));     // UTF-8 & not UTF-16; only 'english' support; no byte-order mark

            xtw.Formatting = Formatting.Indented;
            xtw.Indentation = 1;
            // One tab per nesting level.
            xtw.IndentChar = Char.Parse("\t");

            xtw.WriteStartDocument();

            //if it's a DTD, then add it (at the top) and set it accordingly.

            String assemblyPath = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

            // The DTD text is read from beside the assembly. If the read yields null, the file is
            // written with no DOCTYPE.
            if (definition.v12PortalRootProperties.XmlValidation == V12FramelessPortalRootContainerProperties.XML_SourceType.EmdeddedDTD)
            {
                string pathToDefaultDTD = System.IO.Path.Combine(assemblyPath, "PortalDefinition.dtd");
                string dtd = FileSystemServices.ReadAllText(pathToDefaultDTD);
                if (dtd != null)
                {
                    // Flushing first puts the XML declaration on disk before the raw DTD bytes go
                    // to the base stream, so the DTD sits between the declaration and the root
                    // element.
                    xtw.Flush();
                    xtw.BaseStream.Write(Encoding.UTF8.GetBytes("\n" + dtd), 0, dtd.Length + 1);
                }
            }

            // BUG: .NET 2.0? does NOT generate the "xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" BAD!!!
            if (definition.v12PortalRootProperties.XmlValidation == V12FramelessPortalRootContainerProperties.XML_SourceType.XSD)
            {
                // Puts the root back in the schema namespace that StripXmlValidation removed when
                // the file was loaded.
                xtw.WriteStartElement("Portal", "http://portal-schemas.example/schemas/PortalDefinition.xsd");
            }
            else
            {
                xtw.WriteStartElement("Portal");
            }
            
            // And Build the Xml
            xtw.WriteElementString("Name", definition.v12PortalRootProperties.Name);
            xtw.WriteElementString("Description", definition.v12PortalRootProperties.Description);
            xtw.WriteElementString("PDFVersion", definition.versionInfo.version);
            // Built from the arguments, not from definition.lastRevised.
            xtw.WriteElementString("LastRevised", dateTime + " - " + userName);
            // Enum names round-trip: "centered" and "fullWidth" are what GetDisplayWidthType reads
            // back on the next load.
            xtw.WriteElementString("DisplayWidth", definition.v12PortalRootProperties.displayWidth.ToString());
            
            xtw.WriteStartElement("Banner");
            xtw.WriteElementString("DefaultLogoHyperlink", definition.v12PortalRootProperties.DefaultLogoHyperlink);
            xtw.WriteEndElement();

            xtw.WriteElementString("EnableFixedHeaderScrolling", definition.v12PortalRootProperties.EnableFixedHeaderScrolling.ToString());
            xtw.WriteElementString("BreadCrumbDepth", definition.v12PortalRootProperties.BreadCrumbDepth.ToString());
            xtw.WriteElementString("AnonymousAccess", definition.mc.annonymousAccess.ToString());

            // Writing the sorted, comma-joined roles makes the next load take the AvailableRoles
            // branch instead of aggregating roles from the menus.
            xtw.WriteElementString("AvailableRoles", definition.rm.GetRolesAsString());

            // PrimaryMenu
            xtw.WriteStartElement("PrimaryMenu");
            // Written before WriteMenuRecursive because XmlWriter accepts attributes only before
            // an element's child content.
            xtw.WriteAttributeString("DisplayDepth", definition.v12PortalPrimarymenuProperties.LeftNavMirrorLevel.ToString());

            WriteMenuRecursive(xtw, primaryMenu);

            xtw.WriteEndElement();    // Primary Menu

            // SecondaryMenu
            xtw.WriteStartElement("SecondaryMenu");

            WriteMenuRecursive(xtw, secondaryMenu);

            xtw.WriteEndElement();    // Secondary Menu

            // LeftNav
            xtw.WriteStartElement("LeftNav");

            //BUG 4999 Left Nav Width not generating in sideGripLocation element of Nav element of PortalDefinition.xml
            xtw.WriteAttributeString("Width", definition.v12PortalRootProperties.LeftNavWidth);

            // Older Versions store as part of MenuController.secondaryMenu
            if (!definition.mc.IsLeftNavBasedOnPrimaryMenuList())
                WriteMenuRecursive(xtw, leftNav);

            // The Width attribute is always written, but LeftNav children only when the menu
            // controller says left nav is not based on the primary menu list.
            xtw.WriteEndElement();    // LeftNav

            // Custom Menu
            xtw.WriteStartElement("CustomMenu");
            // Reads the declared DefaultValueAttribute of LeftNavMirrorLevel, not the instance
            // value, so CustomMenu's DisplayDepth is always that default. The cast needs the
            // default to be a string.
            AttributeCollection mirrorLevelAttributes = TypeDescriptor.GetProperties(definition.v12PortalPrimarymenuProperties)["LeftNavMirrorLevel"].Attributes;
            DefaultValueAttribute defaultMirrorLevel = (DefaultValueAttribute)mirrorLevelAttributes[typeof(DefaultValueAttribute)];
            xtw.WriteAttributeString("DisplayDepth", (string)defaultMirrorLevel.Value);

            WriteMenuRecursive(xtw, customMenu);

            xtw.WriteEndElement();    // Custom Menu

            xtw.WriteEndElement();  // Portal

            xtw.WriteEndDocument();

            xtw.Flush();
            // Closing the writer releases the output file.
            xtw.Close();
        }

        /// <summary>
        /// Keeps only the part after the last '\' or '/' and places it in the temp folder. Example:
        /// "C:\site\Portal.xml" gives the temp path plus "Portal.xml". With no slash,
        /// LastIndexOfAny returns -1, the start becomes 0 and the whole name is kept.
        /// </summary>
        public String GetTempFile(String originalFile)
        {
            String tempFolder;
            String fileName;
            String tempFile;
            tempFolder = Path.GetTempPath();
            int lastIndexOfSlash, fileLength;
            lastIndexOfSlash = originalFile.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
            fileLength = originalFile.Length - lastIndexOfSlash;
            fileName = originalFile.Substring(lastIndexOfSlash, fileLength);
            tempFile = Path.Combine(tempFolder, fileName);
            return tempFile;
        }

        public String GetCurrentPath()
        {
            // The assembly's CodeBase URI turned into a local directory; the PortalDefinition.dtd
            // and .xsd files are looked up there.
            return System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        /// <summary>
        /// Returns every error-severity message joined with "\n", an empty string when the copy is
        /// valid, or an exception message if a step throws. The original file is never modified,
        /// only its temp copy.
        /// </summary>
        public String ValidateXMLAgainstDTD(String xmlValidationType, String originalFile)
        {
            this._validationError = new System.Text.StringBuilder();
            StringBuilder errorMessages = new System.Text.StringBuilder();
            try
            {
                XmlTextReader reader = null;
                String tempFile = GetTempFile(originalFile);
                // The old copy is deleted first because File.Copy without overwrite throws when
                // the target exists.
                FileSystemServices.DeleteFile(tempFile);
                File.Copy(originalFile, tempFile);
                string dtdData;
                // Any type other than "EmdeddedDTD" has no DOCTYPE in the file, so one is inserted
                // into the temp copy.
                if (!xmlValidationType.Equals("EmdeddedDTD"))
                {
                    // The DTD file is wrapped in "<!DOCTYPE Portal[" and "]>"; trimming both ends
                    // leaves the internal subset that CreateDocumentType takes.
                    dtdData = FileSystemServices.ReadAllText(Path.Combine(GetCurrentPath(), "PortalDefinition.dtd"));
                    //Remove the extra declaration present at the lead and the tail from the file PortalDefinition.dtd
                    dtdData = StringUtility.TrimLeading(dtdData, "<!DOCTYPE Portal[");
                    dtdData = StringUtility.TrimTrailing(dtdData, "]>");

                    XmlDocument doc = new XmlDocument();
                    doc.Load(tempFile);
                    XmlDocumentType documentType = doc.CreateDocumentType("Portal", null, null, dtdData);
                    // The DocumentType must come before the root element.
                    doc.InsertBefore(documentType, doc.GetElementsByTagName("Portal")[0]);
                    if (xmlValidationType.Equals("XSD"))
                    {
                        doc = StripXmlValidation(doc);
                    }
                    doc.Save(tempFile);
                }

                reader = new XmlTextReader(tempFile);
                // No external resources are resolved, so validation relies on the internal DTD
                // subset in the file.
                reader.XmlResolver = null;
                XmlReaderSettings setting = new XmlReaderSettings();
                setting.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                setting.ValidationType = ValidationType.DTD;

                using (XmlReader xmlReader = XmlReader.Create(reader, setting))
                {
                    // Reading to the end is what drives validation; each problem reaches
                    // ValidationHandler as the reader passes it.
                    while (xmlReader.Read()) { }
                }
                reader.Close();
                FileSystemServices.DeleteFile(tempFile);
                errorMessages.Append(this._validationError);
            }
            catch (Exception e)
            {
                // On this path only the exception text is returned; messages the handler collected
                // before the throw are not appended.
                errorMessages.Append(e.Message);
            }
            return errorMessages.ToString();
        }

        /// <summary>
        /// Same flow as the DTD check, but against PortalDefinition.xsd beside the assembly. The
        /// schema is registered for no namespace, and stripping the xmlns from XSD-style files puts
        /// their elements in no namespace to match.
        /// </summary>
        public String ValidateXMLAgainstXSD(String xmlValidationType, String originalFile)
        {
            this._validationError = new System.Text.StringBuilder();
            StringBuilder errorMessages = new System.Text.StringBuilder();
            try
            {
                XmlTextReader reader = null;
                String tempFile = GetTempFile(originalFile);
                FileSystemServices.DeleteFile(tempFile);
                File.Copy(originalFile, tempFile);
                if (xmlValidationType.Equals("XSD"))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(tempFile);
                    doc = StripXmlValidation(doc);
                    doc.Save(tempFile);
                }
                reader = new XmlTextReader(tempFile);
                reader.XmlResolver = null;

                XmlReaderSettings setting = new XmlReaderSettings();
                setting.ValidationEventHandler += new ValidationEventHandler(this.ValidationHandler);
                setting.ValidationType = ValidationType.Schema;
                System.Xml.Schema.XmlSchemaSet schemaSet = new System.Xml.Schema.XmlSchemaSet();
                string schemaFile = Path.Combine(GetCurrentPath(), "PortalDefinition.xsd");
                schemaSet.Add("", schemaFile);
                setting.Schemas.Add(schemaSet);
                
                using (XmlReader xmlReader = XmlReader.Create(reader, setting))
                {
                    while (xmlReader.Read()) { }
                }
                reader.Close();
                FileSystemServices.DeleteFile(tempFile);
                errorMessages.Append(this._validationError);
            }
            catch (Exception e)
            {
                errorMessages.Append(e.Message);
            }
            return errorMessages.ToString();
        }

        public bool DoValidationErrorsExist()
        {
            // True when either field holds a non-empty string; null counts as no error.
            return ((dtdValidationError != null && dtdValidationError.Length > 0) || (xsdValidationError != null && xsdValidationError.Length > 0));
        }

        public void ValidationHandler(object sender, ValidationEventArgs args)
        {
            // Warnings are ignored; each error adds one line.
            if (args.Severity == XmlSeverityType.Error)
            {
                this._validationError.Append(args.Message).Append("\n");
            }
        }

        /// 
        /// Revised code to use XmlTextWriter as part of v12
        /// 
        private static void WriteMenuRecursive(XmlTextWriter xtw, ArrayList menuItems)
        {
            // Depth first: a child's MenuItem element nests inside its parent's and is written
            // only after all the parent's attributes.
            foreach (MenuItem mi in menuItems)
            {
                xtw.WriteStartElement("MenuItem");

                WriteAttribute(xtw, "DisplayWeight", mi.DisplayWeight);
                WriteAttribute(xtw, "id", mi.id);
                WriteAttribute(xtw, "HeaderText", mi.headerText);
                WriteAttribute(xtw, "HeaderImage", mi.headerImage);
                // This is an exception: even if it is blank, it must be generated (but not when "hidden")
                xtw.WriteAttributeString("DisplayText", mi.displayText);
                // IsEnabled appears only when false and IsDivider only when true, so their
                // defaults are implied by absence.
                if (!mi.IsEnabled) { xtw.WriteAttributeString("IsEnabled", Boolean.FalseString); }
                WriteAttribute(xtw, "Title", mi.Title);
                if (mi.IsDivider()) { xtw.WriteAttributeString("IsDivider", mi.IsDivider().ToString()); }
                WriteAttribute(xtw, "StyleAttrib", mi.styleAttrib);
                WriteAttribute(xtw, "Url", mi.navigationUrl);
                WriteAttribute(xtw, "PageMatch", mi.pageMatch);

                WriteAttribute(xtw, "BannerClass", mi.getBannerClassAsString());

                // A non-null role list is written even when it joins to an empty string.
                if (mi.allowedRoles != null)
                    xtw.WriteAttributeString("AllowedRoles", String.Join(",", mi.allowedRoles));

                // DO this last
                if (mi.HasChildren())
                    WriteMenuRecursive(xtw, mi.children);
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Null or empty values are left out entirely rather than written as empty attributes.
        /// </summary>
        private static void WriteAttribute(XmlTextWriter xtw, String attribName, String attribValue)
        {
            if ((attribValue != null) && (!String.Empty.Equals(attribValue)))
                xtw.WriteAttributeString(attribName, attribValue.ToString());
        }

        #region ICloneable Members

        /// <summary>
        /// Version info is shared by reference. Menus and roles are cloned through their own Clone;
        /// the RoleManager copy gets its own list of the same strings. The v12 property objects and
        /// validation fields are not copied and stay null, so the clone cannot be passed to
        /// SaveToFile until they are set.
        /// </summary>
        Object ICloneable.Clone()
        {
            PortalDefinition pdef = new PortalDefinition();
            pdef.typeOfPortal = this.typeOfPortal;
            pdef.descriptionInfo = this.descriptionInfo;
            pdef.versionInfo = this.versionInfo;
            pdef.lastRevised = this.lastRevised;

            pdef.mc = (MenuController)((ICloneable)this.mc).Clone();
            pdef.rm = (RoleManager)((ICloneable)this.rm).Clone();

            return pdef;
        }

        #endregion
    }
}
