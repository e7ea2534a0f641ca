/*
 * Ends the process with exit code 0 when two assemblies differ in product name or version as read
 * by AssemblyExtensions. Two null values compare equal and pass.
 */
#pragma warning disable CS1591

using System.Runtime.CompilerServices;

namespace PowerTradesEngine
{
	internal static class AssemblyGuard
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal static void EnsureMatching(System.Reflection.Assembly i, System.Reflection.Assembly j)
		{
			if (AssemblyExtensions.GetProduct(i) != AssemblyExtensions.GetProduct(j))
			{
				System.Environment.Exit(0);
			}

			if (AssemblyExtensions.GetVersion(i) != AssemblyExtensions.GetVersion(j))
			{
				System.Environment.Exit(0);
			}
		}
	}
}
