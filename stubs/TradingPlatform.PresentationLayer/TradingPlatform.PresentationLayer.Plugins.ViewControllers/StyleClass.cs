// Stand-in for the trading platform's API: style classes of the platform's HTML views.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public static partial class StyleClass
    {
        public const string Head = nameof(Head);
        public const string NestedHead = nameof(NestedHead);
        public const string Notification = nameof(Notification);
        public const string SettingsAlertsConditionSets = nameof(SettingsAlertsConditionSets);
        public const string SettingsControlsContainer = nameof(SettingsControlsContainer);
    }
}
