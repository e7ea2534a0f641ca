/*
 * Extension helpers that read product name and version attributes from an assembly through
 * reflection, for comparing two assemblies.
 */
namespace Integrity
{
    internal static class AssemblyAttributes
    {
        public static string ProductName(
            this System.Reflection.Assembly assembly)
            => GetAttribute<System.Reflection.AssemblyProductAttribute>(assembly)?.Product;

        /// <summary>
        /// Prefers AssemblyVersionAttribute's version and falls back to
        /// AssemblyFileVersionAttribute; null when neither is found.
        /// </summary>
        public static string FileVersion(
            this System.Reflection.Assembly assembly)
            => GetAttribute<System.Reflection.AssemblyVersionAttribute
            >(assembly)?.Version ??
            GetAttribute<System.Reflection.AssemblyFileVersionAttribute
            >(assembly)?.Version;

        /// <summary>
        /// Returns the first attribute of the type declared directly on the assembly, or null when
        /// there is none.
        /// </summary>
        public static TAttribute GetAttribute<TAttribute>(
            this System.Reflection.Assembly assembly)
            where TAttribute : System.Attribute
            => System.Linq.Enumerable.FirstOrDefault(
                assembly.GetCustomAttributes(typeof(TAttribute), false),
                static _ => true) as TAttribute;
    }
}
