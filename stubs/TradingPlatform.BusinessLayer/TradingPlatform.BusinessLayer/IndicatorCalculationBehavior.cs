// Stand-in for the trading platform's API: how a history recalculates its indicators (Stream: at each new item).
namespace TradingPlatform.BusinessLayer
{
    public enum IndicatorCalculationBehavior
    {
        Stream,
    }
}
