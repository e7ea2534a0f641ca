// Stand-in for the trading platform's API: the plug-in's linking (its link service).
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static class BusinessObjectExtensions
    {
        public static LinkingPluginService GetPluginLinkSourceIdManager(Plugin plugin) => plugin.GetService<LinkingPluginService>();
    }
}
