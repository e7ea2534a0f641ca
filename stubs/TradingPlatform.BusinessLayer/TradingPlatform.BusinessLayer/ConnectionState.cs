// Stand-in for the trading platform's API: the state of a connection.

namespace TradingPlatform.BusinessLayer
{
    public enum ConnectionState
    {
        Normal,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
        Fail,
        Verifying,
        Error,
        Success,
        Closed,
        Reconnected,
        Reconnecting,
        ConnectionLost,
        OK,
        OKDelayed,
        Failed = Fail,
    }
}
