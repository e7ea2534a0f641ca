/*
 * Tests three SQLite local storages, volume analysis, user trades and orders history, each against
 * a database file in a temporary folder of its own. Each test connects a storage to a file, saves
 * data over an interval, and often reads it back through a second storage on the same file, so the
 * data must have been written to the file. It then checks the stored-interval bookkeeping and
 * deletion, and in some tests the upgrade of an older schema or the rollback of a failed save.
 * Scalar and Execute open separate raw connections to seed a file or inspect it directly.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;
using TradingPlatform.BusinessLayer.VolumeAnalysis.Storage;
using Xunit;

namespace Program.Tests
{
    /// <summary>The SQLite local storages (008, 020, 098), each on a database file in a temporary folder.</summary>
    public class LocalStoragesTests : IDisposable
    {
        /// <summary>
        /// Every time in these tests is T0 plus whole minutes, so expected values are built exactly
        /// as the saved ones were and compare equal after a round trip.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own folder
        /// and its database files never meet another test's.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("storages").FullName;

        /// <summary>
        /// xUnit calls this after each test; the recursive delete removes the folder together with
        /// every database file created in it.
        /// </summary>
        public void Dispose() => Directory.Delete(this.folder, true);

        /// <summary>
        /// Within one test the same name always maps to the same file, which is how a second
        /// storage reopens what the first one saved.
        /// </summary>
        private string File(string name) => Path.Combine(this.folder, name);

        /// <summary>
        /// For example, Minutes(0, 2) spans T0 to T0 plus two minutes. Load (0, 11) in the orders
        /// test shows these intervals are half-open.
        /// </summary>
        private static Interval<DateTime> Minutes(int from, int to) => new Interval<DateTime>(T0.AddMinutes(from), T0.AddMinutes(to));

        /// <summary>
        /// Reads one value straight from the file without going through a storage. SQLite returns
        /// integers as long, so the tests compare against 1L and 2L.
        /// </summary>
        private static object Scalar(string file, string sql)
        {
            // With pooling off, disposing the connection really closes the file instead of leaving
            // it held in a pool.
            using var connection = new SQLiteConnection($"Data Source={file};Pooling=False");
            connection.Open();
            using var command = new SQLiteCommand(sql, connection);
            return command.ExecuteScalar();
        }

        /// <summary>
        /// Runs the statements in order on one connection, so a test can build an older schema and
        /// its rows before any storage opens the file.
        /// </summary>
        private static void Execute(string file, params string[] statements)
        {
            using var connection = new SQLiteConnection($"Data Source={file};Pooling=False");
            connection.Open();
            foreach (string sql in statements)
            {
                using var command = new SQLiteCommand(sql, connection);
                command.ExecuteNonQuery();
            }
        }

        #region 008 volume analysis

        /// <summary>
        /// Ties a volume-analysis series to symbol ES, a one-minute period and price levels; tests
        /// use this same description for saving, loading and GetInfo.
        /// </summary>
        private static readonly VolumeAnalysisDescription Levels = new() { SymbolId = "ES", Period = new Period(BasePeriod.Minute, 1), IncludePriceLevels = true };

        /// <summary>
        /// Totals carry fixed counters, with BuyVolume = volume - 1. Each price level gets an equal
        /// share of volume, so Bar(0, 10, 100, 100.25) gives two levels of volume 5 each.
        /// </summary>
        private static VolumeAnalysisData Bar(int minute, double volume, params double[] prices)
        {
            var bar = new VolumeAnalysisData
            {
                TimeLeft = T0.AddMinutes(minute),
                Total = new VolumeAnalysisItem { Trades = 3, BuyTrades = 2, SellTrades = 1, Volume = volume, BuyVolume = volume - 1, SellVolume = 1, MaxOneTradeVolume = 2, MinDelta = -1, MaxDelta = 4 },
            };
            foreach (double price in prices)
                bar.PriceLevels[price] = new VolumeAnalysisItem { Trades = 1, BuyTrades = 1, Volume = volume / prices.Length, BuyVolume = volume / prices.Length, MaxDelta = 1 };
            return bar;
        }

        /// <summary>
        /// Each call returns a new, independent storage, even for a file that is already open
        /// elsewhere.
        /// </summary>
        private SQLiteVolumeAnalysisLocalStorage.SQLiteVolumeAnalysisLocalStorage ConnectVolume(string file)
        {
            var storage = new SQLiteVolumeAnalysisLocalStorage.SQLiteVolumeAnalysisLocalStorage();
            storage.Connect(file);
            return storage;
        }

        [Fact]
        public void VolumeAnalysisSavedWithPriceLevelsIsReadBackWithItsStoredInterval()
        {
            var storage = ConnectVolume(File("va.db"));
            storage.Save(new VolumeAnalysisInterval { Description = Levels, Interval = Minutes(0, 2), VolumeAnalysis = new List<VolumeAnalysisData> { Bar(0, 10, 100, 100.25), Bar(1, 6, 100.5) } });

            // A fresh storage reads this, so the bars come from the file rather than from the
            // storage that saved them.
            var loaded = ConnectVolume(File("va.db")).Load(Levels, Minutes(0, 2)).VolumeAnalysis;

            Assert.Equal(new[] { T0, T0.AddMinutes(1) }, loaded.Select(b => b.TimeLeft));
            var total = loaded[0].Total;
            // Every total counter round-trips: Volume 10, BuyVolume 9 (10 - 1) and SellVolume 1.
            Assert.Equal((3, 2, 1, 10.0, 9.0, 1.0, 2.0, -1.0, 4.0),
                (total.Trades, total.BuyTrades, total.SellTrades, total.Volume, total.BuyVolume, total.SellVolume, total.MaxOneTradeVolume, total.MinDelta, total.MaxDelta));
            Assert.Equal(new[] { 100, 100.25 }, loaded[0].PriceLevels.Keys.OrderBy(p => p));
            Assert.Equal(5, loaded[0].PriceLevels[100.25].Volume);
            Assert.Equal(6, loaded[1].PriceLevels[100.5].Volume);
            Assert.Equal(new[] { Minutes(0, 2) }, storage.GetInfo(Levels).StoredIntervals);
        }

        /// <summary>
        /// The seeded version-1 tables have no delta columns. After the storage connects and loads,
        /// the file is at version 2 and the old bar reads back with MinDelta and MaxDelta 0.
        /// </summary>
        [Fact]
        public void VolumeAnalysisVersion1FileIsMigratedAndItsBarsReadWithZeroDeltas()
        {
            string file = File("v1.db");
            // The description row gets id 1, which the bar row refers to. The period is stored as
            // the Period's string form.
            Execute(file,
                "CREATE TABLE volume_time_data (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, description_id INTEGER, time BIGINT, trades INTEGER, buy_trades INTEGER, sell_trades INTEGER, volume DOUBLE, buy_volume DOUBLE, sell_volume DOUBLE, max_one_trade_volume DOUBLE)",
                "CREATE TABLE volume_price_data (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, parent_id INTEGER, price DOUBLE, trades INTEGER, buy_trades INTEGER, sell_trades INTEGER, volume DOUBLE, buy_volume DOUBLE, sell_volume DOUBLE, max_one_trade_volume DOUBLE)",
                "CREATE TABLE description (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, symbol_id VARCHAR(100), period VARCHAR(100))",
                "CREATE TABLE request (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, description_id INTEGER, \"from\" BIGINT, \"to\" BIGINT, include_price_levels BOOLEAN)",
                $"INSERT INTO description (symbol_id, period) VALUES ('ES', '{new Period(BasePeriod.Minute, 1)}')",
                $"INSERT INTO volume_time_data (description_id, time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume, max_one_trade_volume) VALUES (1, {T0.Ticks}, 4, 3, 1, 7, 5, 2, 3)",
                "PRAGMA user_version = 1");

            var description = new VolumeAnalysisDescription { SymbolId = "ES", Period = new Period(BasePeriod.Minute, 1) };
            // This description leaves IncludePriceLevels unset, matching the old schema's bar,
            // which has no price rows.
            var bar = Assert.Single(ConnectVolume(file).Load(description, Minutes(0, 1)).VolumeAnalysis);

            Assert.Equal(2L, Scalar(file, "PRAGMA user_version"));
            Assert.Equal((4, 7.0, 0.0, 0.0), (bar.Total.Trades, bar.Total.Volume, bar.Total.MinDelta, bar.Total.MaxDelta));
        }

        /// <summary>
        /// Intervals [0,20) and [15,30) overlap, so GetInfo reports one merged [0,30). The bar at
        /// minute 15 is saved twice and the second save wins with volume 8 and its single price
        /// level.
        /// </summary>
        [Fact]
        public void VolumeAnalysisSavesMergeIntervalsAndReplaceTheirBarsWithTheirPriceLevels()
        {
            string file = File("va.db");
            var storage = ConnectVolume(file);
            storage.Save(new VolumeAnalysisInterval { Description = Levels, Interval = Minutes(0, 20), VolumeAnalysis = new List<VolumeAnalysisData> { Bar(15, 10, 100, 101) } });
            storage.Save(new VolumeAnalysisInterval { Description = Levels, Interval = Minutes(15, 30), VolumeAnalysis = new List<VolumeAnalysisData> { Bar(15, 8, 99) } });

            Assert.Equal(new[] { Minutes(0, 30) }, storage.GetInfo(Levels).StoredIntervals);
            var bar = Assert.Single(storage.Load(Levels, Minutes(0, 30)).VolumeAnalysis);
            Assert.Equal(8, bar.Total.Volume);
            // the replaced bar's price levels went with it (foreign keys cascade)
            Assert.Equal(1L, Scalar(file, "SELECT COUNT(*) FROM volume_price_data"));
        }

        /// <summary>
        /// Deleting [1,2) removes only the minute-1 bar and splits the stored interval in two. For
        /// a description never saved, Load throws but GetInfo returns no intervals.
        /// </summary>
        [Fact]
        public void VolumeAnalysisDeleteDropsTheRangeAndUnknownDescriptionsCannotBeLoaded()
        {
            var storage = ConnectVolume(File("va.db"));
            storage.Save(new VolumeAnalysisInterval { Description = Levels, Interval = Minutes(0, 3), VolumeAnalysis = new List<VolumeAnalysisData> { Bar(0, 1, 1), Bar(1, 2, 1), Bar(2, 3, 1) } });

            storage.Delete(Levels, Minutes(1, 2));

            Assert.Equal(new[] { 1.0, 3.0 }, storage.Load(Levels, Minutes(0, 3)).VolumeAnalysis.Select(b => b.Total.Volume));
            Assert.Equal(new[] { Minutes(0, 1), Minutes(2, 3) }, storage.GetInfo(Levels).StoredIntervals);
            var unknown = new VolumeAnalysisDescription { SymbolId = "NQ", Period = new Period(BasePeriod.Minute, 1) };
            Assert.Throws<SQLiteStorageException>(() => storage.Load(unknown, Minutes(0, 3)));
            Assert.Empty(storage.GetInfo(unknown).StoredIntervals);
        }

        #endregion

        #region 020 user trades

        /// <summary>
        /// Trade(1) is T1 at minute 1, price 5001, a Sell with gross PnL 10 USD. Even minutes are
        /// Buys without gross PnL, so null PnL round-trips too.
        /// </summary>
        private static MessageTrade Trade(int minute, string id = null) => new()
        {
            TradeId = id ?? $"T{minute}",
            SymbolId = "ES",
            AccountId = "A1",
            DateTime = T0.AddMinutes(minute),
            Price = 5000 + minute,
            Quantity = 2,
            Side = minute % 2 == 0 ? Side.Buy : Side.Sell,
            PositionImpactType = PositionImpactType.Open,
            Fee = new PnLItem { AssetID = "USD", Value = 1.5 },
            GrossPnl = minute % 2 == 0 ? null : new PnLItem { AssetID = "USD", Value = 10 },
            OrderId = $"O{minute}",
            OrderTypeId = "Limit",
            Comment = "c",
        };

        private static SQLiteUserTradesLocalStorage.SQLiteUserTradesLocalStorage ConnectTrades(string file)
        {
            var storage = new SQLiteUserTradesLocalStorage.SQLiteUserTradesLocalStorage();
            storage.Connect(file);
            return storage;
        }

        [Fact]
        public void UserTradesSavedInBatchesAreReadBackWithTheirStoredInterval()
        {
            var storage = ConnectTrades(File("trades.db"));
            // Saves 23 trades at minutes 0 to 22 in one call over [0,30).
            storage.Save(new UserTradesInterval { Interval = Minutes(0, 30), Trades = Enumerable.Range(0, 23).Select(m => Trade(m)).ToList() });

            var trades = ConnectTrades(File("trades.db")).Load(Minutes(0, 30)).Trades.OrderBy(t => t.DateTime).ToList();

            Assert.Equal(Enumerable.Range(0, 23).Select(m => $"T{m}"), trades.Select(t => t.TradeId));
            var trade = trades[1];
            // PositionId, never set by Trade, reads back as an empty string, while the unset
            // NetPnl reads back as null.
            Assert.Equal(("ES", "A1", T0.AddMinutes(1), 5001.0, 2.0, Side.Sell, PositionImpactType.Open, "O1", "Limit", "c", string.Empty),
                (trade.SymbolId, trade.AccountId, trade.DateTime, trade.Price, trade.Quantity, trade.Side, trade.PositionImpactType, trade.OrderId, trade.OrderTypeId, trade.Comment, trade.PositionId));
            Assert.Equal((10.0, "USD", 1.5), (trade.GrossPnl.Value, trade.GrossPnl.AssetID, trade.Fee.Value));
            Assert.Null(trades[0].GrossPnl);
            Assert.Null(trades[0].NetPnl);
            Assert.Equal(new[] { Minutes(0, 30) }, storage.GetInfo().StoredIntervals);
        }

        /// <summary>
        /// Seeds tables from an unversioned schema. On connect the storage drops them, so the old
        /// trade disappears and the file ends at user_version 1.
        /// </summary>
        [Fact]
        public void UserTradesOldSchemaIsDroppedAndRecreated()
        {
            string file = File("trades.db");
            Execute(file, "CREATE TABLE USER_TRADES (trade_id VARCHAR(100), time BIGINT)", $"INSERT INTO USER_TRADES VALUES ('old', {T0.Ticks})", "CREATE TABLE REQUEST (\"from\" BIGINT)");

            var storage = ConnectTrades(file);
            storage.Save(new UserTradesInterval { Interval = Minutes(5, 6), Trades = new List<MessageTrade> { Trade(5) } });

            Assert.Equal(1L, Scalar(file, "PRAGMA user_version"));
            Assert.Equal(new[] { "T5" }, storage.Load(Minutes(0, 10)).Trades.Select(t => t.TradeId));
        }

        /// <summary>
        /// The second save covers [5,20), so T5 to T9 are replaced by "again" and T15, and [0,10)
        /// merges with [5,20) into [0,20). Deleting [0,15) then leaves only T15 and [15,20).
        /// </summary>
        [Fact]
        public void UserTradesResavedRangeReplacesItsTradesMergesIntervalsAndDeleteClearsThem()
        {
            var storage = ConnectTrades(File("trades.db"));
            storage.Save(new UserTradesInterval { Interval = Minutes(0, 10), Trades = Enumerable.Range(0, 10).Select(m => Trade(m)).ToList() });
            storage.Save(new UserTradesInterval { Interval = Minutes(5, 20), Trades = new List<MessageTrade> { Trade(5, "again"), Trade(15) } });

            Assert.Equal(new[] { Minutes(0, 20) }, storage.GetInfo().StoredIntervals);
            Assert.Equal(new[] { "T0", "T1", "T2", "T3", "T4", "again", "T15" }, storage.Load(Minutes(0, 20)).Trades.OrderBy(t => t.DateTime).Select(t => t.TradeId));

            storage.Delete(Minutes(0, 15));

            Assert.Equal(new[] { "T15" }, storage.Load(Minutes(0, 20)).Trades.Select(t => t.TradeId));
            Assert.Equal(new[] { Minutes(15, 20) }, storage.GetInfo().StoredIntervals);
        }

        /// <summary>
        /// Two trades share the id "same", so the save throws. Trades T1 and T2 and the interval
        /// [0,10) survive, although the failed [0,30) save would have replaced them.
        /// </summary>
        [Fact]
        public void UserTradesFailedSaveLeavesTheStoredTradesAndIntervalsAsTheyWere()
        {
            var storage = ConnectTrades(File("trades.db"));
            storage.Save(new UserTradesInterval { Interval = Minutes(0, 10), Trades = new List<MessageTrade> { Trade(1), Trade(2) } });

            var duplicateIds = new UserTradesInterval { Interval = Minutes(0, 30), Trades = new List<MessageTrade> { Trade(3, "same"), Trade(20, "same") } };
            Assert.Throws<SQLiteException>(() => storage.Save(duplicateIds));

            Assert.Equal(new[] { "T1", "T2" }, storage.Load(Minutes(0, 30)).Trades.OrderBy(t => t.DateTime).Select(t => t.TradeId));
            Assert.Equal(new[] { Minutes(0, 10) }, storage.GetInfo().StoredIntervals);
        }

        #endregion

        #region 098 orders history

        /// <summary>
        /// Order(2) has id O2 and price 5002. The NaN trigger price and trail offset check that NaN
        /// survives storage.
        /// </summary>
        private static MessageOrderHistory Order(int minute) => new("ES")
        {
            OrderId = $"O{minute}",
            AccountId = "A1",
            LastUpdateTime = T0.AddMinutes(minute),
            Status = OrderStatus.Filled,
            OriginalStatus = "FILLED",
            OrderTypeId = "Limit",
            TotalQuantity = 3,
            FilledQuantity = 1,
            Side = Side.Sell,
            TimeInForce = TimeInForce.GTC,
            ExpirationTime = T0.AddDays(1),
            Price = 5000 + minute,
            TriggerPrice = double.NaN,
            TrailOffset = double.NaN,
            AverageFillPrice = 5000.5,
            PositionId = "P1",
            GroupId = "G1",
            Comment = "c",
        };

        private static SQLiteOrdersHistoryLocalStorage.SQLiteOrdersHistoryLocalStorage ConnectOrders(string file)
        {
            var storage = new SQLiteOrdersHistoryLocalStorage.SQLiteOrdersHistoryLocalStorage();
            storage.Connect(file);
            return storage;
        }

        [Fact]
        public void OrdersHistorySavedInBatchesIsReadBackHalfOpenWithItsStoredInterval()
        {
            var storage = ConnectOrders(File("orders.db"));
            // Saves 12 orders at minutes 0 to 11 over [0,30).
            storage.Save(new OrdersHistoryInterval { Interval = Minutes(0, 30), OrdersHistory = Enumerable.Range(0, 12).Select(Order).ToList() });

            // Loading [0,11) excludes the order at minute 11, so O0 to O10 come back.
            var orders = ConnectOrders(File("orders.db")).Load(Minutes(0, 11)).OrdersHistory.OrderBy(o => o.LastUpdateTime).ToList();

            Assert.Equal(Enumerable.Range(0, 11).Select(m => $"O{m}"), orders.Select(o => o.OrderId));
            var order = orders[2];
            Assert.Equal(("ES", "A1", T0.AddMinutes(2), OrderStatus.Filled, "FILLED", "Limit", 3.0, 1.0, Side.Sell, TimeInForce.GTC, T0.AddDays(1)),
                (order.SymbolId, order.AccountId, order.LastUpdateTime, order.Status, order.OriginalStatus, order.OrderTypeId, order.TotalQuantity, order.FilledQuantity, order.Side, order.TimeInForce, order.ExpirationTime));
            // Tuple equality compares doubles with Double.Equals, which treats NaN as equal to
            // NaN, so the NaN fields can be asserted this way.
            Assert.Equal((5002.0, double.NaN, double.NaN, 5000.5, "P1", "G1", "c"),
                (order.Price, order.TriggerPrice, order.TrailOffset, order.AverageFillPrice, order.PositionId, order.GroupId, order.Comment));
            Assert.Equal(new[] { Minutes(0, 30) }, storage.GetInfo().StoredIntervals);
        }

        /// <summary>
        /// The third save [5,20) bridges the gap between [0,10) and [20,30), so all three merge
        /// into [0,30), and O5 to O9 are replaced by O15. Deleting [0,20) then leaves O25 and
        /// [20,30).
        /// </summary>
        [Fact]
        public void OrdersHistoryResavedRangeReplacesItsOrdersMergesIntervalsAndDeleteClearsThem()
        {
            var storage = ConnectOrders(File("orders.db"));
            storage.Save(new OrdersHistoryInterval { Interval = Minutes(0, 10), OrdersHistory = Enumerable.Range(0, 10).Select(Order).ToList() });
            storage.Save(new OrdersHistoryInterval { Interval = Minutes(20, 30), OrdersHistory = new List<MessageOrderHistory> { Order(25) } });
            storage.Save(new OrdersHistoryInterval { Interval = Minutes(5, 20), OrdersHistory = new List<MessageOrderHistory> { Order(15) } });

            Assert.Equal(new[] { Minutes(0, 30) }, storage.GetInfo().StoredIntervals);
            Assert.Equal(new[] { "O0", "O1", "O2", "O3", "O4", "O15", "O25" }, storage.Load(Minutes(0, 30)).OrdersHistory.OrderBy(o => o.LastUpdateTime).Select(o => o.OrderId));

            storage.Delete(Minutes(0, 20));

            Assert.Equal(new[] { "O25" }, storage.Load(Minutes(0, 30)).OrdersHistory.Select(o => o.OrderId));
            Assert.Equal(new[] { Minutes(20, 30) }, storage.GetInfo().StoredIntervals);
        }

        #endregion
    }
}
