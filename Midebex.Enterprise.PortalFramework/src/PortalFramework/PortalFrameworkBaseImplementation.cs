/*
 * Declares an attribute that can be applied only to classes and carries one settable flag,
 * EnforceSharedMethodChecks.
 */
using System;

namespace Midebex.Enterprise.PortalFramework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PortalFrameworkBaseImplementation : System.Attribute
    {
        /// <summary>
        /// Starts true, so the flag reads true unless a usage sets it to false.
        /// </summary>
        private bool _enforceSharedMethodChecks = true;

        public bool EnforceSharedMethodChecks
        {
            get
            {
                return _enforceSharedMethodChecks;
            }
            set
            {
                _enforceSharedMethodChecks = value;
            }
        }
    }
}
