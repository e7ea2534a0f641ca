using System;
using TradingPlatform.BusinessLayer;

namespace HistoricalSymbolsManagerScreenPlugin
{
    /// <summary>
    /// The row's cells, in the order of its columns: the history stored (its aggregation), the first and the last time of
    /// its range, and its items' count once loaded (empty until then).
    /// </summary>
    internal sealed partial class HistoryDescriptionItem
    {
        public override (object, string) GetCellValue(int columnIndex, bool requireFormattedValue = true) => columnIndex switch
        {
            0 => (this.Aggregation, this.Aggregation?.ToString()),
            1 => (this.Interval.From, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.Interval.From).ToString()),
            2 => (this.Interval.To, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.Interval.To).ToString()),
            3 => (this.itemsCount, this.itemsCount?.ToString()),
            _ => (null, null),
        };
    }
}
