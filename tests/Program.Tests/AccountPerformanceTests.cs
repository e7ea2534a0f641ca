/*
 * Drives the account performance panel end to end against an in-process vendor. Connect registers
 * a vendor under a name that differs per test, seeds its trades history and connects; Open then
 * hands the panel account P-1 and a range of the last week. The helpers force the panel's timer
 * and read the statistics table and the chart. The vendor serves history only inside the requested
 * range, so the trade from thirty days ago must stay out of every figure. Pushed trades reach the
 * panel through the vendor's message stream, and each test closes its window and disconnects in
 * finally so the shared Core keeps no leftover connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Exporting;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.AccountPerformanceChart;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using Panel = AccountPerformancePanel.AccountPerformancePanel;

namespace Program.Tests
{
    /// <summary>The account performance panel (124), on a broker's trades history and its new trades.</summary>
    public class AccountPerformanceTests
    {
        /// <summary>A broker with one account whose trades history it serves for the range asked (and pushes new trades).</summary>
        private sealed class HistoryVendor : Vendor
        {
            /// <summary>
            /// Trades served by GetTrades; Connect fills the list before connecting, so the panel's
            /// first history request already sees them.
            /// </summary>
            public readonly List<MessageTrade> History = new List<MessageTrade>();

            /// <summary>
            /// Exposes the protected PushMessage so a test can deliver a trade after connection as
            /// if the broker had sent it.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            public override IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset> { new MessageAsset { Id = "USD", Name = "USD", MinimumChange = 0.01 } };

            /// <summary>
            /// Two accounts, so a trade of P-2 can show that the panel keeps to the account it was
            /// opened for.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) =>
                new[] { "P-1", "P-2" }.Select(a => new MessageAccount { AccountId = a, AccountName = a, AssetId = "USD", Balance = 1000 }).ToList();

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol> { new MessageSymbol("PERF") { Name = "PERF" } };

            /// <summary>
            /// Both bounds are inclusive: with Open's range of seven days back to five minutes
            /// ahead, T1 to T3 pass and T0, thirty days back, does not.
            /// </summary>
            public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters) =>
                this.History.Where(t => t.DateTime >= parameters.From && t.DateTime <= parameters.To).ToList();
        }

        /// <summary>
        /// Every trade is a one-lot sell of PERF at 10 and only NetPnl varies, so the panel's
        /// figures depend on the pnl values alone.
        /// </summary>
        private static MessageTrade Trade(string id, double pnl, DateTime time, string account = "P-1") => new MessageTrade
        {
            TradeId = id, AccountId = account, SymbolId = "PERF", Side = Side.Sell, Price = 10, Quantity = 1, DateTime = time,
            NetPnl = new PnLItem { AssetID = "USD", Value = pnl },
        };

        /// <summary>This session's class registers the platform's account events panel (the platform's own, missing here).</summary>
        private sealed class AccountEventsPanel : TablePlugin
        {
            public static PluginInfo GetInfo() => new PluginInfo { Name = "AccountEvents", Title = "Account events" };

            protected override TableItem AssociatedTableItem => null;
        }

        private static (Connection, HistoryVendor) Connect(string name)
        {
            var vendor = new HistoryVendor();
            // One clock reading for all trades, so they sit exactly three, two and one hours back.
            var now = DateTime.UtcNow;
            vendor.History.AddRange(new[] { Trade("T1", 100, now.AddHours(-3)), Trade("T2", -40, now.AddHours(-2)), Trade("T3", 60, now.AddHours(-1)), Trade("T0", 500, now.AddDays(-30)) });
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            // Fails at once if the vendor can't connect, rather than later inside a wait.
            Assert.True(connection.Connect().Success);
            return (connection, vendor);
        }

        /// <summary>Opens the panel for the account over the last week, as a caller hands them over.</summary>
        private static NativeWindow Open(Connection connection)
        {
            // Registered before opening so the panel can build its account events tab from it; the
            // third test checks that the tab holds an instance of this class.
            Application.Instance.RegisterPlugin(typeof(AccountEventsPanel));
            // Ends five minutes ahead, so trades stamped with DateTime.UtcNow during the test are
            // not past its end.
            var week = new DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow.AddMinutes(5));
            // Matching on the connection keeps out the P-1 accounts of the other tests'
            // connections, and Single then finds exactly one.
            return PluginWindows.Open<Panel>(new PluginParameters("dateTimeRange", week).Add("account", Core.Instance.Accounts.Single(a => a.Connection == connection && a.Id == "P-1")));
        }

        /// <summary>
        /// Single: the panel must show exactly one table, the statistics.
        /// </summary>
        private static Table Statistics(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();

        /// <summary>The value of the statistic (its name's key) in its group, once the panel's timer has shown it.</summary>
        private static object Value(NativeWindow window, string name, string group)
        {
            // Forces a timer tick so the table reflects the latest calculation without waiting for
            // the platform's own timer.
            window.Plugin.OnAsyncTimer();
            var table = Statistics(window);
            // Cell 0 holds the statistic's key, cell 4 its group and cell 1 its value, and group
            // rows are skipped; the result is null while no such row is shown.
            lock (table.RowsArray)
                return table.RowsArray.FirstOrDefault(r => r is not TableGroupRow && (string)r.Cells[0].Value == name && (string)r.Cells[4].Value == group)?.Cells[1].Value;
        }

        private static AccountPerformanceChart Chart(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<AccountPerformanceChart>().Single();

        /// <summary>Waits until the panel shows that many trades in its statistics and on its chart.</summary>
        private static void WaitForTrades(NativeWindow window, int count) =>
            WaitFor(() => Equals(Value(window, "TRADE_COUNT", "#20.Total"), (double)count) && Chart(window).ShownSeries.Count > 1 && Chart(window).ShownSeries[1].Data.Count == count + 1);

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 200 times every 20 ms, about four seconds, then asserts once more so a
            // timeout fails on the condition's last result.
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }

        [Fact]
        public void StatisticsAndChartFollowTheAccountsTradesOfThePeriodAndItsNewOnes()
        {
            var (connection, vendor) = Connect("PerformanceA");
            var window = Open(connection);
            try
            {
                // Three trades of the week (the one of a month ago is out): +100, -40, +60.
                WaitForTrades(window, 3);
                // Net 100 − 40 + 60 = 120; profit factor (100 + 60) / 40 = 4; two wins to one loss
                // give 2.
                Assert.Equal(120.0, Value(window, "NET_PROFIT_LOSS", "#20.Total"));
                Assert.Equal(4.0, Value(window, "PROFIT_FACTOR", "#10.Metrics"));
                Assert.Equal(2.0, Value(window, "WIN__LOSS_RATIO", "#10.Metrics"));
                // The deepest drawdown was the 40 lost after the first trade: the net result recovers it 3 times.
                Assert.Equal(3.0, Value(window, "RECOVERY_FACTOR_GR", "#10.Metrics"));
                var chart = Chart(window);
                // The cumulative net P/L after each trade is 0, 100, 60, 120, and the drop from
                // 100 to 60 is the −40 drawdown.
                Assert.Equal(new[] { 0.0, 100, 60, 120 }, chart.ShownSeries[1].Data);
                Assert.Equal(-40.0, chart.MaximalDrawdown);

                // A new trade of the account counts at once; one of another account doesn't.
                vendor.Push(Trade("T5", 70, DateTime.UtcNow, "P-2"));
                vendor.Push(Trade("T4", -10, DateTime.UtcNow));
                // Waiting for 4 trades, not 5, shows that P-2's T5 was left out; the net becomes
                // 120 − 10 = 110.
                WaitForTrades(window, 4);
                Assert.Equal(110.0, Value(window, "NET_PROFIT_LOSS", "#20.Total"));
                Assert.Equal(new[] { 0.0, 100, 60, 120, 110 }, chart.ShownSeries[1].Data);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void ExportMenuHandsTheChartsPointsToTheExportPreview()
        {
            var (connection, _) = Connect("PerformanceB");
            var window = Open(connection);
            var sent = new List<ApplicationCommand>();
            // The list is locked on every add and every read, so the handler and the test never
            // touch it at once.
            Action<ApplicationCommand> onCommand = c => { lock (sent) sent.Add(c); };
            Application.Instance.CommandSent += onCommand;
            try
            {
                WaitForTrades(window, 3);
                var export = window.Plugin.ExportMenu;
                Assert.Equal(new[] { "EXPORT_REPORT", "EXPORT_TABLE", "EXPORT_CHART" }, export.Items.Select(i => i.Text));
                // The click sends an open-plugin command for ExportPreview through
                // Application.Instance, and onCommand collects it.
                export.Items[0].Click();
                ApplicationCommandOpenPlugin preview;
                lock (sent)
                    preview = sent.OfType<ApplicationCommandOpenPlugin>().Single(c => c.Name == "ExportPreview");
                var data = Assert.IsType<ExporterData>(preview.Parameters["DateTime"]);
                // The exported DateTime rows carry the same cumulative points as the chart, boxed
                // as doubles.
                Assert.Equal(new object[] { 0.0, 100.0, 60.0, 120.0 }, data.Rows.Select(r => r.Cells[1].Value));
            }
            finally
            {
                // Unsubscribed before closing, so commands sent later don't land in this list.
                Application.Instance.CommandSent -= onCommand;
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void AccountEventsAreATabOfThePanelFilteredToItsAccount()
        {
            var (connection, vendor) = Connect("PerformanceC");
            var window = Open(connection);
            try
            {
                // Tab 1 is the events tab; its Tag is the panel instance built from the class
                // registered in Open.
                var tabs = window.RenderingControls.Select(c => c.Renderer).OfType<GroupPanelTabsRenderer>().Single().Items.OfType<ToolBarRendererGroupPanelItem>().ToList();
                var events = Assert.IsType<AccountEventsPanel>(tabs[1].Tag);
                Assert.Same(window, events.Window.ParentWindow);
                // It is created as a child window of the panel and stays hidden until its tab is
                // chosen.
                Assert.False(events.Window.Layout.Visible);
                // It shows the trades of the panel's account only.
                vendor.Push(Trade("T5", 70, DateTime.UtcNow, "P-2"));
                vendor.Push(Trade("T4", -10, DateTime.UtcNow));
                // Only this connection's trades are searched, because the first test pushes trades
                // with the same ids on its own connection.
                var trades = Core.Instance.Trades.Where(t => t.Connection == connection).ToList();
                // DataObjectFilter decides which trades the tab lists: P-1's T4 passes and P-2's
                // T5 does not.
                Assert.True(events.DataObjectFilter(trades.Single(t => t.Id == "T4")));
                Assert.False(events.DataObjectFilter(trades.Single(t => t.Id == "T5")));

                // The user switches to the events tab: it shows and the statistics hide.
                tabs[1].Click();
                Assert.True(events.Window.Layout.Visible);
                Assert.False(Statistics(window).Layout.Visible);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void CustomRangeWhoseStartIsAfterItsEndIsRefused()
        {
            var (connection, _) = Connect("PerformanceD");
            var window = Open(connection);
            var sent = new List<ApplicationCommand>();
            Action<ApplicationCommand> onCommand = c => { lock (sent) sent.Add(c); };
            Application.Instance.CommandSent += onCommand;
            try
            {
                // The first toolbar that isn't the tab strip holds the range buttons; index 0 is
                // "from" and index 2 loads.
                var items = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().First(r => r is not GroupPanelTabsRenderer).Items;
                var buttons = items.OfType<ToolBarRendererButtonItem>().ToList();
                // The custom range shows its from/to buttons and the load button.
                Assert.All(buttons, b => Assert.True(b.Visible));

                // The user picks a start day after the end in the date picker that "from" opens.
                buttons[0].Click();
                ApplicationCommandOpenPlugin picker;
                lock (sent)
                    picker = sent.OfType<ApplicationCommandOpenPlugin>().Single(c => c.Name == "DateChanngerPanel");
                ((Action<DateTime>)picker.Parameters["Action"])(DateTime.Today.AddDays(30));
                // Errors are counted first so only the one raised by the load click is checked,
                // whatever earlier tests left.
                int errors = Application.Instance.Notifications.Errors.Count;
                buttons[2].Click();
                Assert.Equal("THE_START_DATE_NEEDS_TO_BE_EQUAL_OR_EARLIER_THEN_END_DATE", Application.Instance.Notifications.Errors.Skip(errors).Single().Message);
            }
            finally
            {
                Application.Instance.CommandSent -= onCommand;
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
