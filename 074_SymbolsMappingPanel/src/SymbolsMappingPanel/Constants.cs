/*
 * Compile-time string constants, each set through nameof to its own identifier, so CATEGORY holds
 * "CATEGORY" and MAP_CURR holds "MAP_CURR". As consts they are copied into every use when the code
 * compiles, and they can serve in switch cases and attribute arguments.
 */
namespace SymbolsMappingPanel
{
    /// <summary>
    /// The element ids of the two screens' templates and their localization category (missing from the folder; each
    /// is its own name).
    /// </summary>
    internal static class Constants
    {
        internal const string CATEGORY = nameof(CATEGORY);
        internal const string CLOSE = nameof(CLOSE);
        internal const string CONNECTION = nameof(CONNECTION);
        /// <summary>
        /// CURR_MAP_LABEL and MAP_CURR share words but differ in text, since each is its whole
        /// identifier with the underscores kept, so neither can stand in for the other.
        /// </summary>
        internal const string CURR_MAP_LABEL = nameof(CURR_MAP_LABEL);
        internal const string DAY_HISTORY_INSTRUMENT = nameof(DAY_HISTORY_INSTRUMENT);
        internal const string DIFFERENT_INSTRUMENTS = nameof(DIFFERENT_INSTRUMENTS);
        internal const string INSTRUMENT = nameof(INSTRUMENT);
        internal const string MAP_CURR = nameof(MAP_CURR);
        internal const string MINUTE_HISTORY_INSTRUMENT = nameof(MINUTE_HISTORY_INSTRUMENT);
        internal const string MODE = nameof(MODE);
        internal const string QUOTES_INSTRUMENT = nameof(QUOTES_INSTRUMENT);
        internal const string QUOTES_TICK_INSTRUMENT = nameof(QUOTES_TICK_INSTRUMENT);
        /// <summary>
        /// SINGLE_INSTRUMENT_MODE is separate from MODE, and its value is the whole identifier, not
        /// MODE with a prefix added.
        /// </summary>
        internal const string SINGLE_INSTRUMENT_MODE = nameof(SINGLE_INSTRUMENT_MODE);
        internal const string SUBMIT = nameof(SUBMIT);
        internal const string SYMBOL = nameof(SYMBOL);
        internal const string SYMBOL_MAP = nameof(SYMBOL_MAP);
        internal const string TICK_HISTORY_INSTRUMENT = nameof(TICK_HISTORY_INSTRUMENT);
        internal const string TRADABLE_INSTRUMENT = nameof(TRADABLE_INSTRUMENT);
        internal const string VOLUME_ANALYSIS_INSTRUMENT = nameof(VOLUME_ANALYSIS_INSTRUMENT);
    }
}
