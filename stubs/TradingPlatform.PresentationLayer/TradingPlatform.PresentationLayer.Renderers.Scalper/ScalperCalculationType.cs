// Stand-in for the trading platform's API: what a ladder column's calculation made of a row (empty: a side not shown).
namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public enum ScalperCalculationType
    {
        Empty,
        Bid,
        Ask,
        Spread,
    }
}
