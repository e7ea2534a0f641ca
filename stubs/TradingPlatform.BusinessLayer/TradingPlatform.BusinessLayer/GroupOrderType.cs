// Stand-in for the trading platform's API: how the orders of a group placed together relate.
namespace TradingPlatform.BusinessLayer
{
    public enum GroupOrderType
    {
        ChainedOrder,
        OneCancelsOther,
        /// <summary>Orders placed together, each on its own.</summary>
        Independent,
        OCO = OneCancelsOther,
    }
}
