// Stand-in for the trading platform's API: adding and removing an element's handler by its listening type.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHtmlBindable
    {
        void AddEventHandler(string elementId, EventListeningType eventType, JavaScriptHandler handler, bool preventDefault, SubscribeOption option) =>
            this.AddEventHandler(elementId, eventType.ToString(), handler);

        void RemoveEventHandler(string elementId, EventListeningType eventType, JavaScriptHandler handler) =>
            this.RemoveEventHandler(elementId, eventType.ToString(), handler);
    }
}
