/*
 * Holds a user's application profiles in a table keyed case-insensitively by profile name, each
 * profile holding its own attributes, and serializes them as an ArrayOfProfile document. It is
 * filled from database rows of profile/attribute/value triples, from a hashtable of hashtables,
 * from an XML file of the same shape, or from an array, always through addProfile, which throws on
 * a repeated name. The toXml overloads write either a compact string or an indented UTF-8 file.
 */
using System.Data;
using System.Xml;
using System.Text;
using System.Collections;

namespace Midebex.Enterprise.Security.Solutions.UserOM
{
	public class UserApplication
	{
		private const string PROFILE_NAME     = "PRFL_NM";
		private const string ATTRIBUTE_NAME   = "PRFL_ATTR_NM";
		private const string ATTRIBUTE_VALUE  = "PRFL_ATTR_VAL";
		
		private Hashtable _profiles;

		public UserApplication()
		{
			init();
		}
		
		/// <summary>
		/// Rows must be sorted so a profile's rows, and within them an attribute's rows, are
		/// adjacent. Rows (P1,a,1),(P1,a,2),(P1,b,3),(P2,a,4) give P1 {a=[1,2], b=[3]} and P2
		/// {a=[4]}: the first row differs from the empty starting profile, so nothing is stored; b
		/// pushes a into P1; P2 pushes b into P1 and stores P1. An empty table stores one profile
		/// with an empty name.
		/// </summary>
		public UserApplication(DataTable dt)
		{
			init();
			
			System.Collections.IEnumerator rows;
			rows=dt.Rows.GetEnumerator();
			PAProfile profile = new PAProfile();
			PAAttribute pa = new PAAttribute();
					
			while (rows.MoveNext()) 
			{	
				string profile_name  = (string)((DataRow)rows.Current)[PROFILE_NAME];
				string attr_name  = (string)((DataRow)rows.Current)[ATTRIBUTE_NAME];
				string attr_value = (string)((DataRow)rows.Current)[ATTRIBUTE_VALUE];
					
				if(profile_name == profile.getName())
				{
					if(attr_name == pa.getName())
					{
						pa.addValue(attr_value);
					}
					else
					{
						if(pa.getName() != "")
						{
							profile.addAttribute(pa);
						}
						pa = new PAAttribute();
						pa.setName(attr_name);
						pa.addValue(attr_value);
					}
				}
				else
				{
					// A profile change also ends the current attribute, so it is added to the
					// finished profile before that profile is stored.
					if(profile.getName() != "")
					{
						profile.addAttribute(pa);
						addProfile(profile);
					}
					profile = new PAProfile();
					profile.setName(profile_name);
					pa = new PAAttribute();
					pa.setName(attr_name);
					pa.addValue(attr_value);
				}
			}
			// Stores the last attribute and profile, which no later row pushed out.
			profile.addAttribute(pa);
			addProfile(profile);
		}
		
		public UserApplication(Hashtable ht)
		{
			init();
			
			IDictionaryEnumerator myEnumerator1 = ht.GetEnumerator();
			while (myEnumerator1.MoveNext())
			{
				PAProfile profile = new PAProfile();
				profile.setName((string)myEnumerator1.Key);
				
				// Each value must itself be a Hashtable of attribute names to a string or
				// ArrayList; null values are skipped, and the profile is stored even when all of
				// them are.
				System.Collections.Hashtable prof_ht = (System.Collections.Hashtable)myEnumerator1.Value;
				IDictionaryEnumerator myEnumerator2 = prof_ht.GetEnumerator();
				while (myEnumerator2.MoveNext())
				{
					if (myEnumerator2.Value != null)
					{
						PAAttribute pa = new PAAttribute();
						pa.setName((string)myEnumerator2.Key);
						if (myEnumerator2.Value.GetType() == typeof(ArrayList))
						{
							pa.addValueList((ArrayList)myEnumerator2.Value);
						}
						else
						{
							pa.addValue((string)myEnumerator2.Value);
						}
						profile.addAttribute(pa);
					}
				}
				addProfile(profile);
			}
			
		}
		
		public UserApplication(string filename)
		{
			init();
			
			XmlTextReader reader = new XmlTextReader(new System.IO.StreamReader(filename));
			// External DTDs and entities are not fetched.
			reader.XmlResolver = null;
			
			reader.Read();
			do
			{
				// PAProfile reads through its Profile end tag, so the following Read moves past
				// it.
				if (reader.Name == "Profile" && reader.IsStartElement())
				{
					addProfile(new PAProfile(reader));
				}
			}
			while(reader.Read());
			reader.Close();
		}
		
		public UserApplication(PAProfile[] profileArray)
		{
			init();
			for (int i = 0; i < profileArray.Length ; i++)
			{
				addProfile(profileArray[i]);
			}
		}

		public int Count
		{
			get
			{
				return _profiles.Count;
			}
		}

		public PAProfile[] getProfiles()
		{
			PAProfile[] profileArray = new PAProfile[_profiles.Count];
			IDictionaryEnumerator iterator = _profiles.GetEnumerator();
			int i = 0;
			while (iterator.MoveNext())
			{
				profileArray[i] = (PAProfile)iterator.Value;
				i++;
			}
			return profileArray;
		}

		public PAProfile getProfile(string key)
		{
			if (_profiles.ContainsKey(key))
			{
				return (PAProfile)_profiles[key];
			}

			return null;
		}
	
		public void addProfile(PAProfile profile)
		{
			_profiles.Add(profile.getName(), profile);
		}

		private void init()
		{
			_profiles = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());
		}
	
		public string toXml(string usernm, char envcd)
		{
			StringBuilder sb = new StringBuilder();
			System.IO.StringWriter sw = new System.IO.StringWriter(sb);
			XmlTextWriter writer = new XmlTextWriter(sw);

			sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			writer.Formatting = Formatting.None;
			writer.WriteStartElement("ArrayOfProfile");
			writer.WriteAttributeString("usernm",usernm);
			writer.WriteAttributeString("envcd", envcd.ToString());

			IDictionaryEnumerator iterator = _profiles.GetEnumerator();
			while (iterator.MoveNext())
			{
				((PAProfile)iterator.Value).toXmlElement(writer);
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

			// Written straight to the StreamWriter before the XmlTextWriter emits anything, so the
			// declaration heads the file on its own line.
			sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			sw.WriteLine();
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("ArrayOfProfile");
			writer.WriteAttributeString("usernm",usernm);
			writer.WriteAttributeString("envcd", envcd.ToString());

			IDictionaryEnumerator iterator = _profiles.GetEnumerator();
			while (iterator.MoveNext())
			{
				((PAProfile)iterator.Value).toXmlElement(writer);
			}

			writer.WriteEndElement();
			writer.Flush();
			writer.Close();
		}
	}
}
