// Stand-in for the trading platform's API: the chart's trading tools (orders, positions and trades drawn on it, dragged with the mouse).

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartTradingToolsRenderer : ChartBaseRenderer
    {
        public bool MouseTradeEnabled { get; set; }

        public bool Collapsed { get; set; }

        public bool ShowTrades { get; set; } = true;

        public bool ShowOrders { get; set; } = true;

        public bool ShowPositions { get; set; } = true;
    }
}
