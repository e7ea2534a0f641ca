// Stand-in for the trading platform's API: an extra field's own formatting (its text) and the asset its amount is in.
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItem
    {
        public IFormattingDescription FormattingDescription { get; set; }
        public string CustomAssetID { get; set; }
    }
}
