// Stand-in for the trading platform's API: the plug-in that a view controller belongs to (popups that it opens are
// owned by that plug-in).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        public IPlugin OwnerPlugin { get; set; }
    }
}
