// Stand-in for the trading platform's API: inserting a template at the end of its target, with no data (or no parent
// given).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public void InsertTemplate(string templateName, string elementId, object data = null) =>
            this.InsertTemplate(templateName, elementId, data, HtmlInsertPosition.BeforeEnd);
    }
}
