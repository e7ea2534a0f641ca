// Stand-in for the trading platform's API: the element events that a view controller listens to.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum EventListeningType
    {
        Click,
    }
}
