using System.Reflection;

namespace SyteNo
{
    /// <summary>Loads an assembly file into the process so that later uses find it loaded.</summary>
    internal static class AssembliesLoader
    {
        public static Assembly LoadFile(string path) => string.IsNullOrEmpty(path) || !File.Exists(path) ? null : Assembly.LoadFrom(path);
    }
}
