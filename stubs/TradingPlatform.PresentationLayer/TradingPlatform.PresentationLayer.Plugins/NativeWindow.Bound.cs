// Stand-in for the trading platform's API: a window is a bound (its size).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow : IBound
    {
    }
}
