// Stand-in for the trading platform's API: inserting a template with no data, appended to the target element.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public void InsertTemplate(string templateName, string elementId, object data = null) =>
            this.InsertTemplate(templateName, elementId, data, HtmlInsertPosition.AppendToTarget);
    }
}
