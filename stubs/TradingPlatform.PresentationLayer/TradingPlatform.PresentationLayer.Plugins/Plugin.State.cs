// Stand-in for the trading platform's API: a plug-in hears of each step of its life cycle (PluginState) here.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual void OnPluginStateChanged()
        {
        }
    }
}
