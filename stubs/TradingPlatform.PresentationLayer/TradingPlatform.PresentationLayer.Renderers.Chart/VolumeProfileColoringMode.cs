// Stand-in for the trading platform's API: what colours a volume profile's rows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum VolumeProfileColoringMode
    {
        None,
        ByDataType,
        ByVolume,
        ByTrades,
        ByDelta,
        Custom,
        DontChangeColor,
    }
}
