// Stand-in for the trading platform's API: a point of an x-y chart series that the user may drag up and down (when it
// allows it); IsModifyingNow while a drag goes on.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TerceraXYSeriesModifyableData : TerceraXYSeriesData
    {
        public TerceraXYSeriesModifyableData(double x, double y)
            : base(x, y)
        {
        }

        public bool AllowModifying;
        public bool IsModifyingNow;
    }
}
