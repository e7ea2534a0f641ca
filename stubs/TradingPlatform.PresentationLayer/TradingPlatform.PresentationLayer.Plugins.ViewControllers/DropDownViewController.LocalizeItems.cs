// Stand-in for the trading platform's API: a drop-down's items in the user's language, in no particular group.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class DropDownViewController
    {
        public void Localize() => this.Localize(null);
    }
}
