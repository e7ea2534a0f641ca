// Stand-in for the trading platform's API: how a book's levels are merged into rows.
namespace TradingPlatform.BusinessLayer
{
    public enum AggregateMethod
    {
        /// <summary>One row per price.</summary>
        BySizeByPriceLevel,
        /// <summary>One row per step of the tick size asked for (the prices are rounded to it).</summary>
        BySizeUsingTickSize,
        /// <summary>One row per price (another name of BySizeByPriceLevel).</summary>
        ByPriceLVL = BySizeByPriceLevel,
    }
}
