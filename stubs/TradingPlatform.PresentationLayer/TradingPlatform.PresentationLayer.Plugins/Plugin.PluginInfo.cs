// Stand-in for the trading platform's API: the plug-in's info under the name that plug-ins read it by.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public PluginInfo PluginInfo => this.Info;
    }
}
