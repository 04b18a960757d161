/*
 * Declares a data type flag whose single member, CData, has the value 1.
 */
namespace Midebex.Enterprise.StateManagement
{
    public enum DataType
    {
        CData = 1
    }
}
