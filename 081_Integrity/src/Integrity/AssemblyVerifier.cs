/*
 * Ends the process with exit code 0 when two assemblies differ in product name or in version.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Integrity
{
    internal static class AssemblyVerifier
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Verify(Assembly i, Assembly j)
        {
            // String != compares values, so two null products count as equal and pass.
            if (AssemblyExtension.GetProduct(i) != AssemblyExtension.GetProduct(j))
            {
                Environment.Exit(0);
            }
            if (AssemblyExtension.GetVersion(i) != AssemblyExtension.GetVersion(j))
            {
                Environment.Exit(0);
            }
        }
    }
}
