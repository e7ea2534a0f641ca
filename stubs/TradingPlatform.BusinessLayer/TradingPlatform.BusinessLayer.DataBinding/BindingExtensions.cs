// Stand-in for the trading platform's API: a binding writes the source's current value to its target now.
namespace TradingPlatform.BusinessLayer.DataBinding
{
    public static partial class BindingExtensions
    {
        public static Binding ApplyValue(Binding binding) => binding?.ApplyValue();
    }
}
