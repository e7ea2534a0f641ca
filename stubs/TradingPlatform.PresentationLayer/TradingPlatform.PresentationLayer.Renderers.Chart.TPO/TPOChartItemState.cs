// Stand-in for the trading platform's API: how a TPO profile is shown: whole (standard), one column per period (split),
// or both side by side in either order (split then standard under both of the names its callers use).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartItemState
    {
        Standard,
        Split,
        StandardSplit,
        SplitStandard,
        SplitAndStandard = SplitStandard,
    }
}
