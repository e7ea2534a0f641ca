// Stand-in for the trading platform's API: how a volume profile shows its value area (the settings list the first four
// by these numbers).
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public enum VolumeProfileValueAreaView
    {
        None,
        BordersOnly,
        AreaOnly,
        FullView,
        Both,
        Bars,
    }
}
