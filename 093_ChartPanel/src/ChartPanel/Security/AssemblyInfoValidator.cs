namespace ChartPanel.Security;

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class AssemblyInfoValidator
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static void Validate(Assembly assembly, Assembly reference)
	{
		// Two null values compare equal, so an assembly and reference that both lack the attribute
		// pass. Exit code 0 is used on a mismatch.
		if (assembly.GetProduct() != reference.GetProduct()) Environment.Exit(0);

		if (assembly.GetVersion() != reference.GetVersion()) Environment.Exit(0);
	}
}
