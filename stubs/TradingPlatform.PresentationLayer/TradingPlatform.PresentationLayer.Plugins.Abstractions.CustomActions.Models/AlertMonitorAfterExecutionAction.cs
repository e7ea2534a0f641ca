// Stand-in for the trading platform's API: what an alert monitor does after its actions ran (the stand-in's monitors
// run no actions, so it names none).
namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models
{
    public enum AlertMonitorAfterExecutionAction
    {
    }
}
