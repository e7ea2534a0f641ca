// Stand-in for the trading platform's API: schema and command helpers of the local storages.
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions
{
    /// <summary>
    /// Builds the commands that the storages run; table and column names come from the storages' own
    /// constants, values go in as parameters. The schema version is SQLite's user_version (0 for a new file).
    /// </summary>
    public static partial class SQLiteConnectionExtensions
    {
        public static int GetVersion(this SQLiteConnection connection)
        {
            using var command = connection.CreateCommand("PRAGMA user_version");
            return System.Convert.ToInt32(command.ExecuteScalar());
        }

        public static void SetVersion(this SQLiteConnection connection, SQLiteTransaction transaction, int version)
        {
            // A PRAGMA takes no parameters; the version is an int.
            using var command = connection.CreateCommand($"PRAGMA user_version = {version:D}").WithTransaction(transaction);
            command.ExecuteNonQuery();
        }

        public static SQLiteCommand CreateCommand(this SQLiteConnection connection, string commandText) => new SQLiteCommand(commandText, connection);

        /// <summary>An INSERT of rows × columns positional parameters: pattern followed by "(?,..),(?,..)".</summary>
        public static SQLiteCommand CreateCommandN(this SQLiteConnection connection, int rows, int columns, string pattern)
        {
            string row = "(" + string.Join(",", Enumerable.Repeat("?", columns)) + ")";
            var command = connection.CreateCommand(pattern + string.Join(",", Enumerable.Repeat(row, rows)));
            for (int i = 0; i < rows * columns; i++)
                command.Parameters.Add(new SQLiteParameter());
            return command;
        }

        public static SQLiteCommand CreateTable(this SQLiteConnection connection, string tableName, IDictionary<string, string> columns,
            SQLiteForeignKey foreignKey = null, string primaryKeyClause = null)
        {
            var clauses = new List<string>();
            if (primaryKeyClause != null)
                clauses.Add(primaryKeyClause);
            clauses.AddRange(columns.Select(c => $"\"{c.Key}\" {c.Value}"));
            if (foreignKey != null)
                clauses.Add(foreignKey.ToString());
            return connection.CreateCommand($"CREATE TABLE IF NOT EXISTS \"{tableName}\" ({string.Join(", ", clauses)})");
        }

        public static SQLiteCommand CreateIndex(this SQLiteConnection connection, string indexName, string tableName, params string[] columns) =>
            connection.CreateCommand($"CREATE INDEX IF NOT EXISTS \"{indexName}\" ON \"{tableName}\" ({string.Join(", ", columns.Select(c => $"\"{c}\""))})");

        public static SQLiteCommand AddTableColumn(this SQLiteConnection connection, string tableName, string columnName, string columnType) =>
            connection.CreateCommand($"ALTER TABLE \"{tableName}\" ADD COLUMN \"{columnName}\" {columnType}");

        public static SQLiteCommand DropTableIfExists(this SQLiteConnection connection, string tableName) =>
            connection.CreateCommand($"DROP TABLE IF EXISTS \"{tableName}\"");
    }
}
