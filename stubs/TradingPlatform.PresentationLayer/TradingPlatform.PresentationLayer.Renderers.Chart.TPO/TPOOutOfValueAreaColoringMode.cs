// Stand-in for the trading platform's API: how the TPO letters outside the value area are coloured.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOOutOfValueAreaColoringMode
    {
        SingleColor,
        SegmentBased,
        CustomColor,
    }
}
