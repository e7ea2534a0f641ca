// Stand-in for the trading platform's API: what a trades tape asks of a symbol: how it works out its trades' sides (one
// way for its live quotes and its history alike) and its prices cut short by their first characters.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public DeltaCalculationType GetDeltaCalculationTypeForQuotes() => this.DeltaCalculationType;

        public DeltaCalculationType GetDeltaCalculationTypeForHistory(Period period) => this.DeltaCalculationType;

        /// <summary>The formatted price without its first characters (the digits that rarely change); unchanged when it has no more.</summary>
        public string CutPrice(string formattedPrice, int count) =>
            formattedPrice == null || count <= 0 || count >= formattedPrice.Length ? formattedPrice : formattedPrice.Substring(count);
    }
}
