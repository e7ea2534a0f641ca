/*
 * Reads product and version strings from an assembly's own attributes, yielding null when absent;
 * GetVersion prefers AssemblyVersionAttribute and falls back to the file version.
 */
namespace ChartPanel.Security;

using System;
using System.Linq;
using System.Reflection;

internal static class AssemblyInfoExtensions
{
	public static String GetProduct(this Assembly assembly)
	{
		return assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
	}

	public static String GetVersion(this Assembly assembly)
	{
		return assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version;
	}

	public static TAttribute GetAttribute<TAttribute>(this Assembly assembly)
		where TAttribute : Attribute
	{
		// Inherited attributes are skipped, and with several matches the first wins.
		return assembly.GetCustomAttributes(typeof(TAttribute), false).FirstOrDefault() as TAttribute;
	}
}
