// Stand-in for the trading platform's API: a separator line of a native context menu.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeMenuSeparator : NativeMenuItem
    {
    }
}
