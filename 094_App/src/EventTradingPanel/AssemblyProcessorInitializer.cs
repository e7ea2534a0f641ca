using System;
using System.Linq;
using System.Reflection;

namespace EventTradingPanel
{
    /// <summary>Has the process use the given, already loaded assemblies wherever one of them is asked for by name.</summary>
    internal static class AssemblyProcessorInitializer
    {
        public static void InitializeAssemblyProcess(params Assembly[] assemblies)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string name = new AssemblyName(args.Name).Name;
                return assemblies.FirstOrDefault(a => a.GetName().Name == name);
            };
        }
    }
}
