/*
 * Represents a named profile holding attributes in a table keyed case-insensitively by attribute
 * name, and moves it to and from XML. The reader constructor and toXmlElement mirror each other: a
 * Profile element carries profileName and contains one Attribute element per attribute, each read
 * or written by PAAttribute.
 */
using System;
using System.Xml;
using System.Collections;

namespace Midebex.Enterprise.Security.Solutions.UserOM
{
	public interface IPAProfile
	{
		string getName();
		PAAttribute[] getAttributes();
	}
	
	public class PAProfile: IPAProfile
	{
		private string _profileName;
		private Hashtable _attributes;

		public PAProfile()
		{
			init();
		}
		
		/// <summary>
		/// Attribute elements are consumed whole by PAAttribute, so their inner string elements
		/// never reach this loop; reading stops at the Profile end tag.
		/// </summary>
		public PAProfile(XmlTextReader reader)
		{
			init();
			bool more = false;
			do
			{
				if (reader.IsStartElement()) 
				{
					if (reader.Name == "Profile")
					{
						setName(reader.GetAttribute("profileName"));
					}
					else if (reader.Name == "Attribute")
					{
						addAttribute(new PAAttribute(reader));
					}
				}
				if (reader.Name == "Profile" && reader.NodeType == XmlNodeType.EndElement)
				{
					more = true;
				}
			}
			while(!more && reader.Read());
		}

		public string getName()
		{
			return _profileName;
		}
		
		public void setName(string name)
		{
			_profileName = name;
		}

		/// <summary>
		/// Order follows the Hashtable's enumeration, not the order attributes were added.
		/// </summary>
		public PAAttribute[] getAttributes()
		{
			PAAttribute[] paArray = new PAAttribute[_attributes.Count];
			IDictionaryEnumerator iterator = _attributes.GetEnumerator();
			int i = 0;
			while (iterator.MoveNext())
			{
				paArray[i] = (PAAttribute)iterator.Value;
				i++;
			}
			return paArray;
		}

		public PAAttribute getAttribute(string key)
		{
			if (_attributes.ContainsKey(key))
			{
				return (PAAttribute)_attributes[key];
			}

			return null;
		}

		public void addAttribute(PAAttribute attribute)
		{
			// Throws on a second attribute whose name matches an existing one in any case.
			_attributes.Add(attribute.getName(), attribute);
		}
		
		private void init()
		{
			_profileName = "";
			_attributes = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
		}

		public void toXmlElement(XmlTextWriter writer)
		{
			writer.WriteStartElement("Profile");
			writer.WriteAttributeString("profileName", this.getName());
			System.Collections.IDictionaryEnumerator myEnumerator = _attributes.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				((PAAttribute)myEnumerator.Value).toXmlElement(writer);
			}
			writer.WriteEndElement();
		}
		
	}
}
