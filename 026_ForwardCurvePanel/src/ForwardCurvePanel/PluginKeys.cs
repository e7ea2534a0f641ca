/*
 * Holds the module's plug-in names, parameter keys and glyph names, each equal to its own
 * identifier. Most are static properties; the four error keys are constants and GetLocKey is a
 * method.
 */
namespace ForwardCurvePanel
{
    /// <summary>The module's plug-in names, parameter keys and glyphs that its callers name and that the folder lacks: each gives its own name.</summary>
    internal static partial class PluginKeys
    {
        internal static string CustomParameterActionName => nameof(CustomParameterActionName);
        internal static string DefaultPositionParameterName => nameof(DefaultPositionParameterName);
        internal static string DefaultPositionTypeParameterName => nameof(DefaultPositionTypeParameterName);
        /// <summary>
        /// The Error keys are const, so unlike the properties they can serve as switch case labels
        /// or attribute arguments, and their values are compiled into every caller.
        /// </summary>
        internal const string ErrorMixedConnection = nameof(ErrorMixedConnection);
        internal const string ErrorMixedPrimCurrency = nameof(ErrorMixedPrimCurrency);
        internal const string ErrorMixedSymType = nameof(ErrorMixedSymType);
        internal const string ErrorUnknownRoot = nameof(ErrorUnknownRoot);
        internal static string ForwardContractSettingsPluginGuid => nameof(ForwardContractSettingsPluginGuid);
        internal static string ForwardCurvePanelGuid => nameof(ForwardCurvePanelGuid);
        internal static string ForwardCurvePanelShortName => nameof(ForwardCurvePanelShortName);
        internal static string ForwardCurveSettingsViewControllerGuid => nameof(ForwardCurveSettingsViewControllerGuid);
        /// <summary>
        /// The only method here, and it returns the same string on every call. Initialize passes it
        /// as the application argument for both table menu items.
        /// </summary>
        internal static string GetLocKey() => nameof(GetLocKey);
        /// <summary>
        /// Initialize assigns this as the Glyph of the toolbar's history button.
        /// </summary>
        internal static string HistoryButtonGlyph => nameof(HistoryButtonGlyph);
        internal static string ParameterSizeGuid => nameof(ParameterSizeGuid);
        internal static string PluginCustomPropertyName => nameof(PluginCustomPropertyName);
        internal static string SelectionModeParameterName => nameof(SelectionModeParameterName);
        internal static string SettingsDialogGuid => nameof(SettingsDialogGuid);
        internal static string SettingsParameterName => nameof(SettingsParameterName);
        internal static string SymbolLookupFiltrationParameterName => nameof(SymbolLookupFiltrationParameterName);
        internal static string SymbolLookupViewControllerGuid => nameof(SymbolLookupViewControllerGuid);
        internal static string SymbolPartParameterName => nameof(SymbolPartParameterName);
    }
}
