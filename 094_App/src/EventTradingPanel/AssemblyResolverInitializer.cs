using System;
using System.IO;
using System.Reflection;

namespace EventTradingPanel
{
    /// <summary>Resolves assemblies that the process can't find from the folder of the given assembly file.</summary>
    internal static class AssemblyResolverInitializer
    {
        public static void SetAssemblyResolver(string assemblyPath)
        {
            string folder = Path.GetDirectoryName(assemblyPath);
            if (string.IsNullOrEmpty(folder))
                return;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string file = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }
    }
}
