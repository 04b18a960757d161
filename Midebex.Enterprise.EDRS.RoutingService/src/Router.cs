/*
 * Turns a RoutingServiceDocument into an EDRSDocument and copies attachment files into
 * per-attachment folders under a drop location. It then serializes the document and submits it to
 * the EDRS web service with Basic credentials. Drop location, URL, user and password are read
 * lazily from Configuration keys prefixed by the environment name and cached in fields;
 * constructors or setters can override them. Generate only builds XML. Execute copies attachments,
 * either from an already serialized document or while generating, and then sends. Any failed send
 * removes the copied files and can also save the message to a resubmit folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using Midebex.Enterprise.EDRS.RoutingService.edrsWS;
using Environment = System.Environment;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Router
    {
        /// <summary>
        /// ApiVersion is the default origin written to the audit trail and is also compared in the
        /// PlainText decision. GetApiVersion reports RouterVersion instead.
        /// </summary>
        private const string ApiVersion = "EDRS.4.0";
        private const string RouterVersion = "EDRS.4.0.1";
        /// <summary>
        /// Set true only around GenerateEdrsDocument in Execute(RoutingServiceDocument, bool), so
        /// EdrsAddAttachment copies files only on that path. Generate forces it false before
        /// building.
        /// </summary>
        private bool _copyAttachments;
        /// <summary>
        /// For each cached setting below, an empty string means "not loaded yet". If the
        /// configuration also returns an empty value, the lookup is repeated on every read.
        /// </summary>
        private string _apiConversion = string.Empty;
        private string _apiEnvironment = string.Empty;
        private string _dllLocation = string.Empty;
        private string _apiDropLocation = string.Empty;
        private string _serviceUrl = string.Empty;
        private string _serviceUser = string.Empty;
        private string _servicePw = string.Empty;

        #region Common Properties

        public string GetApiVersion
        {
            get { return RouterVersion; }
        }

        public string ApiConversion
        {
            get
            {
                // The value is lower-cased on load. A missing key yields "no".
                if (_apiConversion.Length == 0)
                {
                    _apiConversion = Configuration.GetValue("EDRS.Convert.International").ToLower();
                    if (_apiConversion.Length == 0)
                    {
                        _apiConversion = "no";
                    }
                }
                return _apiConversion;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Convert International cannot be null.");
                }
                _apiConversion = value;
            }
        }
        public string ApiEnvironment
        {
            get
            {
                // The lower-cased environment name is the prefix for the other keys. A missing
                // value defaults to "prod", giving keys such as "prod.EDRS.WebService.Url".
                if (_apiEnvironment.Length == 0)
                {
                    _apiEnvironment = Configuration.GetValue("EDRS.Version").ToLower();
                    if (_apiEnvironment.Length == 0)
                    {
                        _apiEnvironment = "prod";
                    }
                }
                return _apiEnvironment;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Environment cannot be null.");
                }
                _apiEnvironment = value;
            }
        }
        public string DllLocation
        {
            // This is computed on every read from the executing assembly's folder; the
            // _dllLocation field plays no part.
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }
        public string ApiDropLocation
        {
            get
            {
                // With environment "test" the key read is "test.EDRS.DropLocation.Api". Changing
                // ApiEnvironment through its setter alone does not clear an already cached value.
                // The constructor and the Execute overload below clear it explicitly.
                if (_apiDropLocation.Length == 0)
                {
                    _apiDropLocation = Configuration.GetValue(ApiEnvironment + ".EDRS.DropLocation.Api");
                }
                return _apiDropLocation;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "Drop location cannot be null.");
                }
                _apiDropLocation = value;
            }
        }
        public string ServiceUrl
        {
            get
            {
                if (_serviceUrl.Length == 0)
                {
                    _serviceUrl = Configuration.GetValue(ApiEnvironment + ".EDRS.WebService.Url");
                }
                return _serviceUrl;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value", "URL Address cannot be null.");
                _serviceUrl = value;
            }
        }
        public string ServiceUser
        {
            get
            {
                if (_serviceUser.Length == 0)
                {
                    _serviceUser = Configuration.GetValue(ApiEnvironment + ".EDRS.WebService.User");
                }
                return _serviceUser;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value", "User Name cannot be null.");
                _serviceUser = value;
            }
        }
        /// <summary>
        /// The password is private so it is never exposed by the public surface. It is set only
        /// through the four-argument constructor.
        /// </summary>
        private string ServicePw
        {
            get
            {
                if (_servicePw.Length == 0)
                {
                    // The configured value is passed through RoutingServiceDocument.Base64Decode
                    // before it is cached. A value assigned through the setter is stored as given.
                    _servicePw = RoutingServiceDocument.Base64Decode(Configuration.GetValue(ApiEnvironment + ".EDRS.WebService.Password"));
                }
                return _servicePw;
            }
            set
            {
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value", "User Password cannot be null.");
                _servicePw = value;
            }
        }
        public string ConfigLocation
        {
            get { return Configuration.GetConfigurationLocation("RoutingService.config"); }
        }
        #endregion

        public Router() { }

        /// <summary>
        /// Reading ApiEnvironment here first loads the configured environment. Only when the
        /// requested name differs case-insensitively is it overridden and the cached settings
        /// cleared, so they reload under the new prefix. For example, "TEST" against a configured
        /// "prod" switches to "test".
        /// </summary>
        public Router(string apiEnvironment)
        {
            if (ApiEnvironment != apiEnvironment.ToLower())
            {
                ApiEnvironment = apiEnvironment.ToLower();
                _dllLocation = string.Empty;
                _apiDropLocation = string.Empty;
                _serviceUrl = string.Empty;
                _serviceUser = string.Empty;
                _servicePw = string.Empty;
            }
        }

        /// <summary>
        /// Every setter rejects null or empty with ArgumentNullException, so this constructor
        /// throws if any argument is missing. The environment is left untouched, but no setting
        /// here needs a configuration lookup afterwards.
        /// </summary>
        public Router(string urlAddress, string dropLocation, string userName, string userPassword)
        {
            ServiceUrl = urlAddress;
            ApiDropLocation = dropLocation;
            ServiceUser = userName;
            ServicePw = userPassword;
        }

        #region Create and Execute Methods

        public string Generate(RoutingServiceDocument serviceDocument)
        {
            // No files are copied. EdrsAddAttachment still reads each source file's length, so
            // every attachment location must exist even just to generate XML.
            _copyAttachments = false;
            return EDRSDocument.Serialize(GenerateEdrsDocument(serviceDocument));
        }

        public void Execute(string serviceDocument)
        {
            Execute(serviceDocument, false);
        }

        /// <summary>
        /// Removes each attachment's file, then its folder. Directory.Delete is not recursive, so a
        /// folder still holding other files throws. The catch swallows that and moves on to the
        /// next attachment.
        /// </summary>
        private void DeleteFilesOnApiDropLocation(EDRSDocument edrsDoc)
        {
            if (edrsDoc.Attachments.Count > 0)
            {
                foreach (EDRSAttachment att in edrsDoc.Attachments)
                {
                    string edrsFolder = Path.Combine(ApiDropLocation, att.Id);

                    try
                    {
                        // Paths that resolve outside the drop location are skipped rather than
                        // deleted.
                        if (!IsWithinApiDropLocation(edrsFolder) || !IsWithinApiDropLocation(edrsFolder + "\\" + att.Name))
                            continue;

                        if (System.IO.File.Exists(edrsFolder + "\\" + att.Name))
                            System.IO.File.Delete(edrsFolder + "\\" + att.Name);

                        if (Directory.Exists(edrsFolder))
                            Directory.Delete(edrsFolder);
                    }
                    catch
                    {
                        // Not all of the folders and files can be deleted.
                    }
                }
            }
        }

        public void Execute(string serviceDocument, bool writeFailureToDisk)
        {
            // This overload works from XML that is already serialized. Each attachment's Id and
            // Name decide its destination, <drop location>\<Id>\<Name>.
            var edrsDoc = EDRSDocument.Deserialize(serviceDocument);
            string edrsFolder;

            if (edrsDoc.Attachments.Count > 0)
            {
                foreach (EDRSAttachment att in edrsDoc.Attachments)
                {
                    // Copy the supporting files for the EDRS package...
                    try
                    {
                        // The converted name is written back into the document before the path is
                        // built. The re-serialized XML that is sent then names the file exactly as
                        // it was copied.
                        att.Name = RoutingServiceDocument.ConvertInternational(att.Name);
                        edrsFolder = Path.Combine(ApiDropLocation, att.Id);
                        if (!IsWithinApiDropLocation(edrsFolder) || !IsWithinApiDropLocation(edrsFolder + "\\" + att.Name))
                        {
                            throw new IOException("Attachment destination is outside the drop location.");
                        }
                        if (!Directory.Exists(edrsFolder))
                        {
                            Directory.CreateDirectory(edrsFolder);
                        }

                        // An existing destination file is kept rather than overwritten, since
                        // File.Copy without overwrite would throw on it.
                        if (!System.IO.File.Exists(edrsFolder + "\\" + att.Name))
                        {
                            try
                            {
                                // File.Decrypt removes EFS encryption from the source. Any
                                // failure, such as a non-EFS volume, is ignored so the copy is
                                // still attempted.
                                System.IO.File.Decrypt(att.OriginalLocation);
                            }
                            catch
                            {
                                /* continue processing */
                            }

                            System.IO.File.Copy(att.OriginalLocation, edrsFolder + "\\" + att.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the path check, folder creation or copy is rewrapped with
                        // the source, the drop location and the Windows account, and the original
                        // is kept as InnerException. Processing stops at the first failed
                        // attachment, and files copied before it are left in place.
                        string errorMessage = "Unable to copy Attachment: " + att.OriginalLocation;
                        errorMessage = errorMessage + Environment.NewLine + "To: " + ApiDropLocation;
                        errorMessage = errorMessage + Environment.NewLine + "User: " + Environment.UserDomainName
                                       + "\\" + Environment.UserName;
                        throw new Exception(errorMessage + Environment.NewLine, ex);
                    }
                }
            }

            SendEdrsMessage(EDRSDocument.Serialize(edrsDoc), writeFailureToDisk);
        }

        public void Execute(string apiEnvironment, RoutingServiceDocument serviceDocument)
        {
            // This is the same environment switch as the one-argument constructor. The new
            // environment and cleared caches persist for later calls on this instance.
            if (ApiEnvironment != apiEnvironment.ToLower())
            {
                ApiEnvironment = apiEnvironment.ToLower();
                _dllLocation = string.Empty;
                _apiDropLocation = string.Empty;
                _serviceUrl = string.Empty;
                _serviceUser = string.Empty;
                _servicePw = string.Empty;
            }
            Execute(serviceDocument, false);
        }

        public void Execute(RoutingServiceDocument serviceDocument)
        {
            Execute(serviceDocument, false);
        }

        public void Execute(RoutingServiceDocument serviceDocument, bool writeFailureToDisk)
        {
            // The flag is on only while the document is built, so attachments are copied as each
            // one is added. It is turned off again before sending, but it is not reset if
            // generation throws.
            _copyAttachments = true;
            EDRSDocument edrsDoc = GenerateEdrsDocument(serviceDocument);
            _copyAttachments = false;

            SendEdrsMessage(EDRSDocument.Serialize(edrsDoc), writeFailureToDisk);
        }

        public void SendEdrsMessage(string myText, bool writeFailureToDisk)
        {
            // The outer catch wraps the whole submission, so a transport error, an empty response
            // or any failed validation all remove the attachment copies from the drop location
            // before the exception propagates.
            try
            {
                var successOverall = true;
                var errorString = new System.Text.StringBuilder("The following errors were detected: \n");
                var request = new Request { RequestString = myText };
                var ws = new edrsWS.doSubmitRequestService { Url = ServiceUrl };
                var cache = new CredentialCache();
                var cred = new NetworkCredential(ServiceUser, ServicePw);
                // The credential is registered for exactly the service URI with the "Basic"
                // scheme, so the proxy offers it only for requests under that prefix.
                cache.Add(new Uri(ws.Url), "Basic", cred);
                ws.Credentials = cache;

                RequestResponse response;
                try
                {
                    // Only the web-service call itself is guarded here. When writeFailureToDisk is
                    // true, the message and its attachments are saved for resubmission, and the
                    // rethrow then also triggers the outer cleanup.
                    response = ws.Edrs(request);
                }
                catch (Exception)
                {
                    // handle a transient web-services timeout by writing the XML to disk in case someone wants to resubmit later...
                    if (writeFailureToDisk)
                    {
                        ExceptionHandler.WriteToDisk(myText);
                    }
                    throw;
                }

                if (response == null)
                    throw new Exception("No response received from EDRS Web Service.");
                if (string.IsNullOrEmpty(response.ResponseString))
                    throw new Exception(request.ToString());
                // A default namespace declaration is turned into a prefixed one, so the response
                // elements fall into no namespace and match the empty namespace that
                // WebServiceOutput's XmlRoot expects.
                string result = response.ResponseString.Replace("xmlns=\"", "xmlns:xsd=\"");
                WebServiceOutput output = WebServiceOutput.Deserialize(result);
                // Every failed validation is collected before throwing. For example, two failures
                // with codes 101 and 205 both appear in one exception message, while entries with
                // validationSuccess true are ignored.
                foreach (EDRSValidationError error in output.ValidationErrors)
                {
                    if (!error.validationSuccess)
                    {
                        successOverall = false;
                        errorString.Append("\t" + error.validationCode + " - ");
                        errorString.Append("\t" + error.validationMessage);
                    }
                }
                if (!successOverall)
                    throw new Exception(errorString.ToString());
            }
            catch (Exception)
            {
                // Deserialize the EDRS message.
                var edrsDoc = EDRSDocument.Deserialize(myText);
                // Delete the files and folders on the ApiDropLocation...
                DeleteFilesOnApiDropLocation(edrsDoc);

                // A bare throw keeps the original exception and stack trace, so callers see the
                // transport, validation or write-to-disk error after the cleanup.
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The folder name is reused only when the source sits exactly one level below the drop
        /// location; otherwise a new GUID is returned. With drop "D:\Drop" and source
        /// "D:\Drop\abc\r.pdf", beginIndex is 8 and both separator indexes are 11, giving "abc".
        /// "D:\Drop\abc\sub\r.pdf" (last separator 15) and "D:\Drop\r.pdf" (no separator after
        /// index 8) both get a GUID.
        /// </summary>
        private string GetAttachmentDirectory(string attachmentSource)
        {
            if (attachmentSource.StartsWith(ApiDropLocation))
            {
                int beginIndex = ApiDropLocation.Length + 1;
                int endIndex = attachmentSource.IndexOf(Path.DirectorySeparatorChar, beginIndex);
                int lastIndex = attachmentSource.LastIndexOf(Path.DirectorySeparatorChar);
                if (endIndex == lastIndex)
                {
                    return attachmentSource.Substring(beginIndex, endIndex - beginIndex);
                }
            }
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns an existing entry when one with the same location has the same name, either raw
        /// or after StringDecode. A file shared by several recipients is therefore listed and
        /// copied once. Otherwise it creates, optionally copies and records a new entry.
        /// </summary>
        private EDRSAttachment EdrsAddAttachment(ArrayList theseAttachments, string thisLocation, string thisName)
        {
            if (theseAttachments != null)
            {
                foreach (EDRSAttachment att in theseAttachments)
                {
                    if (att.Name == thisName || StringDecode(att.Name) == thisName)
                    {
                        if (att.OriginalLocation == thisLocation)
                        {
                            return att;
                        }
                    }
                }
            }
            else
            {
                theseAttachments = new ArrayList();
            }

            var tAttachment = new EDRSAttachment
                {
                    OriginalLocation = thisLocation,
                    Id = GetAttachmentDirectory(thisLocation),
                    Name = RoutingServiceDocument.ConvertInternational(thisName)
                };
            EDRSAttachment att1 = tAttachment;
            var tFL = new FileInfo(thisLocation);
            string edrsFolder = Path.Combine(ApiDropLocation, att1.Id);
            string destination = Path.Combine(edrsFolder, att1.Name);

            // FileInfo.Length throws FileNotFoundException when the source is missing. The length
            // is read whether or not copying is enabled.
            att1.FileSize = (int)tFL.Length;

            if (_copyAttachments)
            {
                try
                {
                    if (!IsWithinApiDropLocation(edrsFolder) || !IsWithinApiDropLocation(destination))
                    {
                        throw new IOException("Attachment destination is outside the drop location.");
                    }

                    if (!Directory.Exists(edrsFolder))
                    {
                        Directory.CreateDirectory(edrsFolder);
                    }

                    // An existing destination is not overwritten. When the folder Id was reused
                    // from the source path, the source may itself be that destination, and the
                    // copy is skipped.
                    if (!System.IO.File.Exists(destination))
                    {
                        try
                        {
                            System.IO.File.Decrypt(thisLocation);
                        }
                        catch
                        {
                            /* continue processing */
                        }
                        System.IO.File.Copy(thisLocation, destination);
                    }
                }
                catch (Exception ex)
                {
                    string errorMessage = "Unable to copy Attachment: " + thisLocation;
                    errorMessage = errorMessage + Environment.NewLine + "To: " + ApiDropLocation;
                    errorMessage = errorMessage + Environment.NewLine + "User: " + Environment.UserDomainName + "\\" +
                                   Environment.UserName;
                    throw new Exception(errorMessage + Environment.NewLine, ex);
                }
            }
            // The entry is added to the shared list, so later calls for the same file return this
            // entry and its Id.
            theseAttachments.Add(att1);
            return att1;
        }

        private bool IsWithinApiDropLocation(string path)
        {
            // An unset drop location checks against the current directory. The appended separator
            // makes "D:\Drop\a" match while "D:\Drop2\a" does not, and the comparison ignores
            // case.
            string root = Path.GetFullPath(ApiDropLocation.Length == 0 ? "." : ApiDropLocation)
                              .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Does a linear search by exact Id and returns null when the list is null or has no match.
        /// </summary>
        private static EDRSRecipient FindRecipient(ArrayList theseRecipients, string thisId)
        {
            if (theseRecipients != null)
            {
                foreach (EDRSRecipient rec in theseRecipients)
                {
                    if (rec.Id == thisId)
                    {
                        return rec;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// All recipients share one attachments list, so the result holds each distinct file once.
        /// Each recipient attachment points to its file through a "Uid" property equal to that
        /// file's Id. Recipients are added in a fixed order: explicit recipients first, then "NAS",
        /// "Printer" and "EMail". A repeated Id at any point throws.
        /// </summary>
        private EDRSDocument GenerateEdrsDocument(RoutingServiceDocument serviceDocument)
        {
            var result = new EDRSDocument();
            if (serviceDocument.AppInfo != null)
            {
                if (string.IsNullOrEmpty(serviceDocument.AppInfo.CameFrom))
                {
                    // This writes the default back into the caller's AppInfo. After this point
                    // CameFrom is never empty when AppInfo is present, which the PlainText check
                    // below relies on.
                    serviceDocument.AppInfo.CameFrom = ApiVersion;
                }
                result.AuditTrail.Add(new EDRSActivity(serviceDocument.AppInfo.CameFrom, "0", "Origin",
                                                       Environment.MachineName));
            }
            else
            {
                result.AuditTrail.Add(new EDRSActivity(ApiVersion, "0", "Origin", Environment.MachineName));
            }
            // Every document gets a second audit entry recording the send step, after the origin
            // entry.
            result.AuditTrail.Add(new EDRSActivity("API", "0", "Send", "Web Service"));

            var appInfo = new EDRSAppInfo();

            var recipients = new ArrayList();
            var attachments = new ArrayList();

            if (serviceDocument.AppInfo != null)
            {
                appInfo.AppErrorText = serviceDocument.AppInfo.AppErrorText;
                appInfo.AppId = serviceDocument.AppInfo.Id;
                appInfo.AppName = serviceDocument.AppInfo.AppName;
            }

            // Add EDRS.Recipient and EDRS.RecipientAttachment objects
            if (serviceDocument.Recipients != null)
            {
                foreach (Recipient dest in serviceDocument.Recipients)
                {
                    // Each explicit recipient ID may appear only once. Listing "A" twice throws
                    // "Duplicate recipient - A" before anything further is built.
                    EDRSRecipient rcpt = FindRecipient(recipients, dest.ID);
                    if (rcpt == null)
                    {
                        rcpt = new EDRSRecipient { Id = dest.ID };
                        if (dest.NameValues != null)
                        {
                            foreach (NameValue nv in dest.NameValues)
                            {
                                rcpt.EDRSRecipientInfo.Add(new EDRSProperty(nv.ID, nv.Value));
                            }
                        }
                        if (dest.Attachments != null)
                        {
                            rcpt.EDRSRecipientAttachments = new ArrayList();
                            foreach (RecipientAttachment att in dest.Attachments)
                            {
                                EDRSAttachment att2 = EdrsAddAttachment(attachments, att.Location, att.Name);
                                var edrsAtt = new EDRSRecipientAttachment();
                                if (att.NameValues != null && att.NameValues.Length > 0)
                                {
                                    foreach (NameValue nv in att.NameValues)
                                    {
                                        edrsAtt.Property.Add(new EDRSProperty(nv.ID, nv.Value));
                                    }
                                }
                                // The Uid is added after any caller-supplied properties and links
                                // this recipient attachment to the shared attachment entry.
                                edrsAtt.Property.Add(new EDRSProperty("Uid", att2.Id));
                                rcpt.EDRSRecipientAttachments.Add(edrsAtt);
                            }
                        }
                        recipients.Add(rcpt);
                    }
                    else
                    {
                        throw new Exception("Duplicate recipient - " + rcpt.Id);
                    }
                }
            }

            // Add EDRS.Recipient and EDRS.RecipientAttachment objects for Filing
            if (serviceDocument.File != null)
            {
                // The filing recipient uses the fixed Id "NAS". If an explicit recipient already
                // used "NAS", this throws as a duplicate.
                EDRSRecipient rcpt = FindRecipient(recipients, "NAS");
                if (rcpt == null)
                {
                    rcpt = new EDRSRecipient("NAS");
                    if (serviceDocument.File.Attachments != null)
                    {
                        foreach (Attachment att in serviceDocument.File.Attachments)
                        {
                            EDRSAttachment att2 = EdrsAddAttachment(attachments, att.Location, att.Name);
                            var edrsAtt = new EDRSRecipientAttachment();
                            edrsAtt.Property.Add(new EDRSProperty("Uid", att2.Id));
                            // Filing and printing attachments also carry their RouteToLocation;
                            // SMTP attachments below get only the Uid.
                            edrsAtt.Property.Add(new EDRSProperty("RouteToLocation", att.RouteToLocation));
                            rcpt.EDRSRecipientAttachments.Add(edrsAtt);
                        }
                    }
                    recipients.Add(rcpt);
                }
                else
                {
                    throw new Exception("Duplicate recipient - " + rcpt.Id);
                }
            }

            // Add EDRS.Recipient and EDRS.RecipientAttachment objects for Printer
            if (serviceDocument.Printer != null)
            {
                EDRSRecipient rcpt = FindRecipient(recipients, "Printer");
                if (rcpt == null)
                {
                    rcpt = new EDRSRecipient("Printer");
                    if (serviceDocument.Printer.Attachments != null)
                    {
                        foreach (Attachment att in serviceDocument.Printer.Attachments)
                        {
                            EDRSAttachment att2 = EdrsAddAttachment(attachments, att.Location, att.Name);
                            var edrsAtt = new EDRSRecipientAttachment();
                            edrsAtt.Property.Add(new EDRSProperty("Uid", att2.Id));
                            edrsAtt.Property.Add(new EDRSProperty("RouteToLocation", att.RouteToLocation));
                            rcpt.EDRSRecipientAttachments.Add(edrsAtt);
                        }
                    }
                    recipients.Add(rcpt);
                }
                else
                {
                    throw new Exception("Duplicate recipient - " + rcpt.Id);
                }
            }

            // Add EDRS.Recipient and EDRS.RecipientAttachment objects for SMTP
            if (serviceDocument.Smtp != null)
            {
                // The duplicate check uses "EMail". The Id is renamed to "SecureEmail" further
                // down, after that check.
                EDRSRecipient rcpt = FindRecipient(recipients, "EMail");
                if (rcpt == null)
                {
                    rcpt = new EDRSRecipient("EMail");
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailFrom))
                    {
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailFrom", serviceDocument.Smtp.MailFrom));
                    }
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailTo))
                    {
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailTo", serviceDocument.Smtp.MailTo));
                    }
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailCc))
                    {
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailCc", serviceDocument.Smtp.MailCc));
                    }
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailBcc))
                    {
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailBcc", serviceDocument.Smtp.MailBcc));
                    }
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailSubject))
                    {
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailSubject", serviceDocument.Smtp.MailSubject));
                    }
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.MailBody))
                    {
                        if (serviceDocument.Smtp.bodyIsXML)
                        {
                            rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailBodyXML", serviceDocument.Smtp.MailBody));
                        }
                        else
                        {
                            // The PlainText marker, with a null value, is added only when there is
                            // no AppInfo or CameFrom equals ApiVersion ignoring case. A CameFrom
                            // of "EDRS.4.0" or one defaulted above adds it; any other origin does
                            // not.
                            if (serviceDocument.AppInfo == null || serviceDocument.AppInfo.CameFrom.ToLower() == ApiVersion.ToLower())
                            {
                                rcpt.EDRSRecipientInfo.Add(new EDRSProperty("PlainText", null));
                            }
                            rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailBody", serviceDocument.Smtp.MailBody));
                        }
                    }
                    // The priority is always sent, even when every other mail field is empty.
                    rcpt.EDRSRecipientInfo.Add(new EDRSProperty("EmailMailPriority", serviceDocument.Smtp.MailPriority.ToString()));
                    if (!string.IsNullOrEmpty(serviceDocument.Smtp.SecureEmail))
                    {
                        rcpt.Id = "SecureEmail";
                        rcpt.EDRSRecipientInfo.Add(new EDRSProperty("SecureEmail", serviceDocument.Smtp.SecureEmail));
                    }
                    if (serviceDocument.Smtp.Attachments != null)
                    {
                        foreach (Attachment att in serviceDocument.Smtp.Attachments)
                        {
                            EDRSAttachment tAtt = EdrsAddAttachment(attachments, att.Location, att.Name);
                            var edrsAtt = new EDRSRecipientAttachment();
                            edrsAtt.Property.Add(new EDRSProperty("Uid", tAtt.Id));
                            rcpt.EDRSRecipientAttachments.Add(edrsAtt);
                        }
                    }
                    recipients.Add(rcpt);
                }
                else
                {
                    throw new Exception("Duplicate recipient - " + rcpt.Id);
                }
            }
            result.AppInfo = appInfo;
            result.Recipients = recipients;
            result.Attachments = attachments;

            return result;
        }

        private static string StringDecode(string data)
        {
            try
            {
                var myEncoder = new System.Text.UTF8Encoding();
                // Decodes Base64 into UTF-8 text. Input that is not valid Base64 is returned
                // unchanged; for example, "abc" has a length that is not a multiple of four and
                // fails.
                return myEncoder.GetString(Convert.FromBase64String(data));
            }
            catch
            {
                return data;
            }
        }

        private string StringEncode(string data)
        {
            // This is the inverse of StringDecode: the text's UTF-8 bytes are written as Base64.
            var myEncoder = new System.Text.UTF8Encoding();
            Byte[] stringbytes = myEncoder.GetBytes(data);
            return Convert.ToBase64String(stringbytes);
        }
        #endregion
    }
}
