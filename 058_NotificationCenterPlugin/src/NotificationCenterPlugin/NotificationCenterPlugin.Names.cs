namespace NotificationCenterPlugin;

/// <summary>
/// The other part of the notification center: the names that the folder does not hold. Each gives its own name, so the
/// keys, events and plug-in names stay distinct and stable.
/// </summary>
public sealed partial class NotificationCenterPlugin
{
    internal const string NotificationCenterPluginName = nameof(NotificationCenterPluginName);
    internal const string PLUGINS_EVENT_SHOW = nameof(PLUGINS_EVENT_SHOW);
    internal const string PLUGINS_MANAGER = nameof(PLUGINS_MANAGER);
    internal const string Localization_State = nameof(Localization_State);
    internal const string Localization_Size = nameof(Localization_Size);
    internal const string NotificationCenterCategory_Text = nameof(NotificationCenterCategory_Text);
    internal const string NotificationCenter_Container = nameof(NotificationCenter_Container);
    internal const string PluginDialog_Caption = nameof(PluginDialog_Caption);
    internal const string PluginDialog_Caption_Settings = nameof(PluginDialog_Caption_Settings);
    internal const string PluginDialog_Size_Default = nameof(PluginDialog_Size_Default);
}
