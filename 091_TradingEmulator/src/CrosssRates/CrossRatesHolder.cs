using System.Collections.Concurrent;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator.CrosssRates
{
    /// <summary>
    /// Keeps the latest mid price of each asset pair that the emulator quotes, so that amounts can
    /// be converted from one asset to another.
    /// </summary>
    public sealed class CrossRatesHolder : IGetCrossPrice
    {
        private readonly ConcurrentDictionary<(string, string), double> rates = new ConcurrentDictionary<(string, string), double>();

        /// <summary>
        /// Takes the quote of a symbol that trades its product against its quoting currency.
        /// </summary>
        internal void Update(MessageSymbol symbol, Quote quote)
        {
            double mid = (quote.Bid + quote.Ask) / 2;
            if (symbol.ProductAssetId != null && symbol.QuotingCurrencyAssetID != null && mid > 0)
                this.rates[(symbol.ProductAssetId, symbol.QuotingCurrencyAssetID)] = mid;
        }

        /// <summary>
        /// How much of cur2 one unit of cur1 is worth; NaN when no quote links them.
        /// </summary>
        public double GetCrossPrice(string cur1, string cur2)
        {
            if (cur1 == cur2)
                return 1;
            if (this.rates.TryGetValue((cur1, cur2), out double rate))
                return rate;
            if (this.rates.TryGetValue((cur2, cur1), out rate))
                return 1 / rate;
            return double.NaN;
        }
    }
}
