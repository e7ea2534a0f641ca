// Stand-in for the trading platform's API: an alert monitor's status (running, paused, waiting to be started, failed).
namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public enum AlertMonitorStatus
    {
        NotActive,
        Activated,
        WaitingForTriggering,
        Failed,
        Run = Activated,
        Pause = NotActive,
        Subscribed = Activated,
    }
}
