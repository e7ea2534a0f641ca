// Stand-in for the trading platform's API: how a check box's state applies to a view controller that depends on it.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public delegate void ViewControllerDependencyDelegate(ViewController dependent, bool isChecked);
}
