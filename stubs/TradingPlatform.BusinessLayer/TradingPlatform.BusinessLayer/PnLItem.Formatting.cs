// Stand-in for the trading platform's API: a money value as panels show it (with its asset's decimals and name).
using System.Globalization;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class PnLItem
    {
        public string Format()
        {
            var asset = Core.Instance.Connections.Connected.SelectMany(c => c.Assets).FirstOrDefault(a => a.Id == this.AssetID);
            return asset?.FormatPriceWithCurrency(this.Value) ?? this.Value.ToString("N2", CultureInfo.InvariantCulture);
        }
    }
}
