// Stand-in for the trading platform's API: a binding of a target's property to a property of another object than the
// view's context (e.g. a table cell's colour to its row's item).
namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial class BindableView
    {
        public Binding Bind(object target, string targetName, IBindableEntity source, string sourcePath)
        {
            var binding = new Binding(target, targetName, sourcePath);
            binding.Attach(source);
            this.bindings.Add(binding);
            return binding;
        }
    }
}
