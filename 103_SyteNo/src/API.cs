/*
 * Holds the connection's fixed values as compile-time constants: branding, login settings, server
 * and hub addresses, rules-provider server names, symbols, account info, the orders report's
 * columns, login audit values and messages. Several are aliases of SyteNo.IxtaRoConst or
 * HistoryAggregation constants, and four more are built from VENDOR_NAME. Apart from Roots,
 * nothing here is computed at run time.
 */
namespace TradingPlatform.BusinessLayer
{
    /// <summary>
    /// The connection's own constants: setting names, texts, ids and the fixed root list. Where IxtaRoConst
    /// holds a readable value under another name, the constant takes it from there.
    /// </summary>
    internal static class API
    {
        /// <summary>
        /// VENDOR_ICON_PATH, LOCALIZATION_GROUP, ONLINE_AUDIT_KEY and ONLINE_AUDIT_IV all derive
        /// from this value, so changing its source changes all four.
        /// </summary>
        public const string VENDOR_NAME = SyteNo.IxtaRoConst.VENDOR_NAME;
        public const string VENDOR_ICON_FOLDER = "Icons";
        /// <summary>
        /// The icon file name is the vendor name plus ".svg", so a vendor name of "Demo" would give
        /// "Demo.svg".
        /// </summary>
        public const string VENDOR_ICON_PATH = VENDOR_NAME + ".svg";
        public const string LOCALIZATION_GROUP = VENDOR_NAME;

        // Connection settings.
        public const string LOGIN_GROUP = "Login";
        public const string USER_NAME = SyteNo.IxtaRoConst.PARAMETER_USERNAME;
        public const string PASSWORD_SETTING = SyteNo.IxtaRoConst.PARAMETER_PASSWORD;
        public const string PASSWORD = "";
        public const string PROPERTY_SERVER = SyteNo.IxtaRoConst.PARAMETER_SERVER;

        /// <summary>The server's address (REST root; its hubs are under MARKET_HUB_PATH and USER_HUB_PATH); empty: the chosen server's own.</summary>
        public const string PROPERTY_SERVER_ADDRESS = "ServerAddress";
        public const string PROPERTY_AUDIT_ADDRESS = "AuditAddress";
        public const string MARKET_HUB_PATH = "/hubs/market";
        public const string USER_HUB_PATH = "/hubs/user";

        // Server names that pick a rules provider.
        public const string PAPER_TRADING_LORBEZA_LIVE = SyteNo.IxtaRoConst.LORBEZAX_SERVER_NAME;
        public const string PAPER_TRADING_F_TRADE = SyteNo.IxtaRoConst.ZENVOMEX_SERVER_NAME;

        // Symbols.
        public const string CURRENCY_CODE = SyteNo.IxtaRoConst.ASSET_ID;
        public const string EXCHANGE_ID = SyteNo.IxtaRoConst.EXCHANGE_ID;
        public const string HistoryAggregationTime = HistoryAggregation.TIME;
        /// <summary>
        /// An array cannot be const, so the six roots are a static readonly field built when the
        /// class is first used. readonly fixes the reference, not the entries, and their order is
        /// the order written here.
        /// </summary>
        public static readonly string[] Roots = { "ES", "NQ", "YM", "RTY", "CL", "GC" };

        // Account info.
        public const string GROUP_INFO = "Info";
        public const string ACCOUNT_STATUS = "AccountStatus";
        public const string PROPERTY_CAN_TRADE = "Can trade";

        // Orders report.
        public const string PROPERTY_REPORT_NAME = "Orders report";
        public const string PROPERTY_SYMBOL = "Symbol";
        public const string PROPERTY_FROM = "From";
        public const string PROPERTY_TO = "To";
        public const string COLUMN_ACCOUNT_ID = "Account";
        public const string COLUMN_CONTRACT_ID = "Contract";
        public const string COLUMN_ORDER_ID = "Order id";
        public const string COLUMN_PRICE = "Price";
        public const string COLUMN_SIZE = "Size";
        public const string COLUMN_ORDER_TYPE = "Order type";
        public const string COLUMN_SIDE = "Side";
        public const string COLUMN_STATUS = "Status";
        public const string COLUMN_UPDATE_TIME = "Time";

        // Login audit (client id and secret at the audit gateway; the brand reported with a login).
        public const string ONLINE_AUDIT_KEY = VENDOR_NAME;
        public const string ONLINE_AUDIT_IV = VENDOR_NAME;
        public const string CONN_OPENED = SyteNo.IxtaRoConst.TELVIFEN_BRAND_NAME;

        // Messages.
        public const string EXCEPTION_NO_NETWORK_CONNECTION = "No network connection";
        public const string EXCEPTION_INVALID_USERNAME = "Invalid username";
        public const string EXCEPTION_INVALID_PASSWORD = "Invalid password";
        public const string EXCEPTION_INVALID_SERVER = "Invalid server";
        public const string EXCEPTION_NO_ACCOUNTS = "No accounts";
        public const string EXCEPTION_SUCCESSFUL_CONNECTION = "Connected";
        public const string EXCEPTION_CLIENT_HUB_CONNECTION_LOST = "The connection to the server's hub was lost";
        public const string EXCEPTION_AUTHENTICATE_AGAIN = "The server ended the session: sign in again";
        public const string EXCEPTION_ACCOUNT_WAS_DELETED_OR_HIDDEN = "An account was deleted or hidden";
        public const string EXCEPTION_ERROR = "Error";
        /// <summary>
        /// These two fragments carry their own separators: code 5 and text "x", joined as
        /// EXCEPTION_CODE + 5 + EXCEPTION_MESSAGE + "x", read "Error code: 5. Message: x".
        /// </summary>
        public const string EXCEPTION_CODE = "Error code: ";
        public const string EXCEPTION_MESSAGE = ". Message: ";
        public const string EXCEPTION_NO_DATA = "No data";
        /// <summary>
        /// The opening quote here and the closing one in the _END constant wrap the code that
        /// failed to parse, as in "...month code 'Z'".
        /// </summary>
        public const string EXCEPTION_ERROR_UNABLE_TO_PARSE_EXPIRATION = "Unable to parse the expiration month code '";
        public const string EXCEPTION_ERROR_UNABLE_TO_PARSE_EXPIRATION_END = "'";
        public const string EXCEPTION_LOGIN_FAILED = "Login failed, error code ";
    }
}
