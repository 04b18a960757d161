using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	// SKELETON (compile only): the portal definition builder issue writes this dialog.
	public class FrmSaveTab : Form
	{
		public SaveTabDTO DTO { get; set; }
	}
}
