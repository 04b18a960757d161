using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{
	// SKELETON (compile only): the portal definition builder issue writes this dialog.
	public class FrmXMLViewer : Form
	{
		public void Bind(string xml) { }
	}
}
