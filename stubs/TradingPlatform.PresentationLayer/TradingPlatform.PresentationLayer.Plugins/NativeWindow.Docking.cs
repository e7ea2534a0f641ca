// Stand-in for the trading platform's API: the stand-in's windows float (none is docked) unless the run docks one.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public bool IsDocked { get; set; }
    }
}
