// Stand-in for the trading platform's API: a handler of an event that the HTML view raises (element id, event data).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate void JavaScriptHandler(string elementId, object args);
}
