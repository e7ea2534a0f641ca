// Stand-in for the trading platform's API: how trading tools too close in price are laid out (0: not grouped).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum TradingToolsGroupingMode
    {
        None,
        Offset,
        OffsetWithOverlay
    }
}
