// Stand-in for the trading platform's API: the handler of a view controller's value change.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public delegate void ViewControllerValueChangedHandler(ViewController sender);
}
