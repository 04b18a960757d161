/*
 * Holds print settings as plain properties: an action string, whether attachments go in the
 * payload, the attachments, and a printer location. Both constructors set Action to "Ignore". The
 * parameterless constructor also includes attachments in the payload, while the other takes that
 * choice as an argument. ComVisible(false) keeps the class hidden from COM.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.EDRS.RoutingService
{
	/// <summary>
	/// Zero based printer layout
	/// </summary>
	[ComVisible(false)]
	public class Printer
	{
		private string _Action;
		private bool _IncludeAttachmentsInPayload;
		private Attachment[] _Attachments;
		private string _PrinterLocation;  

		public Printer() 
		{
			this.IncludeAttachmentsInPayload = true;
			this.Action = "Ignore";
		}

		public Printer(bool includeAttachmentsInPayload) 
		{
			this.Action = "Ignore";
			this.IncludeAttachmentsInPayload = includeAttachmentsInPayload;
		}

        public string Action
		{
			get { return _Action; }
			set { _Action = value; }
		}

		public bool IncludeAttachmentsInPayload
		{
			get { return _IncludeAttachmentsInPayload; }
			set { _IncludeAttachmentsInPayload = value; }
		}

		public Attachment[] Attachments
		{
			get { return _Attachments; }
			set { _Attachments = value; }
		}

		public string PrinterLocation
		{
			get { return _PrinterLocation; }
			set { _PrinterLocation = value; }
		}
	}
}
