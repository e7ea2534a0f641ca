// Stand-in for the trading platform's API: a volume written as the user's settings ask (abbreviated as 1.5K, or in lots
// of the symbol).
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeFormattingDescription : FormattingDescription<double>
    {
        public VolumeFormattingDescription(double value, Symbol symbol = null) : base(value) => this.Symbol = symbol;

        public Symbol Symbol { get; }
        public bool AbbreviateVolumes { get; set; }
        public bool DisplayQuantityInLots { get; set; }

        public override string GetFormattedData()
        {
            double value = this.DisplayQuantityInLots && this.Symbol != null && this.Symbol.LotSize > 0 ? this.Value / this.Symbol.LotSize : this.Value;
            if (!this.AbbreviateVolumes)
                return value.ToString("0.########", CultureInfo.InvariantCulture);
            foreach (var (size, suffix) in new[] { (1e9, "B"), (1e6, "M"), (1e3, "K") })
                if (System.Math.Abs(value) >= size)
                    return (value / size).ToString("0.##", CultureInfo.InvariantCulture) + suffix;
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
