// Stand-in for the trading platform's API: adding an element's event handler that the page reports once per event (the
// stand-in view raises each event once) with the value that it sends with it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class HtmlBindableExtensions
    {
        public static void AddEventHandler(this IHtmlBindable bindable, string elementId, string eventName, JavaScriptHandler handler, bool sendOnce, string eventValue) =>
            bindable.AddEventHandler(elementId, eventName, handler);
    }
}
