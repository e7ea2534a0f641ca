// Stand-in for the trading platform's API: the folders that the platform's plug-in menu groups plug-ins in (the root
// folder: no subfolder).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginFolders
    {
        public static string RootFolder => string.Empty;
    }
}
