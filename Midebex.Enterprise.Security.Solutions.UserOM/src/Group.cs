/*
 * Holds a group's attributes in a table keyed by attribute name, filled from a hashtable of names
 * to string or ArrayList values, from an XML reader, or from an array; IGroupData declares lookups
 * of the same data by group id. Every constructor adds through addAttribute, whose keys compare
 * without regard to case, so two names differing only in case make the Hashtable throw.
 */
using System;
using System.Xml;
using System.Collections;

namespace Midebex.Enterprise.Security.Solutions.UserOM
{
	public interface IGroupData
	{
		IPAAttribute[] getGroupData(string groupId);
		IPAAttribute[] getGroupDataAttributes(string groupId, string[] attributes);
		string[] getGroupDataAttribute(string groupId, string attribute);
	}

	public class Group
	{
		private Hashtable _attributes;

		public Group()
		{
			init();
		}
		
		public Group(Hashtable ht)
		{
			init();
			
			IDictionaryEnumerator myEnumerator = ht.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				if (myEnumerator.Value != null)
				{
					PAAttribute pa = new PAAttribute();
					pa.setName((string)myEnumerator.Key);
					if (myEnumerator.Value.GetType() == typeof(ArrayList))
					{
						pa.addValueList((ArrayList)myEnumerator.Value);
					}
					else
					{
						pa.addValue((string)myEnumerator.Value);
					}
					addAttribute(pa);
				}
			}
		}
		
		public Group(XmlTextReader reader)
		{
			init();
			bool more = false;
			
			do
			{
				// Each Attribute start is handed to PAAttribute, which reads up to that
				// Attribute's end tag; the loop stops at the Group end tag or at end of input.
				if (reader.Name == "Attribute" && reader.IsStartElement())
				{
					addAttribute(new PAAttribute(reader));
				}
				if (reader.Name == "Group" && reader.NodeType == XmlNodeType.EndElement)
				{
					more = true;
				}
			}
			while(!more && reader.Read());
		}

		public Group(PAAttribute[] attributeArray)
		{
			init();
			for (int i = 0; i < attributeArray.Length ; i++)
			{
				addAttribute(attributeArray[i]);
			}
		}
		
		public PAAttribute[] getAttributes()
		{
			PAAttribute[] attrArray = new PAAttribute[_attributes.Count];
			IDictionaryEnumerator iterator = _attributes.GetEnumerator();
			int i = 0;
			while (iterator.MoveNext())
			{
				attrArray[i] = (PAAttribute)iterator.Value;
				i++;
			}
			return attrArray;
		}

		public PAAttribute getAttribute(string key)
		{
			// Returns null for an unknown name, since the Hashtable indexer does so.
			return (PAAttribute)_attributes[key];
		}

		public void addAttribute(PAAttribute attribute)
		{
			_attributes.Add(attribute.getName(), attribute);
		}
		
		private void init()
		{
			_attributes = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
		}
	}
}
