/*
 * Tests WebState session storage against the database that StandIns provides. Each test creates
 * StandIns and runs a callback through Run in a configured AppDomain whose settings name a logon
 * account and the StandIns connection string. The callback reads through WebState objects opened
 * on the same session GUID, or on another session, and returns strings through Result. The test
 * then checks those strings, and in some cases the Sessions and Values tables on
 * standIns.WebState. The tests cover flushing and reading attributes, a failed logon, object
 * serialization, and listing, deleting and copying containers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Xml;
using Midebex.Enterprise.StateManagement;
using Midebex.Stubs.SqlServer;
using Xunit;

namespace Midebex.Tests.StateManagement
{
    /// <summary>
    /// Binary and SOAP serialization in W2 need the Serializable attribute; XML serialization uses
    /// the public fields.
    /// </summary>
    [Serializable]
    public class Customer
    {
        public string Name;
        public int QuoteNumber;
    }

    /// <summary>
    /// WebState against the SQL Server stand-in, with its settings (logging on as the account the
    /// tests run as) in a configured AppDomain; each callback hands back what it read.
    /// </summary>
    public class WebStateTests
    {
        /// <summary>
        /// Plain mixes quotes, an ampersand, a tag and an already-escaped entity, and CData
        /// contains "]]&gt;", so both must survive escaping on the way through storage.
        /// </summary>
        private const string Plain = "it's \"5\" & <b> &lt; done";
        private const string CData = "it's <b> ]]> done";

        /// <summary>
        /// user defaults to the account running the tests; a name that does not exist is used to
        /// force a logon failure.
        /// </summary>
        private static object Run(StandIns standIns, CrossAppDomainDelegate callback, string user = null)
        {
            return ConfiguredDomain.Run(string.Format("<configuration><appSettings>"
                + "<add key=\"STA4N.WebState.UserName\" value=\"{0}\"/><add key=\"STA4N.WebState.Password\" value=\"secret\"/>"
                + "</appSettings><connectionStrings><add name=\"WebState\" connectionString=\"{1}\"/></connectionStrings></configuration>",
                user ?? Environment.UserName, standIns.ConnectionString), callback);
        }

        /// <summary>
        /// This setting can only be read inside the configured domain.
        /// </summary>
        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["WebState"].ConnectionString; }
        }

        private static void Result(object value)
        {
            AppDomain.CurrentDomain.SetData("result", value);
        }

        [Fact]
        public void W1_AttributesSetAndFlushedAreReadBackByANewWebStateOnTheSession()
        {
            using (StandIns standIns = new StandIns())
            {
                string[] read = (string[])Run(standIns, SetFlushAndReadBack);

                // Unflushed reads back as "" because it was set after SetProviderInfo; the
                // container holds 3 keys (Items, Plain and Note), since Gone was removed and
                // Unflushed never saved.
                Assert.Equal(new[] { "3", Plain, CData, "", Plain, "3" }, read.Take(6));
                XmlDocument whole = new XmlDocument();
                // read[6] holds the whole container as XML, taken after Note was removed and the
                // container flushed again.
                whole.LoadXml(read[6]);
                Assert.Equal(Plain, whole.SelectSingleNode("/SessionData/PLAIN").InnerText);
                Assert.Null(whole.SelectSingleNode("/SessionData/NOTE"));
                WebStateDatabase.Session session = standIns.WebState.Sessions.Single();
                // The stored user may be qualified with a domain, so only the part after the last
                // backslash is compared.
                Assert.Equal(Environment.UserName, session.User.Split('\\').Last());
                // The session has a single Values row, and it is named after the container.
                Assert.Equal("Cart", standIns.WebState.Values.Single(v => v.SessionId == session.Id).Name);
            }
        }

        private static void SetFlushAndReadBack()
        {
            WebState page = new WebState(ConnectionString);
            page.SetState("Cart", "Items", "3");
            page.SetState("Cart", "Plain", Plain);
            page.SetState("Cart", "Note", CData, DataType.CData);
            page.SetState("Cart", "Gone", "x");
            page.RemoveAttribute("Cart", "Gone");
            // SetProviderInfo writes the container to the database, and a new WebState only sees
            // values set before this call.
            page.SetProviderInfo("Cart");
            page.SetState("Cart", "Unflushed", "y");

            WebState next = new WebState(new Guid(page.SessionID), ConnectionString);
            // Container keys come back upper-cased, as the "PLAIN" lookup shows.
            Hashtable container = next.GetContainer("Cart");
            string[] read =
            {
                next.GetState("Cart", "Items"), next.GetState("Cart", "Plain"), next.GetState("Cart", "Note"),
                next.GetState("Cart", "Unflushed"), (string)container["PLAIN"], Convert.ToString(container.Count), null
            };
            next.RemoveAttribute("Cart", "Note");
            next.SetProviderInfo("Cart");
            read[6] = next.GetState("Cart");
            Result(read);
        }

        [Fact]
        public void W1_AnUnknownAccountFailsToLogOn()
        {
            using (StandIns standIns = new StandIns())
            {
                // The constructor must throw a Win32Exception with this native code, and no
                // session row may be created.
                Assert.Equal("1326", Run(standIns, NewSession, "no-such-account"));
                Assert.Empty(standIns.WebState.Sessions);
            }
        }

        private static void NewSession()
        {
            try
            {
                new WebState(ConnectionString);
            }
            catch (Win32Exception ex)
            {
                // If the constructor succeeds, no result is stored and the equality above fails.
                Result(ex.NativeErrorCode.ToString());
            }
        }

        [Fact]
        public void W2_ObjectsComeBackFromEachSerializationAndTheBatch()
        {
            using (StandIns standIns = new StandIns())
            {
                string[] read = (string[])Run(standIns, ObjectsInEachSerialization);

                // Three strings come from the encodings in the loop and the fourth comes from the
                // batch read.
                Assert.Equal(new[] { "Zoë Müller & Sons 1001", "Zoë Müller & Sons 1001", "Zoë Müller & Sons 1001", "Zoë Müller & Sons 1001" }, read);
                // The AppCN prefix "Shop." is part of the container name stored in the database.
                Assert.Contains(standIns.WebState.Values, v => v.Name == "Shop.Customer");
            }
        }

        private static void ObjectsInEachSerialization()
        {
            WebState page = new WebState(ConnectionString);
            page.AppCN = "Shop.";
            Customer customer = new Customer { Name = "Zoë Müller & Sons", QuoteNumber = 1001 };
            string[] read = new string[4];
            SerializationType[] encodings = { SerializationType.Xml, SerializationType.Soap, SerializationType.Binary };
            for (int i = 0; i < encodings.Length; i++)
            {
                page.SetState("Customer" + encodings[i], customer, encodings[i]);
                // A separate WebState on the same session reads the object, so the value comes
                // from storage; the empty Customer passed in is filled and returned.
                Customer back = (Customer)new WebState(new Guid(page.SessionID), ConnectionString) { AppCN = "Shop." }
                    .GetState("Customer" + encodings[i], new Customer(), encodings[i]);
                read[i] = back.Name + " " + back.QuoteNumber;
            }
            page.SetState("Customer", customer, SerializationType.Xml);
            // The batch call names no container and is given only a prototype object; the line
            // above stores the customer under plain "Customer" for it to read.
            Customer batch = (Customer)page.GetState(new ArrayList { new Customer() }, SerializationType.Xml)[0];
            read[3] = batch.Name + " " + batch.QuoteNumber;
            Result(read);
        }

        [Fact]
        public void W3_ContainersAreListedDeletedAndDuplicated()
        {
            using (StandIns standIns = new StandIns())
            {
                string[] read = (string[])Run(standIns, ListDeleteAndDuplicate);

                // GetSessionContainers() lists names without the prefix and
                // GetSessionContainers(false) lists them with it; after Wish is deleted, only Cart
                // is left and Wish reads as "", while both copies and both original readers still
                // give "3".
                Assert.Equal(new[] { "Cart,Wish", "Shop.Cart,Shop.Wish", "Cart", "", "3", "3", "3", "3" }, read);
            }
        }

        private static void ListDeleteAndDuplicate()
        {
            WebState page = new WebState(ConnectionString);
            page.AppCN = "Shop.";
            page.SetState("Cart", "Items", "3");
            page.SetProviderInfo("Cart");
            page.SetState("Wish", "Items", "1");
            page.SetProviderInfo("Wish");
            // The names are sorted so the comparison does not depend on the order in which they
            // are returned.
            string listed = string.Join(",", page.GetSessionContainers().OrderBy(c => c));
            string all = string.Join(",", page.GetSessionContainers(false).OrderBy(c => c));
            // Cart, loaded last, keeps its values when Wish is deleted.
            page.GetState("Cart", "Items");
            page.DeleteProviderInfo("Wish");

            // A second window of the browser takes the original Cart; another session copies it.
            WebState window = new WebState(new Guid(page.SessionID), 1, ConnectionString) { AppCN = "Shop." };
            window.DupContainer("Cart");
            WebState other = new WebState(ConnectionString) { AppCN = "Shop." };
            // This copies Cart from page's session into other's session, which starts empty.
            other.DuplicateContainer(new Guid(page.SessionID), 0, "Cart");

            // Values are read through fresh WebState objects, so they reflect the database after
            // the delete and both copies.
            WebState next = new WebState(new Guid(page.SessionID), ConnectionString) { AppCN = "Shop." };
            Result(new[]
            {
                listed, all, string.Join(",", next.GetSessionContainers()), next.GetState("Wish", "Items"),
                new WebState(new Guid(page.SessionID), 1, ConnectionString) { AppCN = "Shop." }.GetState("Cart", "Items"),
                new WebState(new Guid(other.SessionID), ConnectionString) { AppCN = "Shop." }.GetState("Cart", "Items"),
                next.GetState("Cart", "Items"), page.GetState("Cart", "Items")
            });
        }
    }
}
