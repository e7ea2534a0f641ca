// The module's string table (names, element ids and selectors, parameter keys, localization keys and texts), which the
// repository lacks: each getter gives its own name (the strings stay hidden).
namespace App.Text
{
    /// <summary>
    /// These are methods rather than constants, so their values cannot appear in switch labels or
    /// attribute arguments. The class is static and holds no state, so the calls are independent
    /// and can come in any order.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// ApplyButtonId, ApplyPanelId and ApplyPanelSelector return three different texts, so an
        /// id never equals the selector listed beside it.
        /// </summary>
        internal static string ApplyButtonId() => nameof(ApplyButtonId);
        internal static string ApplyPanelId() => nameof(ApplyPanelId);
        internal static string ApplyPanelSelector() => nameof(ApplyPanelSelector);
        internal static string ApplyTemplateText() => nameof(ApplyTemplateText);
        internal static string CancelButtonId() => nameof(CancelButtonId);
        /// <summary>
        /// CommandParam, CustomTitleParam, CustomizableParam and SelectedGroupParam are four
        /// separate keys, each returning its own name.
        /// </summary>
        internal static string CommandParam() => nameof(CommandParam);
        internal static string ConfirmationPluginName() => nameof(ConfirmationPluginName);
        internal static string CustomTitleParam() => nameof(CustomTitleParam);
        internal static string CustomizableParam() => nameof(CustomizableParam);
        internal static string DefaultGroupKey() => nameof(DefaultGroupKey);
        internal static string EventHandlerScope() => nameof(EventHandlerScope);
        /// <summary>
        /// FooterMenuButtonId and FooterTemplateButtonId give different texts, "FooterMenuButtonId"
        /// and "FooterTemplateButtonId", so the two footer entries never share an id.
        /// </summary>
        internal static string FooterMenuButtonId() => nameof(FooterMenuButtonId);
        internal static string FooterTemplateButtonId() => nameof(FooterTemplateButtonId);
        internal static string GroupTemplateName() => nameof(GroupTemplateName);
        internal static string GroupsContainerId() => nameof(GroupsContainerId);
        internal static string LocalizationContext() => nameof(LocalizationContext);
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string PluginName() => nameof(PluginName);
        internal static string PluginTitle() => nameof(PluginTitle);
        /// <summary>
        /// RemoveTemplateText, RenameTemplateText, SaveAsTemplateText and SetAsDefaultText return
        /// distinct texts, one for each template action.
        /// </summary>
        internal static string RemoveTemplateText() => nameof(RemoveTemplateText);
        internal static string RenameTemplateText() => nameof(RenameTemplateText);
        internal static string ResetButtonId() => nameof(ResetButtonId);
        internal static string SaveAsTemplateText() => nameof(SaveAsTemplateText);
        internal static string SelectedGroupParam() => nameof(SelectedGroupParam);
        internal static string SetAsDefaultText() => nameof(SetAsDefaultText);
        internal static string SettingsContainerContent() => nameof(SettingsContainerContent);
        internal static string SettingsContainerId() => nameof(SettingsContainerId);
        internal static string SettingsListSelector() => nameof(SettingsListSelector);
        internal static string SidebarFooterSelector() => nameof(SidebarFooterSelector);
        internal static string SidebarGroupsSelector() => nameof(SidebarGroupsSelector);
        internal static string SidebarId() => nameof(SidebarId);
        /// <summary>
        /// UnsavedChangesMessage is the last entry. Like the rest, it returns the same literal on
        /// every call.
        /// </summary>
        internal static string UnsavedChangesMessage() => nameof(UnsavedChangesMessage);
    }
}
