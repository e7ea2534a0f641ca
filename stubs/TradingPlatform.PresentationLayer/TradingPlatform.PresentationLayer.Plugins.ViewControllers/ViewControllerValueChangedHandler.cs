// Stand-in for the trading platform's API: the handler of a view controller's ValueChanged event.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public delegate void ViewControllerValueChangedHandler(ViewController sender);
}
