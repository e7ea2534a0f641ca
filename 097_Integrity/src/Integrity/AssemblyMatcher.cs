/*
 * Ends the process with exit code 0 when two assemblies differ in product or version; two null
 * values count as equal under string comparison.
 */
namespace Integrity;

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

static class AssemblyMatcher 
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void EnsureMatching(Assembly first, Assembly second)
    {
        if (first.GetProduct() != second.GetProduct()) { Environment.Exit(0); }
        if (first.GetVersion() != second.GetVersion()) { Environment.Exit(0); }
    } 
}
