// Stand-in for the trading platform's API: the history that a day's high and low are taken from.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartHistoryType
    {
        Default,
        LastTradingDay,
        LastTradingDays,
        Broker,
        Terminal,
        LastHour,
    }
}
