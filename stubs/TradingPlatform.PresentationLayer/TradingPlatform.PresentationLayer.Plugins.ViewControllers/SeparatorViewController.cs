// Stand-in for the trading platform's API: a separator line between the parts of a plug-in's HTML view (shown or
// hidden with Visible).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SeparatorViewController : ViewController
    {
        public SeparatorViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }
    }
}
