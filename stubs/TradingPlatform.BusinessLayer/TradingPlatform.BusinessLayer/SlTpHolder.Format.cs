// Stand-in for the trading platform's API: a stop loss's or take profit's price as text (an offset in ticks, or a price
// in the symbol's format).
namespace TradingPlatform.BusinessLayer
{
    public partial class SlTpHolder
    {
        public string Format(Symbol symbol) => symbol == null
            ? this.Price.ToString(System.Globalization.CultureInfo.InvariantCulture)
            : this.PriceMeasurement == PriceMeasurement.Offset ? symbol.FormatOffset(this.Price) : symbol.FormatPrice(this.Price);
    }
}
