/*
 * Ends the process with exit code 0 unless both assemblies report the same product and version, as
 * read by the extension methods. Two missing values count as equal.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Protection
{
    internal static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameIdentity(Assembly first, Assembly second)
        {
            if (first.GetProduct() != second.GetProduct())
                System.Environment.Exit(0);

            if (first.GetVersion() != second.GetVersion())
                System.Environment.Exit(0);
        }
    }
}
