// Stand-in for the trading platform's API: an HTML view that view controllers write into and listen to.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IHtmlBindable
    {
        void UpdateHtml(string elementId, HtmlAction action, object value = null);

        void InsertTemplate(string templateName, string elementId, object data, HtmlInsertPosition position);

        void AddEventHandler(string elementId, string eventName, JavaScriptHandler handler, bool throwOnError = false, string target = null, bool stopPropagation = false);

        void AddEventHandler(string elementId, JavaScriptEvent eventType, JavaScriptHandler handler, bool throwOnError = false, string target = null, bool stopPropagation = false);

        void RemoveEventHandler(string elementId, string eventName, JavaScriptHandler handler);

        void RemoveEventHandler(string elementId, JavaScriptEvent eventType, JavaScriptHandler handler);
    }
}
