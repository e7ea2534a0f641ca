// Stand-in for the trading platform's API: gives the keyboard focus to a controller's input.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public abstract partial class ViewController
    {
        public virtual void Focus() => this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetFocus);
    }
}
