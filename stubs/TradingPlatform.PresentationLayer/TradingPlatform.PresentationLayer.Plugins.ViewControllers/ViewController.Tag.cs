// Stand-in for the trading platform's API: what the owner of a view controller keeps with it.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        public virtual object Tag { get; set; }
    }
}
