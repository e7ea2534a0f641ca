// Stand-in for the trading platform's API: the plug-in's info (what its GetInfo() gave when the platform opened it).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public PluginInfo PluginInfo => this.Info;
    }
}
