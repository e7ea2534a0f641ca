// Stand-in for the trading platform's API: whether the price is above or below the VWAP.

namespace TradingPlatform.BusinessLayer
{
    public enum VwapDirection
    {
        Up,
        Down,
    }
}
