using System;
using System.IO;
using Midebex.Enterprise.PortalFramework;

namespace PortalDefinitionV12Example
{
    /// <summary>
    /// The parts of the portal definition builder no Form1 menu opens: a version 12 portal
    /// definition loaded, validated against PortalDefinition.xsd and .dtd (beside the assembly),
    /// saved and loaded again; then PDFUtility's save type dialog (FrmSaveType12) and start page
    /// security dialog (FrmSecurity).
    /// </summary>
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string fn = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PortalDefinition.xml"));
            // Validation copies the file into the temp folder, so it is saved beside the one read.
            string saved = Path.Combine(Path.GetDirectoryName(fn), "SavedPortalDefinition.xml");

            PortalDefinition definition = PortalDefinition.InitializeFromDefinitionFile(fn);
            Report("Loaded", definition, fn);
            PortalDefinition.SaveToFile(definition, definition.mc.GetPrimaryMenuList(), definition.mc.GetSecondaryMenuList(),
                definition.mc.GetLeftNavList(), definition.mc.GetCustomMenuList(), saved, DateTime.Now.ToString(), Environment.UserName);
            Report("Saved and loaded again", PortalDefinition.InitializeFromDefinitionFile(saved), saved);

            PDFUtility util = new PDFUtility();
            SaveTypeDTO saveType = new SaveTypeDTO();
            saveType.LblPortalCaption = definition.v12PortalRootProperties.Name;
            util.ShowSaveTypeDialog(ref saveType);
            Console.WriteLine("Save type: {0}, definition {1}, banner {2}, menu {3}, main {4}", saveType.Operation,
                saveType.OutputPortalDefintionFn, saveType.OutputBannerFn, saveType.OutputMenuFn, saveType.OutputPortalMainFn);

            SecurityFormDTO security = new SecurityFormDTO();
            util.ShowSecurityForm(ref security);
            Console.WriteLine("Start page security: destination {0}, application exceptions '{1}'", security.DestinationUrl, security.ApplicationExceptions);
        }

        static void Report(string what, PortalDefinition definition, string fn)
        {
            string validation = definition.v12PortalRootProperties.XmlValidation.ToString();
            Console.WriteLine("{0}: {1} ({2}), version {3}, {4} primary menu items, roles {5}", what, definition.v12PortalRootProperties.Name,
                fn, definition.versionInfo.version, definition.mc.GetPrimaryMenuList().Count, definition.rm.GetRolesAsString());
            Console.WriteLine("  XSD validation: {0}", Errors(definition.ValidateXMLAgainstXSD(validation, fn)));
            Console.WriteLine("  DTD validation: {0}", Errors(definition.ValidateXMLAgainstDTD(validation, fn)));
        }

        static string Errors(string errors)
        {
            return errors.Length == 0 ? "valid" : errors.Trim();
        }
    }
}
