// Stand-in for the trading platform's API: where a time stands in the trading sessions.
namespace TradingPlatform.BusinessLayer
{
    public enum SessionStatus
    {
        Open,
        PreMarket,
        PostMarket,
        Closed,
        DayOfStart,
        DayOfFinish,
        AfterBreak,
    }
}
