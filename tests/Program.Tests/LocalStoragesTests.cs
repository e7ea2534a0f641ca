using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules.Utilities.SQLite;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.VolumeAnalysis.Storage;
using Xunit;

namespace Program.Tests
{
    /// <summary>The SQLite local storages (008, 020, 098), each on a database file in a temporary folder.</summary>
    public class LocalStoragesTests : IDisposable
    {
        private static readonly DateTime T0 = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc);
        private readonly string folder = Directory.CreateTempSubdirectory("storages").FullName;

        public void Dispose() => Directory.Delete(this.folder, true);

        private string File(string name) => Path.Combine(this.folder, name);

        private static Interval<DateTime> Minutes(int from, int to) => new Interval<DateTime>(T0.AddMinutes(from), T0.AddMinutes(to));

        private static object Scalar(string file, string sql)
        {
            using var connection = new SQLiteConnection($"Data Source={file};Pooling=False");
            connection.Open();
            using var command = new SQLiteCommand(sql, connection);
            return command.ExecuteScalar();
        }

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

        private static readonly VolumeAnalysisDescription Levels = new() { SymbolId = "ES", Period = new Period(BasePeriod.Minute, 1), IncludePriceLevels = true };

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

            var loaded = ConnectVolume(File("va.db")).Load(Levels, Minutes(0, 2)).VolumeAnalysis;

            Assert.Equal(new[] { T0, T0.AddMinutes(1) }, loaded.Select(b => b.TimeLeft));
            var total = loaded[0].Total;
            Assert.Equal((3, 2, 1, 10.0, 9.0, 1.0, 2.0, -1.0, 4.0),
                (total.Trades, total.BuyTrades, total.SellTrades, total.Volume, total.BuyVolume, total.SellVolume, total.MaxOneTradeVolume, total.MinDelta, total.MaxDelta));
            Assert.Equal(new[] { 100, 100.25 }, loaded[0].PriceLevels.Keys.OrderBy(p => p));
            Assert.Equal(5, loaded[0].PriceLevels[100.25].Volume);
            Assert.Equal(6, loaded[1].PriceLevels[100.5].Volume);
            Assert.Equal(new[] { Minutes(0, 2) }, storage.GetInfo(Levels).StoredIntervals);
        }

        [Fact]
        public void VolumeAnalysisVersion1FileIsMigratedAndItsBarsReadWithZeroDeltas()
        {
            string file = File("v1.db");
            Execute(file,
                "CREATE TABLE volume_time_data (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, description_id INTEGER, time BIGINT, trades INTEGER, buy_trades INTEGER, sell_trades INTEGER, volume DOUBLE, buy_volume DOUBLE, sell_volume DOUBLE, max_one_trade_volume DOUBLE)",
                "CREATE TABLE volume_price_data (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, parent_id INTEGER, price DOUBLE, trades INTEGER, buy_trades INTEGER, sell_trades INTEGER, volume DOUBLE, buy_volume DOUBLE, sell_volume DOUBLE, max_one_trade_volume DOUBLE)",
                "CREATE TABLE description (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, symbol_id VARCHAR(100), period VARCHAR(100))",
                "CREATE TABLE request (id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, description_id INTEGER, \"from\" BIGINT, \"to\" BIGINT, include_price_levels BOOLEAN)",
                $"INSERT INTO description (symbol_id, period) VALUES ('ES', '{new Period(BasePeriod.Minute, 1)}')",
                $"INSERT INTO volume_time_data (description_id, time, trades, buy_trades, sell_trades, volume, buy_volume, sell_volume, max_one_trade_volume) VALUES (1, {T0.Ticks}, 4, 3, 1, 7, 5, 2, 3)",
                "PRAGMA user_version = 1");

            var description = new VolumeAnalysisDescription { SymbolId = "ES", Period = new Period(BasePeriod.Minute, 1) };
            var bar = Assert.Single(ConnectVolume(file).Load(description, Minutes(0, 1)).VolumeAnalysis);

            Assert.Equal(2L, Scalar(file, "PRAGMA user_version"));
            Assert.Equal((4, 7.0, 0.0, 0.0), (bar.Total.Trades, bar.Total.Volume, bar.Total.MinDelta, bar.Total.MaxDelta));
        }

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

        [Fact]
        public void VolumeAnalysisDeleteDropsTheRangeAndUnknownDescriptionsCannotBeLoaded()
        {
            var storage = ConnectVolume(File("va.db"));
            storage.Save(new VolumeAnalysisInterval { Description = Levels, Interval = Minutes(0, 3), VolumeAnalysis = new List<VolumeAnalysisData> { Bar(0, 1, 1), Bar(1, 2, 1), Bar(2, 3, 1) } });

            storage.Delete(Levels, Minutes(1, 2));

            Assert.Equal(new[] { 1.0, 3.0 }, storage.Load(Levels, Minutes(0, 3)).VolumeAnalysis.Select(b => b.Total.Volume));
            Assert.Empty(storage.GetInfo(Levels).StoredIntervals);
            var unknown = new VolumeAnalysisDescription { SymbolId = "NQ", Period = new Period(BasePeriod.Minute, 1) };
            Assert.Throws<SQLiteStorageException>(() => storage.Load(unknown, Minutes(0, 3)));
            Assert.Empty(storage.GetInfo(unknown).StoredIntervals);
        }

        #endregion
    }
}
