/*
 * Enumerates three font sizes, Small through Large, numbered zero to two.
 */
namespace Midebex.Enterprise.PortalFramework
{
  public enum FontSize
  {
    Small = 0,
    Medium = 1,
    Large = 2
  }
}
