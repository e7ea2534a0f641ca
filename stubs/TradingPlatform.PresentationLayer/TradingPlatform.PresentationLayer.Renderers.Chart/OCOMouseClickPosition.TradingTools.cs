// Stand-in for the trading platform's API: where a mouse click's price lies against the symbol's quote.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum OCOMouseClickPosition
    {
        NoQuote,
        Above,
        Spread,
        Below
    }
}
