// Stand-in for the trading platform's API: a text box that shows its text and takes no input.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class TextBoxViewController
    {
        public TextBoxViewController(IHtmlBindable bindedObject, string elementId, bool isReadOnly, bool triggerOnInput = false)
            : this(bindedObject, elementId, triggerOnInput)
        {
            this.IsReadOnly = isReadOnly;
            if (isReadOnly)
                bindedObject.UpdateHtml(this.ValueId, HtmlAction.SetReadOnly, true);
        }

        public bool IsReadOnly { get; }
    }
}
