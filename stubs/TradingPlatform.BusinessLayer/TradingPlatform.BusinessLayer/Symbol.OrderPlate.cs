// Stand-in for the trading platform's API: the distance of a price from an open price in points (price units, with the
// symbol's precision), positive when it is in the side's favour.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public string GetFormattedPoints(Side side, double price, double openPrice) =>
            this.FormatPrice((side == Side.Buy ? 1 : -1) * (price - openPrice));
    }
}
