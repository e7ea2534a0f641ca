// Stand-in for the trading platform's API: an event raised on a plug-in hosted beside another, with one argument (or
// none).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        void RizeEvent(string eventName, object argument = null);
    }
}
