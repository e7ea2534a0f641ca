// Stand-in for the trading platform's API: a value in the asset written with the asset's precision.
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class Asset
    {
        public string FormatPrice(double value) => value.ToString("F" + this.Precision, CultureInfo.InvariantCulture);
    }
}
