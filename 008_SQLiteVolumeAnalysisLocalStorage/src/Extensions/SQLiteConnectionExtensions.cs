/*
 * Stores volume-analysis bars, their price levels and the time ranges already cached, in a local
 * SQLite database made of four tables: description, request, volume_time_data and
 * volume_price_data. A caller first creates the schema with InitializeDatabase or upgrades it with
 * Migrate, then resolves a description row with GetDescriptionId, or CreateDescription when none
 * exists, and passes that id to every other method. The intervals methods record which time ranges
 * the request table covers, while the data methods write and read the bars themselves. Every
 * method runs its SQL on the given connection with the given transaction, which may be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.VolumeAnalysis.Storage;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite.Extensions;

namespace SQLiteVolumeAnalysisLocalStorage.Extensions;

public static class SQLiteConnectionExtensions
{
    #region Fields

    /// <summary>
    /// Table and column names shared by the SQL built below; some statements still spell the same
    /// names out literally, so renaming one here means changing those strings too.
    /// </summary>
    private const string TABLE_VOLUME_TIME_DATA = "volume_time_data";
    private const string TABLE_VOLUME_PRICE_DATA = "volume_price_data";
    private const string TABLE_DESCRIPTION = "description";
    private const string TABLE_REQUEST = "request";

    private const string COLUMN_ID = "id";
    private const string COLUMN_TIME = "time";
    private const string COLUMN_PARENT_ID = "parent_id";
    private const string COLUMN_PRICE = "price";
    private const string COLUMN_TRADES = "trades";
    private const string COLUMN_BUY_TRADES = "buy_trades";
    private const string COLUMN_SELL_TRADES = "sell_trades";
    private const string COLUMN_VOLUME = "volume";
    private const string COLUMN_BUY_VOLUME = "buy_volume";
    private const string COLUMN_SELL_VOLUME = "sell_volume";
    private const string COLUMN_MAX_ONE_TRADE_VOLUME = "max_one_trade_volume";
    private const string COLUMN_MIN_DELTA = "min_delta";
    private const string COLUMN_MAX_DELTA = "max_delta";
    private const string COLUMN_SYMBOL_ID = "symbol_id";
    private const string COLUMN_PERIOD = "period";
    private const string COLUMN_DESCRIPTION_ID = "description_id";
    private const string COLUMN_FROM = "from";
    private const string COLUMN_TO = "to";
    private const string COLUMN_INCLUDE_PRICE_LEVELS = "include_price_levels";

    /// <summary>
    /// Schema upgrade steps keyed by the version they move the database to; Migrate runs each step
    /// with the caller's connection and transaction.
    /// </summary>
    private static readonly Dictionary<int, MigrationAction> migrationsCache = new Dictionary<int, MigrationAction>
    {
        [2] = (connection, transaction) =>
        {
            // Version 2 adds the min_delta and max_delta columns to both bar tables;
            // InitializeDatabase already creates them, so this step only suits a database made
            // without them.
            using var addTableColumn = connection.AddTableColumn(TABLE_VOLUME_TIME_DATA, COLUMN_MIN_DELTA, "DOUBLE")
                .WithTransaction(transaction);
            addTableColumn.ExecuteNonQuery();
            using var addTableColumn2 = connection.AddTableColumn(TABLE_VOLUME_TIME_DATA, COLUMN_MAX_DELTA, "DOUBLE")
                .WithTransaction(transaction);
            addTableColumn2.ExecuteNonQuery();
            using var addTableColumn3 = connection.AddTableColumn(TABLE_VOLUME_PRICE_DATA, COLUMN_MIN_DELTA, "DOUBLE")
                .WithTransaction(transaction);
            addTableColumn3.ExecuteNonQuery();
            using var addTableColumn4 = connection.AddTableColumn(TABLE_VOLUME_PRICE_DATA, COLUMN_MAX_DELTA, "DOUBLE")
                .WithTransaction(transaction);
            addTableColumn4.ExecuteNonQuery();
        }
    };

    #endregion

    #region Methods

    /// <summary>
    /// Creates all four tables and both indexes in order; volume_time_data is created before
    /// volume_price_data because the price table declares a foreign key on its id.
    /// </summary>
    internal static void InitializeDatabase(this SQLiteConnection connection, SQLiteTransaction? transaction)
    {
        using var createTable = connection.CreateTable(TABLE_VOLUME_TIME_DATA, new Dictionary<string, string>
        {
            [COLUMN_DESCRIPTION_ID] = "INTEGER",
            [COLUMN_TIME] = "BIGINT",
            [COLUMN_TRADES] = "INTEGER",
            [COLUMN_BUY_TRADES] = "INTEGER",
            [COLUMN_SELL_TRADES] = "INTEGER",
            [COLUMN_VOLUME] = "DOUBLE",
            [COLUMN_BUY_VOLUME] = "DOUBLE",
            [COLUMN_SELL_VOLUME] = "DOUBLE",
            [COLUMN_MAX_ONE_TRADE_VOLUME] = "DOUBLE",
            [COLUMN_MIN_DELTA] = "DOUBLE",
            [COLUMN_MAX_DELTA] = "DOUBLE",
        }, primaryKeyClause: $"{COLUMN_ID} INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
            .WithTransaction(transaction);
        createTable.ExecuteNonQuery();

        // Indexes description_id plus time, the pair that LoadData, LoadDataWithPriceLevels and
        // DeleteData filter by.
        using (var createIndex = connection.CreateIndex("VOLUME_TIME_INDEX", TABLE_VOLUME_TIME_DATA,
                   COLUMN_DESCRIPTION_ID, COLUMN_TIME)
                   .WithTransaction(transaction))
        {
            createIndex.ExecuteNonQuery();
        }

        // Each price-level row points through parent_id at the id of one volume_time_data row.
        using var createTable2 = connection.CreateTable(TABLE_VOLUME_PRICE_DATA, new Dictionary<string, string>
        {
            [COLUMN_PARENT_ID] = "INTEGER",
            [COLUMN_PRICE] = "DOUBLE",
            [COLUMN_TRADES] = "INTEGER",
            [COLUMN_BUY_TRADES] = "INTEGER",
            [COLUMN_SELL_TRADES] = "INTEGER",
            [COLUMN_VOLUME] = "DOUBLE",
            [COLUMN_BUY_VOLUME] = "DOUBLE",
            [COLUMN_SELL_VOLUME] = "DOUBLE",
            [COLUMN_MAX_ONE_TRADE_VOLUME] = "DOUBLE",
            [COLUMN_MIN_DELTA] = "DOUBLE",
            [COLUMN_MAX_DELTA] = "DOUBLE",
        }, new SQLiteForeignKey(COLUMN_PARENT_ID, TABLE_VOLUME_TIME_DATA, COLUMN_ID, "NO ACTION", "CASCADE"),
            $"{COLUMN_ID} INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
            .WithTransaction(transaction);
        createTable2.ExecuteNonQuery();

        // Lets the per-bar lookup in LoadDataWithPriceLevels find price rows by parent_id.
        using (var createIndex = connection.CreateIndex("VOLUME_PRICE_INDEX", TABLE_VOLUME_PRICE_DATA, COLUMN_PARENT_ID)
            .WithTransaction(transaction))
        {
            createIndex.ExecuteNonQuery();
        }

        using var createDescription = connection.CreateTable(TABLE_DESCRIPTION, new Dictionary<string, string>
        {
            [COLUMN_SYMBOL_ID] = "VARCHAR(100)",
            [COLUMN_PERIOD] = "VARCHAR(100)"
        }, primaryKeyClause: $"{COLUMN_ID} INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
            .WithTransaction(transaction);
        createDescription.ExecuteNonQuery();

        // Each request row is one cached time range for a description, flagged by whether it was
        // loaded with price levels.
        using var createTable3 = connection.CreateTable(TABLE_REQUEST, new Dictionary<string, string>
        {
            [COLUMN_DESCRIPTION_ID] = "INTEGER",
            [COLUMN_FROM] = "BIGINT",
            [COLUMN_TO] = "BIGINT",
            [COLUMN_INCLUDE_PRICE_LEVELS] = "BOOLEAN"
        }, primaryKeyClause: $"{COLUMN_ID} INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL")
            .WithTransaction(transaction);
        createTable3.ExecuteNonQuery();
    }

    /// <summary>
    /// Runs every cached step whose key lies in the range from fromVersion plus one up to
    /// toVersion, and skips versions with no step; for example 1 to 3 runs step 2 only, and equal
    /// versions run nothing.
    /// </summary>
    internal static void Migrate(this SQLiteConnection connection, SQLiteTransaction? transaction, int fromVersion, int toVersion)
    {
        for (var i = fromVersion + 1; i <= toVersion; i++)
        {
            if (migrationsCache.TryGetValue(i, out var migration))
                migration(connection, transaction);
        }
    }

    /// <summary>
    /// Matches on symbol id and period text, with nulls stored and searched as empty strings so
    /// both methods agree on them.
    /// </summary>
    internal static int? GetDescriptionId(this SQLiteConnection connection, SQLiteTransaction? transaction, VolumeAnalysisDescription description)
    {
        string sqlCommand = $"SELECT {COLUMN_ID} FROM {TABLE_DESCRIPTION} " +
            $"WHERE {COLUMN_SYMBOL_ID} = @symbolId " +
            $"AND {COLUMN_PERIOD} = @period";

        using var selectCommand = connection.CreateCommand(sqlCommand)
            .WithTransaction(transaction);
        selectCommand.Parameters.AddWithValue("@symbolId", description.SymbolId ?? string.Empty);
        selectCommand.Parameters.AddWithValue("@period", Convert.ToString(description.Period) ?? string.Empty);
        // ExecuteScalar gives the first matching id as a long, or null when no row matches, so the
        // pattern test fails and null is returned; ids beyond the int range are cut by the cast.
        if (selectCommand.ExecuteScalar() is long id)
            return (int)id;
        return null;
    }

    /// <summary>
    /// Inserts without looking for an existing row, so calling it twice for one description creates
    /// two rows, and GetDescriptionId then returns whichever the query yields first.
    /// </summary>
    internal static int CreateDescription(this SQLiteConnection connection, SQLiteTransaction? transaction, VolumeAnalysisDescription description)
    {
        string sqlCommand = $"INSERT INTO description (symbol_id, period)"
                + $" VALUES(@symbolId, "
                + $"@period)";
        using var insertCommand = connection.CreateCommand(sqlCommand)
            .WithTransaction(transaction);
        insertCommand.Parameters.AddWithValue("@symbolId", description.SymbolId ?? string.Empty);
        insertCommand.Parameters.AddWithValue("@period", Convert.ToString(description.Period) ?? string.Empty);
        insertCommand.ExecuteNonQuery();
        // LastInsertRowId belongs to this connection, so it reads back the id of the row just
        // inserted.
        return (int)connection.LastInsertRowId;
    }

    /// <summary>
    /// Returns the cached ranges for a description as UTC DateTime intervals rebuilt from stored
    /// ticks.
    /// </summary>
    internal static List<Interval<DateTime>> LoadIntervals(this SQLiteConnection connection,
        SQLiteTransaction? transaction, int descriptionId, bool includePriceLevels)
    {
        var intervals = new List<Interval<DateTime>>();

        // The boolean is written into the SQL as its text form; with includePriceLevels false the
        // query takes every row of the description and the loop below does the filtering.
        string sqlCommand = includePriceLevels
            ? $"SELECT * FROM {TABLE_REQUEST} WHERE {COLUMN_DESCRIPTION_ID} = {descriptionId} AND {COLUMN_INCLUDE_PRICE_LEVELS} = {includePriceLevels}"
            : $"SELECT * FROM {TABLE_REQUEST} WHERE {COLUMN_DESCRIPTION_ID} = {descriptionId}";

        using var selectCommand = connection.CreateCommand(sqlCommand).WithTransaction(transaction);
        using var reader = selectCommand.ExecuteReader();
        foreach (DbDataRecord row in reader)
        {
            // Keeps rows saved without price levels, and with includePriceLevels true keeps every
            // row the query returned, so a request without levels only sees ranges saved without
            // levels.
            if((bool)row[COLUMN_INCLUDE_PRICE_LEVELS] == false || includePriceLevels == true)
            {
                long fromTicks = (long)row[COLUMN_FROM];
                long toTicks = (long)row[COLUMN_TO];
                intervals.Add(new Interval<DateTime>(new DateTime(fromTicks, DateTimeKind.Utc), new DateTime(toTicks, DateTimeKind.Utc)));
            }
        }
        return intervals;
    }

    /// <summary>
    /// Issues one INSERT per interval, with the values formatted straight into the SQL text.
    /// </summary>
    internal static void SaveIntervals(this SQLiteConnection connection,
        SQLiteTransaction? transaction,
        IEnumerable<Interval<DateTime>> intervals,
        int descriptionId, bool includePriceLevels)
    {
        foreach (var interval in intervals)
        {
            // The column names are quoted because from and to are SQL keywords.
            var sqlCommand = "INSERT INTO request ('description_id', 'from', 'to', 'include_price_levels')" +
                             $" VALUES({descriptionId}, {interval.From.Ticks}, {interval.To.Ticks}, {includePriceLevels})";
            using var insertCommand = connection.CreateCommand(sqlCommand)
                .WithTransaction(transaction);
            insertCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Removes only the ranges whose price-level flag equals the argument, leaving the other kind
    /// for the same description in place.
    /// </summary>
    internal static void DeleteIntervals(this SQLiteConnection connection,
        SQLiteTransaction? transaction, int descriptionId, bool includePriceLevels)
    {
        var deleteIntervalsCommand = $"DELETE FROM {TABLE_REQUEST}"
            + $" WHERE {COLUMN_DESCRIPTION_ID} = {descriptionId} AND {COLUMN_INCLUDE_PRICE_LEVELS} = {includePriceLevels}";
        using var intervalsCommand = connection.CreateCommand(deleteIntervalsCommand)
            .WithTransaction(transaction);
        intervalsCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// A lazy iterator: the command and reader stay open until the caller finishes or disposes the
    /// enumeration, so the connection and transaction must outlive it.
    /// </summary>
    internal static IEnumerable<VolumeAnalysisData> LoadData(this SQLiteConnection connection, SQLiteTransaction? transaction, int descriptionId, Interval<DateTime> interval)
    {
        // The range is half-open, time at or after From and before To, matching DeleteData.
        var sqlCommand = "SELECT time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                         + ", max_one_trade_volume, min_delta, max_delta"
                         + $" FROM {TABLE_VOLUME_TIME_DATA} "
                         + $"WHERE {COLUMN_DESCRIPTION_ID} = {descriptionId}"
                         + $" AND {COLUMN_TIME} >= {interval.From.Ticks}"
                         + $" AND {COLUMN_TIME} < {interval.To.Ticks}";

        using var selectCommand = connection.CreateCommand(sqlCommand).WithTransaction(transaction);
        using var reader = selectCommand.ExecuteReader();
        foreach (DbDataRecord row in reader)
        {
            // Column 0 is the time; ToVolumeAnalysisItem reads the nine counters starting at
            // column 1, trades through max_delta.
            var data = new VolumeAnalysisData
            {
                TimeLeft = new DateTime(row.GetInt64(0), DateTimeKind.Utc),
                Total = row.ToVolumeAnalysisItem(1)
            };
            yield return data;
        }
    }

    /// <summary>
    /// Same range query as LoadData with id selected first, so every column offset moves up by one,
    /// and each bar is filled with its price levels before it is yielded.
    /// </summary>
    internal static IEnumerable<VolumeAnalysisData> LoadDataWithPriceLevels(this SQLiteConnection connection,
        SQLiteTransaction? transaction, int descriptionId, Interval<DateTime> interval)
    {
        var sqlCommand = "SELECT id, time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                         + ", max_one_trade_volume, min_delta, max_delta"
                         + $" FROM {TABLE_VOLUME_TIME_DATA} "
                         + $"WHERE {COLUMN_DESCRIPTION_ID} = {descriptionId}"
                         + $" AND {COLUMN_TIME} >= {interval.From.Ticks}"
                         + $" AND {COLUMN_TIME} < {interval.To.Ticks}";
        const string sqlCommand2 = "SELECT price, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                                   + ", max_one_trade_volume, min_delta, max_delta"
                                   + $" FROM {TABLE_VOLUME_PRICE_DATA}"
                                   + $" WHERE {COLUMN_PARENT_ID} = (?)";

        using var selectCommand = connection.CreateCommand(sqlCommand).WithTransaction(transaction);
        using var reader = selectCommand.ExecuteReader();
        // One prepared query with a single positional parameter is reused for every bar instead of
        // building SQL per row.
        using var selectPriceCommand = connection.CreateCommand(sqlCommand2)
            .WithTransaction(transaction);

        selectPriceCommand.Parameters.Add(new SQLiteParameter());
        foreach (DbDataRecord row in reader)
        {
            var parentId = (int)row.GetInt64(0);
            var data = new VolumeAnalysisData
            {
                TimeLeft = new DateTime(row.GetInt64(1), DateTimeKind.Utc),
                Total = row.ToVolumeAnalysisItem(2)
            };
            // The price query is run while the outer reader is still open, once per bar.
            selectPriceCommand.Parameters[0].Value = parentId;

            using var priceLevelsReader = selectPriceCommand.ExecuteReader();
            foreach (DbDataRecord row2 in priceLevelsReader)
            {
                var price = row2.GetDouble(0);
                var item = row2.ToVolumeAnalysisItem(1);
                // Levels are keyed by price, so two rows with the same price leave only the last
                // one read.
                data.PriceLevels[price] = item;
            }

            yield return data;
        }
    }

    /// <summary>
    /// Reuses one INSERT with eleven positional parameters for all items: slot 0 is the description
    /// id, slot 1 the ticks, and FillCommand fills slots 2 to 10 from the item's totals.
    /// </summary>
    internal static void SaveData(this SQLiteConnection connection, SQLiteTransaction? transaction, IEnumerable<VolumeAnalysisData> volumeItems, int descriptionId)
    {
        const string sqlCommand = "INSERT INTO volume_time_data (description_id, time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                                  + ", max_one_trade_volume, min_delta, max_delta)"
                                  + " VALUES (?,?,?,?,?,?,?,?,?,?,?)";

        using var insertCommand = connection.CreateCommand(sqlCommand).WithTransaction(transaction);
        // The count must match the eleven question marks in the statement.
        for (var i = 0; i < 11; i++)
            insertCommand.Parameters.Add(new SQLiteParameter());

        foreach (var volumeItem in volumeItems)
        {
            insertCommand.Parameters[0].Value = descriptionId;
            insertCommand.Parameters[1].Value = volumeItem.TimeLeft.Ticks;
            insertCommand.FillCommand(volumeItem.Total, 2);
            insertCommand.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Writes each bar and then its price levels, linking them through the id of the bar just
    /// inserted.
    /// </summary>
    internal static void SaveDataWithLevels(this SQLiteConnection connection, SQLiteTransaction? transaction, IList<VolumeAnalysisData> volumeItems, int descriptionId)
    {
        const string sqlCommand = "INSERT INTO volume_time_data (description_id, time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                                  + ", max_one_trade_volume, min_delta, max_delta)"
                                  + " VALUES (?,?,?,?,?,?,?,?,?,?,?)";
        const string sqlCommand2 = "INSERT INTO volume_price_data (parent_id, price, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume"
                                   + ", max_one_trade_volume, min_delta, max_delta)"
                                   + " VALUES (?,?,?,?,?,?,?,?,?,?,?)";

        using var insertCommand = connection.CreateCommand(sqlCommand).WithTransaction(transaction);
        for (var i = 0; i < 11; i++)
            insertCommand.Parameters.Add(new SQLiteParameter());

        using var insertCommand2 = connection.CreateCommand(sqlCommand2)
            .WithTransaction(transaction);
        for (var i = 0; i < 11; i++)
            insertCommand2.Parameters.Add(new SQLiteParameter());

        foreach (var volumeItem in volumeItems)
        {
            insertCommand.Parameters[0].Value = descriptionId;
            insertCommand.Parameters[1].Value = volumeItem.TimeLeft.Ticks;
            insertCommand.FillCommand(volumeItem.Total, 2);
            insertCommand.ExecuteNonQuery(CommandBehavior.KeyInfo);
            // Read right after the bar insert and before any price insert, since each price insert
            // replaces LastInsertRowId.
            var parentId = (int)connection.LastInsertRowId;

            foreach (var item in volumeItem.PriceLevels)
            {
                // Every price row uses the same slot layout as the bar insert, with the price key
                // in slot 1 instead of the ticks.
                insertCommand2.Parameters[0].Value = parentId;
                insertCommand2.Parameters[1].Value = item.Key;
                insertCommand2.FillCommand(item.Value, 2);
                insertCommand2.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Deletes bars of one description whose ticks fall in the half-open range from fromTicks up to
    /// toTicks; price-level rows are not deleted here, only linked to these bars by the foreign key
    /// made in InitializeDatabase.
    /// </summary>
    internal static void DeleteData(this SQLiteConnection connection, SQLiteTransaction? transaction, int descriptionId, long fromTicks, long toTicks)
    {
        string deleteCommand = $"DELETE FROM {TABLE_VOLUME_TIME_DATA} " +
            $"WHERE {COLUMN_DESCRIPTION_ID} = '{descriptionId}' AND {COLUMN_TIME} >= '{fromTicks}' AND {COLUMN_TIME} < '{toTicks}'";
        using var deleteDataCommand = connection.CreateCommand(deleteCommand)
            .WithTransaction(transaction);
        deleteDataCommand.ExecuteNonQuery();
    }

    #endregion
}
