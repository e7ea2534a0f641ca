// Stand-in for the trading platform's API: the plug-in's own hook, called after its life-cycle state changed.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual void OnPluginStateChanged()
        {
        }
    }
}
