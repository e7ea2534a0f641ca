// Stand-in for the trading platform's API: how a connection's description came to be: the vendor's own, or one that the
// user added for the vendor (a custom connection).
namespace TradingPlatform.BusinessLayer
{
    public enum ConnectionCreationType
    {
        Default,
        CustomTap,
    }
}
