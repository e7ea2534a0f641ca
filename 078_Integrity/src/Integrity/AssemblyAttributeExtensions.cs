/*
 * Reads product and version strings from an assembly's attributes for the identity check. The
 * version comes from AssemblyVersionAttribute, or else from AssemblyFileVersionAttribute.
 * GetAttribute returns the first attribute of that type declared on the assembly, ignoring
 * inherited ones, or null when there is none.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Integrity
{
    internal static class AssemblyAttributeExtensions
    {
        public static string GetProduct(this Assembly assembly) => (assembly.GetAttribute<AssemblyProductAttribute>())?.Product;

        public static string GetVersion(this Assembly assembly)
            => (assembly.GetAttribute<AssemblyVersionAttribute>())?.Version ?? (assembly.GetAttribute<AssemblyFileVersionAttribute>())?.Version;

        public static T GetAttribute<T>(this Assembly assembly) where T : Attribute => assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
    }
}
