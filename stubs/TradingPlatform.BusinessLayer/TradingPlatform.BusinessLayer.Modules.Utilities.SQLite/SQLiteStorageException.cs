// Stand-in for the trading platform's API: the error a local storage raises for what its file doesn't hold.
using System;

namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite
{
    public partial class SQLiteStorageException : Exception
    {
        public SQLiteStorageException(string message)
            : base(message)
        {
        }
    }
}
