/*
 * Holds a mutable action string, an inclusion flag and an Attachment array. Both constructors set
 * the action to "Ignore", and ComVisible(false) keeps the type hidden from COM.
 */
using System.Xml.Serialization;

namespace Midebex.Enterprise.EDRS.RoutingService
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class File
	{
		private string action;
		private bool includeAttachmentsInPayload;
		private Attachment[] attachments;

		/// <summary>
		/// The parameterless constructor includes attachments in the payload by default. The other
		/// constructor lets the caller choose.
		/// </summary>
		public File()
		{
			IncludeAttachmentsInPayload = true;
			Action = "Ignore";
		}
		public File(bool includeAttachmentsInPayload)
		{
			Action = "Ignore";
			IncludeAttachmentsInPayload = includeAttachmentsInPayload;
		}

		public string Action
		{
			get { return action; }
			set { action = value; }
		}
		public bool IncludeAttachmentsInPayload
		{
			get { return includeAttachmentsInPayload; }
			set { includeAttachmentsInPayload = value; }
		}
		public Attachment[] Attachments
		{
			get { return attachments; }
			set { attachments = value; }
		}
    }
}
