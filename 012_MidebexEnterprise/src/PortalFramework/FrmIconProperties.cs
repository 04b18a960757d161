using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	// SKELETON (compile only): the portal definition builder issue writes this dialog.
	public class FrmIconProperties : Form
	{
		public IconPropertiesDTO DTO { get; set; }
		public void RefreshUIState() { }
	}
}
