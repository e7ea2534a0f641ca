// The positions context menu's texts, confirmation setting names and rule names: each constant gives its own name (the
// texts are localization keys), except the separators, which are what their names say.
namespace OrdersPanel.Common
{
    /// <summary>
    /// The constants are public but the class is internal, so only this assembly sees them. All but
    /// DELIMITER and QUESTION_SUFFIX take their identifier as value through nameof, so ALL_LONG
    /// holds "ALL_LONG". Being const, each can be used in a switch case or an attribute argument.
    /// </summary>
    internal static class OrdersPanelStrings
    {
        public const string ALL = nameof(ALL);
        public const string ALL_ACCOUNT = nameof(ALL_ACCOUNT);
        public const string ALL_BROKER = nameof(ALL_BROKER);
        public const string ALL_FOR_ACCOUNT = nameof(ALL_FOR_ACCOUNT);
        public const string ALL_FOR_SYMBOL = nameof(ALL_FOR_SYMBOL);
        public const string ALL_LONG = nameof(ALL_LONG);
        public const string ALL_ORDERS = nameof(ALL_ORDERS);
        public const string ALL_SAME_INSTRUMENT = nameof(ALL_SAME_INSTRUMENT);
        public const string ALL_SHORT = nameof(ALL_SHORT);
        /// <summary>
        /// The _PREFIX and _SUFFIX names hold only their identifiers, not fragments of wording, so
        /// CANCEL_ALL_PREFIX is the text "CANCEL_ALL_PREFIX".
        /// </summary>
        public const string CANCEL_ALL_PREFIX = nameof(CANCEL_ALL_PREFIX);
        public const string CANCEL_CONFIRMATION = nameof(CANCEL_CONFIRMATION);
        public const string CANCEL_ORDERS = nameof(CANCEL_ORDERS);
        public const string CANCEL_POSITION_ORDERS_PREFIX = nameof(CANCEL_POSITION_ORDERS_PREFIX);
        public const string CLOSE_ALL_PREFIX = nameof(CLOSE_ALL_PREFIX);
        public const string CLOSE_BY_ORDER = nameof(CLOSE_BY_ORDER);
        public const string CLOSE_CONFIRMATION = nameof(CLOSE_CONFIRMATION);
        public const string CLOSE_POSITIONS = nameof(CLOSE_POSITIONS);
        public const string CONFIRM_SUFFIX = nameof(CONFIRM_SUFFIX);
        /// <summary>
        /// DELIMITER is two characters, a comma and then a space, so joining ALL_LONG and ALL_SHORT
        /// with it gives "ALL_LONG, ALL_SHORT".
        /// </summary>
        public const string DELIMITER = ", ";
        public const string EDIT_POSITION = nameof(EDIT_POSITION);
        public const string FOR_SL = nameof(FOR_SL);
        public const string FOR_SL_PRICE = nameof(FOR_SL_PRICE);
        public const string FOR_TP = nameof(FOR_TP);
        public const string FOR_TRAILING_OFFSET = nameof(FOR_TRAILING_OFFSET);
        public const string FOR_TRS = nameof(FOR_TRS);
        public const string MODIFY_TRADE = nameof(MODIFY_TRADE);
        public const string NO_TP = nameof(NO_TP);
        public const string ON_ACCOUNT = nameof(ON_ACCOUNT);
        public const string OPEN_TRADE = nameof(OPEN_TRADE);
        public const string ORDERS_FOR_ACCOUNT = nameof(ORDERS_FOR_ACCOUNT);
        public const string ORDERS_FOR_SYMBOL = nameof(ORDERS_FOR_SYMBOL);
        public const string ORDER_POSITION_MODIFICATION = nameof(ORDER_POSITION_MODIFICATION);
        /// <summary>
        /// POSITION is a prefix of POSITIONS, POSITION_MARKER, POSITION_NUMBER and
        /// POSITION_PROPERTIES, so StartsWith("POSITION") matches all five; only equality picks out
        /// one.
        /// </summary>
        public const string POSITION = nameof(POSITION);
        public const string POSITIONS = nameof(POSITIONS);
        public const string POSITION_MARKER = nameof(POSITION_MARKER);
        public const string POSITION_NUMBER = nameof(POSITION_NUMBER);
        public const string POSITION_PROPERTIES = nameof(POSITION_PROPERTIES);
        public const string PROMPT = nameof(PROMPT);
        public const string PROPERTIES = nameof(PROPERTIES);
        /// <summary>
        /// QUESTION_SUFFIX is the literal one-character string "?", not a name, so appending it to
        /// PROMPT gives "PROMPT?".
        /// </summary>
        public const string QUESTION_SUFFIX = "?";
        public const string REMOVE = nameof(REMOVE);
        public const string REMOVE_SL_SUFFIX = nameof(REMOVE_SL_SUFFIX);
        public const string SELECTED = nameof(SELECTED);
        public const string SELECTED_POSITIONS = nameof(SELECTED_POSITIONS);
        public const string STOP_LOSS_TAKE_PROFIT = nameof(STOP_LOSS_TAKE_PROFIT);
        /// <summary>
        /// TRAILING_OFFSET_SUFFIX, like REMOVE_SL_SUFFIX and CONFIRM_SUFFIX, holds its own name; of
        /// the suffixes here, only QUESTION_SUFFIX is literal text.
        /// </summary>
        public const string TRAILING_OFFSET_SUFFIX = nameof(TRAILING_OFFSET_SUFFIX);
    }
}
