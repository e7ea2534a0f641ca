/*
 * Three internal kind values, numbered 0, 1 and 2 by default.
 */
namespace GlobalTimesPanel
{
    internal enum InternalKind
    {
        KindA,
        KindB,
        KindC,
    }
}
