/*
 * Holds the version string that AssemblyInfo applies as the assembly version.
 */
namespace ListItemCreatorPlugin
{
    internal static class Version
    {
        internal const string VERSION = "1.145.2.0";
    }
}
