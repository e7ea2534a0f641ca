// Stand-in for the trading platform's API: inserting a template at the end of the view (no parent given).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeBrowser
    {
        public void InsertTemplate(string templateName, string elementId) =>
            this.InsertTemplate(templateName, elementId, null, HtmlInsertPosition.BeforeEnd);
    }
}
