/*
 * Reads product and version metadata from an assembly's attributes, and ends the process when two
 * assemblies disagree on either value. GetAttribute does the lookup for GetProduct and GetVersion,
 * and EnsureSameIdentity compares their results.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;

namespace GarmevioVendor
{
    static class AssemblyAttributeExtensions
    {
        public static string GetProduct(this Assembly assembly)
        {
            return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
        }

        /// <summary>
        /// Falls back to the file version when no AssemblyVersionAttribute is found, and gives null
        /// if neither attribute is present.
        /// </summary>
        public static string GetVersion(this Assembly assembly)
        {
            return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version
                ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
        }

        public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
        {
            return assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
        }
    }

    static class AssemblyIdentityCheck
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EnsureSameIdentity(Assembly assembly, Assembly other)
        {
            // Null on both sides counts as equal. A mismatch ends the process with exit code 0, so
            // the caller gets no exception.
            if (assembly.GetProduct() != other.GetProduct())
                Environment.Exit(0);

            if (assembly.GetVersion() != other.GetVersion())
                Environment.Exit(0);
        }
    }
}
