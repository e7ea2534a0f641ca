// Stand-in for the trading platform's API: how an account's extra field is written (its own formatting, or the asset
// its amount is in).
namespace TradingPlatform.BusinessLayer
{
    public partial class AdditionalInfoItem
    {
        public IFormattingDescription FormattingDescription { get; set; }

        public string CustomAssetID { get; set; }
    }
}
