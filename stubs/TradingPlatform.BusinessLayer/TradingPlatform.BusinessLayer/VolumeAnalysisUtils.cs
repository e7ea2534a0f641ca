// Stand-in for the trading platform's API: the volume analysis fields that an item has (the best ask/bid, total and
// delta extras aside) and their names as the user sees them.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static IEnumerable<VolumeAnalysisField> VolumeAnalysisResultItemFieldTypes(bool showBestAsk, bool showBestBid, bool showTotal, bool showDelta)
        {
            var item = new VolumeAnalysisItem();
            foreach (VolumeAnalysisField field in System.Enum.GetValues(typeof(VolumeAnalysisField)))
                if (!double.IsNaN(item.GetValue(field)))
                    yield return field;
        }

        public static string GetLocalized(VolumeAnalysisField field, SymbolVolumeType volumeType) => loc._(field.ToString());
    }
}
