// The positions hotkeys' texts and ids, kept hidden: each getter gives its own name.
namespace Localization
{
    /// <summary>
    /// Every getter returns a compile-time constant taken from its own identifier. Renaming a
    /// method therefore changes the string it yields, and any stored or compared value built from
    /// the old name stops matching. Each call returns the same interned literal, never null or
    /// empty.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Each hotkey action has a ...HotkeyId and ...Text pair that differ only in suffix:
        /// BreakEvenPositionsHotkeyId() returns "BreakEvenPositionsHotkeyId" and
        /// BreakEvenPositionsText() returns "BreakEvenPositionsText", so an id never equals its
        /// label.
        /// </summary>
        internal static string BreakEvenPositionsHotkeyId() => nameof(BreakEvenPositionsHotkeyId);
        internal static string BreakEvenPositionsText() => nameof(BreakEvenPositionsText);
        internal static string CloseAllPositionsHotkeyId() => nameof(CloseAllPositionsHotkeyId);
        internal static string CloseAllPositionsText() => nameof(CloseAllPositionsText);
        internal static string CloseLongPositionsHotkeyId() => nameof(CloseLongPositionsHotkeyId);
        internal static string CloseLongPositionsText() => nameof(CloseLongPositionsText);
        internal static string CloseNegativePositionsHotkeyId() => nameof(CloseNegativePositionsHotkeyId);
        internal static string CloseNegativePositionsText() => nameof(CloseNegativePositionsText);
        /// <summary>
        /// ClosePositionRuleName is the only Close getter without a HotkeyId and Text partner.
        /// </summary>
        internal static string ClosePositionRuleName() => nameof(ClosePositionRuleName);
        internal static string ClosePositivePositionsHotkeyId() => nameof(ClosePositivePositionsHotkeyId);
        internal static string ClosePositivePositionsText() => nameof(ClosePositivePositionsText);
        internal static string CloseSelectedPositionsHotkeyId() => nameof(CloseSelectedPositionsHotkeyId);
        internal static string CloseSelectedPositionsText() => nameof(CloseSelectedPositionsText);
        internal static string CloseShortPositionsHotkeyId() => nameof(CloseShortPositionsHotkeyId);
        internal static string CloseShortPositionsText() => nameof(CloseShortPositionsText);
        internal static string CloseSymbolPositionsHotkeyId() => nameof(CloseSymbolPositionsHotkeyId);
        internal static string CloseSymbolPositionsText() => nameof(CloseSymbolPositionsText);
        internal static string FlattenAllHotkeyId() => nameof(FlattenAllHotkeyId);
        internal static string FlattenAllText() => nameof(FlattenAllText);
        internal static string FlattenHotkeyId() => nameof(FlattenHotkeyId);
        internal static string FlattenText() => nameof(FlattenText);
        internal static string HotkeysGroup() => nameof(HotkeysGroup);
        /// <summary>
        /// ModifyPosition has four getters (hotkey id, marker prefix, plugin name and text), and
        /// their values all differ because their suffixes differ.
        /// </summary>
        internal static string ModifyPositionHotkeyId() => nameof(ModifyPositionHotkeyId);
        internal static string ModifyPositionMarkerPrefix() => nameof(ModifyPositionMarkerPrefix);
        internal static string ModifyPositionPluginName() => nameof(ModifyPositionPluginName);
        internal static string ModifyPositionText() => nameof(ModifyPositionText);
        internal static string PositionParameterKey() => nameof(PositionParameterKey);
    }
}
