// Stand-in for the trading platform's API: the volume analysis fields by group (volumes, trades, deltas), a group kept to
// the fields that a volume analysis item holds, and the fields that the user picks from, by their localized names.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static List<VolumeAnalysisField> VolumeGroup { get; } = FieldsOf(VolumeAnalysisResultItemFieldTypeGroup.Volume);

        public static List<VolumeAnalysisField> TradeGroup { get; } = FieldsOf(VolumeAnalysisResultItemFieldTypeGroup.Trade);

        public static List<VolumeAnalysisField> DeltaGroup { get; } = FieldsOf(VolumeAnalysisResultItemFieldTypeGroup.Delta);

        private static List<VolumeAnalysisField> FieldsOf(VolumeAnalysisResultItemFieldTypeGroup group) =>
            System.Enum.GetValues(typeof(VolumeAnalysisField)).Cast<VolumeAnalysisField>().Where(f => f != VolumeAnalysisField.Undefined && GetGroup(f) == group).ToList();

        /// <summary>Drops from the group the fields that a volume analysis item doesn't hold.</summary>
        public static void CorrectVAFields(List<VolumeAnalysisField> group)
        {
            var item = new VolumeAnalysisItem();
            group.RemoveAll(field => double.IsNaN(item.GetValue(field)));
        }

        /// <summary>The fields to pick from (with the best ask/bid and total extras when asked), by their localized names.</summary>
        public static List<SelectItem> GetLocalizedVAFieldTypes(SymbolVolumeType volumeType, bool showBestAskBid = true, bool showTotal = true, bool useDateTime = false) =>
            VolumeAnalysisResultItemFieldTypes(showBestAskBid, showBestAskBid, showTotal, true).Select(field => new SelectItem(GetLocalized(field, volumeType), (int)field)).ToList();
    }
}
