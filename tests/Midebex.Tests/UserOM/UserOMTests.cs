/*
 * Round-trip tests for the user object model. User and UserApplication are built from a Hashtable
 * or DataTable, written with toXml to a temp file and read back through the path constructor.
 * Group is read straight from an XmlTextReader. The lookups show that attribute and profile names
 * match without regard to case, as with MAIL against mail and portal against PORTAL.
 */
using System.Collections;
using System.Data;
using System.IO;
using Midebex.Enterprise.Security.Solutions.UserOM;
using Xunit;

namespace Midebex.Tests.UserOM
{
    public class UserOMTests
    {
        [Fact]
        public void UserFromHashtableWrittenAsXmlReadsBackEveryAttribute()
        {
            Hashtable ht = new Hashtable();
            ht.Add("cn", "jdoe");
            ht.Add("mail", "jdoe@example.com");
            // An ArrayList value becomes one attribute with several values, kept in list order.
            ht.Add("rolecode", new ArrayList { "ADMIN", "AGENT" });
            User user = new User(ht);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, user.toXml("jdoe", 'D'));
            User back = new User(file);

            Assert.Equal(4, back.Count); // linebusiness is added
            // Asking for "MAIL" finds the attribute stored as "mail".
            Assert.Equal("jdoe@example.com", back.getAttribute("MAIL").getValue(0));
            Assert.Equal(new[] { "ADMIN", "AGENT" }, back.getAttribute("rolecode").getValues());
            Assert.Equal("EMPLOYEE", back.getAttribute("linebusiness").getValue(0));
        }

        [Fact]
        public void UserFromDataTableGroupsConsecutiveRows()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("USER_ATTR_NM");
            dt.Columns.Add("USER_ATTR_VAL");
            // Consecutive rows with the same USER_ATTR_NM merge into one attribute. These three
            // rows give group with [g1, g2] and sn with [Doe], so the count is 2.
            dt.Rows.Add("group", "g1");
            dt.Rows.Add("group", "g2");
            dt.Rows.Add("sn", "Doe");
            User user = new User(dt);

            Assert.Equal(2, user.Count);
            Assert.Equal(new[] { "g1", "g2" }, user.getAttribute("group").getValues());
        }

        [Fact]
        public void UserApplicationRoundTripsThroughXmlStringAndFile()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("PRFL_NM");
            dt.Columns.Add("PRFL_ATTR_NM");
            dt.Columns.Add("PRFL_ATTR_VAL");
            // Rows are grouped by PRFL_NM and then by attribute name. These four rows give PORTAL
            // with rolecode [ADMIN, USER] and theme, and CLBRT with rolecode, so Count counts the
            // two profiles.
            dt.Rows.Add("PORTAL", "rolecode", "ADMIN");
            dt.Rows.Add("PORTAL", "rolecode", "USER");
            dt.Rows.Add("PORTAL", "theme", "DEFAULT");
            dt.Rows.Add("CLBRT", "rolecode", "AGENT");
            UserApplication app = new UserApplication(dt);

            string file = Path.GetTempFileName();
            File.WriteAllText(file, app.toXml("jdoe", 'D'));
            UserApplication back = new UserApplication(file);

            Assert.Equal(2, back.Count);
            Assert.Equal(new[] { "ADMIN", "USER" }, back.getProfile("portal").getAttribute("rolecode").getValues());
            Assert.Equal("DEFAULT", back.getProfile("PORTAL").getAttribute("theme").getValue(0));
            Assert.Equal("AGENT", back.getProfile("CLBRT").getAttribute("rolecode").getValue(0));

            string indented = Path.GetTempFileName();
            // The overload taking a path writes the file itself, and reading that file back must
            // give the same two profiles.
            back.toXml(indented, "jdoe", 'D');
            Assert.Equal(2, new UserApplication(indented).Count);
        }

        [Fact]
        public void UserApplicationFromHashtableOfProfiles()
        {
            Hashtable portal = new Hashtable();
            portal.Add("rolecode", new ArrayList { "ADMIN" });
            // An entry whose value is null is left out, so getAttribute returns null for it.
            portal.Add("skipped", null);
            Hashtable ht = new Hashtable();
            ht.Add("PORTAL", portal);
            UserApplication app = new UserApplication(ht);

            PAProfile profile = app.getProfile("PORTAL");
            Assert.Equal("ADMIN", profile.getAttribute("rolecode").getValue(0));
            Assert.Null(profile.getAttribute("skipped"));
        }
        [Fact]
        public void GroupReadsEveryAttributeOfUnindentedXml()
        {
            // There is no whitespace between elements, and PORTALXML holds escaped markup that
            // must come back as the text "<Tab/>".
            string xml = "<Groups><Group><Attribute attributeName=\"cn\"><values><string>sales</string></values></Attribute>"
                + "<Attribute attributeName=\"PORTALXML\"><values><string>&lt;Tab/&gt;</string></values></Attribute></Group>"
                + "<Group><Attribute attributeName=\"cn\"><values><string>hr</string></values></Attribute></Group></Groups>";
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new StringReader(xml));
            reader.ReadToFollowing("Group");
            Group first = new Group(reader);
            // This finds the second Group only if the first Group constructor stopped reading
            // before it.
            reader.ReadToFollowing("Group");
            Group second = new Group(reader);

            Assert.Equal("<Tab/>", first.getAttribute("PORTALXML").getValue(0));
            Assert.Equal("sales", first.getAttribute("cn").getValue(0));
            Assert.Equal("hr", second.getAttribute("cn").getValue(0));
        }
    }
}
