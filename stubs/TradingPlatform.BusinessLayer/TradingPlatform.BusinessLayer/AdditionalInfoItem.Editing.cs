// Stand-in for the trading platform's API: how the user edits an extra field (none for the connection's own fields).
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItem
    {
        public EditingInfo EditingInfo { get; set; }
    }
}
