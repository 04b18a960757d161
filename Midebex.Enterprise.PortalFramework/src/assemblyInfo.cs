using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Midebex.Enterprise.PortalFramework")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("Contoso Ltd")]
[assembly: AssemblyProduct("Midebex.Enterprise.PortalFramework")]
[assembly: AssemblyCopyright("Copyright © Contoso Ltd, 2006-2014")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("16AE1BB2-E2C4-4F38-80A0-E1CF75A72B31")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("2012.12.45.1669")]
[assembly: AssemblyFileVersion("2012.12.45.1669")]
