using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	// SKELETON (compile only): the portal definition builder issue writes this dialog.
	public class FrmTabEdit : Form
	{
		public TabEditDialogDTO DTO { get; set; }
	}
}
