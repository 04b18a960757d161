/*
 * Lists the three directions a custom pipe can take: in, out, or both.
 */
namespace Midebex.Enterprise.StateManagement
{
    public enum CustomPipeDirection
    {
        In,
        Out,
        InOut
    }
}
