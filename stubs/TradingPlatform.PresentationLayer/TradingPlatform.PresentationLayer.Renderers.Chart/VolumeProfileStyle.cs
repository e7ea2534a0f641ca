// Stand-in for the trading platform's API: how a volume profile's rows are drawn.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum VolumeProfileStyle
    {
        Histogram,
        LineHistogram,
        Line,
        TransparentHistogram,
    }
}
