// Stand-in for the trading platform's API: the width, in pixels, that a split profile keeps left of its first bar's
// column (none in the stand-in's profiles, whose columns start at the profile's left edge, unless set).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChartItem
    {
        public int LeftTechnicalZoneWidth { get; set; }
    }
}
