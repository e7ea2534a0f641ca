// Stand-in for the trading platform's API: adding an element's event handler with the browser's default action
// prevented and the value that the page sends with the event (the stand-in view raises events with their value).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHtmlBindable
    {
        void AddEventHandler(string elementId, string eventName, JavaScriptHandler handler, bool preventDefault, string eventValue) =>
            this.AddEventHandler(elementId, eventName, handler);
    }
}
