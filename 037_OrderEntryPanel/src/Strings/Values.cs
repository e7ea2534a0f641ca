/*
 * Constants that name the order entry's plug-ins, screens, scripters, buttons and settings, and
 * the parameters the brackets screen is opened with.
 */
namespace OrderEntryPanel;

/// <summary>
/// Names of the order entry's plug-ins, their parameters and the application settings they read.
/// </summary>
internal static class Values
{
    /// <summary>
    /// From here to BodyId each value is its own identifier through nameof, spelled exactly as the
    /// constant is, so renaming one changes the string it carries.
    /// </summary>
    internal const string OrderEntryFolder = nameof(OrderEntryFolder);
    internal const string ModifyPositionScreenName = nameof(ModifyPositionScreenName);
    internal const string ModifyPositionScreenTitle = nameof(ModifyPositionScreenTitle);
    internal const string ModifyPositionScreenTemplate = nameof(ModifyPositionScreenTemplate);
    internal const string PositionParamKey = nameof(PositionParamKey);
    internal const string DisplayQuantityInLots = nameof(DisplayQuantityInLots);
    internal const string MultipleBracketsScreen = nameof(MultipleBracketsScreen);
    internal const string MultipleOrderEntryPanelName = nameof(MultipleOrderEntryPanelName);
    internal const string MultipleOrderEntryPanelShortName = nameof(MultipleOrderEntryPanelShortName);
    internal const string PanelTitle = nameof(PanelTitle);
    internal const string Template = nameof(Template);
    internal const string HelpLink = nameof(HelpLink);
    /// <summary>
    /// Case is kept as written, so the value here contains "JSon" with that mix of capitals, and an
    /// ordinal comparison against any other spelling will not match.
    /// </summary>
    internal const string NoWindowInJSonParameter = nameof(NoWindowInJSonParameter);
    internal const string NotifyAboutPossibleAutocloseParameter = nameof(NotifyAboutPossibleAutocloseParameter);
    internal const string SavedOrdersSettings = nameof(SavedOrdersSettings);
    internal const string MultipleBracketsScreenTitle = nameof(MultipleBracketsScreenTitle);
    internal const string MultipleBracketsScreenTemplate = nameof(MultipleBracketsScreenTemplate);
    internal const string SlScripterName = nameof(SlScripterName);
    internal const string SlSavedOrdersScripterName = nameof(SlSavedOrdersScripterName);
    internal const string TpScripterName = nameof(TpScripterName);
    internal const string TpSavedOrdersScripterName = nameof(TpSavedOrdersScripterName);
    internal const string SaveButton = nameof(SaveButton);
    internal const string CloseButton = nameof(CloseButton);
    internal const string BodyId = nameof(BodyId);

    // The parameters that the multi-bracket button (MultipleBracketsViewController) opens the brackets screen with.
    internal const string ApplyActionParameter = "callback";
    /// <summary>
    /// Unlike the constants above, these hold fixed literals, so renaming a constant leaves the
    /// parameter key unchanged, while editing a literal changes the key that the opener and the
    /// screen must agree on.
    /// </summary>
    internal const string SlContainerParameter = "slItems";
    internal const string TpContainerParameter = "tpItems";
    internal const string SymbolParameter = "symbol";
    internal const string LastPriceParameter = "quantity";
}
