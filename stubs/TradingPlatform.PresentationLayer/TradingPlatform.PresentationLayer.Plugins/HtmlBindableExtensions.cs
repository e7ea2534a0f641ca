// Stand-in for the trading platform's API: inserting a template at the end of an element of a plug-in's HTML view.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class HtmlBindableExtensions
    {
        public static void InsertTemplate(this IHtmlBindable bindedObject, string templateName, string elementId, object data) =>
            bindedObject.InsertTemplate(templateName, elementId, data, HtmlInsertPosition.BeforeEnd);
    }
}
