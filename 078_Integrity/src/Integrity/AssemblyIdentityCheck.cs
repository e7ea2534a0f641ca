/*
 * Ends the process with exit code 0 unless two assemblies report equal product strings and equal
 * version strings. Two null values compare as equal, so a pair in which both lack an attribute
 * passes that comparison.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Integrity
{
    internal static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameProductAndVersion(Assembly first, Assembly second)
        {
            if (first.GetProduct() != second.GetProduct())
            {
                Environment.Exit(0);
            }

            if (first.GetVersion() != second.GetVersion())
            {
                Environment.Exit(0);
            }
        }
    }
}
