// Stand-in for the trading platform's API: a cell drawn as a histogram bar (ControlType.Histogram) keeps its bar's scale,
// side and colour here.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public TableHistogramItemInfo TableHistogramItemInfo { get; set; }
    }
}
