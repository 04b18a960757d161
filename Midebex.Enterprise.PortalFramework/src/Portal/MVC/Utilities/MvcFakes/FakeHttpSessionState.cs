/*
 * Wraps a caller-supplied SessionStateItemCollection as an HttpSessionStateBase, forwarding each
 * shown member straight to it, so session values a test sets up are the ones controller code reads
 * back.
 */
namespace Midebex.Enterprise.Portal.MVC.Utilities.MvcFakes
{
  using System.Collections;
  using System.Collections.Specialized;
  using System.Web;
  using System.Web.SessionState;

  /// <summary>
  /// Fakes the Session state collection.  Useful for setting up Session variables for testing
  /// purposes.
  /// </summary>
  public class FakeHttpSessionState : HttpSessionStateBase
  {
    readonly SessionStateItemCollection _sessionItems;

    public FakeHttpSessionState(SessionStateItemCollection sessionItems)
    {
      // Only the reference is stored, so changes made through this wrapper show up in the caller's
      // collection and the reverse. A null argument is accepted here and fails only when a member
      // is used.
      _sessionItems = sessionItems;
    }

    public override void Add(string name, object value)
    {
      // Add goes through the indexer, so adding a name that already exists replaces its value
      // instead of creating a second entry.
      _sessionItems[name] = value;
    }

    public override int Count
    {
      get { return _sessionItems.Count; }
    }

    public override IEnumerator GetEnumerator()
    {
      return _sessionItems.GetEnumerator();
    }

    public override NameObjectCollectionBase.KeysCollection Keys
    {
      get { return _sessionItems.Keys; }
    }

    public override object this[string name]
    {
      get { return _sessionItems[name]; }
      set { _sessionItems[name] = value; }
    }

    public override object this[int index]
    {
      get { return _sessionItems[index]; }
      set { _sessionItems[index] = value; }
    }

    public override void Remove(string name)
    {
      _sessionItems.Remove(name);
    }
  }
}
