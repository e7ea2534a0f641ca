/*
 * Reads product and version strings from an assembly's attributes so that two assemblies can be
 * compared.
 */
namespace Integrity;

using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// Assembly Extensions
/// </summary>
static class AssemblyExtensions 
{
    /// <summary>
    /// Product
    /// </summary>
    /// <param name="assembly"><see cref="Assembly"/></param>
    public static String GetProduct(this Assembly assembly) => assembly.GetAttribute<AssemblyProductAttribute>()?.Product;

    /// <summary>
    /// Version
    /// </summary>
    /// <param name="assembly"><see cref="Assembly"/></param>
    public static String GetVersion(this Assembly assembly) => assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;

    /// <summary>
    /// Returns the first attribute of the given type declared on the assembly, or null when it has
    /// none.
    /// </summary>
    public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute => assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
}
