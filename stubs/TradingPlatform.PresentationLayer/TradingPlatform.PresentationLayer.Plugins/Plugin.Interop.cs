// Stand-in for the trading platform's API: a plug-in's side of an event raised on it by the plug-in hosting it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        void IPlugin.RizeEvent(string eventName, object argument) => this.RizeEvent(eventName, argument);
    }
}
