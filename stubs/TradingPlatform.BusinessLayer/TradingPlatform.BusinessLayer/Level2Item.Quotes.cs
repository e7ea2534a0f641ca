// Stand-in for the trading platform's API: how many quotes of the book make an aggregated level.
namespace TradingPlatform.BusinessLayer
{
    public partial class Level2Item
    {
        public int Quotes { get; set; }
    }
}
