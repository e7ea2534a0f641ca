// Stand-in for the trading platform's API: what happened to an object the platform keeps.
namespace TradingPlatform.BusinessLayer
{
    public enum EntityLifecycle
    {
        Added,
        Updated,
        Deleted
    }
}
