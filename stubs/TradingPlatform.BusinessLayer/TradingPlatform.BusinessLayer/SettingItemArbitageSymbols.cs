// Stand-in for the trading platform's API: a setting whose value is an arbitrage symbol list (a List<ArbitrageSymbol>),
// with the maximum trade sizes in the base product and in the quoting currency of its first symbol, and the symbol that
// the last change added, modified or removed.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemArbitageSymbols : SettingItem
    {
        public SettingItemArbitageSymbols(string name, List<ArbitrageSymbol> value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public decimal BaseMaxTradingQuantity { get; set; }

        public decimal QuotingMaxTradingQuantity { get; set; }

        public ArbitrageSymbol FirstArbitrageSymbol { get; set; }

        public ArbitrageSymbol AddedSymbol { get; set; }

        public ArbitrageSymbol ModifiedSymbol { get; set; }

        public ArbitrageSymbol RemovedSymbol { get; set; }
    }
}
