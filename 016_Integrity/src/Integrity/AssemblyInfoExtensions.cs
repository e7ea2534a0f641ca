/*
 * Reflection helpers read an assembly's product and version attributes, returning null when one is
 * absent; the identity check compares assemblies through them.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Integrity
{
	internal static class AssemblyInfoExtensions
	{
		public static string GetProduct(this Assembly assembly)
		{
			return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
		}

		public static string GetVersion(this Assembly assembly)
		{
			// Falls back to the file version when no assembly version attribute is found.
			return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
		}

		public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
		{
			return assembly.GetCustomAttributes(typeof(TAttribute), inherit: false).FirstOrDefault() as TAttribute;
		}
	}
}
