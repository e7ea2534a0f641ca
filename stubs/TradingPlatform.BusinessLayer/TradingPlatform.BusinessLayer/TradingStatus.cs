// Stand-in for the trading platform's API: whether the platform can trade (some connection is connected, and the platform is not locked).
namespace TradingPlatform.BusinessLayer
{
    public enum TradingStatus
    {
        Disconnected,
        Connected,
        Allowed = Connected,
        Locked,
        Started = Connected,
    }
}
