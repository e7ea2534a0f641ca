// Stand-in for the trading platform's API: which book a ladder shows: the outright one, with implied levels, or only
// the limit levels.
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ImplicitOrderBookType
    {
        No,
        Implied,
        Limit,
    }
}
