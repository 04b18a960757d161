/*
 * Places a Splitter between two sibling controls. The first control is docked to the left or top,
 * and the second fills the rest of the space.
 */
using System;
using System.Windows.Forms;

namespace Midebex.Enterprise.PortalFramework
{

	public class ControlUtility {

		/// <summary>
		/// Throws ArgumentException if the two controls have different parents, or if the parent
		/// already holds more than two controls.
		/// </summary>
		public static Splitter AddSplitter(Control control1,Control control2,bool vertical) {
			Control parent = control1.Parent;
			if( parent != control2.Parent) {
				throw new System.ArgumentException("Both controls must be placed on the same Containter");
			}
			
			if( parent.Controls.Count > 2) {
				throw new System.ArgumentException("There may only be 2 controls on the Container");
			}
			
			// make sure that control to be filled is added last
			parent.SuspendLayout();
			
			// Docking is processed from the highest child index down, so control2 is moved to
			// index 0 to make it dock last and fill.
			if( parent.Controls.IndexOf(control2) > parent.Controls.IndexOf(control1)) {
				parent.Controls.SetChildIndex(control2,0);
			}

			
			Splitter splitter = new Splitter();
			
			splitter.Dock = DockStyle.Left;
			control2.Dock = DockStyle.Fill;

			if( vertical) {
				control1.Dock = DockStyle.Left;
				splitter.Dock = DockStyle.Left; // hide splitter under control

				splitter.Width = 6;
			}
			else {
				control1.Dock = DockStyle.Top;
				splitter.Dock = DockStyle.Top; // hide splitter under control

				splitter.Height = 6;
				splitter.Cursor = Cursors.HSplit;
			}
			
			parent.Controls.Add(splitter); // add behind control
			
			// Index 1 places the splitter between them, for example [control2, splitter,
			// control1], so it docks right after control1.
			parent.Controls.SetChildIndex(splitter,1 );

			parent.ResumeLayout();
			return splitter;
		}
	}
}
