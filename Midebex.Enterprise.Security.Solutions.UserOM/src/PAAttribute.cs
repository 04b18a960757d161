/*
 * Represents one named attribute with an ordered list of string values and moves it to and from
 * XML. Every value passes through addValue, which strips characters outside printable ASCII before
 * storing. toXmlElement writes an Attribute element with one string element per value, each
 * wrapped in a values element, and the reader constructor reads that shape back.
 */
using System;
using System.Xml;
using System.Collections;


namespace Midebex.Enterprise.Security.Solutions.UserOM
{
	public interface IPAAttribute
	{
		string getName();
		string[] getValues();
	}

	public class PAAttribute: IPAAttribute
	{
		private string _attributeName;
		private ArrayList _values;
		
		public PAAttribute()
		{
			init();
		}
		
		/// <summary>
		/// Expects the reader on an Attribute start tag and leaves it on that tag's end; string
		/// elements are picked up wherever they nest, so the values wrappers are passed over.
		/// </summary>
		public PAAttribute(XmlTextReader reader)
		{
			init();
			bool more = false;
			do
			{
				if (reader.IsStartElement()) 
				{
					if (reader.Name == "Attribute")
					{
						setName(reader.GetAttribute("attributeName"));
					}
					else if (reader.Name == "string")
					{
						addValue(reader.ReadString());
					}
				}
				if (reader.Name == "Attribute" && reader.NodeType == XmlNodeType.EndElement)
				{
					more = true;
				}
			}
			while(!more && reader.Read());
		}

		public string getName()
		{
			return _attributeName;
		}
		
		public void setName(string name)
		{
			_attributeName = name;
		}
		
		public string[] getValues()
		{
			return (string[])_values.ToArray(typeof(string));
		}
		
		/// <summary>
		/// An index at or past the count yields null.
		/// </summary>
		public string getValue(int index)
		{
			if (index < _values.Count)
			{
				string[] values = this.getValues();
				return values[index];
			}
			else
			{
				return null;
			}
		}
		
		private string cleanString(string input)
		{
			// Keeps only characters 0x20 through 0x7E, so "ab\tc" becomes "abc".
			return System.Text.RegularExpressions.Regex.Replace(input,"[^\\x20-\\x7E]","");
		}

		public void addValue(string attributeValue)
		{
			_values.Add(cleanString(attributeValue));
		}

		public void addValueList(ArrayList valueList)
		{
			System.Collections.IEnumerator myEnumerator = valueList.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				addValue(cleanString((string)myEnumerator.Current));
			}
		}

		private void init()
		{
			_attributeName = "";
			_values = new ArrayList();
		}
		
		public void toXmlElement(XmlTextWriter writer)
		{
			writer.WriteStartElement("Attribute");
			writer.WriteAttributeString("attributeName", this.getName());
			System.Collections.IEnumerator myEnumerator = _values.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				writer.WriteStartElement("values");
				writer.WriteElementString("string", (string)myEnumerator.Current);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
