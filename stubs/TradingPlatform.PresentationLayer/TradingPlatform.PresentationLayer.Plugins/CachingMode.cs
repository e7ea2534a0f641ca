// Stand-in for the trading platform's API: how long the page keeps a handler (the stand-in page keeps it until removed).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum CachingMode
    {
        ToPanelSession,
    }
}
