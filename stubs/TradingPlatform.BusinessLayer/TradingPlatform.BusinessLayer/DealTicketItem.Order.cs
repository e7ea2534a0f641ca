// Stand-in for the trading platform's API: the place of a deal ticket's row.
namespace TradingPlatform.BusinessLayer
{
    public partial class DealTicketItem
    {
        public int SortIndex { get; set; }
    }
}
