// Stand-in for the trading platform's API: adding an element's handler by its event type (OnClick: the element's click).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public void AddEventHandler(string elementId, EventType eventType, JavaScriptHandler handler, bool preventDefault, CachingMode cachingMode) =>
            this.AddEventHandler(elementId, eventType.ToString().Substring(2), handler);
    }
}
