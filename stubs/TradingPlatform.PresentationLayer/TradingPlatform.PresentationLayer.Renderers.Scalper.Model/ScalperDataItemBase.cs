// Stand-in for the trading platform's API: a row of the scalper's ladder: its price, its side of the book (bid, ask, or
// the spread between them) and what else the price is (best bid or ask, last, day high or low, VWAP, previous
// settlement).
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Model
{
    public partial class ScalperDataItemBase
    {
        public double Price { get; set; }
        public ScalperDataItemType Type { get; set; }
        public ScalperDataItemAdditionalType AdditionalType { get; set; }
    }
}
