// Stand-in for the trading platform's API: a handler of a plug-in's named event (the plug-in and the event's arguments).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate void PluginEventHandler(IPlugin plugin, object[] parameters);
}
