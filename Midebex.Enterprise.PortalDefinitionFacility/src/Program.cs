using System;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;

namespace Midebex.Enterprise.PortalDefinitionFacility
{
    /// <summary>
    /// Starts the Portal Definition Facility: the builder's main window, Form1.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
