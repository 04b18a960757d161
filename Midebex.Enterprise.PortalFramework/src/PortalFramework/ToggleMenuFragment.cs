using System;
using System.Xml.Serialization;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// Provides a serialization wrapper for the ToggleMenuState object
    /// </summary>
    public class ToggleMenuFragment
    {
        private string _onStart = "off";
        private bool _value;

        /// <summary>
        /// Gets or sets the value field as a string.
        /// </summary>
        /// <value>The value.</value>
        [XmlIgnore()]
        public bool Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Internal field used to serialize the ToggleMenuState object
        /// </summary>
        [XmlText]
        public string _SerializeOnlyValue
        {
            get { return Value.ToString().ToLower();  }
            set { 
                // Only "true", in any case, sets Value. Any other text leaves Value as it was
                // rather than forcing it to false.
                if(value.ToLower().Equals("true"))
                    Value = true;

                // OnStart is derived from Value after each read, so "true" gives onStart="on" and
                // anything else gives "off" when Value was false.
                if (Value)
                    OnStart = "on";
                else
                    OnStart = "off";
            }
        }

        /// <summary>
        /// Serialization wrapper for a boolean value (Turns on or off pdf menu link)
        /// </summary>
        [XmlAttribute("onStart")]
        public string OnStart
        {
            get { return _onStart; }
            set { _onStart = value; }
        }
    }
}
