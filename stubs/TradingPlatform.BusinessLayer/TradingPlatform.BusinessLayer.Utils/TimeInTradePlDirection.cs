// Stand-in for the trading platform's API: which P/L a time-in-trade alert waits for.
namespace TradingPlatform.BusinessLayer.Utils
{
    public enum TimeInTradePlDirection
    {
        Both,
        Profit,
        Loss,
    }
}
