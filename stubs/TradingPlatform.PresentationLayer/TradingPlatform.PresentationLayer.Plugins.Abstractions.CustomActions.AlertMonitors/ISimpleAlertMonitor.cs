// Stand-in for the trading platform's API: an alert monitor on one condition that shows a message and plays a sound.
namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors
{
    public partial interface ISimpleAlertMonitor : IAlertMonitor
    {
        bool IsSendNotificationEnabled { get; }
        string NotificationText { get; }
        bool IsPlaySoundEnabled { get; }
        string SoundPath { get; }
    }
}
