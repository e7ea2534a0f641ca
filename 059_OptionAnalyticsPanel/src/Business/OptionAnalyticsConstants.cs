/*
 * Gathers the option analytics positions panel's string constants. Most hold their own names,
 * three take their values from SR, and two take the short name of a screen type. Being const,
 * every value is fixed at compile time and copied into each use, so these can serve as attribute
 * arguments and case labels.
 */
namespace OptionAnalyticsPanel.Business
{
    /// <summary>
    /// The positions panel's names, texts and control ids (their resource is not in the repo): each gives its own name,
    /// but for the plug-ins that it opens and the parameters that it hands them, which are theirs (the strategy screen's
    /// name and keys, this panel's name).
    /// </summary>
    internal static class OptionAnalyticsConstants
    {
        /// <summary>
        /// nameof on a qualified name yields only its last identifier, so this holds
        /// "OptionAnalyticsStrategyScreen". Renaming that type changes the value, and removing it
        /// makes this line fail to compile.
        /// </summary>
        internal const string BOARD_PLUGIN_NAME = nameof(AdditionalScreens.Strategies.OptionAnalyticsStrategyScreen);
        internal const string DEFAULT_STRATEGY_NAME = nameof(DEFAULT_STRATEGY_NAME);
        internal const string MARKET_GROUP_ID = nameof(MARKET_GROUP_ID);
        internal const string ORDERS_SERIES_GROUP_ID = nameof(ORDERS_SERIES_GROUP_ID);
        /// <summary>
        /// Likewise, this holds just "OptionAnalyticsPositionsPanel", not the AdditionalScreens
        /// path.
        /// </summary>
        internal const string PAPER_POSITIONS_PLUGIN_NAME = nameof(AdditionalScreens.OptionAnalyticsPositionsPanel);
        internal const string PLUGIN_ADD_QUANTITY_CONTEXT_MENU_NAME = nameof(PLUGIN_ADD_QUANTITY_CONTEXT_MENU_NAME);
        internal const string PLUGIN_CONTEXT_MENU_ANALYZE = nameof(PLUGIN_CONTEXT_MENU_ANALYZE);
        internal const string PLUGIN_CONTEXT_MENU_CLOSE_POSITIONS = nameof(PLUGIN_CONTEXT_MENU_CLOSE_POSITIONS);
        internal const string PLUGIN_CONTEXT_MENU_CREATE_CUSTOM_STRATEGY = nameof(PLUGIN_CONTEXT_MENU_CREATE_CUSTOM_STRATEGY);
        internal const string PLUGIN_CONTEXT_MENU_EXCLUDE_FROM_STRATEGY = nameof(PLUGIN_CONTEXT_MENU_EXCLUDE_FROM_STRATEGY);
        internal const string PLUGIN_CONTEXT_MENU_REMOVE_PAPER = nameof(PLUGIN_CONTEXT_MENU_REMOVE_PAPER);
        internal const string PLUGIN_CONTEXT_MENU_REMOVE_STRATEGY = nameof(PLUGIN_CONTEXT_MENU_REMOVE_STRATEGY);
        internal const string PLUGIN_CONTEXT_MENU_UNGROUP_STRATEGY = nameof(PLUGIN_CONTEXT_MENU_UNGROUP_STRATEGY);
        /// <summary>
        /// The three edit names differ only in PLACE, QUANTITY and SIDE.
        /// </summary>
        internal const string PLUGIN_EDIT_PLACE = nameof(PLUGIN_EDIT_PLACE);
        internal const string PLUGIN_EDIT_QUANTITY = nameof(PLUGIN_EDIT_QUANTITY);
        internal const string PLUGIN_EDIT_SIDE = nameof(PLUGIN_EDIT_SIDE);
        internal const string PLUGIN_FOLDER_NAME = nameof(PLUGIN_FOLDER_NAME);
        internal const string PLUGIN_LOCALIZATION_CATEGORY = nameof(PLUGIN_LOCALIZATION_CATEGORY);
        internal const string PLUGIN_LOWER_QUANTITY_CONTEXT_MENU_NAME = nameof(PLUGIN_LOWER_QUANTITY_CONTEXT_MENU_NAME);
        internal const string PLUGIN_MARKET_GROUP_NAME = nameof(PLUGIN_MARKET_GROUP_NAME);
        /// <summary>
        /// These three copy SR's constants, so their values follow SR rather than their own names,
        /// and renaming them here leaves the text unchanged. SR's members must be constants for
        /// this to compile.
        /// </summary>
        internal const string PLUGIN_METADATA_EXPIRATIONS = SR.OptionChainExpirationDates;
        internal const string PLUGIN_METADATA_LOCALIZE_TAG = nameof(PLUGIN_METADATA_LOCALIZE_TAG);
        internal const string PLUGIN_METADATA_NAME = SR.AddOptionStrategyAction;
        internal const string PLUGIN_METADATA_PROMT_TEXT = nameof(PLUGIN_METADATA_PROMT_TEXT);
        internal const string PLUGIN_METADATA_SYMBOL = SR.SymbolParam;
        /// <summary>
        /// PLUGIN_NAME holds "PLUGIN_NAME", which is a different string from PLUGIN_TITLE and from
        /// both plug-in names above.
        /// </summary>
        internal const string PLUGIN_NAME = nameof(PLUGIN_NAME);
        internal const string PLUGIN_NAME_PROMT_WINDOW = nameof(PLUGIN_NAME_PROMT_WINDOW);
        internal const string PLUGIN_OPTIONS_TABLE_SETTINGS = nameof(PLUGIN_OPTIONS_TABLE_SETTINGS);
        internal const string PLUGIN_ORDERS_SERIES_GROUP_NAME = nameof(PLUGIN_ORDERS_SERIES_GROUP_NAME);
        internal const string PLUGIN_PROMT_STRATEGY_NAME = nameof(PLUGIN_PROMT_STRATEGY_NAME);
        internal const string PLUGIN_PROMT_TEXT = nameof(PLUGIN_PROMT_TEXT);
        internal const string PLUGIN_SETTINGS_ABBREVIATE_VOLUMES = nameof(PLUGIN_SETTINGS_ABBREVIATE_VOLUMES);
        internal const string PLUGIN_SETTINGS_DISPLAY_QUANTITY_IN_LOTS = nameof(PLUGIN_SETTINGS_DISPLAY_QUANTITY_IN_LOTS);
        /// <summary>
        /// The buy and sell side names hold different strings, "PLUGIN_SIDE_NAME_BUY" and
        /// "PLUGIN_SIDE_NAME_SELL", so comparing a value with one never matches the other.
        /// </summary>
        internal const string PLUGIN_SIDE_NAME_BUY = nameof(PLUGIN_SIDE_NAME_BUY);
        internal const string PLUGIN_SIDE_NAME_SELL = nameof(PLUGIN_SIDE_NAME_SELL);
        internal const string PLUGIN_TITLE = nameof(PLUGIN_TITLE);
        internal const string PLUGIN_TOOLBAR_ADD_SERIES = nameof(PLUGIN_TOOLBAR_ADD_SERIES);
        internal const string PLUGIN_TOOLBAR_ADD_UNDERLIER = nameof(PLUGIN_TOOLBAR_ADD_UNDERLIER);
        internal const string PLUGIN_TOOLBAR_CLOSE_ALL_POSITIONS = nameof(PLUGIN_TOOLBAR_CLOSE_ALL_POSITIONS);
        internal const string PLUGIN_TOOLBAR_PLACE_ALL = nameof(PLUGIN_TOOLBAR_PLACE_ALL);
        internal const string PLUGIN_TOOLBAR_REMOVE_ALL = nameof(PLUGIN_TOOLBAR_REMOVE_ALL);
        internal const string PLUGIN_TOOLTIP_ADD_UNDERLIER_BUTTON = nameof(PLUGIN_TOOLTIP_ADD_UNDERLIER_BUTTON);
        internal const string PLUGIN_TOOLTIP_CLOSE_ALL_POSITIONS_BUTTON = nameof(PLUGIN_TOOLTIP_CLOSE_ALL_POSITIONS_BUTTON);
        internal const string PLUGIN_TOOLTIP_PLACE_ALL_BUTTON = nameof(PLUGIN_TOOLTIP_PLACE_ALL_BUTTON);
        internal const string PLUGIN_TOOLTIP_REMOVE_ALL_BUTTON = nameof(PLUGIN_TOOLTIP_REMOVE_ALL_BUTTON);
        /// <summary>
        /// These two values differ only in TABLE and TOOLBAR.
        /// </summary>
        internal const string POSITIONS_TABLE_CONTROL_NAME = nameof(POSITIONS_TABLE_CONTROL_NAME);
        internal const string POSITIONS_TOOLBAR_CONTROL_NAME = nameof(POSITIONS_TOOLBAR_CONTROL_NAME);
        internal const string PRICE_FORMAT = nameof(PRICE_FORMAT);
        /// <summary>
        /// The glyph is the name text itself, several characters long, not a single symbol.
        /// </summary>
        internal const string REMOVE_POSITION_BUTTON_GLYPH = nameof(REMOVE_POSITION_BUTTON_GLYPH);
        internal const string SETTING_ITEM_COMBOBOX_NAME = nameof(SETTING_ITEM_COMBOBOX_NAME);

