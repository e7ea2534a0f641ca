// Stand-in for the trading platform's API: the browser events that a view controller listens to.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum JavaScriptEvent
    {
        Change,
        Click,
        Focus,
        Input,
        Mouseup,
    }
}
