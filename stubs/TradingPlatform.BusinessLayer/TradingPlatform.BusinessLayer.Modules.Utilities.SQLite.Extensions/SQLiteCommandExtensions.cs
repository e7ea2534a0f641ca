// Stand-in for the trading platform's API: command helpers of the local storages.
using System.Data.SQLite;

namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions
{
    public static partial class SQLiteCommandExtensions
    {
        public static SQLiteCommand WithTransaction(this SQLiteCommand command, SQLiteTransaction transaction)
        {
            command.Transaction = transaction;
            return command;
        }
    }
}
