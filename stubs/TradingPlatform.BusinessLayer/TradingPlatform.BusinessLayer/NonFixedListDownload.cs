// Stand-in for the trading platform's API: whether a symbol that the connection's list lacks is asked of its vendor.
namespace TradingPlatform.BusinessLayer
{
    public enum NonFixedListDownload
    {
        Download = 1,
    }
}
