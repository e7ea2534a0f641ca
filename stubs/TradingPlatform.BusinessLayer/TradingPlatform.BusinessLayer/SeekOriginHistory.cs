// Stand-in for the trading platform's API: which end of a history an index counts from.
namespace TradingPlatform.BusinessLayer
{
    public enum SeekOriginHistory
    {
        Begin,
        End,
    }
}
