// Stand-in for the trading platform's API: the localization keys and element ids of the platform's own plug-in views.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class LocalizationKeys
    {
        public const string AddTooltip = nameof(AddTooltip);
        public const string Alert = nameof(Alert);
        public const string AlertCanBeStartedExpiredOrTerminatedByCondition = nameof(AlertCanBeStartedExpiredOrTerminatedByCondition);
        public const string AlertDoesNotHaveActionsOrConditions = nameof(AlertDoesNotHaveActionsOrConditions);
        public const string AskForConfirmationBeforeTheStart = nameof(AskForConfirmationBeforeTheStart);
        public const string ConditionCaption = nameof(ConditionCaption);
        public const string Description = nameof(Description);
        public const string Enabled = nameof(Enabled);
        public const string EntryCaption = nameof(EntryCaption);
        public const string FilterAreInForceUntilYouChangeTheConditions = nameof(FilterAreInForceUntilYouChangeTheConditions);
        public const string FilterDoesNotHaveActionsOrConditions = nameof(FilterDoesNotHaveActionsOrConditions);
        public const string LocalizationGroup = nameof(LocalizationGroup);
        public const string Name = nameof(Name);
        public const string OrCaption = nameof(OrCaption);
        public const string Plugins_Linking = nameof(Plugins_Linking);
        public const string Plugins_LinkingPluginName = nameof(Plugins_LinkingPluginName);
        public const string Plugins_LocalizationGroup = nameof(Plugins_LocalizationGroup);
        public const string Plugins_NotLinked = nameof(Plugins_NotLinked);
        public const string Plugins_OpenLinkingWindow = nameof(Plugins_OpenLinkingWindow);
        public const string Plugins_SelectedColor = nameof(Plugins_SelectedColor);
        public const string Plugins_SelectedIndex = nameof(Plugins_SelectedIndex);
        public const string Plugins_SelectedScopes = nameof(Plugins_SelectedScopes);
        public const string Plugins_ToolbarLink = nameof(Plugins_ToolbarLink);
        public const string Plugins_ToolbarLink_BackgroundToString = nameof(Plugins_ToolbarLink_BackgroundToString);
        public const string powerTradesRendererName = nameof(powerTradesRendererName);
    }
}
