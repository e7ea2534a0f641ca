/*
 * Ends the process with exit code 0 when two assemblies differ in product or version string; two
 * null values compare equal and pass.
 */
using System;
using System.Reflection;

namespace Integrity;

internal static class AssemblyMatchVerifier
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	internal static void EnsureMatching(Assembly expected, Assembly actual)
	{
		if (expected.GetProduct() != actual.GetProduct())
		{
			Environment.Exit(0);
		}
		if (expected.GetVersion() != actual.GetVersion())
		{
			Environment.Exit(0);
		}
	}
}
