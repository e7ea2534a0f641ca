// Stand-in for the trading platform's API: an amount in this asset, with the asset's decimals and its name.
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class Asset
    {
        public string FormatPriceWithCurrency(double value, bool showCurrency = true)
        {
            string text = value.ToString("N" + this.Precision, CultureInfo.InvariantCulture);
            return showCurrency ? text + " " + this.Name : text;
        }
    }
}
