using System.Collections;
using System.IO;
using System.Xml;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Midebex.Enterprise.Security.Solutions.XmlUserStore;

namespace Midebex.Enterprise.Security.Solutions.GroupData
{
	/// <summary>
	/// Group data implementation that reads from the xml-based backing beside the user store.
	/// Each Group element of the file is one group, found by its cn attribute.
	/// Implements <see cref="Midebex.Enterprise.Security.Solutions.UserOM.IGroupData"/>.
	/// </summary>
	public class GroupBuilder : IGroupData
	{
		private const string GROUP_FILE = "groupData2.xml";
		private const string DEFAULT_PATH = "C:\\PortalBypass\\";

		// Groups from the XML file, keyed by cn without regard to letter case
		private Hashtable xmlGroups;

		public GroupBuilder()
		{
			this.loadFile();
		}

		/// <summary>
		/// Loads the file from the store folder, or the default one when it is not there.
		/// </summary>
		private void loadFile()
		{
			string groupFileLoad = RegistryHelper.getPath() + GROUP_FILE;
			if (!File.Exists(groupFileLoad))
				groupFileLoad = DEFAULT_PATH + GROUP_FILE;

			this.xmlGroups = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());

			XmlTextReader reader = new XmlTextReader(new StreamReader(groupFileLoad));
			reader.XmlResolver = null;

			reader.Read();
			do
			{
				if (reader.Name == "Group" && reader.IsStartElement())
				{
					Group group = new Group(reader);
					this.xmlGroups[group.getAttribute("cn").getValue(0)] = group;
				}
			}
			while (reader.Read());
			reader.Close();
		}

		/// <summary>
		/// An unknown group has no attributes.
		/// </summary>
		public IPAAttribute[] getGroupData(string groupId)
		{
			Group group = (Group)this.xmlGroups[groupId];
			if (group == null)
				return new PAAttribute[0];

			return group.getAttributes();
		}

		public IPAAttribute[] getGroupDataAttributes(string groupId, string[] attributes)
		{
			ArrayList list = new ArrayList();
			Group group = (Group)this.xmlGroups[groupId];

			// Names with no matching attribute are skipped, as in the user store.
			for (int i = 0; group != null && i < attributes.Length; i++)
			{
				PAAttribute attr = group.getAttribute(attributes[i]);
				if (attr != null)
					list.Add(attr);
			}

			return (PAAttribute[])(list.ToArray(typeof(PAAttribute)));
		}

		public string[] getGroupDataAttribute(string groupId, string attribute)
		{
			Group group = (Group)this.xmlGroups[groupId];
			PAAttribute attributeObj = (group == null) ? null : group.getAttribute(attribute);

			// Callers get an empty array, never null, for a missing group or attribute.
			if (attributeObj == null)
				return new string[0];

			return attributeObj.getValues();
		}
	}
}
