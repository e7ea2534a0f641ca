/*
 * Ends the process with exit code 0 when two assemblies differ in product name or version, as read
 * through AssemblyEx.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Helpers
{
	static class AssemblyHelper
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void EnsureMatchingAssembly(Assembly expected, Assembly actual)
		{
			if (expected.GetProduct() != actual.GetProduct()) Environment.Exit(0);
			if (expected.GetVersion() != actual.GetVersion()) Environment.Exit(0);
		}
	}
}
