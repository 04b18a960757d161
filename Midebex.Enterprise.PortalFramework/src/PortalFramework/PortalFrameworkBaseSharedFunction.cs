/*
 * Declares an attribute that can be applied only to methods and carries one settable flag,
 * IgnoreFunctionSignature.
 */
using System;

namespace Midebex.Enterprise.PortalFramework
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PortalFrameworkBaseSharedFunction : System.Attribute
    {
        /// <summary>
        /// Starts false, so only usages that set it explicitly read true.
        /// </summary>
        private bool _ignoreFunctionSignature = false;
        public bool IgnoreFunctionSignature
        {
            get
            {
                return _ignoreFunctionSignature;
            }
            set
            {
                _ignoreFunctionSignature = value;
            }
        }
    }
}
