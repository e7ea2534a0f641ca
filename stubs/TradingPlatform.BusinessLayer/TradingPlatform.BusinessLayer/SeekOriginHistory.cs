// Stand-in for the trading platform's API: where an index into history counts from.

namespace TradingPlatform.BusinessLayer
{
    public enum SeekOriginHistory
    {
        Begin,
        End,
    }
}
