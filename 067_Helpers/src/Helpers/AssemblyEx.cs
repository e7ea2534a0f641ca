/*
 * Reads product and version strings from an assembly's own attributes, yielding null when an
 * attribute is absent.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Helpers
{
	static class AssemblyEx
	{
		public static string GetProduct(this Assembly assembly) => assembly.GetAttribute<AssemblyProductAttribute>()?.Product;
		/// <summary>
		/// Falls back to the file version attribute when no assembly version attribute is found.
		/// </summary>
		public static string GetVersion(this Assembly assembly) => (assembly.GetAttribute<AssemblyVersionAttribute>()?.Version ?? assembly.GetAttribute<AssemblyFileVersionAttribute>()?.Version);
		public static T GetAttribute<T>(this Assembly assembly) where T : Attribute => assembly.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
	}
}
