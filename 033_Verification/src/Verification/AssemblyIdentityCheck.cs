/*
 * Ends the process with exit code 0 when two assemblies differ in product name or version, as read
 * through the attribute extensions.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Verification;

static class AssemblyIdentityCheck
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void EnsureSameIdentity(Assembly mainAssembly, Assembly calledFromAssembly)
    {
        if (mainAssembly.GetProduct() != calledFromAssembly.GetProduct()) Environment.Exit(0);

        // String comparison treats null as equal to null, so two assemblies that both lack a
        // version pass.
        if (mainAssembly.GetVersion() != calledFromAssembly.GetVersion()) Environment.Exit(0);
    }
}
