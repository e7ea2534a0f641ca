// Stand-in for the broker's R|API: its enumerations.
using System;

namespace com.omnesys.rapi
{
    public enum AlertType { LoginComplete, LoginFailed, ConnectionOpened, ConnectionBroken, ConnectionClosed, ServiceError, ForcedLogout, QuietHeartbeat, ShutdownSignal }

    public enum ConnectionId { MarketData, TradingSystem, PnL, History }

    public enum CallbackType { Undefined, Image, Update, Replay }

    public enum BarType { Tick, Range, Volume, Second, Minute, Daily, Weekly }

    public enum CmpOperator { NONE = 0, UNDEFINED = 1, CMP_OP_LTE = 2, CMP_OP_GTE = 3, CMP_OP_LT = 4, CMP_OP_GT = 5 }

    public enum DboUpdateType { Undefined, Image, New, Edit, Modify, Delete }

    [Flags]
    public enum SubscriptionFlags
    {
        None = 0,
        Prints = 1,
        Quotes = 2,
        Best = 4,
        Settlement = 8,
        kSubscribeQuote = 16,
        kSubscribeOrderBook = 32,
        kSubscribeAggregatedQuote = 64,
        All = 0xFFFF
    }
}
