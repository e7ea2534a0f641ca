// Stand-in for the trading platform's API: a deal ticket's row made from a key and any value (shown as its text).
namespace TradingPlatform.BusinessLayer
{
    public partial class DealTicketItem
    {
        public DealTicketItem()
        {
        }

        public DealTicketItem(string key, object value, int sortIndex)
        {
            this.Key = key;
            this.FormattedValue = value?.ToString();
            this.SortIndex = sortIndex;
        }
    }
}
