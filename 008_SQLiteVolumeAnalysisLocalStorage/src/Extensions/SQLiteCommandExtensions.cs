/*
 * Copies a VolumeAnalysisItem into nine consecutive command parameters starting at startIndex, in
 * the order that ToVolumeAnalysisItem reads the columns back, so the SQL's parameter order and
 * column order must both match it.
 */
using System.Data.SQLite;

using TradingPlatform.BusinessLayer;

namespace SQLiteVolumeAnalysisLocalStorage.Extensions
{
    internal static class SQLiteCommandExtensions
    {
        internal static void FillCommand(this SQLiteCommand command, VolumeAnalysisItem volumeItem, int startIndex)
        {
            // The command must already hold parameters at startIndex through startIndex + 8, e.g.
            // 2 through 10 when startIndex is 2.
            command.Parameters[startIndex++].Value = volumeItem.Trades;
            command.Parameters[startIndex++].Value = volumeItem.BuyTrades;
            command.Parameters[startIndex++].Value = volumeItem.SellTrades;
            command.Parameters[startIndex++].Value = volumeItem.Volume;
            command.Parameters[startIndex++].Value = volumeItem.BuyVolume;
            command.Parameters[startIndex++].Value = volumeItem.SellVolume;
            command.Parameters[startIndex++].Value = volumeItem.MaxOneTradeVolume;
            command.Parameters[startIndex++].Value = volumeItem.MinDelta;
            command.Parameters[startIndex++].Value = volumeItem.MaxDelta;
        }
    }
}
