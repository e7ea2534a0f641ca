// Stand-in for the trading platform's API: whether a plug-in's window header shows its actions button.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial record NativeWindowParameters
    {
        public bool AllowActionsButton { get; set; }
    }
}
