// Stand-in for the trading platform's API: a button that acts as a check box (each click turns its check mark over
// before its Click is raised).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ButtonViewController
    {
        public ButtonViewControllerBehavior Behavior { get; set; }
    }
}
