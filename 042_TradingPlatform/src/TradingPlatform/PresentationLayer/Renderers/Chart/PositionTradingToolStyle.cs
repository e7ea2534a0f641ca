using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The positions' trading-tool style (written from the chart trading tools renderer, its only caller).
    /// </summary>
    internal class PositionTradingToolStyle : TradingToolBaseStyle
    {
        public PositionTradingToolStyle(string name = "Position")
            : base(name)
        {
        }
    }
}
