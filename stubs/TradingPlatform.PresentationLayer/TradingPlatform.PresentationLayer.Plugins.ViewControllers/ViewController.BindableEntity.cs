// Stand-in for the trading platform's API: a view controller is a binding context itself (a view binds to its
// properties) and binds like a view (as one, it is its bindings).
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController : IBindableEntity
    {
        public static implicit operator BindableView(ViewController controller) => controller?.Bindings;
    }
}
