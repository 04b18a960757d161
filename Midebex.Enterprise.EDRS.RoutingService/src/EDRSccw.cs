/*
 * Exposes the routing service to COM clients. Each public method builds a new Router, either to
 * read one of its settings or to hand it a RoutingServiceDocument assembled from flat COM
 * arguments. GenerateRSD and Execute do the assembling in four guarded stages: app info, SMTP,
 * files and recipient. These stages turn SAFEARRAY arguments of variants into Attachment,
 * RecipientAttachment and NameValue arrays sized by GetArrayCount, and a failure in a stage is
 * rethrown with a stage prefix. GenerateRSD returns the string from Router.Generate, while Execute
 * calls Router.Execute and returns true; GenerateSmtp and the three Execute variants only forward,
 * filling the other stages with blank values.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.EDRS.RoutingService {
	/// <summary>
	/// Provides COM interoperability for the EDRS.RoutingService.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("RoutingService.EDRSccw")]
	[Guid("BCC5C2B9-4844-420e-B20F-5075F58EAD5B")]
	public class EDRSccw:IEDRSccw {
		/// <summary>
		/// Each getter makes a fresh Router and returns one of its properties, so nothing is cached
		/// between calls.
		/// </summary>
		public string GetEDRSUrlAddress() {
			Midebex.Enterprise.EDRS.RoutingService.Router Router = new Midebex.Enterprise.EDRS.RoutingService.Router();
			return Router.ServiceUrl;
		}

		public string GetEnvironment() {
			Midebex.Enterprise.EDRS.RoutingService.Router Router = new Midebex.Enterprise.EDRS.RoutingService.Router();
			return Router.ApiEnvironment;  
		}

		public string GetEDRSDropLocation() {
			Midebex.Enterprise.EDRS.RoutingService.Router Router = new Midebex.Enterprise.EDRS.RoutingService.Router();
			return Router.ApiDropLocation;
		}

		/// <summary>
		/// Forwards to GenerateRSD with null file and recipient arrays and an empty recipient name,
		/// so only the app info and, when smtpMailTo is given, the Smtp part are built.
		/// </summary>
		public string GenerateSmtp(string appName, string appErrorText, string appID, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object []  smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [MarshalAs(UnmanagedType.VariantBool)]bool smtpIsSecure, [In] string cameFrom)
		{
			return GenerateRSD(appName, appErrorText, appID, smtpAttachments, smtpMailTo, smtpMailCc, smtpMailBcc, smtpMailFrom, smtpMailSubject, smtpMailBody, smtpSecureEmail, smtpIsSecure, null, "",  null, null, cameFrom);
		}

        /// <summary>
        /// Builds a RoutingServiceDocument and returns the string from Router.Generate. Unlike
        /// Execute, it always creates an AppInfo, defaults cameFrom, and leaves Smtp.bodyIsXML
        /// unset.
        /// </summary>
        public string GenerateRSD(string appName, string appErrorText, string appID, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object []  smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [MarshalAs(UnmanagedType.VariantBool)]bool smtpIsSecure, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] filesToRoute, string recipientName, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientAttachments, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientNameValues, [In] string cameFrom) 
        {
			AppInfo     appInfo = new AppInfo();
			Smtp        smtp = null;
			File        curFiles = null;
			Recipient[] Recipients = new Recipient[0];

            try
            {
                // A caller value is kept; a null or empty one becomes "EDRSCCW".
                if (cameFrom == null || cameFrom.Length == 0)
                {
                    cameFrom = "EDRSCCW";
                }
                appInfo.CameFrom = cameFrom;
                // Empty strings are treated like null here and in the later stages: the matching
                // field is left unassigned.
                if (!string.IsNullOrEmpty(appName)) appInfo.AppName = appName;
                if (!string.IsNullOrEmpty(appErrorText)) appInfo.AppErrorText = appErrorText;
                if (!string.IsNullOrEmpty(appID)) appInfo.Id = appID;
            }
            catch (Exception e)
            {
                // Concatenating e adds e.ToString(), so the original type, message and stack trace
                // survive only as text, not as InnerException.
                throw new Exception("[EDRSccw] AppInfo Error. " + e);
            }
            #region SMTP Parameters

            try
			{
				// No Smtp part is made without a To address; Cc, Bcc, attachments and the other
				// SMTP arguments are then ignored.
				if(!string.IsNullOrEmpty(smtpMailTo))
				{
					smtp = new Smtp();
					smtp.MailTo = smtpMailTo;

                    if (smtpAttachments != null)
                    {
                        // The array is sized by non-null elements: for {"a.txt", null, "b.txt"}
                        // the count is 2, and the loop fills slots 0 and 1, skipping the null.
                        int length = GetArrayCount(smtpAttachments);
                        if (length > 0)
                        {
                            Attachment[] AttachmentArray = new Attachment[length];
                            int i = 0;
                            foreach (object curSmtpFile in smtpAttachments)
                            {
                                if (curSmtpFile == null) continue;
                                // The path comes from the element's ToString, so a non-string
                                // variant is passed as its text form.
                                AttachmentArray[i] = new Attachment(curSmtpFile.ToString());
                                i++;
                            }
                            smtp.Attachments = AttachmentArray;
                        }
                    }

                    if (!string.IsNullOrEmpty(smtpMailCc)) smtp.MailCc = smtpMailCc;
					if(!string.IsNullOrEmpty(smtpMailBcc)) smtp.MailBcc = smtpMailBcc;
					if(!string.IsNullOrEmpty(smtpMailFrom)) smtp.MailFrom = smtpMailFrom;
					if(!string.IsNullOrEmpty(smtpMailSubject)) smtp.MailSubject = smtpMailSubject;
					if(!string.IsNullOrEmpty(smtpMailBody)) smtp.MailBody = smtpMailBody;
					if(!string.IsNullOrEmpty(smtpSecureEmail)) smtp.SecureEmail = smtpSecureEmail;
					smtp.IsSecure = smtpIsSecure;          
				}
			}
			catch(Exception e)
			{
				throw new Exception("[EDRSccw] Smtp Error. " + e);
			}

            #endregion
            #region Files Parameters

            //filesToRoute = [] = {[FullPath1, IsSource1], [FullPath2, IsSource2]}
            try
            {
                if (filesToRoute != null)
                {
                    // Null entries are not counted, but an entry with a null path is: for {["a",
                    // "1"], [null, "x"]} the array gets two slots and the second stays null.
                    int length = GetArrayCount(filesToRoute);
                    if (length > 0)
                    {
                        Attachment[] fileArray = new Attachment[length];
                        int i = 0;
                        foreach (object curFileSourceControl in filesToRoute)
                        {
                            // Each entry must be an object[] of at least two items with a non-null
                            // second item. A null entry, or any other shape, throws at the cast,
                            // index or ToString, and the stage fails as a Files Error.
                            object[] curFile = (object[])curFileSourceControl;
                            if (curFile[0] == null) continue;
                            // The second item is passed as text, so a boolean true arrives as
                            // "True".
                            fileArray[i] = new Attachment(curFile[0].ToString(), curFile[1].ToString());
                            i++;
                        }

                        if (curFiles == null)
                        {
                            curFiles = new File();
                        }
                        curFiles.Attachments = fileArray;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("[EDRSccw] Files Error. " + e);
            }

            #endregion
            #region RECEIPIENT Parameters

            try
            {
                // Only one recipient is built. Without a name, the recipient attachments and name
                // values are ignored and Recipients stays an empty array.
                if (!string.IsNullOrEmpty(recipientName))
                {
                    Recipients = new Recipient[] { new Recipient(recipientName) };

                    if (recipientAttachments != null)
                    {
                        int length = GetArrayCount(recipientAttachments);
                        if (length > 0)
                        {
                            RecipientAttachment[] AttachmentArray = new RecipientAttachment[length];
                            int i = 0;
                            // Each element is read as Execute reads it: an array of location and
                            // name/value text such as "Dept:HR,Type:Memo".
                            foreach (object curAttachment in recipientAttachments)
                            {
                                object[] curNameValues = (object[])curAttachment;
                                if (curNameValues == null || curNameValues[0] == null) continue;
                                AttachmentArray[i] = ToRecipientAttachment(curNameValues);
                                i++;
                            }
                            Recipients[0].Attachments = AttachmentArray;
                        }
                    }
                    if (recipientNameValues != null)
                    {
                        int length = GetArrayCount(recipientNameValues);
                        if (length > 0)
                        {
                            NameValue[] NameValueArray = new NameValue[length];
                            int i = 0;
                            foreach (object curNameValue in recipientNameValues)
                            {
                                // Each entry is a [name, value] pair. A null name skips the entry,
                                // but a null entry or a null value throws and the stage fails as a
                                // Recipient Error.
                                object[] pair = (object[])curNameValue;
                                if (pair[0] == null) continue;
                                NameValueArray[i] = new NameValue(pair[0].ToString(), pair[1].ToString());
                                i++;
                            }
                            Recipients[0].NameValues = NameValueArray;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("[EDRSccw] Recipient Error. " + e);
            }

            #endregion

            // Parts that were never built stay unset on the document. Recipients is always
            // assigned, as an empty array when no recipient name was given.
            RoutingServiceDocument EDRSdocument = new RoutingServiceDocument();
			Router Router = new Router();

            if (appInfo != null) EDRSdocument.AppInfo = appInfo;
			if(smtp != null) EDRSdocument.Smtp = smtp;
			if(curFiles != null) EDRSdocument.File = curFiles;
			if(Recipients != null) EDRSdocument.Recipients = Recipients;

            try
            {
                // The string Router.Generate returns goes straight back to the COM caller.
                return Router.Generate(EDRSdocument);
            }
            catch (Exception e)
            {
                // Unlike the stage wrappers, this rethrow keeps the router's message and puts the
                // original exception in InnerException.
                throw new System.Exception(e.Message, e);
            }
        }
		
		/// <summary>
		/// Routes to one recipient only. SMTP and file arguments are blank, so Execute builds just
		/// the app info and the recipient.
		/// </summary>
		public bool ExecuteRecipient(string appName, string appErrorText, string appID, string uncDropPoint, string recipientName, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientAttachments, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientNameValues, [In] string cameFrom) {
			return Execute(appName, appErrorText, appID, null, "",  "", "", "", "", "", "", false, null, recipientName, recipientAttachments, recipientNameValues, cameFrom);
		}

		/// <summary>
		/// Routes files only; the empty recipient name and blank To address leave both of those
		/// parts out.
		/// </summary>
		public bool ExecuteFile(string appName, string appErrorText, string appID, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] filesToRoute, [In] string cameFrom) { 
			return Execute(appName, appErrorText, appID, null, "",  "", "", "", "", "", "", false, filesToRoute, "", null, null, cameFrom);
		}

		/// <summary>
		/// Routes mail only, through Execute, which also marks a given body as XML.
		/// </summary>
		public bool ExecuteSmtp(string appName, string appErrorText, string appID, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object [] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [MarshalAs(UnmanagedType.VariantBool)]bool smtpIsSecure, [In] string cameFrom) {
			return Execute(appName, appErrorText, appID, smtpAttachments, smtpMailTo, smtpMailCc, smtpMailBcc, smtpMailFrom, smtpMailSubject, smtpMailBody, smtpSecureEmail, smtpIsSecure, null, "",  null, null, cameFrom);
		}

		/// <summary>
		/// Builds the same document as GenerateRSD but hands it to Router.Execute. It returns true
		/// once that call returns; any failure comes back as an exception, never as false.
		/// </summary>
		public bool Execute(string appName, string appErrorText, string appID, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object [] smtpAttachments, string smtpMailTo, string smtpMailCc, string smtpMailBcc, string smtpMailFrom, string smtpMailSubject, string smtpMailBody, string smtpSecureEmail, [MarshalAs(UnmanagedType.VariantBool)]bool smtpIsSecure, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] filesToRoute, string recipientName, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientAttachments, [MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_VARIANT), In] object[] recipientNameValues, [In] string cameFrom) {
            AppInfo appInfo = null;
            Smtp smtp = null;
            File curFiles = null;
            Recipient[] Recipients = new Recipient[0];

            try
            {
                // AppInfo is created by whichever of the four values is first non-empty. When all
                // are null or empty, the document gets no AppInfo and cameFrom has no default.
                if (!string.IsNullOrEmpty(cameFrom)) appInfo = new AppInfo { CameFrom = cameFrom };
                if (!string.IsNullOrEmpty(appName))
                {
                    if (appInfo == null) appInfo = new AppInfo();
                    appInfo.AppName = appName;
                }
                if (!string.IsNullOrEmpty(appErrorText))
                {
                    if (appInfo == null) appInfo = new AppInfo();
                    appInfo.AppErrorText = appErrorText;
                }
                if (!string.IsNullOrEmpty(appID))
                {
                    if (appInfo == null) appInfo = new AppInfo();
                    appInfo.Id = appID;
                }
            }
            catch (Exception e)
            {
                throw new Exception("[EDRSccw] AppInfo Error. " + e);
            }

            #region SMTP Parameters

            try
			{
				if(!string.IsNullOrEmpty(smtpMailTo))
				{
					smtp = new Smtp();
					smtp.MailTo = smtpMailTo;

                    if (smtpAttachments != null)
                    {
                        int length = GetArrayCount(smtpAttachments);
                        if (length > 0)
                        {
                            Attachment[] AttachmentArray = new Attachment[length];
                            int i = 0;
                            foreach (object curSmtpFile in smtpAttachments)
                            {
                                if (curSmtpFile == null) continue;
                                AttachmentArray[i] = new Attachment(curSmtpFile.ToString());
                                i++;
                            }
                            smtp.Attachments = AttachmentArray;
                        }
                    }

                    if (!string.IsNullOrEmpty(smtpMailCc)) smtp.MailCc = smtpMailCc;
					if(!string.IsNullOrEmpty(smtpMailBcc)) smtp.MailBcc = smtpMailBcc;
					if(!string.IsNullOrEmpty(smtpMailFrom)) smtp.MailFrom = smtpMailFrom;
					if(!string.IsNullOrEmpty(smtpMailSubject)) smtp.MailSubject = smtpMailSubject;
					// Unlike GenerateRSD, a given body sets bodyIsXML to true; with no body the
					// flag is left unset.
					if(!string.IsNullOrEmpty(smtpMailBody))
					{
					    smtp.MailBody = smtpMailBody;
                        smtp.bodyIsXML = true;
					}
					if(!string.IsNullOrEmpty(smtpSecureEmail)) smtp.SecureEmail = smtpSecureEmail;
					smtp.IsSecure = smtpIsSecure;          
				}
			}
			catch(Exception e)
			{
				throw new Exception("[EDRSccw] Smtp Error. " + e);
			}

            #endregion
            #region Files Parameters

            //filesToRoute = [] = {[FullPath1, IsSource1], [FullPath2, IsSource2]}
            try
            {
                if (filesToRoute != null)
                {
                    int length = GetArrayCount(filesToRoute);
                    if (length > 0)
                    {
                        Attachment[] fileArray = new Attachment[length];
                        int i = 0;
                        foreach (object curFileSourceControl in filesToRoute)
                        {
                            object[] curFile = (object[])curFileSourceControl;
                            // A null entry is skipped here and was not counted. An entry with a
                            // null path was counted, so its slot at the end of the array stays
                            // null.
                            if (curFile == null) continue;
                            if (curFile[0] == null) continue;
                            fileArray[i] = new Attachment(curFile[0].ToString(), curFile[1].ToString());
                            i++;
                        }

                        if (curFiles == null)
                        {
                            curFiles = new File();
                        }
                        curFiles.Attachments = fileArray;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("[EDRSccw] Files Error. " + e);
            }

            #endregion
            #region RECEIPIENT Parameters

            try
            {
                if (!string.IsNullOrEmpty(recipientName))
                {
                    // The console lines only trace progress to standard output and do not change
                    // the document.
                    Console.WriteLine("----->:  1  " + recipientName);
                    Recipients = new Recipient[] { new Recipient(recipientName) };
                    Console.WriteLine("----->:  2");

                    if (recipientAttachments != null)
                    {
                        Console.WriteLine("----->:  3");
                        int length = GetArrayCount(recipientAttachments);
                        Console.WriteLine("Begin: Attachments - " + length.ToString("0"));
                        if (length > 0)
                        {
                            RecipientAttachment[] AttachmentArray = new RecipientAttachment[length];
                            int i = 0;
                            foreach (object curAttachment in recipientAttachments)
                            {
                                object[] curNameValues = (object[])curAttachment;
                                if (curNameValues == null) continue;
                                if (curNameValues[0] == null) continue;
                                AttachmentArray[i] = ToRecipientAttachment(curNameValues);
                                i++;
                            }
                            Recipients[0].Attachments = AttachmentArray;
                        }
                        Console.WriteLine("End: Attachments");
                    }
                    if (recipientNameValues != null)
                    {
                        int length = GetArrayCount(recipientNameValues);
                        Console.WriteLine("Begin: NameValues - " + length.ToString("0"));
                        if (length > 0)
                        {
                            NameValue[] NameValueArray = new NameValue[length];
                            int i = 0;
                            foreach (object curNameValue in recipientNameValues)
                            {
                                object[] pair = (object[])curNameValue;
                                if (pair == null) continue;
                                if (pair[0] == null) continue;
                                NameValueArray[i] = new NameValue(pair[0].ToString(), pair[1].ToString());
                                i++;
                            }
                            Recipients[0].NameValues = NameValueArray;
                        }
                        Console.WriteLine("End: NameValues");
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("[EDRSccw] Recipient Error. " + e);
            }

            #endregion

            RoutingServiceDocument EDRSdocument = new RoutingServiceDocument();
			Router Router = new Router();

            if (appInfo != null) EDRSdocument.AppInfo = appInfo;
			if(smtp != null) EDRSdocument.Smtp = smtp;
			if(curFiles != null) EDRSdocument.File = curFiles;
			if(Recipients != null) EDRSdocument.Recipients = Recipients;

            try
            {
                Router.Execute(EDRSdocument);
                return true;
            }
            catch (Exception e)
            {
                throw new System.Exception(e.Message, e);
            }
        }

        /// <summary>
        /// A recipient attachment from the pair a COM client passes: its location and name/value
        /// text such as "Dept:HR,Type:Memo", which gives two NameValues.
        /// </summary>
        private static RecipientAttachment ToRecipientAttachment(object[] curNameValues)
        {
            // With null or empty name/value text, the attachment gets only its location and no
            // NameValues.
            if (curNameValues[1] != null && curNameValues[1].ToString().Length > 0)
            {
                // Items are split on commas with no trimming, so spaces around names and values
                // stay in them.
                string[] itemValues = curNameValues[1].ToString().Split(',');
                int countNameValues = 0, indexNameValues = 0;
                NameValue[] itemNameValues = new NameValue[0];
                foreach (string item in itemValues)
                {
                    // Two passes are made, and this first one counts items with a colon after the
                    // first character so the array has the exact size. For "A:1,bad,:x,B:2", "bad"
                    // (no colon) and ":x" (colon at index 0) are dropped, giving 2.
                    if (item.IndexOf(":", StringComparison.Ordinal) > 0) countNameValues += 1;
                }
                ReDim(ref itemNameValues, countNameValues);
                foreach (string item in itemValues)
                {
                    if (item.IndexOf(":", StringComparison.Ordinal) <= 0) continue;
                    // Split breaks at every colon, but only the first two parts are used: "A:1:2"
                    // gives name "A" and value "1", and "A:" gives an empty value.
                    string[] tmpAttach = item.Split(':');
                    itemNameValues[indexNameValues] = new NameValue(tmpAttach[0], tmpAttach[1]);
                    indexNameValues += 1;
                }
                return new RecipientAttachment(curNameValues[0].ToString(), itemNameValues);
            }
            else
            {
                return new RecipientAttachment(curNameValues[0].ToString());
            }
        }

        /// <summary>
        /// Replaces the caller's array with a new one of the given length, all slots null. The ref
        /// parameter makes the new array visible to the caller, and no old contents are copied.
        /// </summary>
        private static void ReDim(ref NameValue[] arr, int length)
        {
            NameValue[] curResult = new NameValue[length];
            arr = curResult;
        }
        /// <summary>
        /// Counts non-null elements to size the output arrays: {x, null, y} gives 2, and a null
        /// array gives 0. Any exception while walking the array is swallowed and the count so far
        /// is returned.
        /// </summary>
        private static int GetArrayCount(object[] a)
		{
			int result = 0;
			if (a != null)
			{
                try 
				{
				    foreach(object itemValue in a)
				    {
					    if(itemValue != null)
					    {
						    result++;
					    }
    				
				    }
                }
                catch
                {                    
				}
			}
			return result;
		}

    }
}
