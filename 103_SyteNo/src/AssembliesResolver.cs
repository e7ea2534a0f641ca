using System.Reflection;

namespace SyteNo
{
    /// <summary>Resolves requests for the given assemblies (by simple name) to those assemblies in the current domain.</summary>
    internal static class AssembliesResolver
    {
        public static void Register(params Assembly[] assemblies)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string name = new AssemblyName(args.Name).Name;
                return assemblies.FirstOrDefault(a => a.GetName().Name == name);
            };
        }
    }
}
