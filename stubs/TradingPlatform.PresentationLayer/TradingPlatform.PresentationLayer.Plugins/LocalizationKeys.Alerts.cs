// Stand-in for the trading platform's API: the localization keys of the alerts manager and its monitor screens.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class LocalizationKeys
    {
        public const string ACTION = nameof(ACTION);
        public const string ADVANCED_ALERT_MONITOR = nameof(ADVANCED_ALERT_MONITOR);
        public const string ALERT = nameof(ALERT);
        public const string ALERTS = nameof(ALERTS);
        public const string ALERTS_MANAGER = nameof(ALERTS_MANAGER);
        public const string AND = nameof(AND);
        public const string AUTO_OPEN_ALERTS_LOG = nameof(AUTO_OPEN_ALERTS_LOG);
        public const string CLICK = nameof(CLICK);
        public const string CONDITION = nameof(CONDITION);
        public const string CONDITIONS = nameof(CONDITIONS);
        public const string CONDITION_TYPE = nameof(CONDITION_TYPE);
        public const string EXECUTE_ACTIONS = nameof(EXECUTE_ACTIONS);
        public const string EXPRESSION = nameof(EXPRESSION);
        public const string OPERAND = nameof(OPERAND);
        public const string RUN_ACTIONS = nameof(RUN_ACTIONS);
        public const string SHOW_ALERT_MONITOR = nameof(SHOW_ALERT_MONITOR);
        public const string SIMPLE_ALERT_MONITOR = nameof(SIMPLE_ALERT_MONITOR);
        public const string WHEN = nameof(WHEN);
    }
}
