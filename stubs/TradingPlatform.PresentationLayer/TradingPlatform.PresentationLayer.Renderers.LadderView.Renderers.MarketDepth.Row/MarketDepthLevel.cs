// Stand-in for the trading platform's API: one row of a depth control: a price level of the book with its size, the
// number of quotes that make it, the running total of the side up to it, and the exchange.
namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row
{
    public sealed record MarketDepthLevel(double Price, double Size, int Quotes, double Total, string Exchange);
}
