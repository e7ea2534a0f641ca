// Stand-in for the trading platform's API: the margins of a plug-in's window taken by its header and borders (none in
// the stand-in window, which has neither).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public NativeThickness NonClientMargin { get; } = new NativeThickness();
    }
}
