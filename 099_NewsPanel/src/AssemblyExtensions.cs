/*
 * Reads product and version metadata from an assembly's attributes. Each lookup goes through
 * GetAttribute, which returns the first non-inherited attribute of the requested type, or null
 * when there is none.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace NewsPanel
{
    [SuppressMessage("Minor Code Smell", "S1118:Utility classes should not have public constructors", Justification = "<Pending>")]
    internal static class AssemblyExtensions
    {
        public static string GetProduct(this Assembly value)
        {
            return value.GetAttribute<AssemblyProductAttribute>()?.Product;
        }

        public static string GetVersion(this Assembly value)
        {
            // The AssemblyVersion attribute is tried first and the file version is the fallback,
            // so the result is null only when both are absent.
            return (value.GetAttribute<AssemblyVersionAttribute>()?.Version
                ?? value.GetAttribute<AssemblyFileVersionAttribute>()?.Version);
        }

        public static T GetAttribute<T>(this Assembly value) where T : Attribute
        {
            return value.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        }
    }
}
