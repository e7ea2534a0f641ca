// Stand-in for the trading platform's API: the kinds of alert monitor (on expressions, on an indicator's value).
namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public enum AlertMonitorType
    {
        Expression,
        Indicator,
        None,
    }
}
