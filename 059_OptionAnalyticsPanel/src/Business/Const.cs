/*
 * Holds the fixed string keys that name the option analytics positions panel and its popup,
 * strategy and mode-selection screens, so every user refers to one spelling.
 */
namespace OptionAnalyticsPanel.Business
{
    internal class Const
    {
        public const string OptionAnalyticsPositionsPanel = "OptionAnalyticsPositionsPanel";
        public const string OptionAnalyticsPopupScreen = "OptionAnalyticsPopupScreen";
        public const string OptionAnalyticsStrategyScreen = "OptionAnalyticsStrategyScreen";
        public const string OptionAnalyticsSelectModePopupScreen = "OptionAnalyticsSelectModePopupScreen";
    }
}
