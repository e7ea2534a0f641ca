// Stand-in for the trading platform's API: the element events that a plug-in listens to by type.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum EventType
    {
        OnClick,
    }
}
