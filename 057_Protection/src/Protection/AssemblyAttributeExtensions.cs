/*
 * Extension methods that read an assembly's product name and version from its custom attributes,
 * each giving null when the attribute is absent.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Protection
{
    internal static class AssemblyAttributeExtensions
    {
        public static string GetProduct(this Assembly assembly) => assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
        /// <summary>
        /// Prefers AssemblyVersionAttribute and falls back to AssemblyFileVersionAttribute when the
        /// first is missing.
        /// </summary>
        public static string GetVersion(this Assembly assembly) => assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;

        public static T GetAttribute<T>(this Assembly assembly) where T : Attribute
        {
            // Inherited attributes are skipped, and the first match or null is returned.
            return assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        }
    }
}
