// Stand-in for the trading platform's API: a whole amount of the asset with its currency.
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public partial class Asset
    {
        public string FormatWithCurrency(int value) => value.ToString(CultureInfo.InvariantCulture) + " " + this.Name;
    }
}
