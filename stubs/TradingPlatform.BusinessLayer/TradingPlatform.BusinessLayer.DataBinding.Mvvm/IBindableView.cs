// Stand-in for the trading platform's API: a view (a view controller is one) with its binding context.
namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial interface IBindableView
    {
        IBindableEntity BindingContext { get; }
    }
}
