// Stand-in for the broker's R|API: the string values that its requests and replies carry.
namespace com.omnesys.rapi
{
    public static class Constants
    {
        public const string DEFAULT_ENVIRONMENT_KEY = "default";
        public const string ACCOUNT_STATUS_ACTIVE = "active";
        public const string REMOVE_ACCOUNT_FROM_USER = "remove account from user";

        public const string BUY_SELL_TYPE_BUY = "B";
        public const string BUY_SELL_TYPE_SELL = "S";

        public const string ORDER_TYPE_MARKET = "MKT";
        public const string ORDER_TYPE_LIMIT = "LMT";
        public const string ORDER_TYPE_STOP_MARKET = "STP MKT";
        public const string ORDER_TYPE_STOP_LIMIT = "STP LMT";
        public const string ORDER_TYPE_MKT_IF_TOUCHED = "MKT IF TOUCHED";
        public const string ORDER_TYPE_LMT_IF_TOUCHED = "LMT IF TOUCHED";
        public const string ORDER_TYPE_EXTERNAL = "EXTERNAL";

        public const string ORDER_DURATION_DAY = "DAY";
        public const string ORDER_DURATION_GTC = "GTC";
        public const string ORDER_DURATION_IOC = "IOC";
        public const string ORDER_DURATION_FOK = "FOK";

        public const string ORDER_ENTRY_TYPE_AUTO = "A";
        public const string ORDER_OPERATION_TYPE_FCA = "FCA";
        public const string ORDER_OPERATION_TYPE_FOCCA = "FOCCA";

        public const string BRACKET_TYPE_STOP_ONLY = "STOP ONLY";
        public const string BRACKET_TYPE_TARGET_ONLY = "TARGET ONLY";
        public const string BRACKET_TYPE_TARGET_AND_STOP = "TARGET AND STOP";

        public const int PRICE_ID_TRADE = 1;
        public const int PRICE_ID_BEST_BID = 2;
        public const int PRICE_ID_BEST_ASK = 3;

        public const string REPORT_TYPE_FILL = "fill";
        public const string REPORT_TYPE_SOD = "sod";
        public const string REPORT_TYPE_SOD_MODIFY = "sod modify";

        public const string COMPLETION_REASON_FILL = "F";
        public const string COMPLETION_REASON_CANCEL = "C";
        public const string COMPLETION_REASON_REJECT = "R";
        public const string COMPLETION_REASON_FAILURE = "X";
        public const string COMPLETION_REASON_PFBC = "P";

        public const string LINE_STATUS_OPEN_PENDING = "open pending";
        public const string LINE_STATUS_ORDER_RECEIVED = "order received";
        public const string LINE_STATUS_ORDER_SENT_TO_EXCH = "order sent to exch";
        public const string LINE_STATUS_ORDER_RCVD_BY_EXCH_GWAY = "order rcvd by exch gway";
        public const string LINE_STATUS_OPEN = "open";
        public const string LINE_STATUS_PARTIAL = "partial";
        public const string LINE_STATUS_TRIGGER_PENDING = "trigger pending";
        public const string LINE_STATUS_MOD_TRIGGER_PENDING = "mod trigger pending";
        public const string LINE_STATUS_MODIFY_PENDING = "modify pending";
        public const string LINE_STATUS_MODIFY_RECEIVED = "modify received";
        public const string LINE_STATUS_MODIFY_SENT_TO_EXCH = "modify sent to exch";
        public const string LINE_STATUS_MODIFY_RCVD_BY_EXCH_GWAY = "modify rcvd by exch gway";
        public const string LINE_STATUS_MODIFIED = "modified";
        public const string LINE_STATUS_MODIFY_FAILED = "modify failed";
        public const string LINE_STATUS_CANCEL_PENDING = "cancel pending";
        public const string LINE_STATUS_CANCEL_RECEIVED = "cancel received";
        public const string LINE_STATUS_CANCEL_SENT_TO_EXCH = "cancel sent to exch";
        public const string LINE_STATUS_CANCEL_RCVD_BY_EXCH_GWAY = "cancel rcvd by exch gway";
        public const string LINE_STATUS_CANCEL_FAILED = "cancel failed";
        public const string LINE_STATUS_COMPLETE = "complete";

        // Labels that the client's logs name its fields by.
        public const string Context = nameof(Context);
        public const string OrderNum = nameof(OrderNum);
        public const string Account = nameof(Account);
        public const string Symbol = nameof(Symbol);
        public const string Size = nameof(Size);
        public const string Count = nameof(Count);
        public const string BracketReceived = nameof(BracketReceived);
    }
}
