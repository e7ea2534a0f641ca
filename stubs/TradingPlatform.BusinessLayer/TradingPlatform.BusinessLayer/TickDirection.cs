// Stand-in for the trading platform's API: the direction of a price change.
namespace TradingPlatform.BusinessLayer
{
    public enum TickDirection
    {
        None,
        Up,
        Down,
    }
}
