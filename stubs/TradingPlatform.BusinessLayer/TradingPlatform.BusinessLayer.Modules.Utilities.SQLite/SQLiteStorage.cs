// Stand-in for the trading platform's API: the base of the local storages kept in one SQLite file each.
using System;
using System.Data.SQLite;

namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite
{
    /// <summary>
    /// Connect remembers the file; each operation opens the file, runs in one transaction that is
    /// committed when it succeeds and rolled back (and logged, then rethrown) when it fails.
    /// </summary>
    public abstract partial class SQLiteStorage
    {
        private string connectionString;

        protected Action<Exception> LogErrorAction { get; set; }

        public virtual void Connect(string filePath)
        {
            this.connectionString = this.CreateBuilder(filePath).ConnectionString;
        }

        protected virtual SQLiteConnectionStringBuilder CreateBuilder(string filePath) => new SQLiteConnectionStringBuilder
        {
            DataSource = filePath,
            Pooling = false,
        };

        protected void ExecuteTransaction(Action<SQLiteConnection, SQLiteTransaction> action)
        {
            using var connection = new SQLiteConnection(this.connectionString);
            connection.Open();
            using var transaction = connection.BeginTransaction();
            try
            {
                action(connection, transaction);
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                this.LogErrorAction?.Invoke(ex);
                throw;
            }
        }
    }
}
