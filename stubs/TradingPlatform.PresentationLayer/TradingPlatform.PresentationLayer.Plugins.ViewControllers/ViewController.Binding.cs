// Stand-in for the trading platform's API: a view controller binds like a view (its binding context, BindContext, Bind);
// its value changes are written back to the bindings that target it.
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        private BindableView bindings;

        private BindableView Bindings => this.bindings ??= new BindableView(this, this.BindContext);

        public IBindableEntity BindingContext
        {
            get => this.Bindings.BindingContext;
            set => this.Bindings.BindingContext = value;
        }

        protected virtual void BindContext()
        {
        }

        protected Binding Bind(object target, string targetName, string sourcePath = null) => this.Bindings.Bind(target, targetName, sourcePath);

        protected Binding Bind(string path) => this.Bindings.Bind(path);

        /// <summary>Binds the controller's own property of that name to the context's property of the other.</summary>
        protected Binding Bind(string targetName, string sourcePath) => this.Bindings.Bind(this, targetName, sourcePath);

        protected void Unbind(object target) => this.Bindings.Unbind(target);

        /// <summary>Brings the controller's element into view (focusing an element scrolls the page to it).</summary>
        public void ScrollIntoView() => this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.Focus);
    }
}
