/*
 * Requires implementers to expose a readable and writable ClientScriptManagerAdapter instance.
 */
namespace Midebex.Enterprise.PortalFramework
{
  public interface IClientScriptManagerAdapter
  {
    ClientScriptManagerAdapter ClientScript { get; set; }
  }
}
