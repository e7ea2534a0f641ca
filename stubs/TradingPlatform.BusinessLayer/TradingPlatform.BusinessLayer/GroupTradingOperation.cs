// Stand-in for the trading platform's API: one operation on a group of orders or positions, with the filters that chose
// them.
namespace TradingPlatform.BusinessLayer
{
    public partial class GroupTradingOperation
    {
        public GroupTradingOperationFilters Filters { get; set; }
    }
}
