// Stand-in for the trading platform's API: how far a business object (e.g. a symbol) is loaded.
namespace TradingPlatform.BusinessLayer
{
    public enum BusinessObjectState
    {
        Partially,
        Fully,
    }
}
