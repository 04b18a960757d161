using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Midebex.Enterprise.PortalFramework;
using Xunit;
using static Midebex.Tests.PortalDefinitionBuilder.Builder;

namespace Midebex.Tests.PortalDefinitionBuilder
{
    [Collection("PortalDefinitionBuilder")]
    public class PortalDefinitionBuilderTests
    {
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pdf" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The definition as View XML shows it, without its LastRevised time.</summary>
        static string ViewXml(Form1 form)
        {
            string xml = null;
            Answer(f => { xml = Control<TextBox>(f, "txtXml").Text; Press("OKButton")(f); });
            Click(form, "View XML");
            return Regex.Replace(xml, "<LastRevised>.*</LastRevised>", "");
        }

        /// <summary>A new portal with a tab, menu, page, external node and toolbar icon, each edited in its properties dialog.</summary>
        internal static Form1 NewPortal()
        {
            Form1 form = Open();
            Answer(Fill("OKButton", "txtPortalName", "Demo", "txtPortalDisplayName", "Demo Portal"));
            Click(form, "New");
            Select(form, "Demo");
            Click(form, "New Tab");
            Select(form, "New Tab");
            Click(form, "New Menu");
            Select(form, "New Menu");
            Click(form, "New Page");
            Select(form, "New Tab");
            Click(form, "External Node");
            Select(form, "Demo");
            Answer(Fill("OKButton", "txtName", "Print", "txtImageUrl", "print.gif"));
            Click(form, "Toolbar");

            Select(form, "New Tab");
            Answer(Fill("OKButton", "txtTabName", "Home", "txtTabDescription", "Home tab", "txtDefaultStartPage", "home.htm"));
            Click(form, "Properties");
            Select(form, "New Menu");
            Answer(Fill("OKButton", "txtMenuName", "Reports", "txtMenuDescription", "Monthly reports", "chkExpand", "true"));
            Click(form, "Properties");
            Select(form, "New Page");
            Answer(Fill("OKButton", "txtPageName", "Summary", "txtUrl", "summary.htm", "chkNewWindow", "true"));
            Click(form, "Properties");
            Select(form, "External Nodes");
            Answer(Fill("OKButton", "txtDescription", "Shared pages", "txtUrl", "SharedExportNode.xml"));
            Click(form, "Properties");
            Select(form, "Print");
            Answer(Fill("OKButton", "txtTooltip", "Print this page"));
            Click(form, "Properties");
            return form;
        }

        [Fact]
        public void NewPortalIsSavedAndOpenedAgainUnchanged()
        {
            Run(NewPortalSavedAndOpened);
        }

        static void NewPortalSavedAndOpened()
        {
            string dir = NewFolder();
            Form1 form = NewPortal();
            string before = ViewXml(form);
            foreach (string part in new[] { "<Name>Home</Name>", "<Description>Home tab</Description>", "<StartPage>home.htm</StartPage>",
                "<Name>Reports</Name>", "<Expanded>true</Expanded>", "<Name>Summary</Name>", "<Url>summary.htm</Url>", "<NewWindow>true</NewWindow>",
                "desc=\"Shared pages\"", ">SharedExportNode.xml<", "<Name>Print</Name>", "<Tooltip>Print this page</Tooltip>", "<Url>print.gif</Url>" })
            {
                Assert(before.Contains(part), "missing " + part + " in " + before);
            }

            // Saved in production format: the definition and the portal main page.
            Answer(Fill("btnOK"), Choose(dir), Choose(dir));
            Click(form, "Save");
            string saved = Path.Combine(dir, "DemoPortalDefinition.xml");
            Assert(File.ReadAllText(Path.Combine(dir, "DemoPortalMain.asp")).Contains("<title>Demo</title>"), "portal main page");
            Assert(form.Text == "Portal Definition Facility : " + saved, form.Text);

            Answer(Choose(saved));
            Click(form, "Open");
            Assert(ViewXml(form) == before, "opened again changed");
            Assert(Tree(form).Nodes[0].Nodes[0].Text == "Toolbar Buttons" && Tree(form).Nodes[0].Nodes[0].Nodes[0].Text == "Print", "toolbar group");
            Assert(AllAnswered, "a dialog did not open");
            form.Close();
        }
    }
}
