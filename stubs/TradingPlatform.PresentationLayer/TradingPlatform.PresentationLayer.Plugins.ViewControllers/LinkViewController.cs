// Stand-in for the trading platform's API: a link on a plug-in's page: its text, what it stands for (Tag) and its click.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class LinkViewController : ButtonViewController
    {
        public LinkViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }
    }
}
