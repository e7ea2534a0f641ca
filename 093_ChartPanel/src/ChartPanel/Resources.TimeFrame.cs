/*
 * Gathers the time-frame screen's names as compile-time string constants on the partial Resources
 * class. All but two take their value from nameof and so equal their own identifiers. PluginName
 * and TimeFrameParametersKey instead copy constants from Strings, which ties these two to whatever
 * that class holds. Because Resources is partial, these members share one type with its other
 * parts, so none of these names may be declared there again. Nothing is computed at run time, and
 * there is no state or call order.
 */
namespace ChartPanel
{
    /// <summary>
    /// The time-frame screen's plug-in name, parameter keys, HTML ids, CSS classes, localisation keys and the names of the
    /// aggregations it offers, named by its file and defined nowhere in the repo: each gives its own name (no text is
    /// guessed), but for the plug-in name and the parameters' key, which are the ones the chart panel opens it by.
    /// </summary>
    internal static partial class Resources
    {
        /// <summary>
        /// A const field can only be set from a constant expression, so
        /// Strings.TimeFrameSelectorPluginName must itself be a const, and its value is fixed here
        /// when the assembly is built.
        /// </summary>
        internal const string PluginName = Strings.TimeFrameSelectorPluginName;
        /// <summary>
        /// The same rule holds as for PluginName: this key's text is whatever
        /// Strings.TimeFrameParametersKey holds at build time, so changing it there changes this
        /// key too.
        /// </summary>
        internal const string TimeFrameParametersKey = Strings.TimeFrameParametersKey;
        /// <summary>
        /// From here on each value is its own name, so, for instance, FavoritePanelId holds the
        /// string "FavoritePanelId".
        /// </summary>
        internal const string WindowTemplateName = nameof(WindowTemplateName);
        internal const string PluginTemplateLocalizationKeysPrefix = nameof(PluginTemplateLocalizationKeysPrefix);
        internal const string PluginLocalizationKeysPrefix = nameof(PluginLocalizationKeysPrefix);
        internal const string TimeFrameFavoritesPluginType = nameof(TimeFrameFavoritesPluginType);
        internal const string FancyWindowCaptionKey = nameof(FancyWindowCaptionKey);
        internal const string FancyWindowContentCloseActionKey = nameof(FancyWindowContentCloseActionKey);
        internal const string FancyWindowLocationKey = nameof(FancyWindowLocationKey);
        internal const string FavoritePanelId = nameof(FavoritePanelId);
        /// <summary>
        /// Members ending in _Html, _Text or _TextTooltip hold only their names, so
        /// FavoritesText_Html is the plain string "FavoritesText_Html" and contains no markup or
        /// display wording.
        /// </summary>
        internal const string FavoritesText_Html = nameof(FavoritesText_Html);
        internal const string Favorites_ContainerCssClassName = nameof(Favorites_ContainerCssClassName);
        internal const string Favorites_EmptyContainerCssClassName = nameof(Favorites_EmptyContainerCssClassName);
        internal const string Favorites_DefaultPanel_Text = nameof(Favorites_DefaultPanel_Text);
        internal const string Favorites_DeleteButton_Html = nameof(Favorites_DeleteButton_Html);
        internal const string Favorites_FavoriteButton_TextTooltip = nameof(Favorites_FavoriteButton_TextTooltip);
        internal const string Favorites_HistoryButton_Text = nameof(Favorites_HistoryButton_Text);
        internal const string Favorites_History_Html = nameof(Favorites_History_Html);
        internal const string Favorites_PinButton_Html = nameof(Favorites_PinButton_Html);
        internal const string Favorites_PinButton_TextTooltip = nameof(Favorites_PinButton_TextTooltip);
        internal const string Favorites_SettingsClosed_Html = nameof(Favorites_SettingsClosed_Html);
        internal const string Setting_DefaultTimeFrame_LocalizationKey = nameof(Setting_DefaultTimeFrame_LocalizationKey);
        internal const string Setting_DefaultTimeFrame_Text = nameof(Setting_DefaultTimeFrame_Text);
        internal const string Setting_TimeFrame_Placeholder = nameof(Setting_TimeFrame_Placeholder);
        internal const string Setting_TimeFrame_Text = nameof(Setting_TimeFrame_Text);
        internal const string Settings_DefaultPanel_Html = nameof(Settings_DefaultPanel_Html);
        internal const string Settings_DefaultPanel_Text = nameof(Settings_DefaultPanel_Text);
        internal const string Settings_DefaultRange_Text = nameof(Settings_DefaultRange_Text);
        internal const string Settings_HideBodyStyle_Html = nameof(Settings_HideBodyStyle_Html);
        internal const string Settings_SettingsButton_Html = nameof(Settings_SettingsButton_Html);
        internal const string Settings_SettingsButton_Text = nameof(Settings_SettingsButton_Text);
        internal const string Settings_TimeFrame_TextTooltip = nameof(Settings_TimeFrame_TextTooltip);
        internal const string ShowDataTimeFrameSettings = nameof(ShowDataTimeFrameSettings);
        /// <summary>
        /// The aggregation constants run from 1 to 15 with no gap, and each value is its
        /// identifier. TimeFrameAggregation1 is a prefix of TimeFrameAggregation10 through
        /// TimeFrameAggregation15, so a test by prefix instead of equality on
        /// "TimeFrameAggregation1" would match seven of them.
        /// </summary>
        internal const string TimeFrameAggregation1 = nameof(TimeFrameAggregation1);
        internal const string TimeFrameAggregation2 = nameof(TimeFrameAggregation2);
        internal const string TimeFrameAggregation3 = nameof(TimeFrameAggregation3);
        internal const string TimeFrameAggregation4 = nameof(TimeFrameAggregation4);
        internal const string TimeFrameAggregation5 = nameof(TimeFrameAggregation5);
        internal const string TimeFrameAggregation6 = nameof(TimeFrameAggregation6);
        internal const string TimeFrameAggregation7 = nameof(TimeFrameAggregation7);
        internal const string TimeFrameAggregation8 = nameof(TimeFrameAggregation8);
        internal const string TimeFrameAggregation9 = nameof(TimeFrameAggregation9);
        internal const string TimeFrameAggregation10 = nameof(TimeFrameAggregation10);
        internal const string TimeFrameAggregation11 = nameof(TimeFrameAggregation11);
        internal const string TimeFrameAggregation12 = nameof(TimeFrameAggregation12);
        internal const string TimeFrameAggregation13 = nameof(TimeFrameAggregation13);
        internal const string TimeFrameAggregation14 = nameof(TimeFrameAggregation14);
        /// <summary>
        /// This is the last of the range. Nothing here derives the list or its count, so every
        /// further aggregation needs its own constant.
        /// </summary>
        internal const string TimeFrameAggregation15 = nameof(TimeFrameAggregation15);
    }
}
