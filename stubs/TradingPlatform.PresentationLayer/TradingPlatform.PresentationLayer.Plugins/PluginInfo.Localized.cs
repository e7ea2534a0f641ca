// Stand-in for the trading platform's API: a plug-in's title in the user's language.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo
    {
        public string LocalizedTitle => loc._(this.Title);
    }
}
