// Stand-in for the trading platform's API: what a drop does.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeDragDropEffects
    {
        None,
        Copy,
        Move,
    }
}
