/*
 * Keeps a user's trade history in a SQLite file, together with the list of time spans whose trades
 * have been saved. Connect opens the file and, in one transaction, builds or rebuilds the schema
 * through the versioned migration table, then stamps the current version. Load, Save, Delete and
 * GetInfo each run inside their own ExecuteTransaction call. Save and Delete work on a half-open
 * tick range [From, To): they remove the trades in it and then clear and rewrite the whole span
 * table. Times are stored as UTC DateTime ticks in BIGINT columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;

namespace SQLiteUserTradesLocalStorage
{
    /// <summary>
    /// Uses two tables: USER_TRADES holds one row per trade, and REQUEST holds the time spans
    /// reported as stored.
    /// </summary>
    public sealed class SQLiteUserTradesLocalStorage : SQLiteStorage, IUserTradesLocalStorage
    {
        #region Constants

        /// <summary>
        /// Trades table, keyed by the text column trade_id.
        /// </summary>
        private const string TABLE_NAME = "USER_TRADES";
        /// <summary>
        /// Span table; each row is one from/to pair of ticks.
        /// </summary>
        private const string TABLE_REQUEST = "REQUEST";

        /// <summary>
        /// Column names shared by the CREATE, INSERT and SELECT statements. Load reads columns by
        /// position, so its SELECT list order must match the ordinals used in the reader.
        /// </summary>
        private const string TIME = "time";
        private const string TRADE_ID = "trade_id";
        private const string SYMBOL_ID = "symbol_id";
        private const string ACCOUNT_ID = "account_id";
        private const string PRICE = "price";
        private const string QUANTITY = "quantity";
        private const string SIDE = "side";
        private const string POSITION_IMPACT_TYPE = "position_impact_type";
        private const string GROSS_PNL_VALUE = "gross_pnl_value";
        private const string GROSS_PNL_ASSET = "gross_pnl_asset";
        private const string NET_PNL_VALUE = "net_pnl_value";
        private const string NET_PNL_ASSET = "net_pnl_asset";
        private const string FEE_VALUE = "fee_value";
        private const string FEE_ASSET = "fee_asset";
        private const string ORDER_ID = "order_id";
        private const string ORDER_TYPE_ID = "order_type_id";
        private const string POSITION_ID = "position_id";
        private const string COMMENT = "comment";

        /// <summary>
        /// Columns of the span table.
        /// </summary>
        private const string FROM = "from";
        private const string TO = "to";

        #endregion

        #region Static data

        /// <summary>
        /// Migration steps keyed by the version they bring the database to. Step 1 drops both
        /// tables and recreates them empty, so reaching it discards any stored trades and spans.
        /// </summary>
        private static readonly Dictionary<int, MigrationAction> migrationsCache = new()
        {
            {
                1,
                (connection, transaction) =>
                {
                    using (var command = connection.DropTableIfExists("USER_TRADES").WithTransaction(transaction)) command.ExecuteNonQuery();
                    using (var command = connection.DropTableIfExists("REQUEST").WithTransaction(transaction)) command.ExecuteNonQuery();

                    InitializeDatabase(connection, transaction);
                }
            }
        };

        /// <summary>
        /// Written to the file after every Connect. Raising it needs a matching key in
        /// migrationsCache, otherwise Migrate skips that version without error.
        /// </summary>
        internal const int CURRENT_VERSION = 1;

        #endregion

        public override void Connect(string filePath)
        {
            base.Connect(filePath);

            // Errors reported through LogErrorAction go to the platform logger.
            LogErrorAction = (ex) => Core.Instance.Loggers.Log(ex);

            ExecuteTransaction((connection, transaction) =>
            {
                var version = connection.GetVersion();
                // Both branches make the same Migrate call; for example, version 0 runs step 1
                // only. A stored version above CURRENT_VERSION runs no step, yet SetVersion below
                // still overwrites it with CURRENT_VERSION.
                if (version == 0)
                    Migrate(connection, transaction, 0, CURRENT_VERSION);
                else if (version < CURRENT_VERSION)
                    Migrate(connection, transaction, version, CURRENT_VERSION);

                connection.SetVersion(transaction, CURRENT_VERSION);
            });
        }

        public void Disconnect()
        {
            
        }

        public UserTradesInterval Load(Interval<DateTime> interval)
        {
            var history = new List<MessageTrade>();
            ExecuteTransaction((connection, transaction) =>
            {
                // The range is half-open, so a trade exactly at To is excluded. The tick values
                // are quoted, but SQLite compares them as numbers because the BIGINT time column
                // has integer affinity. Rows come back in no defined order.
                var query = $"SELECT {TRADE_ID},{SYMBOL_ID},{ACCOUNT_ID},{TIME},{PRICE},{QUANTITY},{SIDE},{POSITION_IMPACT_TYPE},{GROSS_PNL_VALUE},{GROSS_PNL_ASSET},{NET_PNL_VALUE},{NET_PNL_ASSET},{FEE_VALUE},{FEE_ASSET},{ORDER_ID},{ORDER_TYPE_ID},{POSITION_ID},{COMMENT} FROM {TABLE_NAME} WHERE {TIME} >= '{interval.From.Ticks}' AND {TIME} < '{interval.To.Ticks}'";

                using (var command = connection.CreateCommand(query).WithTransaction(transaction))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        foreach (DbDataRecord record in reader)
                        {
                            // A NULL PnL or fee value yields a null PnLItem. NULL order, order
                            // type, position or comment columns become empty strings.
                            history.Add(new MessageTrade
                            {
                                TradeId = record.GetString(0),
                                SymbolId = record.GetString(1),
                                AccountId = record.GetString(2),
                                DateTime = new DateTime(record.GetInt64(3), DateTimeKind.Utc),
                                Price = record.GetDouble(4),
                                Quantity = record.GetDouble(5),
                                Side = (Side)record.GetInt64(6),
                                PositionImpactType = (PositionImpactType)record.GetInt64(7),
                                GrossPnl = !record.IsDBNull(8) ? new PnLItem { Value = record.GetDouble(8), AssetID = record.GetString(9) } : null,
                                NetPnl = !record.IsDBNull(10) ? new PnLItem { Value = record.GetDouble(10), AssetID = record.GetString(11) } : null,
                                Fee = !record.IsDBNull(12) ? new PnLItem { Value = record.GetDouble(12), AssetID = record.GetString(13) } : null,
                                OrderId = record.IsDBNull(14) ? string.Empty : record.GetString(14),
                                OrderTypeId = record.IsDBNull(15) ? string.Empty : record.GetString(15),
                                PositionId = record.IsDBNull(16) ? string.Empty : record.GetString(16),
                                Comment = record.IsDBNull(17) ? string.Empty : record.GetString(17),
                            });
                        }
                    }
                }
            });

            // The requested interval is returned even if only part of it was ever saved; GetInfo
            // reports which spans are actually stored.
            return new UserTradesInterval
            {
                Interval = interval,
                Trades = history
            };
        }

        public void Save(UserTradesInterval interval)
        {
            ExecuteTransaction((connection, transaction) =>
            {
                // Trades already in [From, To) are removed first, so saving a span again replaces
                // it instead of breaking the trade_id primary key. A trade with the same id that
                // lies outside this range still makes the insert fail. Trades whose times fall
                // outside the range are inserted but are not cleared by a later save of it.
                DeleteHistory(connection, transaction, interval.Interval.From.Ticks, interval.Interval.To.Ticks);
                SaveHistory(connection, transaction, interval.Trades);

                // The new span is added to all stored spans and the combined list is passed
                // through Optimize. The span table is then emptied and refilled with the result.
                var intervals = LoadIntervals(connection, transaction)
                    .Concat(new[] { interval.Interval })
                    .Optimize();

                DeleteIntervals(connection, transaction);
                SaveIntervals(connection, transaction, intervals);
            });
        }

        public void Delete(Interval<DateTime> interval)
        {
            ExecuteTransaction((connection, transaction) =>
            {
                // The stored spans keep their parts outside the deleted range, e.g. stored [10,30]
                // less [15,20] gives [10,15] and [20,30].
                var intervalsLeft = LoadIntervals(connection, transaction)
                    .SelectMany(stored => stored.Missing(new[] { interval }))
                    .ToList();

                // Only trades inside [From, To) are removed; trades in the parts of wider spans
                // kept above stay in place.
                DeleteHistory(connection, transaction, interval.From.Ticks, interval.To.Ticks);
                DeleteIntervals(connection, transaction);
                SaveIntervals(connection, transaction, intervalsLeft);
            });
        }

        public UsersTradesStorageInfo GetInfo()
        {
            var info = new UsersTradesStorageInfo();
            ExecuteTransaction((connection, transaction) =>
            {
                // Only the stored spans are filled in; no trade rows are read.
                info.StoredIntervals = LoadIntervals(connection, transaction).ToList();
            });

            return info;
        }

        private static void InitializeDatabase(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            // trade_id is the only NOT NULL column; every other column accepts NULL, which Load
            // relies on for the optional PnL, fee and text fields.
            using (var command = SQLiteCommandExtensions.WithTransaction(
                       connection.CreateTable(TABLE_NAME, new Dictionary<string, string>
                       {
                           { SYMBOL_ID, "VARCHAR(100)" },
                           { ACCOUNT_ID, "VARCHAR(100)" },
                           { TIME, "BIGINT" },
                           { PRICE, "DOUBLE" },
                           { QUANTITY, "DOUBLE" },
                           { SIDE, "INTEGER" },
                           { POSITION_IMPACT_TYPE, "INTEGER" },
                           { GROSS_PNL_VALUE, "DOUBLE" },
                           { GROSS_PNL_ASSET, "VARCHAR(100)" },
                           { NET_PNL_VALUE, "DOUBLE" },
                           { NET_PNL_ASSET, "VARCHAR(100)" },
                           { FEE_VALUE, "DOUBLE" },
                           { FEE_ASSET, "VARCHAR(100)" },
                           { ORDER_ID, "VARCHAR(100)" },
                           { ORDER_TYPE_ID, "VARCHAR(100)" },
                           { POSITION_ID, "VARCHAR(100)" },
                           { COMMENT, "VARCHAR(100)" },
                       }, null, $"{TRADE_ID} VARCHAR(100) PRIMARY KEY NOT NULL"),
                       transaction))
                command.ExecuteNonQuery();

            // Index on time, serving the range filters in Load and DeleteHistory.
            using (var command = SQLiteCommandExtensions.WithTransaction(
                       connection.CreateIndex("TRADES_TIME_INDEX", TABLE_NAME, TIME),
                       transaction))
                command.ExecuteNonQuery();

            // The autoincrement id is never read; LoadIntervals picks the columns by name.
            using (var cmd = SQLiteCommandExtensions.WithTransaction(
                       connection.CreateTable(
                           TABLE_REQUEST,
                           new Dictionary<string, string>
                           {
                               { FROM, "BIGINT" },
                               { TO, "BIGINT" },
                           },
                           null,
                           "id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL"),
                       transaction))
                cmd.ExecuteNonQuery();
        }

        private static void Migrate(SQLiteConnection connection, SQLiteTransaction transaction, int fromVersion, int toVersion)
        {
            // Starts one above fromVersion, so the step for the current version is never run
            // again. Versions with no entry are skipped.
            for (int version = fromVersion + 1; version <= toVersion; version++)
                if (migrationsCache.TryGetValue(version, out var action))
                    action.Invoke(connection, transaction);
        }

        private static void DeleteHistory(SQLiteConnection connection, SQLiteTransaction transaction, long fromTicks, long toTicks)
        {
            // Uses the same half-open, numerically compared range as Load.
            var query = $"DELETE FROM {TABLE_NAME} WHERE {TIME} >= '{fromTicks}' AND {TIME} < '{toTicks}'";

            using (var cmd = SQLiteCommandExtensions.WithTransaction(connection.CreateCommand(query), transaction))
                cmd.ExecuteNonQuery();
        }

        private static void SaveHistory(SQLiteConnection connection, SQLiteTransaction transaction, IEnumerable<MessageTrade> historyItems)
        {
            var insertQuery = $@"INSERT INTO {TABLE_NAME} ({TRADE_ID},{SYMBOL_ID},{ACCOUNT_ID},{TIME},{PRICE},{QUANTITY},{SIDE},{POSITION_IMPACT_TYPE},{GROSS_PNL_VALUE},{GROSS_PNL_ASSET},{NET_PNL_VALUE},{NET_PNL_ASSET},{FEE_VALUE},{FEE_ASSET},{ORDER_ID},{ORDER_TYPE_ID},{POSITION_ID},{COMMENT}) VALUES ";

            // Batch command with 10 rows of 18 parameters each, filled row by row in the order of
            // the column list.
            var cmd = SQLiteCommandExtensions.WithTransaction(
                connection.CreateCommandN(
                    10,
                    18,
                    insertQuery),
                transaction);
            var i = 0;
            var n = 0;
            foreach (var item in historyItems)
            {
                // A full batch is executed only when an 11th, 21st and so on item arrives. The
                // last batch, full or not, is always left for the tail step after the loop.
                if (n != 0 && n % 10 == 0)
                {
                    cmd.ExecuteNonQuery();
                    i = 0;
                }

                cmd.Parameters[i++].Value = item.TradeId;
                cmd.Parameters[i++].Value = item.SymbolId;
                cmd.Parameters[i++].Value = item.AccountId;
                cmd.Parameters[i++].Value = item.DateTime.Ticks;
                cmd.Parameters[i++].Value = item.Price;
                cmd.Parameters[i++].Value = item.Quantity;
                cmd.Parameters[i++].Value = (int)item.Side;
                cmd.Parameters[i++].Value = (int)item.PositionImpactType;
                // If the PnLItem is null, both its value and its asset parameters get null.
                cmd.Parameters[i++].Value = item.GrossPnl?.Value;
                cmd.Parameters[i++].Value = item.GrossPnl?.AssetID;
                cmd.Parameters[i++].Value = item.NetPnl?.Value;
                cmd.Parameters[i++].Value = item.NetPnl?.AssetID;
                cmd.Parameters[i++].Value = item.Fee?.Value;
                cmd.Parameters[i++].Value = item.Fee?.AssetID;
                cmd.Parameters[i++].Value = item.OrderId;
                cmd.Parameters[i++].Value = item.OrderTypeId;
                cmd.Parameters[i++].Value = item.PositionId;
                cmd.Parameters[i++].Value = item.Comment;

                n++;
            }

            if (i > 0)
            {
                var prevCmd = cmd;
                // Builds a command sized to the items still pending. For example, with 23 trades
                // the batches run at n=10 and n=20, and i ends at 54, so 54/18 = 3 rows are
                // inserted. With exactly 10 trades, i is 180 and a 10-row command is built here.
                cmd = SQLiteCommandExtensions.WithTransaction(connection.CreateCommandN(i / 18, 18, insertQuery), transaction);
                // Copies only the first i values. Slots beyond i in prevCmd still hold rows from
                // the previous batch and are dropped.
                for (n = 0; n < cmd.Parameters.Count; n++)
                    cmd.Parameters[n].Value = prevCmd.Parameters[n].Value;

                cmd.ExecuteNonQuery();
            }
        }

        private static List<Interval<DateTime>> LoadIntervals(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            var intervals = new List<Interval<DateTime>>();

            var query = $"SELECT * FROM {TABLE_REQUEST}";

            using (var cmd = connection.CreateCommand(query).WithTransaction(transaction))
            using (var reader = cmd.ExecuteReader())
            {
                    foreach (DbDataRecord r in reader)
                    {
                        // The cast to long depends on the values being stored as integers;
                        // SaveIntervals writes them unquoted for this reason.
                        var from = (long)r[FROM];
                        var to = (long)r[TO];

                        intervals.Add(new Interval<DateTime>(
                            new DateTime(from, DateTimeKind.Utc),
                            new DateTime(to, DateTimeKind.Utc)));
                    }

                    return intervals;
            }
        }

        private static void SaveIntervals(SQLiteConnection connection, SQLiteTransaction transaction, IEnumerable<Interval<DateTime>> intervals)
        {
            foreach (var interval in intervals)
            {
                // Each span is one INSERT with its tick values written inline.
                var query = $"INSERT INTO {TABLE_REQUEST} ('{FROM}', '{TO}') VALUES({interval.From.Ticks}, {interval.To.Ticks})";

                using (var cmd = connection.CreateCommand(query).WithTransaction(transaction))
                    cmd.ExecuteNonQuery();
            }
        }

        private static void DeleteIntervals(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            // Removes every span. Save and Delete refill the table right after, within the same
            // ExecuteTransaction call.
            var query = $"DELETE FROM {TABLE_REQUEST}";
            using (var cmd = connection.CreateCommand(query).WithTransaction(transaction))
                cmd.ExecuteNonQuery();
        }
    }

}
