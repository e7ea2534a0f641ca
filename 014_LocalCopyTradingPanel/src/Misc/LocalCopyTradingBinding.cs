/*
 * Collects string keys that name bindable properties and commands. The keys are grouped by
 * quantity mode, activation, order entry, logs, symbol mapping and status text.
 */
namespace LocalCopyTradingPanel.Misc
{
    public static class LocalCopyTradingBinding
    {
        /// <summary>
        /// Each value is a const, so it is compiled into every assembly that uses it, and changing
        /// a string requires those assemblies to be rebuilt.
        /// </summary>
        public const string QUANTITY_MODE = "quantityMode";

        public const string SET_ACTIVE_COMMAND = "isActiveCommand";
        public const string OPEN_OE_COMMAND = "openOeCommand";

        public const string SHOW_LOGS = "showLogs";
        public const string LOGS = "logs";
        public const string LOGS_RANGE = "logsRange";
        public const string ALLOWED_LOGS_RANGES = "allowedLogsRanges";
        public const string SET_CUSTOM_FROM_COMMAND = "setCustomFromCommand";
        public const string SET_CUSTOM_TO_COMMAND = "setCustomToCommand";
        public const string LOAD_LOGS_CUSTOM_RANGE_COMMAND = "loadLogsCustomRangeCommand";
        public const string CLEAR_LOGS_COMMAND = "clearLogsCommand";

        public const string OPEN_SYMBOLS_MAPPING_SCREEN_COMMAND = "openSymbolsMappingScreenCommand";
        public const string PARENT_SYMBOL = "parentSymbol";
        public const string CHILD_SYMBOL = "childSymbol";
        public const string MAPS = "maps";
        public const string DEPENDENCY_MAPS = "dependencyMaps";

        public const string MAPS_BUTTON_TEXT = "mapsButtonText";
        public const string BOT_NAME_ERROR = "botNameError";
        public const string IS_NOT_FOUND_VISIBLE = "isNotFoundVisible";
    }
}
