/*
 * Declares an internal two-value enumeration, primary or secondary, visible only within this
 * assembly.
 */
namespace TimeAndSalesPanel
{
    internal enum LogoKind
    {
        Primary,
        Secondary
    }
}
