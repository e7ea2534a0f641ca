// Stand-in for the trading platform's API: one price level of an aggregated book.
namespace TradingPlatform.BusinessLayer
{
    public partial class Level2Item
    {
        public double Price { get; set; }
        public double Size { get; set; }
    }
}
