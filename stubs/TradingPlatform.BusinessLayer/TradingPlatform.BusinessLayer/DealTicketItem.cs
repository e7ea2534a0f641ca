// Stand-in for the trading platform's API: one key / value row of a deal ticket's details.
namespace TradingPlatform.BusinessLayer
{
    public partial class DealTicketItem
    {
        public string Key { get; set; }

        public string FormattedValue { get; set; }
    }
}
