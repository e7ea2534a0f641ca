// Stand-in for the trading platform's API: how a TPO level's line is drawn (the settings' list numbers them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPODrawLinesMode
    {
        Off,
        Simple,
        ExtendRight,
        ExtendLeft,
    }
}
