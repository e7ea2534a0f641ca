// Stand-in for the trading platform's API: ids of the elements of the platform's settings screens.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public static partial class IdName
    {
        public const string AlerTradingOperationCheckBox = nameof(AlerTradingOperationCheckBox);
        public const string AlertEnabledCheckBox = nameof(AlertEnabledCheckBox);
        public const string AlertsDataContainer = nameof(AlertsDataContainer);
        public const string AlertsEnabledLabel = nameof(AlertsEnabledLabel);
        public const string AlertsHeaderLabel = nameof(AlertsHeaderLabel);
        public const string AlertsNameTextBox = nameof(AlertsNameTextBox);
        public const string ConditionSetsSeparator = nameof(ConditionSetsSeparator);
        public const string CustomActionsSeparator = nameof(CustomActionsSeparator);
        public const string ExpiryAlertParametersControl = nameof(ExpiryAlertParametersControl);
        public const string RepeatActionsParametersControl = nameof(RepeatActionsParametersControl);
        public const string SeparatorHR = nameof(SeparatorHR);
        public const string SeparatorTextContainer = nameof(SeparatorTextContainer);
    }
}
