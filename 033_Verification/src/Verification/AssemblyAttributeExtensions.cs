/*
 * Extension methods that read an assembly's product name and version from its custom attributes.
 * Each returns null when the attribute is absent.
 */
using System;
using System.Reflection;
using System.Linq;

namespace Verification;

static class AssemblyAttributeExtensions
{
    public static string GetProduct(this Assembly i) => i.GetAttribute<AssemblyProductAttribute>()?.Product;
    /// <summary>
    /// Falls back to the file version attribute when no assembly version attribute is present.
    /// </summary>
    public static string GetVersion(this Assembly i) => i.GetAttribute<AssemblyVersionAttribute>()?.Version ?? i.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
    public static T GetAttribute<T>(this Assembly i) where T : Attribute => i.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
}
