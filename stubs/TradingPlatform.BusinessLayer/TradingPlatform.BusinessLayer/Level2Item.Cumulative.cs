// Stand-in for the trading platform's API: the running size of a book side up to a level, and the level's share of
// its row (its size against the other side's level at the same depth, in percent).
namespace TradingPlatform.BusinessLayer
{
    public partial class Level2Item
    {
        public double Cumulative { get; set; }
        public double ImbalancePercent { get; set; }
    }
}
