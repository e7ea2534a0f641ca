// Stand-in for the trading platform's API: what the owner of a context menu keeps with it (the control it opened on).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public object Tag { get; set; }
    }
}
