namespace TradingSimulatorVendor;

using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Lets assemblies that sit beside a given assembly be found when they are asked for.
/// </summary>
internal static class PathExtensions
{
	internal static void SetCustomAssemblyLoadingPath(string assemblyPath)
	{
		var folder = Path.GetDirectoryName(Path.GetFullPath(assemblyPath));
		AssemblyLoadContext.Default.Resolving += (context, name) =>
		{
			var candidate = Path.Combine(folder, name.Name + ".dll");
			return File.Exists(candidate) ? context.LoadFromAssemblyPath(candidate) : null;
		};
	}
}
