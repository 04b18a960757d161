/*
 * Configuration section handler that turns the section's XML node into a
 * StringEncryptor3DESConfigData, where attribute parsing and decryption happen.
 */
using System;
using System.Xml;
using System.Configuration;
using Microsoft.Win32;
using System.Runtime.InteropServices;	

namespace Midebex.Enterprise.Encryption
{
    [ComVisible(false)]
    public class StringEncryptor3DESSectionHandler : IConfigurationSectionHandler
    {
        public StringEncryptor3DESSectionHandler(){}

        public virtual Object Create(Object parent, Object configContext, XmlNode section)
        {
            return new StringEncryptor3DESConfigData(parent, configContext, section);
        }
    }
}
