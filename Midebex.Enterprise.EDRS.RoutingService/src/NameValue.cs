/*
 * Stores an ID/value pair, passing both through RoutingServiceDocument.ConvertInternational
 * whenever they are set by the constructor or by the setters.
 */
using System;

namespace Midebex.Enterprise.EDRS.RoutingService
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class NameValue
    {
        private string _name;
        private string _value;

        public NameValue()
        {
        }

        public NameValue(string name)
            : this(name, null)
        {
        }

        public NameValue(string name, string value)
        {
            // An empty name is rejected just as a null one, with ArgumentNullException; the
            // parameterless constructor and the ID setter skip this check.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "location cannot be null.");
            }

            this._name = RoutingServiceDocument.ConvertInternational(name);
            this._value = RoutingServiceDocument.ConvertInternational(value);
        }
        public string Value
        {
            get { return this._value; }
            set { this._value = RoutingServiceDocument.ConvertInternational(value); }
        }
        public string ID
        {
            get { return this._name; }
            set { this._name = RoutingServiceDocument.ConvertInternational(value); }
        }
    }
}
