// Stand-in for the trading platform's API: how a trading tool shows its profit and loss.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartTradingToolsRendererPnlType
    {
        None,
        Currency,
        Ticks,
        Points,
        TicksAndCurrency
    }
}
