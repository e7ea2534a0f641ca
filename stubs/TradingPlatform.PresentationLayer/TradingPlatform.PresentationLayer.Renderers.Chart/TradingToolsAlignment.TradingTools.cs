// Stand-in for the trading platform's API: the side of the chart window that the trading tools' plates sit on.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum TradingToolsAlignment
    {
        Left,
        Right
    }
}
