// Stand-in for the trading platform's API: the volume analysis fields that an item has (the best ask/bid and total
// extras aside; the buy and sell delta columns when asked) and their names as the user sees them.
namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static VolumeAnalysisField[] VolumeAnalysisResultItemFieldTypes(bool showBestAsk, bool showBestBid, bool showTotal, bool showDelta)
        {
            var item = new VolumeAnalysisItem();
            return System.Array.FindAll(System.Enum.GetValues<VolumeAnalysisField>(), field => !double.IsNaN(item.GetValue(field))
                || showDelta && field is VolumeAnalysisField.BuyDelta or VolumeAnalysisField.SellDelta);
        }

        public static string GetLocalized(VolumeAnalysisField field, SymbolVolumeType volumeType) => loc._(field.ToString());
    }
}
