/*
 * Reads appSettings values by key through ConfigurationManager in three ways: a plain lookup that
 * gives null when the key is absent, a lookup with a fallback, and a lookup that throws when the
 * key is missing.
 */
using System;
using System.Configuration;


namespace Midebex.Enterprise.Portal.Utilities
{
    public class ConfigFileReader
    {
        public ConfigFileReader()
        {
        }

        public static string ReadNonRequiredConfigItem(string itemToRead)
        {
            return ConfigurationManager.AppSettings[itemToRead];
        }

        public static string ReadNonRequiredConfigItem(string itemToRead, object notFoundValue)
        {
            string rtnValue = ConfigurationManager.AppSettings[itemToRead];
            // The fallback is converted to a string even when the key exists; for example, with
            // the key missing and notFoundValue 30, the method returns "30".
            string rtnNFValue = (notFoundValue == null ? null : notFoundValue.ToString());

            if (rtnValue != null) return rtnValue;
            return rtnNFValue;
        }

        public static string ReadRequiredConfigItem(string itemToRead)
        {
            // Only a missing key (null) throws; a key with an empty value returns "".
            if (null == ConfigurationManager.AppSettings[itemToRead])
            {
                throw new Exception("Unable to Read Configuration Item: " + itemToRead + " from web.config.");
            }
            else
            {
                return ConfigurationManager.AppSettings[itemToRead];
            }
        }
    }
}
