// Stand-in for the trading platform's API: names of the platform's HTML templates that view controllers insert.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public static partial class TemplateName
    {
        public const string CustomActionsSeparatorTemplate = nameof(CustomActionsSeparatorTemplate);
        public const string ExpiryParametersTemplate = nameof(ExpiryParametersTemplate);
        public const string RepeatParametersTemplate = nameof(RepeatParametersTemplate);
        public const string SettingsAlertsDataContainer = nameof(SettingsAlertsDataContainer);
        public const string SettingsSwitchBoxLabelTemplate = nameof(SettingsSwitchBoxLabelTemplate);
        public const string SettingsSwitchBoxTemplate = nameof(SettingsSwitchBoxTemplate);
    }
}
