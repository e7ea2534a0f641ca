// Stand-in for the trading platform's API: how a profile's rows outside its value area are coloured.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum VolumeProfileOutOfValueAreaColoringMode
    {
        None,
        Shadow,
        CustomColor,
        Custom,
    }
}
