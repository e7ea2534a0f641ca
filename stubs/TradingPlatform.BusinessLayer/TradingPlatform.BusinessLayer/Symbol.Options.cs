// Stand-in for the trading platform's API: what an option symbol says about its contract.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double StrikePrice { get; private set; } = double.NaN;
        public OptionType OptionType { get; private set; }
        public string UnderlierId { get; private set; }

        // The symbol of the same connection that the option is written on.
        public Symbol Underlier => string.IsNullOrEmpty(this.UnderlierId) ? null : Core.Instance.FindSymbol(this.Connection, this.UnderlierId);
    }
}
