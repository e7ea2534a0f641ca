// Stand-in for the trading platform's API: the folder that a plug-in was loaded from.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo
    {
        public string PluginPath { get; set; }
    }
}
