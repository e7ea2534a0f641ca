// Stand-in for the trading platform's API: the element that stands for a view controller as a whole (its own element
// unless a controller names another).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        protected virtual string MainElementId => this.ElementId;
    }
}
