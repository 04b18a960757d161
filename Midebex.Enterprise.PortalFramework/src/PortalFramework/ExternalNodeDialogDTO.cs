/*
 * COM-visible data holder for the description, URL and operation values of an external node
 * dialog, exposed through IExternalNodeDialogDTO.
 */
using System;
using System.Runtime.InteropServices;

namespace Midebex.Enterprise.PortalFramework
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach the class only through
	/// IExternalNodeDialogDTO, and the fixed Guid keeps its CLSID stable.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("A35EA180-376C-4268-8F48-9AE21198C1CB")]
	public class ExternalNodeDialogDTO : IExternalNodeDialogDTO
	{
		private string _description;
		private string _url;
		private string _operation;

		public ExternalNodeDialogDTO()
		{
		}

		public string Description
		{
			set
			{
				_description =  value;
			}
			get
			{
				return _description;
			}
		}

		public string Url
		{
			set
			{
				_url = value;
			}
			get
			{
				return _url;
			}
		}

		public string Operation
		{
			set
			{
				_operation = value;
			}
			get
			{
				return _operation;
			}

		}

	}
}
