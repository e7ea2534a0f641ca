/*
 * Reflection helpers read an assembly's product name and version from its attributes, and return
 * null when the attribute is absent.
 */
#pragma warning disable CS1591

using System;
using System.Linq;
using System.Reflection;

namespace PowerTradesEngine
{
	internal static class AssemblyExtensions
	{
		public static string GetProduct(this Assembly i)
		{
			return GetAttribute<AssemblyProductAttribute>(i)?.Product;
		}

		public static string GetVersion(this Assembly i)
		{
			// AssemblyVersionAttribute is tried first, then AssemblyFileVersionAttribute; null
			// when neither is present.
			return GetAttribute<AssemblyVersionAttribute>(i)?.Version ?? GetAttribute<AssemblyFileVersionAttribute>(i)?.Version;
		}

		public static T GetAttribute<T>(this Assembly i) where T : Attribute
		{
			// Only attributes declared on the assembly itself are searched, and only the first
			// match is used.
			return i.GetCustomAttributes(typeof(T), inherit: false).FirstOrDefault() as T;
		}
	}
}
