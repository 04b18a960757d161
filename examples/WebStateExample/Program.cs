// Example of WebState (006) used as a web application's pages use it, one WebState per request:
// the first request of a browser starts a session (in a web request WebState then sets the
// WebState cookie), later requests resume it by its id, and a second window of the browser has its
// own instance number. The settings and the connection string are in WebStateExample.exe.config.
using System;
using System.Collections;
using System.Configuration;
using Midebex.Enterprise.StateManagement;

namespace WebStateExample
{
    [Serializable]
    public class Customer
    {
        public string Name;
        public int QuoteNumber;
    }

    public static class Program
    {
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["WebState"].ConnectionString;

        public static void Main(string[] args)
        {
            // First request of a browser: a new session.
            WebState page = new WebState(ConnectionString);
            Console.WriteLine("New session {0}", page.SessionID);
            string sessionId = page.SessionID;
            page.SetState("Cart", "Items", "3");
            page.SetState("Cart", "Note", "Call after 5 o'clock <urgent>", DataType.CData);
            page.SetProviderInfo("Cart");

            // Next request of the same browser: its session resumed.
            page = new WebState(new Guid(sessionId), ConnectionString);
            Console.WriteLine("Resumed {0}: Items={1}, Note={2}", page.SessionID, page.GetState("Cart", "Items"), page.GetState("Cart", "Note"));
            page.RemoveAttribute("Cart", "Items");
            page.SetProviderInfo("Cart");
            foreach (DictionaryEntry attribute in page.GetContainer("Cart"))
            {
                Console.WriteLine("Cart after RemoveAttribute: {0}={1}", attribute.Key, attribute.Value);
            }

            // Objects in each serialization; the batch reads containers named after the classes.
            Customer customer = new Customer { Name = "Acme & Sons", QuoteNumber = 1001 };
            foreach (SerializationType enc in new[] { SerializationType.Xml, SerializationType.Soap, SerializationType.Binary })
            {
                page.SetState("Customer" + enc, customer, enc);
                Customer back = (Customer)page.GetState("Customer" + enc, new Customer(), enc);
                Console.WriteLine("{0}: {1}, quote {2}", enc, back.Name, back.QuoteNumber);
            }
            page.SetState("Customer", customer, SerializationType.Binary);
            ArrayList batch = page.GetState(new ArrayList { new Customer() }, SerializationType.Binary);
            Console.WriteLine("Batch: {0}", ((Customer)batch[0]).Name);
            Console.WriteLine("Containers: {0}", string.Join(", ", page.GetSessionContainers()));

            // A second window of the browser (InstanceID=1) takes a copy of the original Cart.
            WebState window = new WebState(new Guid(sessionId), 1, ConnectionString);
            window.DupContainer("Cart");
            Console.WriteLine("Window {0} Cart: Note={1}", window.InstanceID, window.GetState("Cart", "Note"));

            // Another browser copies the Cart of the first session.
            WebState other = new WebState(ConnectionString);
            other.DuplicateContainer(new Guid(sessionId), 0, "Cart");
            Console.WriteLine("Session {0} Cart: Note={1}", other.SessionID, other.GetState("Cart", "Note"));

            page = new WebState(new Guid(sessionId), ConnectionString);
            page.DeleteProviderInfo("Cart");
            Console.WriteLine("After DeleteProviderInfo: {0}", string.Join(", ", page.GetSessionContainers()));
        }
    }
}
