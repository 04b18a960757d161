/*
 * Declares an empty marker attribute that can be applied only to properties.
 */
using System;

namespace Midebex.Enterprise.PortalFramework
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PortalFrameworkBaseSharedProperty : System.Attribute
    {
    }
}
