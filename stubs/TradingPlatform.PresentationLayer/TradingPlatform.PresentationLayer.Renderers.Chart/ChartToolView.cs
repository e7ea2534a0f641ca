// Stand-in for the trading platform's API: a drawing tool as drawn on the chart, selected by the user or not.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolView
    {
        public bool Selected { get; set; }

        public ChartToolElement ToolElement { get; } = new ChartToolElement();
    }
}
