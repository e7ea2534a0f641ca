// The order placing strategies panel's localization keys and the deal-ticket keys it leaves out of the parameters text:
// each is its own name (the panel's key table is not in the repo); the separators and the time format are what their
// names say.
namespace OrderPlacingStrategiesPanel
{
    internal static class Strings
    {
        public const string CANCEL = nameof(CANCEL);
        public const string CLOSE_BUTTON = nameof(CLOSE_BUTTON);
        public const string COLON = ":";
        public const string DEAL_TICKET_LOCAL_TIME_KEY = nameof(DEAL_TICKET_LOCAL_TIME_KEY);
        public const string DEAL_TICKET_TIF_KEY = nameof(DEAL_TICKET_TIF_KEY);
        public const string DEAL_TICKET_TIME_KEY = nameof(DEAL_TICKET_TIME_KEY);
        public const string DEAL_TICKET_TYPE_KEY = nameof(DEAL_TICKET_TYPE_KEY);
        public const string ORDER_PLACING_STRATEGY_READABLE_INFO = nameof(ORDER_PLACING_STRATEGY_READABLE_INFO);
        public const string PARAMETERS = nameof(PARAMETERS);
        public const string REMOVE = nameof(REMOVE);
        public const string SEMICOLON = ";";
        public const string SHORT_DATE_LONG_TIME_WITH_MS = "yyyy-MM-dd HH:mm:ss.fff";
        public const string TABLE_COLUMN_ACCOUNT = nameof(TABLE_COLUMN_ACCOUNT);
        public const string TABLE_COLUMN_ACTION = nameof(TABLE_COLUMN_ACTION);
        public const string TABLE_COLUMN_CONNECTION = nameof(TABLE_COLUMN_CONNECTION);
        public const string TABLE_COLUMN_CREATION_TIME = nameof(TABLE_COLUMN_CREATION_TIME);
        public const string TABLE_COLUMN_DATETIME = nameof(TABLE_COLUMN_DATETIME);
        public const string TABLE_COLUMN_EVENT = nameof(TABLE_COLUMN_EVENT);
        public const string TABLE_COLUMN_NAME = nameof(TABLE_COLUMN_NAME);
        public const string TABLE_COLUMN_STATE = nameof(TABLE_COLUMN_STATE);
        public const string TABLE_COLUMN_SYMBOL = nameof(TABLE_COLUMN_SYMBOL);
        public const string TABLE_COLUMN_TYPE = nameof(TABLE_COLUMN_TYPE);
    }
}
