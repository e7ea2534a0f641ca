// Stand-in for the trading platform's API: one step of a local storage's schema, run inside the caller's transaction.
using System.Data.SQLite;

namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite
{
    public delegate void MigrationAction(SQLiteConnection connection, SQLiteTransaction transaction);
}
