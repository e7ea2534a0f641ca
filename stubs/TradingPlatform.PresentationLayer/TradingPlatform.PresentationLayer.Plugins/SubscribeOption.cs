// Stand-in for the trading platform's API: where an element's event handler is attached (the stand-in view raises
// every handler itself, so all options act alike).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum SubscribeOption
    {
        OnlyJavaScript,
    }
}
