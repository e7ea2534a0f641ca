// The ladder hotkeys' ids, names and groups: hidden strings whose table is not in the repo, so each getter gives its own
// name.
namespace TradingPlatform.PresentationLayer.Plugins.LadderViewPlugin
{
    /// <summary>
    /// Every method returns its own name, so an id and its name differ only by suffix:
    /// CenterDomHotkeyId() gives "CenterDomHotkeyId" and CenterDomName() gives "CenterDomName".
    /// Because method names are unique, no two methods return the same string, and renaming a
    /// method changes the text it returns.
    /// </summary>
    internal static class LadderViewStrings
    {
        /// <summary>
        /// Most methods come in HotkeyId and Name pairs that share a stem.
        /// </summary>
        internal static string AlternateActionHotkeyId() => nameof(AlternateActionHotkeyId);
        internal static string AlternateActionName() => nameof(AlternateActionName);
        internal static string CenterDomHotkeyId() => nameof(CenterDomHotkeyId);
        internal static string CenterDomName() => nameof(CenterDomName);
        /// <summary>
        /// ExtraCommandHotkeyId has no matching Name method. The order entry quantity button's id
        /// pairs with QuantityButtonName rather than a same-stem name.
        /// </summary>
        internal static string ExtraCommandHotkeyId() => nameof(ExtraCommandHotkeyId);
        internal static string FitAllColumnsWidthHotkeyId() => nameof(FitAllColumnsWidthHotkeyId);
        internal static string FitAllColumnsWidthName() => nameof(FitAllColumnsWidthName);
        /// <summary>
        /// The separator methods return their own names too, so any text joined with LogSeparator()
        /// contains the word "LogSeparator" itself.
        /// </summary>
        internal static string LogSeparator() => nameof(LogSeparator);
        internal static string OrderEntryQuantityButtonHotkeyId() => nameof(OrderEntryQuantityButtonHotkeyId);
        internal static string OrderEntryShowHideHotkeyId() => nameof(OrderEntryShowHideHotkeyId);
        internal static string OrderEntryShowHideName() => nameof(OrderEntryShowHideName);
        /// <summary>
        /// These are group names, one for order hotkeys and one for panel hotkeys.
        /// </summary>
        internal static string OrderGroupName() => nameof(OrderGroupName);
        internal static string PanelGroupName() => nameof(PanelGroupName);
        internal static string QuantityButtonName() => nameof(QuantityButtonName);
        /// <summary>
        /// This likewise yields "QuantityButtonSeparator", not a punctuation mark.
        /// </summary>
        internal static string QuantityButtonSeparator() => nameof(QuantityButtonSeparator);
        internal static string ResetBidAskTradeSizeHotkeyId() => nameof(ResetBidAskTradeSizeHotkeyId);
        internal static string ResetBidAskTradeSizeName() => nameof(ResetBidAskTradeSizeName);
        internal static string ResetLiquidityChangesHotkeyId() => nameof(ResetLiquidityChangesHotkeyId);
        internal static string ResetLiquidityChangesName() => nameof(ResetLiquidityChangesName);
        internal static string ResetNumberOfChangesHotkeyId() => nameof(ResetNumberOfChangesHotkeyId);
        internal static string ResetNumberOfChangesName() => nameof(ResetNumberOfChangesName);
        internal static string ResetVolumeAnalysisHotkeyId() => nameof(ResetVolumeAnalysisHotkeyId);
        internal static string ResetVolumeAnalysisName() => nameof(ResetVolumeAnalysisName);
        internal static string RestoreVolumeAnalysisHotkeyId() => nameof(RestoreVolumeAnalysisHotkeyId);
        internal static string RestoreVolumeAnalysisName() => nameof(RestoreVolumeAnalysisName);
        internal static string ToggleReduceOnlyHotkeyId() => nameof(ToggleReduceOnlyHotkeyId);
        internal static string ToggleReduceOnlyName() => nameof(ToggleReduceOnlyName);
        internal static string ToggleTableOnlyViewHotkeyId() => nameof(ToggleTableOnlyViewHotkeyId);
        internal static string ToggleTableOnlyViewName() => nameof(ToggleTableOnlyViewName);
    }
}
