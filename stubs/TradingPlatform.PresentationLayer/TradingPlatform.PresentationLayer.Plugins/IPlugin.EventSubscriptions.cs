// Stand-in for the trading platform's API: subscribing to a plug-in's named events.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        void SubscribeEvent(string eventName, PluginEventHandler handler);
        void UnSubscribeEvent(string eventName, PluginEventHandler handler);
    }
}
