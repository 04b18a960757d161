using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	// SKELETON (compile only): the portal definition builder issue writes this dialog.
	public class FrmMenuEdit : Form
	{
		public MenuPropertiesDTO DTO { get; set; }
	}
}
