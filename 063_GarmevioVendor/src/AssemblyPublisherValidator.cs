using System.Reflection;
using System.Runtime.CompilerServices;

namespace GarmevioVendor
{
    /// <summary>
    /// Checks that two assemblies come from the same publisher's same product build (AssemblyIdentityCheck) and
    /// ends the process when they don't.
    /// </summary>
    static class AssemblyPublisherValidator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void Validate(Assembly assembly, Assembly other) => AssemblyIdentityCheck.EnsureSameIdentity(assembly, other);
    }
}
