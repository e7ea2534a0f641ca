using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace EmulatorVendor
{
    /// <summary>
    /// Preloads the resources of an assembly, so that reading them later (inside lambda
    /// expressions) cannot fail on loading.
    /// </summary>
    internal static class Logger
    {
        internal static void ExceptionResource(string assemblyPath)
        {
            var assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(Path.GetFullPath(assemblyPath));
            foreach (var name in assembly.GetManifestResourceNames())
            {
                using var stream = assembly.GetManifestResourceStream(name);
                stream?.CopyTo(Stream.Null);
            }
        }
    }
}
