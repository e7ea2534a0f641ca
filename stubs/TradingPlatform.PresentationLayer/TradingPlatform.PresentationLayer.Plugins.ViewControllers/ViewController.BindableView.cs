// Stand-in for the trading platform's API: a view controller is a view with its binding context.
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController : IBindableView
    {
    }
}
