/*
 * Extension helpers that read product and version values from an assembly's own custom attributes,
 * returning null when the attribute is absent.
 */
using System.Linq;
using System.Reflection;

namespace Integrity
{
    internal static class AssemblyExtension
    {
        public static string GetProduct(this Assembly i) => i.GetAttribute<AssemblyProductAttribute>()?.Product;

        /// <summary>
        /// Uses the assembly version attribute first and falls back to the file version.
        /// </summary>
        public static string GetVersion(this Assembly i) => i.GetAttribute<AssemblyVersionAttribute>()?.Version ??
                                                 i.GetAttribute<AssemblyFileVersionAttribute>()?.Version;

        /// <summary>
        /// Ignores inherited attributes and takes the first match, or null.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(this Assembly i)
            where TAttribute : System.Attribute => i.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
    }
}
