// Stand-in for the trading platform's API: whether the user can drag the splitter.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeSplitterControl
    {
        public bool IsEnabled { get; set; } = true;
    }
}
