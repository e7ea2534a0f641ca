/*
 * Supplies the licence screen's text values through parameterless static getters, each returning
 * the exact spelling of its own name as fixed at compile time by nameof. Nothing is read from
 * resources or files, so every call returns the same string and the class holds no state.
 */
namespace ControlCenter
{
    // The licence screen's strings (plug-in name, element ids, template names, texts), which the folder lacks: each gives
    // its own name.
    internal static class LocalStrings
    {
        /// <summary>
        /// Because nameof is resolved at compile time, renaming a getter also renames the text it
        /// returns: AccountButtonId() returns "AccountButtonId", and after a rename every caller
        /// gets the new spelling.
        /// </summary>
        internal static string AccountButtonId() => nameof(AccountButtonId);
        internal static string ActiveClass() => nameof(ActiveClass);
        internal static string CallbackParameterName() => nameof(CallbackParameterName);
        internal static string ClickEventFilter() => nameof(ClickEventFilter);
        internal static string ClickEventName() => nameof(ClickEventName);
        internal static string ConnectingClass() => nameof(ConnectingClass);
        internal static string ConnectionsPluginName() => nameof(ConnectionsPluginName);
        /// <summary>
        /// DaysFormat() returns "DaysFormat", which holds no {0} item, so
        /// string.Format("DaysFormat", 12) returns "DaysFormat" unchanged and the argument is
        /// dropped.
        /// </summary>
        internal static string DaysFormat() => nameof(DaysFormat);
        internal static string DaysLeftSuffix() => nameof(DaysLeftSuffix);
        internal static string DisconnectedClass() => nameof(DisconnectedClass);
        internal static string ExpirationSuffix() => nameof(ExpirationSuffix);
        internal static string ExpiresPrefix() => nameof(ExpiresPrefix);
        internal static string HalfProgressClass() => nameof(HalfProgressClass);
        internal static string HiddenClass() => nameof(HiddenClass);
        internal static string HighLevelClass() => nameof(HighLevelClass);
        internal static string InitialProgressClass() => nameof(InitialProgressClass);
        internal static string LicenceItemTemplateName() => nameof(LicenceItemTemplateName);
        /// <summary>
        /// Prefix and suffix getters return plain words with no separators, so joining
        /// LicenceQueryPrefix(), an id and LicenceQuerySuffix() with + gives "LicenceQueryPrefix" +
        /// id + "LicenceQuerySuffix" exactly.
        /// </summary>
        internal static string LicenceQueryPrefix() => nameof(LicenceQueryPrefix);
        internal static string LicenceQuerySuffix() => nameof(LicenceQuerySuffix);
        internal static string LicencesPanelId() => nameof(LicencesPanelId);
        internal static string LifetimeText() => nameof(LifetimeText);
        internal static string LoggedInPanelId() => nameof(LoggedInPanelId);
        internal static string LoggedOutPanelId() => nameof(LoggedOutPanelId);
        internal static string LoginButtonId() => nameof(LoginButtonId);
        internal static string LogoutButtonId() => nameof(LogoutButtonId);
        internal static string LowLevelClass() => nameof(LowLevelClass);
        internal static string ManageButtonSuffix() => nameof(ManageButtonSuffix);
        internal static string MediumLevelClass() => nameof(MediumLevelClass);
        /// <summary>
        /// The getters are methods, not const fields, so their results can't appear in attribute
        /// arguments or switch case labels, which need constant expressions.
        /// </summary>
        internal static string PluginFolderName() => nameof(PluginFolderName);
        internal static string PluginName() => nameof(PluginName);
        internal static string PluginTemplateName() => nameof(PluginTemplateName);
        internal static string PluginTitleKey() => nameof(PluginTitleKey);
        internal static string PricingButtonId() => nameof(PricingButtonId);
        internal static string PricingLinkId() => nameof(PricingLinkId);
        internal static string ProgressBarSuffix() => nameof(ProgressBarSuffix);
        internal static string ProgressClassPrefix() => nameof(ProgressClassPrefix);
        internal static string ProgressSuffix() => nameof(ProgressSuffix);
        internal static string RuleDescriptionSuffix() => nameof(RuleDescriptionSuffix);
        internal static string StatusIndicatorSuffix() => nameof(StatusIndicatorSuffix);
        internal static string UnlimitedDaysText() => nameof(UnlimitedDaysText);
        internal static string UserNameElementId() => nameof(UserNameElementId);
        internal static string WarningClass() => nameof(WarningClass);
    }
}
