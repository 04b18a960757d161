/*
 * Holds a user's attributes in a table keyed case-insensitively by name and serializes them as an
 * ArrayOfAttribute document. It is filled from database rows of name/value pairs, from a
 * hashtable, from an XML file of the same shape, or from an array; every path adds through
 * addAttribute, which throws on a repeated name. The two toXml overloads differ only in target and
 * layout: a compact string or an indented UTF-8 file.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Collections;

namespace Midebex.Enterprise.Security.Solutions.UserOM
{
	public class User
	{
		private const string ATTRIBUTE_NAME   = "USER_ATTR_NM";
		private const string ATTRIBUTE_VALUE  = "USER_ATTR_VAL";

		private Hashtable _attributes;

		public User()
		{
			init();
		}
		
		/// <summary>
		/// Rows must arrive with equal names adjacent: rows (a,1),(a,2),(b,3) give a=[1,2] and
		/// b=[3]. A name reappearing later is added again and throws. An empty table still adds one
		/// attribute with an empty name and no values.
		/// </summary>
		public User(DataTable dt)
		{
			init();
			
			System.Collections.IEnumerator rows;
			rows=dt.Rows.GetEnumerator();
			PAAttribute pa = new PAAttribute();
					
			while (rows.MoveNext()) 
			{	
				string attr_name  = (string)((DataRow)rows.Current)[ATTRIBUTE_NAME];
				string attr_value = (string)((DataRow)rows.Current)[ATTRIBUTE_VALUE];
					
				if(attr_name == pa.getName())
				{
					pa.addValue(attr_value);
				}
				else
				{
					if(pa.getName() != "")
					{
						addAttribute(pa);
					}
					pa = new PAAttribute();
					pa.setName(attr_name);
					pa.addValue(attr_value);
				}
			}
			
			// Adds the attribute still being built when the rows run out.
			addAttribute(pa);
		}
		
		public User(Hashtable ht)
		{
			init();
			
			// This default is written into the caller's table, which keeps the entry afterwards.
			if (!ht.ContainsKey("linebusiness"))
			{
				ht.Add("linebusiness", "EMPLOYEE");
			}

			IDictionaryEnumerator myEnumerator = ht.GetEnumerator();
			while (myEnumerator.MoveNext())
			{
				// Null values are dropped; an ArrayList becomes several values and anything else
				// is cast to string.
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
		
		public User(string filename)
		{
			init();
			
			XmlTextReader reader=new XmlTextReader (new System.IO.StreamReader(filename));
			// Stops the reader from fetching external DTDs or entities.
			reader.XmlResolver = null;
			
			reader.Read();
			do
			{
				if (reader.Name == "Attribute" && reader.IsStartElement())
				{
					addAttribute(new PAAttribute(reader));									
				}
			}
			while(reader.Read());
			reader.Close();
		}
		
		public User(PAAttribute[] attributeArray)
		{
			init();
			for (int i = 0; i < attributeArray.Length ; i++)
			{
				addAttribute(attributeArray[i]);
			}
		}

		public int Count
		{
			get
			{
				return _attributes.Count;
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
			if (_attributes.ContainsKey(key))
			{
				return (PAAttribute)_attributes[key];
			}

			return null;
		}

		public void addAttribute(PAAttribute attribute)
		{
			_attributes.Add(attribute.getName(), attribute);
		}

		private void init()
		{
			_attributes = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
		}
		
		public string toXml(string usernm, char envcd)
		{
			StringBuilder sb = new StringBuilder();
			System.IO.StringWriter sw = new System.IO.StringWriter(sb);
			XmlTextWriter writer = new XmlTextWriter(sw);

			// The writer has emitted nothing yet, so this declaration lands first in the shared
			// StringBuilder; XmlTextWriter adds none of its own without WriteStartDocument.
			sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			writer.Formatting = Formatting.None;
			writer.WriteStartElement("ArrayOfAttribute");
			writer.WriteAttributeString("usernm",usernm);
			writer.WriteAttributeString("envcd", envcd.ToString());
			
			IDictionaryEnumerator iterator = _attributes.GetEnumerator();
			while (iterator.MoveNext())
			{
				((PAAttribute)iterator.Value).toXmlElement(writer);
			}

			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
			
			return sb.ToString();
		}
		
		public void toXml(string filename, string usernm, char envcd)
		{
			System.IO.StreamWriter sw = new System.IO.StreamWriter(filename, false, System.Text.Encoding.UTF8);
			XmlTextWriter writer = new XmlTextWriter(sw);

			sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("ArrayOfAttribute");
			writer.WriteAttributeString("usernm",usernm);
			writer.WriteAttributeString("envcd", envcd.ToString());
			
			IDictionaryEnumerator iterator = _attributes.GetEnumerator();
			while (iterator.MoveNext())
			{
				((PAAttribute)iterator.Value).toXmlElement(writer);
			}

			writer.WriteEndElement();
			writer.Flush();
			// Closing the writer also closes the underlying StreamWriter and so the file.
			writer.Close();
		}
	}
}
