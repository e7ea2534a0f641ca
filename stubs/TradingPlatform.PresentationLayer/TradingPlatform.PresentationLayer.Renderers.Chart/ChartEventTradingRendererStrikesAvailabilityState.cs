// Stand-in for the trading platform's API: whether the event-trading renderer has the option strikes of the chart's symbol.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartEventTradingRendererStrikesAvailabilityState
    {
        Ready,
        StrikesPresents,
        StrikesMissing,
    }
}
