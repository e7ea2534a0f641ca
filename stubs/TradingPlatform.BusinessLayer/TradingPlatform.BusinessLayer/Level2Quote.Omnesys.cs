// Stand-in for the trading platform's API: a book level's order count, queue priority and implied size.
namespace TradingPlatform.BusinessLayer
{
    public partial class Level2Quote
    {
        public int NumberOrders { get; set; }
        public long Priority { get; set; }
        public double ImpliedSize { get; set; }
    }
}
