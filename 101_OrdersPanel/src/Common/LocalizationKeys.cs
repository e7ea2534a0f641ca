// The positions hot buttons' texts and tooltips (localization keys): each gives its own name.
namespace OrdersPanel.Common
{
    /// <summary>
    /// The constants are public but the class is internal, so they are reachable only inside this
    /// assembly. Being const, each can serve as a case label, and each value is its identifier, so
    /// CANCEL_ALL holds "CANCEL_ALL".
    /// </summary>
    internal static class LocalizationKeys
    {
        /// <summary>
        /// Actions come in pairs: a text key, and the same key with "_BUTTON_TOOLTIP" appended.
        /// Each tooltip value is exactly the text key followed by that suffix, as CLOSE_LONG and
        /// CLOSE_LONG_BUTTON_TOOLTIP show.
        /// </summary>
        public const string CANCEL_ALL = nameof(CANCEL_ALL);
        public const string CANCEL_ALL_BUTTON_TOOLTIP = nameof(CANCEL_ALL_BUTTON_TOOLTIP);
        public const string CANCEL_SELECTED = nameof(CANCEL_SELECTED);
        public const string CANCEL_SELECTED_BUTTON_TOOLTIP = nameof(CANCEL_SELECTED_BUTTON_TOOLTIP);
        public const string CLOSE_ALL = nameof(CLOSE_ALL);
        public const string CLOSE_ALL_BUTTON_TOOLTIP = nameof(CLOSE_ALL_BUTTON_TOOLTIP);
        public const string CLOSE_LONG = nameof(CLOSE_LONG);
        public const string CLOSE_LONG_BUTTON_TOOLTIP = nameof(CLOSE_LONG_BUTTON_TOOLTIP);
        public const string CLOSE_LOSING = nameof(CLOSE_LOSING);
        public const string CLOSE_LOSING_BUTTON_TOOLTIP = nameof(CLOSE_LOSING_BUTTON_TOOLTIP);
        public const string CLOSE_PROFITABLE = nameof(CLOSE_PROFITABLE);
        public const string CLOSE_PROFITABLE_BUTTON_TOOLTIP = nameof(CLOSE_PROFITABLE_BUTTON_TOOLTIP);
        public const string CLOSE_SELECTED = nameof(CLOSE_SELECTED);
        public const string CLOSE_SELECTED_BUTTON_TOOLTIP = nameof(CLOSE_SELECTED_BUTTON_TOOLTIP);
        public const string CLOSE_SHORT = nameof(CLOSE_SHORT);
        public const string CLOSE_SHORT_BUTTON_TOOLTIP = nameof(CLOSE_SHORT_BUTTON_TOOLTIP);
        public const string REVERSE_SELECTED = nameof(REVERSE_SELECTED);
        public const string REVERSE_SELECTED_BUTTON_TOOLTIP = nameof(REVERSE_SELECTED_BUTTON_TOOLTIP);
        /// <summary>
        /// SHOW_NETPNL keeps the same pairing, so its tooltip key holds
        /// "SHOW_NETPNL_BUTTON_TOOLTIP".
        /// </summary>
        public const string SHOW_NETPNL = nameof(SHOW_NETPNL);
        public const string SHOW_NETPNL_BUTTON_TOOLTIP = nameof(SHOW_NETPNL_BUTTON_TOOLTIP);
    }
}
