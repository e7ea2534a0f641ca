// Stand-in for the trading platform's API: the platform's names for its alert monitors: the parameter that hands a
// monitor to its screen (the key that the screens read), the custom actions' setting names, and the screens that edit expression and indicator
// monitors (the alerts manager's monitor screens).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class Glossary
    {
        public const string AlertMonitor = LocalizationKeys.SHOW_ALERT_MONITOR;
        public const string Enabled = nameof(Enabled);
        public const string NotificationText = nameof(NotificationText);
        public const string SoundPath = nameof(SoundPath);
        public const string Text = nameof(Text);
        public const string Type = nameof(Type);
        public const string ExpressionMonitor = "AdvancedAlertMonitorScreen";
        public const string IndicatorMonitor = "SimpleAlertMonitorScreen";
    }
}
