/*
 * Declares an internal class with no members, fields or behavior.
 */
namespace Midebex.BI.CLBRT.Utilities
{
    internal class ActivityLogger
    {
    }
}
