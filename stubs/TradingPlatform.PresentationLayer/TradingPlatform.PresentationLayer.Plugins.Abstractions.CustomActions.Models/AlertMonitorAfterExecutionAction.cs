// Stand-in for the trading platform's API: what an alert (a monitor or its chart line) does after it fired: nothing,
// turn itself off, or go away.
namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models
{
    public enum AlertMonitorAfterExecutionAction
    {
        None,
        Disable,
        Remove,
    }
}
