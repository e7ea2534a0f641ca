/*
 * Reads product and version attributes from an assembly, giving null when the attribute is absent.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Integrity;

internal static class AssemblyInfoExtensions
{
	public static string GetProduct(this Assembly assembly)
	{
		return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
	}

	public static string GetVersion(this Assembly assembly)
	{
		// AssemblyVersionAttribute is used if found, else AssemblyFileVersionAttribute.
		return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
	}

	public static TAttribute GetAttribute<TAttribute>(this Assembly assembly) where TAttribute : Attribute
	{
		// Only attributes declared directly on the assembly are read, and the first one wins.
		return assembly.GetCustomAttributes(typeof(TAttribute), inherit: false).FirstOrDefault() as TAttribute;
	}
}
