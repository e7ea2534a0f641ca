/*
 * Compares the product and version strings of two assemblies and ends the process with exit code 0
 * at the first mismatch.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace NewsPanel
{
    internal static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Verify(Assembly expected, Assembly actual)
        {
            if (expected.GetProduct() != actual.GetProduct())
            {
                Environment.Exit(0);
            }

            // Versions are compared only after the products match, and two nulls compare equal, so
            // assemblies lacking both attributes pass.
            if (expected.GetVersion() != actual.GetVersion())
            {
                Environment.Exit(0);
            }
        }
    }
}
