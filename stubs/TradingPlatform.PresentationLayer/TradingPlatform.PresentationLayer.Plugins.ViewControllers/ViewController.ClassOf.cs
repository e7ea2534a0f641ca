// Stand-in for the trading platform's API: adding or removing a CSS class of an element of the controller's own.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        public void AddClass(string cssClass, string elementId) => this.BindedObject.UpdateHtml(elementId, HtmlAction.AddClass, cssClass);

        public void RemoveClass(string cssClass, string elementId) => this.BindedObject.UpdateHtml(elementId, HtmlAction.RemoveClass, cssClass);
    }
}
