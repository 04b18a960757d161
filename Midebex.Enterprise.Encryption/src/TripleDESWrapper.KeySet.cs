using System;

namespace Midebex.Enterprise.Encryption
{
    internal partial class TripleDESWrapper
    {
        /// <summary>
        /// The exportable key set (header, key, IV, modes and checksum) as Base64 text.
        /// </summary>
        public string KeySet
        {
            get
            {
                return Convert.ToBase64String(this.GetExportableKeySet().FullRecord);
            }
        }
    }
}
