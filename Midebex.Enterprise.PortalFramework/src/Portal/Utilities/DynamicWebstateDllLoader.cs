using System;
using System.Reflection;
using System.Web;
namespace Midebex.Enterprise.Portal.Utilities
{
    /// <summary>
    /// Wraps a WebState object from an assembly named in configuration and calls it only through
    /// reflection.
    /// </summary>
    public class DynamicWebstateDllLoader
    {
        /// <summary>
        /// One per request (the browser session of its WebState cookie), created on the request's
        /// first SetState or GetState call.
        /// </summary>
        static object ws //webstate
        {
            get { return HttpContext.Current.Items["PortalFramework.WebState"]; }
            set { HttpContext.Current.Items["PortalFramework.WebState"] = value; }
        }
        static Type t; //type of ws

        /// <summary>
        /// PortalFramework.WebstateAssemblyInfo is required; a missing value or a failed load
        /// throws. Without a connection string the parameterless constructor is used, otherwise the
        /// one taking a single string.
        /// </summary>
        public static void InvokeConstructor()
        {
            string strAssemblyInfo = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.WebstateAssemblyInfo");
            string strConnection = ConfigFileReader.ReadNonRequiredConfigItem("PortalFramework.WebstateConnectionString");

            Assembly a;
            if (strAssemblyInfo != null && strAssemblyInfo != "")
            {                
                try   
                {
                    a = Assembly.Load(strAssemblyInfo);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message + "  You must supply a Midebex.Enterprise.StateManagement connection string.  In the form <add key=\"PortalFramework.WebstateAssemblyInfo\" value=\"Midebex.Enterprise.StateManagement, Version=1.1.8422.19, Culture=neutral, PublicKeyToken=671e5018475725ea\" /> ");
                }
            }
            else
            {
                throw new Exception("You must supply a Midebex.Enterprise.StateManagement connection string.  In the form <add key=\"PortalFramework.WebstateAssemblyInfo\" value=\"Midebex.Enterprise.StateManagement, Version=1.1.8422.19, Culture=neutral, PublicKeyToken=671e5018475725ea\" /> ");
            }
            // GetType returns null when the type is absent, and CreateInstance then throws.
            t = a.GetType("Midebex.Enterprise.StateManagement.WebState");            

            if (strConnection == null || strConnection == "")
            {                
                ws = Activator.CreateInstance(t);                
            }
            else
            {
                object[] args = new object[1] { strConnection };                
                // The trailing null is the activation-attributes argument.
                ws = Activator.CreateInstance(t, args,null);
            }
            
            

        }

        public static void SetState(string container, string attrib, string val)
        {
            if (ws == null)
            {
                InvokeConstructor();
            }
            //get the right overload of the SetState method in WebState within the library and execute it
            Type[] argTypes = { container.GetType(), attrib.GetType(), val.GetType() };
            object[] args = { container, attrib, val };
            // The overload is chosen by the runtime types of the arguments, all string. A null
            // argument throws on GetType before any call is made.
            MethodInfo theMethod = t.GetMethod("SetState", argTypes);
            theMethod.Invoke(ws, args);

            //get the right overload of the SetProviderInfo method in WebState within the library and execute it
            Type[] setProviderInfoArgTypes = { container.GetType() };
            object[] setProviderInfoArgs = { container };
            // Every write is followed by SetProviderInfo for the same container.
            MethodInfo theSetProviderInfoMethod = t.GetMethod("SetProviderInfo", setProviderInfoArgTypes);
            theSetProviderInfoMethod.Invoke(ws, setProviderInfoArgs);
        }

        public static string GetState(string container, string attrib)
        {
            if (ws == null)
            {
                InvokeConstructor();
            }
            //get the right overload of the GetState method in WebState within the library and execute it
            Type[] argTypes = { container.GetType(), attrib.GetType() };
            object[] args = { container, attrib };           

            MethodInfo theMethod = t.GetMethod("GetState", argTypes);
            object result = theMethod.Invoke(ws, args);
            // The cast throws if GetState returns something other than a string.
            return (string)result;
        }
    }
}
