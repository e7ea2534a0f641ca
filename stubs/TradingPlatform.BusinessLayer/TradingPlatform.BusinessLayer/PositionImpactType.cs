// Stand-in for the trading platform's API: whether a trade opened or closed a position.
namespace TradingPlatform.BusinessLayer
{
    public enum PositionImpactType
    {
        Unknown,
        Open,
        Close,
    }
}
