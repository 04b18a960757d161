/*
 * Declares public and internal render-to-string contracts and an enum of portal display sections.
 */
namespace Midebex.Enterprise.Portal.Utilities
{
  public interface ITab
  {
    string Render();
  }

  internal interface ITabEvent
  {
    string Render();
  }

  public enum PortalDisplaySections
  {
    LeftNavigation = 0,
    PrimaryOrSecondaryMenu = 1,
    CustomMenu = 2
  }
}
