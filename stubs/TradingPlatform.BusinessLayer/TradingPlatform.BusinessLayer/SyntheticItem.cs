// Stand-in for the trading platform's API: one leg of a synthetic symbol.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SyntheticItem : ICloneable
    {
        public Symbol Symbol { get; set; }
        public double Coefficient { get; set; } = 1;
        public double TradeRatio { get; set; } = 1;
        public string TradeComment { get; set; }

        public object Clone() => this.MemberwiseClone();
    }
}
