// Stand-in for the trading platform's API: a chart window's padding above and left of the bars, in pixels (none in the
// stand-in's windows unless set), which the info window keeps clear of.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public int PaddingTop { get; set; }

        public int PaddingLeft { get; set; }
    }
}
