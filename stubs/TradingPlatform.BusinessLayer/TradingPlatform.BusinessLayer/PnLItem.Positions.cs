// Stand-in for the trading platform's API: a P/L value as the positions panel shows it, and its share of the position's
// value in percent when its vendor gives it.
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class PnLItem
    {
        public double ValuePercent { get; set; } = double.NaN;

        public string FormatValue() => this.Format();

        public string FormatPercent() => double.IsNaN(this.ValuePercent) ? string.Empty : this.ValuePercent.ToString("0.00", CultureInfo.InvariantCulture) + " %";
    }
}