        // The option watchlist's texts, setting ids and group key (same: each gives its own name).
        internal const string ID_LockWatchlist = nameof(ID_LockWatchlist);
        /// <summary>
        /// The ID_ and LOC_ prefixes are part of each value, so ID_LockWatchlist holds
        /// "ID_LockWatchlist".
        /// </summary>
        internal const string ID_ShowWatchlistToolbar = nameof(ID_ShowWatchlistToolbar);
        internal const string Instrument = nameof(Instrument);
        internal const string LOC_Analyze = nameof(LOC_Analyze);
        internal const string LOC_Calculation = nameof(LOC_Calculation);
        internal const string LOC_Credit = nameof(LOC_Credit);
        internal const string LOC_Delete_all_row = nameof(LOC_Delete_all_row);
        internal const string LOC_Locked_title = nameof(LOC_Locked_title);
        internal const string LOC_No_data_available_to_display = nameof(LOC_No_data_available_to_display);
        internal const string LOC_Option_watchlist = nameof(LOC_Option_watchlist);
        internal const string LOC_Populate_and_subscribe_row_prices = nameof(LOC_Populate_and_subscribe_row_prices);
        /// <summary>
        /// LOC_STEP_1 holds "LOC_STEP_1". The digit is part of the name, and nothing here counts
        /// steps.
        /// </summary>
        internal const string LOC_STEP_1 = nameof(LOC_STEP_1);
        internal const string LOC_Shift_price_down = nameof(LOC_Shift_price_down);
        internal const string LOC_Shift_price_up = nameof(LOC_Shift_price_up);
        internal const string LOC_Show_watchlist_toolbar = nameof(LOC_Show_watchlist_toolbar);
        internal const string LOC_Subscribe = nameof(LOC_Subscribe);
        internal const string LOC_Subscribe_leg_prices = nameof(LOC_Subscribe_leg_prices);
        internal const string LOC_Subscribing = nameof(LOC_Subscribing);
        internal const string LOC_Subscription = nameof(LOC_Subscription);
        /// <summary>
        /// This is the longest value here: the whole identifier, underscores included, is the text.
        /// </summary>
        internal const string LOC_To_load_contract_data_this_windows_need_to_receive_updated_market_data = nameof(LOC_To_load_contract_data_this_windows_need_to_receive_updated_market_data);
        internal const string LOC_Unlocked_title = nameof(LOC_Unlocked_title);
        /// <summary>
        /// This constant and temp.strategy both hold "strategy", so the two cannot be told apart by
        /// value.
        /// </summary>
        internal const string strategy = nameof(strategy);

        /// <summary>
        /// This class is nested, so its members are reached as OptionAnalyticsConstants.temp.empty
        /// and OptionAnalyticsConstants.temp.strategy.
        /// </summary>
        internal static class temp
        {
            /// <summary>
            /// Holds the five-letter word "empty", so string.IsNullOrEmpty on it returns false.
            /// </summary>
            internal const string empty = nameof(empty);
            /// <summary>
            /// Inside temp, nameof(strategy) names this member, yet its text is the same as the
            /// outer strategy's.
            /// </summary>
            internal const string strategy = nameof(strategy);
        }
    }
}
