/*
 * Builds a VolumeAnalysisItem from nine consecutive columns of a query row, starting at
 * startIndex, in the same order that FillCommand writes parameters.
 */
using System.Data.Common;

using TradingPlatform.BusinessLayer;

namespace SQLiteVolumeAnalysisLocalStorage.Extensions
{
    public static class DbDataRecordExtensions
    {
        public static VolumeAnalysisItem ToVolumeAnalysisItem(this DbDataRecord record, int startIndex) =>
            new VolumeAnalysisItem
            {
                Trades = (int)record.GetInt64(startIndex++),
                BuyTrades = (int)record.GetInt64(startIndex++),
                SellTrades = (int)record.GetInt64(startIndex++),
                Volume = record.GetDouble(startIndex++),
                BuyVolume = record.GetDouble(startIndex++),
                SellVolume = record.GetDouble(startIndex++),
                MaxOneTradeVolume = record.GetDouble(startIndex++),
                MinDelta = record.IsDBNull(startIndex) ? 0.0 : record.GetDouble(startIndex++),
                MaxDelta = record.IsDBNull(startIndex) ? 0.0 : record.GetDouble(startIndex++),
            };
    }
}
