/*
 * Defines a predicate delegate that tests one DataRowLite row, returning bool.
 */
namespace Midebex.Enterprise.PortalFramework
{
  public delegate bool DataRowLiteSelector(DataRowLite row);
}
