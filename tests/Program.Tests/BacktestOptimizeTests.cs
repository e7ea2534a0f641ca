/*
 * Tests the backtest and optimization panel end to end. ConnectRecorded connects a vendor that
 * serves five one-minute ES bars and registers BacktestingVendor. OpenOnRecordedSymbol opens the
 * panel on a registered strategy and fills in its date range and symbol. Each test then clicks a
 * start button and polls the results table with WaitFor. BacktestingVendor keeps the settings each
 * run hands it, and its Period in the static Given and Periods. When connected, it pushes a log
 * line, a metric worth 2.5 × Period, progress and the end messages, so the assertions can check
 * both what the panel sent and what it shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BacktestOptimizePanel.Backtests;
using ConsoleTransportProtocol;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Panel = BacktestOptimizePanel.BacktestOptimizePanel;

namespace Program.Tests
{
    /// <summary>
    /// The backtest and optimization panel (079): a backtest of the chosen strategy runs through a technical
    /// "Backtesting" connection of the vendor that the panel names by its hidden string (played here by a vendor of
    /// that name, as the emulator would: it reports its progress, the strategy's log and metrics, and the end).
    /// </summary>
    public class BacktestOptimizeTests
    {
        /// <summary>
        /// The UTC instant the recorded bars begin. The panel's date filters are typed as this
        /// moment and five minutes later, and the first test expects both back as the run's date
        /// settings.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 12, 10, 14, 30, 0, DateTimeKind.Utc);

        /// <summary>
        /// The strategy the first test backtests. Period is its input parameter, which the panel
        /// forwards to each run and which the optimization ranges over. Its default of 5 gives the
        /// metric 12.5.
        /// </summary>
        public class Crossing : Strategy
        {
            [InputParameter]
            public int Period = 5;

            /// <summary>What it measures (the optimizer offers it as a target): its net profit.</summary>
            protected override void OnInitializeMetrics(System.Diagnostics.Metrics.Meter meter) => meter.CreateCounter<double>("NetProfit", description: "Net profit");
        }

        /// <summary>
        /// Has the same parameter and metric as Crossing. The optimization test registers this
        /// type, so the two tests register different strategy types.
        /// </summary>
        public sealed class Breakout : Crossing
        {
        }

        /// <summary>The connection whose recorded symbol the backtest replays: it serves one-minute bars.</summary>
        private sealed class RecordedVendor : Vendor
        {
            /// <summary>
            /// One tick-replay symbol on CME, with a tick of 0.25 worth 12.5 and lots from 1 to 100
            /// in steps of 1. The panel's symbol lookup finds it as "ES".
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", ExchangeId = "CME", SymbolType = SymbolType.TickReplay, QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1, HistoryType = HistoryType.Last },
            };

            /// <summary>
            /// The exchange that the symbol's ExchangeId names.
            /// </summary>
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "CME", ExchangeName = "CME" } };

            /// <summary>
            /// Ignores the request and returns five bars from Start. Bar i runs from minute i to
            /// one tick before minute i+1, and its prices rise by 1 per bar: bar 0 opens at 100 and
            /// closes at 100.5, bar 4 opens at 104.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters) =>
                Enumerable.Range(0, 5).Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = Start.AddMinutes(i).Ticks, TicksRight = Start.AddMinutes(i + 1).Ticks - 1, Open = 100 + i, High = 101 + i, Low = 99 + i, Close = 100.5 + i, Volume = 3 }).ToList();
        }

        /// <summary>
        /// The backtesting connection as the panel's run makes it: it keeps the settings it was given, serves the
        /// snapshot's symbols, and plays the run: the strategy's log line and metric, the progress, the end.
        /// </summary>
        private sealed class BacktestingVendor : Vendor
        {
            /// <summary>
            /// The settings of the latest Connect. It is static because the panel creates the
            /// connection, so the test can reach them only here, and each run overwrites them.
            /// </summary>
            public static IList<SettingItem> Given;
            /// <summary>
            /// The Period of every run that connected. Every access locks on the list itself, both
            /// here in OnConnected and in the optimization test.
            /// </summary>
            public static readonly List<int> Periods = new List<int>();
            private SnapshotData snapshot;
            private IList<SettingItem> given;

            /// <summary>
            /// Its vendor name is the one the panel looks for when it makes a backtesting
            /// connection. The listed parameters, with their defaults, form the set the panel fills
            /// in: the test reads two dates, the strategy key, a nested strategy settings list, a
            /// snapshot, an output path and a flag from it.
            /// </summary>
            public static VendorMetaData GetVendorMetaData() => new VendorMetaData
            {
                VendorName = "쓢쓂",
                GetConnectionParameters = () => new List<SettingItem>
                {
                    new SettingItemObject("쓢쒽"), new SettingItemString("쓛", null), new SettingItemObject("쓸"), new SettingItemBoolean("쓢쓨", false),
                    new SettingItemInteger("쓢쒎", 1), new SettingItemDateTime("쓢쓔", default), new SettingItemDateTime("쓢쓓", default), new SettingItemDateTime("쓢쓫", default),
                    new SettingItemObject("쓢쑼"), new SettingItemBoolean("쓢쒬", true), new SettingItemObject("쓢쒨"), new SettingItemObject("쓢쓱"),
                    new SettingItemString("쓢쓃", null), new SettingItemString("쓢쒪", null),
                },
            };

            /// <summary>
            /// Keeps the settings both per instance and in the static Given, and pulls the snapshot
            /// out of them. GetSymbols reads that snapshot, so it only works after Connect.
            /// </summary>
            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                Given = this.given = connectRequestParameters.ConnectionSettings;
                this.snapshot = this.given.GetValue<SnapshotData>("쓢쓱");
                return ConnectionResult.CreateSuccess();
            }

            /// <summary>
            /// Builds a MessageSymbol from each snapshot entry and sets its Id to the entry's key,
            /// so the symbol ids match the uids the panel put in the snapshot.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.snapshot.SymbolMessageByUid.Select(p => new MessageSymbol(p.Value) { Id = p.Key }).ToList();

            /// <summary>
            /// Plays the whole run at once on connecting: the log line and the metric first, then
            /// the progress and the end.
            /// </summary>
            public override void OnConnected(CancellationToken token)
            {
                // The strategy settings arrive as a list of SettingItem in an object setting, and
                // Period is read from that list.
                int period = ((IList<SettingItem>)this.given.GetValue<object>("쓸")).GetValue<int>("Period");
                lock (Periods)
                    Periods.Add(period);
                // Stamped now: the panel replays a run's stored logs from the run's creation time on, so a log that came before
                // the row was selected shows only if it is no older than the run.
                this.PushMessage(new StrategyLogCustomMessage { Time = Core.Instance.TimeUtils.DateTimeUtcNow, Event = "Crossed up", EventType = LoggingLevel.Trading });
                // Formats the metric with the invariant culture so the decimal point does not
                // depend on the machine. Period 5 gives "12.5", the value the metrics table must
                // show; Periods 1, 2 and 3 give 2.5, 5 and 7.5.
                this.PushMessage(new StrategyMetricsCustomMessage { Metrics = new List<StrategyMetric> { new StrategyMetric { Name = "Net profit", Value = (2.5 * period).ToString(System.Globalization.CultureInfo.InvariantCulture) } } });
                // Reports progress two minutes into the five-bar range.
                this.PushMessage(new CustomMessageEmulatorProgress { LastQuoteTime = Start.AddMinutes(2) });
                this.PushMessage(new CustomMessageAllQuotesHaveBeenSent());
                // An optimization's run ends with the result that the backtest sends.
                if (this.given.GetValue<bool>("쓢쒬"))
                    this.PushMessage(new BacktestingResultCustormMessage { Result = new BacktestingResult() });
            }
        }

        /// <summary>
        /// Polls every 5 ms for up to 20 seconds, then asserts the condition once more. A condition
        /// that never holds fails the test instead of blocking it.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(5);
            Assert.True(condition());
        }

        /// <summary>
        /// The parameter carries the strategy key. The date range 14:30 to 14:35 covers the five
        /// recorded bars. Single fails unless adding a symbol produced exactly one row, and "ES" is
        /// then typed into that row's lookup.
        /// </summary>
        private static NativeWindow OpenOnRecordedSymbol(StrategyInfo info)
        {
            var window = PluginWindows.Open<Panel>(new PluginParameters("쓈", info.Key));
            var browser = window.Browser;
            browser.RaiseEvent("DateFromFilterDateTimeFromElementId_value", "change", "2026-12-10 14:30:00");
            browser.RaiseEvent("DateFromFilterDateTimeToElementId_value", "change", "2026-12-10 14:35:00");
            browser.RaiseEvent("AddSymbolButtonElementId", "click");
            var row = browser.ViewControllers.OfType<SimulationEnvironmentControls.ViewControllers.SymbolItemViewController>().Single();
            browser.RaiseEvent(row.ElementId + ":symbol_lookup_value", "change", "ES");
            return window;
        }

        /// <summary>
        /// Connects the recorded vendor under its class name as a REST connection, then registers
        /// the backtesting vendor's factory so the panel can create its connections. The caller
        /// disconnects the returned connection in its finally block.
        /// </summary>
        private static Connection ConnectRecorded()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(RecordedVendor) }, () => new RecordedVendor());
            var recorded = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(RecordedVendor), VendorName = nameof(RecordedVendor) });
            recorded.Type = ConnectionType.REST;
            Assert.True(recorded.Connect().Success);
            Core.Instance.Connections.RegisterVendor(BacktestingVendor.GetVendorMetaData(), () => new BacktestingVendor());
            return recorded;
        }

        /// <summary>
        /// Throws unless exactly one rendering control has the id.
        /// </summary>
        private static Table TableOf(NativeWindow window, string id) => (Table)window.RenderingControls.Single(c => c.Id == id).Renderer;

        [Fact]
        public void BacktestOfTheChosenStrategyRunsThroughItsBacktestingConnectionAndKeepsItsResult()
        {
            // A new folder for every test run, so the results table starts empty and the restored
            // panel lists only this run.
            Const.SCRIPTS_DATA_PATH = Path.Combine(Path.GetTempPath(), nameof(BacktestOptimizeTests), Guid.NewGuid().ToString("N"));
            var info = Core.Instance.Strategies.Register(typeof(Crossing), nameof(BacktestOptimizeTests));
            var recorded = ConnectRecorded();
            // The panel's settings before the run starts; the second panel is restored from them.
            IList<SettingItem> saved = null;
            var window = OpenOnRecordedSymbol(info);
            try
            {
                var browser = window.Browser;
                saved = window.Plugin.Settings;
                browser.RaiseEvent("쒌", "click");

                var results = TableOf(window, "쓎");
                WaitFor(() => results.RowsArray.Count == 1);
                // Selecting the row points the log and metrics tables at this run.
                results.SelectRow(results.RowsArray[0]);
                WaitFor(() => ((BacktestRecord)results.RowsArray[0].item.DataObject).State == BacktestOptimizePanel.BacktestingState.Finished);
                var record = (BacktestRecord)results.RowsArray[0].item.DataObject;
                var given = BacktestingVendor.Given;
                // The dates the run received are exactly the filter values, Start and Start plus
                // five minutes.
                Assert.Equal((Start, Start.AddMinutes(5)), (given.GetValue<DateTime>("쓢쓔"), given.GetValue<DateTime>("쓢쓓")));
                Assert.Equal(info.Key.ToString(), given.GetValue<string>("쓛"));
                Assert.Equal(5, ((IList<SettingItem>)given.GetValue<object>("쓸")).GetValue<int>("Period"));
                Assert.Equal("ES", Assert.Single(given.GetValue<SnapshotData>("쓢쓱").SymbolMessageByUid).Value.Name);
                // Only the directory of the output path is checked, not the file.
                Assert.True(Directory.Exists(Path.GetDirectoryName(given.GetValue<string>("쓢쓃"))));

                // The run's logs and metrics fill the bottom tables, and its record is kept in its folder.
                WaitFor(() => TableOf(window, "쑾").RowsArray.Any(r => (string)r.item.GetCellValue(2).Item1 == "Crossed up"));
                // Called directly, so the metrics table is refreshed before it is read on the next
                // line.
                window.Plugin.OnAsyncTimer();
                Assert.Equal("12.5", TableOf(window, "쓮").RowsArray.Single().item.GetCellValue(1).Item1);
                Assert.True(File.Exists(Path.Combine(record.FolderPath, "MetadataFileName")));
                Assert.True(File.Exists(Path.Combine(record.FolderPath, "MetricsFileName")));

                // Stopping the finished run removes its connection and its custom message handler; the record reads its
                // files from then on.
                var connection = Core.Instance.Connections.All.Single(c => c.VendorName == "쓢쓂");
                // Kept before the stop: once stopped, the record's interaction is replaced by a
                // completed process. The handler check below compares against this object.
                var running = record.interaction;
                browser.RaiseEvent("BacktestStopButtonId", "click");
                Assert.DoesNotContain(connection, Core.Instance.Connections.All);
                // Reads Core's private list of custom message subscribers by reflection, and locks
                // it while searching it.
                var subscribers = (List<(Action<CustomMessage> Handler, int[] Types)>)typeof(Core).GetField("customMessageSubscribers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Core.Instance);
                lock (subscribers)
                    Assert.DoesNotContain(subscribers, s => s.Handler.Target == running);
                Assert.IsType<BacktestOptimizePanel.CompletedBacktestProcess>(record.interaction);
            }
            finally
            {
                window.Close();
            }

            // A panel restored from the workspace (the first panel's settings) has its strategy and environment back, and
            // lists the run kept on disk, with its state, metrics and logs.
            window = PluginWindows.Open<Panel>();
            try
            {
                // The settings are assigned before Populate, so the panel populates from the first
                // panel's strategy, environment and stored runs.
                window.Plugin.Settings = saved;
                window.Plugin.Populate(new PluginParameters());
                var row = window.Browser.ViewControllers.OfType<SimulationEnvironmentControls.ViewControllers.SymbolItemViewController>().Single();
                Assert.Equal("ES", window.Browser[row.ElementId + ":symbol_lookup_value"].Values["SetValueString"]);
                var results = TableOf(window, "쓎");
                var stored = (BacktestRecord)results.RowsArray.Single().item.DataObject;
                Assert.Equal(BacktestOptimizePanel.BacktestingState.Finished, stored.State);
                results.SelectRow(results.RowsArray.Single());
                Assert.Equal("12.5", TableOf(window, "쓮").RowsArray.Single().item.GetCellValue(1).Item1);
                // Its log file gives back what was logged since the run was made (the history cache check).
                WaitFor(() => TableOf(window, "쑾").RowsArray.Any(r => (string)r.item.GetCellValue(2).Item1 == "Check existing history cache..."));
            }
            finally
            {
                window.Close();
                // The recorded connection is disconnected only after the second panel, which needs
                // it, is closed.
                recorded.Disconnect();
            }
        }

        [Fact]
        public void OptimizationRunsABacktestForEachValueOfTheRangeAndScoresThemByTheTarget()
        {
            // A new folder, as in the first test, so the table holds only the three runs of this
            // optimization.
            Const.SCRIPTS_DATA_PATH = Path.Combine(Path.GetTempPath(), nameof(BacktestOptimizeTests), Guid.NewGuid().ToString("N"));
            var info = Core.Instance.Strategies.Register(typeof(Breakout), nameof(BacktestOptimizeTests));
            var recorded = ConnectRecorded();
            // Periods is static and the first test's run added to it, so it is emptied before this
            // test counts runs.
            lock (BacktestingVendor.Periods)
                BacktestingVendor.Periods.Clear();
            var window = OpenOnRecordedSymbol(info);
            try
            {
                var browser = window.Browser;
                // Switches the panel to optimization, after which its start button must be
                // visible.
                browser.RaiseEvent("쓺", "change", "쒛쒾");
                Assert.True(browser["OptimizationStartButtonId"].Visible);
                // The range of the strategy's Period: 1 to 3 by 1; the target: its net profit, weight 1.
                browser.RaiseEvent("add_range", "click");
                // Adding a range must give exactly one range row; its max, min and increment of 3,
                // 1 and 1 yield the values 1, 2 and 3.
                var range = browser.ViewControllers.OfType<QUAREVIA.VolumetricCostStrategy.OptimizationValueViewController>().Single();
                browser.RaiseEvent(range.ElementId + "_max_value", "change", "3");
                browser.RaiseEvent(range.ElementId + "_min_value", "change", "1");
                browser.RaiseEvent(range.ElementId + "_increment_value", "change", "1");
                browser.RaiseEvent("AddParameterButtonElementId", "click");
                browser.RaiseEvent("OptimizationStartButtonId", "click");

                var results = TableOf(window, "쓎");
                // The optimization is over once three rows exist, every one is Finished, and the
                // start button is visible again.
                WaitFor(() => results.RowsArray.Count == 3 && results.RowsArray.All(r => ((BacktestRecord)r.item.DataObject).State == BacktestOptimizePanel.BacktestingState.Finished) && browser["OptimizationStartButtonId"].Visible);
                lock (BacktestingVendor.Periods)
                    Assert.Equal(new[] { 1, 2, 3 }, BacktestingVendor.Periods.OrderBy(p => p));
                // Each target value is 2.5 × Period at weight 1. Sorting is needed because the
                // runs may finish in any order.
                Assert.Equal(new[] { 2.5, 5, 7.5 }, results.RowsArray.Select(r => ((BacktestRecord)r.item.DataObject).Metadata.TargetFunctionValue).OrderBy(v => v));
                // No backtesting connection may remain once the optimization has ended.
                Assert.DoesNotContain(Core.Instance.Connections.All, c => c.VendorName == "쓢쓂");
            }
            finally
            {
                window.Close();
                recorded.Disconnect();
            }
        }
    }
}
