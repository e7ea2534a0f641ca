/*
 * Ends the process with exit code 0 when two assemblies differ in product name or version string.
 */
namespace Integrity
{
    internal static class AssemblyMatch
    {
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.
            MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameRelease(
            System.Reflection.Assembly first,
            System.Reflection.Assembly second)
        {
            // Plain string equality, so two missing values count as equal.
            if (first.ProductName() != second.ProductName())
                System.Environment.Exit(0);

            if (first.FileVersion() != second.FileVersion())
                System.Environment.Exit(0);
        }
    }
}
