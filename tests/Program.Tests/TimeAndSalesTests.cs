/*
 * Tests the time and sales panel in three settings. On the shared SyteNo fixture, Print sends live
 * prints as a quote with Last and LastSize, and the tests poll the table through Sizes and
 * ForeColors. TapeVendor, registered under a fresh name by ConnectTape, serves three stored prints
 * for the history mode and for the tape embedded in the chart. Hotkey runs the panel's static
 * hotkey actions by Id, and command and save-dialog hooks on Application capture what toolbar and
 * menu items open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using static Program.Tests.PluginWindows;
using ChartKeys = TradingPlatform.PresentationLayer.Renderers.Constants;

namespace Program.Tests
{
    /// <summary>064: the time and sales panel on the 103 connection's live prints, and its history and chart modes on a broker's stored prints.</summary>
    public class TimeAndSalesTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public TimeAndSalesTests(SyteNoFixture f) => this.f = f;

        /// <summary>
        /// The bid and ask stay at 100 and 100.25, so each print's colour is decided against the
        /// same spread.
        /// </summary>
        private void Print(double price, double size) =>
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100, Ask = 100.25, Last = price, LastSize = size });

        /// <summary>
        /// Column 3 holds each row's size; the RowsArray object is locked while the column is
        /// copied.
        /// </summary>
        private static double[] Sizes(TablePlugin panel)
        {
            lock (panel.Table.RowsArray)
                return panel.Table.RowsArray.Select(r => (double)r.Cells[3].Value).ToArray();
        }

        private static System.Drawing.Color[] ForeColors(TablePlugin panel)
        {
            lock (panel.Table.RowsArray)
                return panel.Table.RowsArray.Select(r => r.ForeColor).ToArray();
        }

        /// <summary>
        /// Hotkeys is a static list; the action runs on the given panel, and Single throws for an
        /// unknown Id.
        /// </summary>
        private static void Hotkey(TablePlugin panel, string id) =>
            TimeAndSalesPanel.TimeAndSalesPanel.Hotkeys.Single(h => h.Information.Id == id).Action(panel);

        /// <summary>The symbol's live prints are subscribed, and every print sent before the marker has come.</summary>
        private void SubscribeAndDrain()
        {
            // Volatile reads and writes carry the price the handler stores across threads.
            double last = 0;
            SymbolLastHandler onLast = (s, l) => Volatile.Write(ref last, l.Price);
            this.f.Symbol.NewLast += onLast;
            // The 99 is sent again on every poll until the handler sees it, which proves the
            // subscription is live.
            SyteNoFixture.WaitFor(() => { this.Print(99, 1); return Volatile.Read(ref last) == 99; });
            // After the 98 marker has come, every earlier print has arrived too, so the clear that
            // follows leaves no old print to show up later.
            this.Print(98, 1);
            SyteNoFixture.WaitFor(() => Volatile.Read(ref last) == 98);
            this.f.Symbol.NewLast -= onLast;
        }

        [Fact]
        public void LivePrintsFillTheTapeAndAggregateAsTheSettingsAndHotkeysSay()
        {
            var window = Open<TimeAndSalesPanel.TimeAndSalesPanel>(new PluginParameters());
            var panel = (TablePlugin)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;
            this.SubscribeAndDrain();
            Hotkey(panel, "CLEAR_TABLE_HOT_KEY");
            Assert.Equal(0, panel.Table.RealRowsCount);

            // Each print has its row (different prices don't aggregate), coloured by its side against the spread.
            panel.OnThemeChanged();
            // 100.5 is above the ask and 100 is at the bid.
            this.Print(100.5, 1);
            this.Print(100, 2);
            var theme = Application.Instance.Themes.SelectedTheme;
            var colours = new[] { System.Drawing.Color.FromArgb(200, theme.SellColor), theme.BuyColor };
            // Rows appear in print order, sizes 1 then 2, each with the colour at its index in
            // colours.
            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 1d, 2d }) && ForeColors(panel).SequenceEqual(colours));

            // Ctrl and the mouse wheel cut the prices' first digits.
            var control = window.RenderingControls.Single(c => c.Renderer == panel.Table);
            control.ModifierKeys = TradingPlatform.BusinessLayer.Native.NativeModifierKeys.Ctrl;
            // A wheel delta of 240 is two notches of 120, and each notch cuts one leading digit:
            // 100.50 shows as 0.50, and the label reads "Cut price:2".
            control.RaiseMouseWheel(new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(default, 0, 0, 0, 240));
            Assert.Equal("0.50", panel.Table.RowsArray[0].Cells[2].FormattedValue);
            Assert.Equal("Cut price:2", panel.Table.InfoLabel);

            // Aggregating by price, aggressor and direction only: prints at one price make one row of their sizes.
            var settings = panel.Settings;
            settings.Single(s => s.Name == "AggregateTradesByTime").Value = false;
            // The list is assigned back so the panel applies the change; the wait below expects
            // only the new row afterwards.
            panel.Settings = settings;
            this.Print(101, 2);
            this.Print(101, 3);
            // Two prints at 101 with sizes 2 and 3 make one row of 5.
            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 5d }));

            // The hotkey turns aggregation off: the next print has a row of its own.
            Hotkey(panel, "AGGREGATE_TRADES_HOT_KEY");
            this.Print(101, 4);
            // The 4 gets its own row after the 5.
            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 5d, 4d }));
            window.Close();
        }

        [Fact]
        public void MarketCommandGivesThePanelItsSettingsInTheirOwnTypes()
        {
            var registry = new PlatformHost.ModuleRegistry();
            registry.Register(typeof(SyteNo.SyteNo).Assembly);
            registry.Register(typeof(TimeAndSalesPanel.TimeAndSalesPanel).Assembly);
            // Run returns 0 on success. The panel.* arguments arrive as text and have to reach the
            // panel's settings in their own types; seconds=0.1 is passed along with the panel and
            // connection arguments.
            Assert.Equal(0, PlatformHost.MarketCommands.Run(registry, new[]
            {
                "TimeAndSalesPanel", "SyteNo", "Username=demo", "Password=key", "ServerAddress=" + StandInServer.Address(this.f.Server), "AuditAddress=" + this.f.Gateway.Urls.First(),
                "symbol=" + SyteNoFixture.Es, "seconds=0.1", "panel.AggregateTrades=False", "panel.DataMode=1",
            }));
        }

        private static Connection ConnectTape(out Symbol symbol, DateTime t0)
        {
            // The Guid makes the vendor name unique, so tests registering vendors in the same Core
            // do not clash.
            string name = "Tape " + Guid.NewGuid().ToString("N");
            var vendor = new TapeVendor(t0);
            // The factory always returns the same TapeVendor, the one holding t0.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            symbol = Core.Instance.Symbols.Single(s => s.Connection == connection);
            return connection;
        }

        [Fact]
        public void HistoryModeLoadsThePrintsOfTheRangePickedInTheDatePicker()
        {
            // The prints fall 1, 2 and 3 seconds after 10:00 UTC three days ago.
            var t0 = DateTime.UtcNow.Date.AddDays(-3).AddHours(10);
            var connection = ConnectTape(out var symbol, t0);
            var window = Open<TimeAndSalesPanel.TimeAndSalesPanel>(new PluginParameters());
            var panel = (TablePlugin)window.Plugin;
            panel.CurrentSymbol = symbol;
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single();
            var mode = toolbar.Items.OfType<ToolbarRendererComboBoxItem>().Single();
            // The second entry of the mode combo box selects the history mode.
            mode.SelectedItem = mode.Items[1];

            ApplicationCommandOpenPlugin sent = null;
            // Keeps the last open-plugin command sent and ignores other commands.
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                // The only visible button in history mode is the one that opens the date picker.
                toolbar.Items.OfType<ToolBarRendererButtonItem>().Single(b => b.Visible).Click();
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            Assert.Equal("DatePickerPluginName", sent.Name);
            var picker = (DatePickerParams)sent.Parameters["Params"];
            Assert.Equal(7, picker.Ranges.Count);
            // A range of one hour from t0 covers all three prints, and the callback is what makes
            // the panel load them.
            picker.RangeSelector = new DateTimeRange(t0, t0.AddHours(1));
            picker.Callback(picker);

            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 1d, 2d, 3d }));
            // The total in column 3 is 1 + 2 + 3 = 6, formatted by the symbol.
            Assert.Equal(symbol.FormatQuantity(6), panel.Table.GetTotalText(3));
            // With no quote known, buys take the at-ask colour, as between bid and ask.
            Assert.All(ForeColors(panel), c => Assert.Equal(System.Drawing.Color.FromArgb(190, 70, 70), c));
            window.Close();
            connection.Disconnect();
        }

        [Fact]
        public void ChartEmbeddedTapeListsThePrintsOfTheBarClickedOnTheChart()
        {
            var t0 = DateTime.UtcNow.Date.AddDays(-3).AddHours(10);
            var connection = ConnectTape(out var symbol, t0);
            // the chart panel opens its tape beside it (its child), which tells the chart whether its bars are selectable
            Application.Instance.RegisterPlugin(typeof(TimeAndSalesPanel.TimeSalesEmbedded));
            var chart = Open<global::ChartPanel.ChartPanel>();
            var window = Application.Instance.OpenedWindows.Last(w => w.Plugin is TimeAndSalesPanel.TimeSalesEmbedded);
            var panel = (TimeAndSalesPanel.TimeSalesEmbedded)window.Plugin;
            Assert.Same(chart.Plugin, panel.ParentPlugin);
            // The chart control is a private field of ChartPanel, read by reflection.
            var host = (TradingPlatform.PresentationLayer.Renderers.Chart.Chart)typeof(global::ChartPanel.ChartPanel)
                .GetField("chart", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(chart.Plugin);
            var barSelector = host.barSelectorRenderer;
            Assert.True(barSelector.Visible);
            var selection = new List<object>();
            // Records each argument the panel raises with the bar-selection event.
            panel.EventRaised += (_, name, argument) => { if (name == ChartKeys.EVENT_ALLOW_BAR_SELECTION) selection.Add(argument); };

            // the chart shows the tape's one-second bars; a click on a bar lists its prints, a click on another bar that one's
            var chartPanel = (global::ChartPanel.ChartPanel)chart.Plugin;
            // Bars from t0 to t0 + 4 s at one second each: TapeVendor answers time aggregations
            // with one bar per print, at t0 + 1, + 2 and + 3 s.
            chartPanel.HandleLinkingArgument(new global::ChartPanel.HistoryRangeLinkingScope(), new DateTimeRange(t0, t0.AddSeconds(4)));
            chartPanel.HandleLinkingArgument(new global::ChartPanel.HistoryAggregationLinkingScope(), new HistoryAggregationTime(Period.SECOND1, HistoryType.Last));
            chartPanel.CurrentSymbol = symbol;
            host.ToEnd();
            host.windowsContainer.LayoutWindows();
            // Clicks the middle of the bar with the given index: Click(1) hits the second bar,
            // whose print has size 2.
            void Click(int bar)
            {
                var at = new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(TradingPlatform.BusinessLayer.Native.NativeMouseButtons.Left, 1, (int)host.MainWindow.PointsConverter.GetScreenX(bar + 0.5), 100, 0);
                ((RenderingNativeControl)host.Control).RaiseMouseDown(at);
                ((RenderingNativeControl)host.Control).RaiseMouseUp(at);
            }
            Click(1);
            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 2d }));
            Click(2);
            SyteNoFixture.WaitFor(() => Sizes(panel).SequenceEqual(new[] { 3d }));

            // "Export..." writes the rows to the file picked in the save dialog.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // The hook returns the file path in place of the user's pick.
            Application.Instance.SaveFileDialog = (name, filter) => file;
            try
            {
                panel.Table.ContextMenuItems.Single(i => i.Text == "Export...").Click();
                // The file has two lines while the tape holds one row, the print of size 3.
                Assert.Equal(2, System.IO.File.ReadAllLines(file).Length);
            }
            finally
            {
                // The hook is reset and the file deleted even when the export fails.
                Application.Instance.SaveFileDialog = null;
                System.IO.File.Delete(file);
            }

            // the picked bar clicked again: none is picked, and the tape is cleared
            Click(2);
            Assert.Equal(TimeAndSalesPanel.TimeSalesEmbeddedState.Initial, panel.State);
            Assert.Empty(Sizes(panel));

            window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).OfType<ToolBarRendererButtonItem>().Single(b => b.Text == "Selectable").Click();
            Assert.False(panel.IsBarSelectionAllowed);
            // Turning selection off raises the event once, with false, and the chart hides its bar
            // selector.
            Assert.Equal(new object[] { false }, selection);
            Assert.False(barSelector.Visible);
            window.Close();
            chart.Close();
            connection.Disconnect();
        }

        /// <summary>The scalper's tape: its "switch to text view" item opens its alert settings screen.</summary>
        [Fact]
        public void ScalperTapeSwitchesToTheTextViewThroughItsAlertSettings()
        {
            var window = Open<TimeAndSalesPanel.ScalperTimeSalesEmbedded>(new PluginParameters());
            // The scalper's tape is shown without a toolbar.
            Assert.False(((TablePlugin)window.Plugin).ShowToolBar);
            // The menu item is a private field of the panel, read by reflection under its name as
            // it stands.
            var item = (NativeMenuItem)typeof(TimeAndSalesPanel.ScalperTimeSalesEmbedded)
                .GetField("переключитьВПростойРежимToolStripMenuItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window.Plugin);
            ApplicationCommandOpenPlugin sent = null;
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                item.Click();
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            // The item has to send an open-plugin command for the alert settings screen.
            Assert.Equal("AlertSettingsName", sent.Name);
            window.Close();
        }

        /// <summary>Plays a broker that keeps its prints: one symbol and three prints a second apart (sizes 1, 2, 3).</summary>
        private sealed class TapeVendor : Vendor
        {
            private readonly DateTime t0;

            public TapeVendor(DateTime t0) => this.t0 = t0;

            /// <summary>
            /// One futures symbol, "TAPE"; ConnectTape expects exactly one.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new List<MessageSymbol> { new MessageSymbol("TAPE") { Name = "TAPE", SymbolType = SymbolType.Futures } };

            /// <summary>
            /// Only Last-type tick history is declared as allowed.
            /// </summary>
            public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken) =>
                new HistoryMetadata { AllowedHistoryTypesHistoryAggregationTick = new[] { HistoryType.Last } };

            /// <summary>Its prints, or as one-second bars (a print each) where time bars are asked for.</summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters) =>
                Enumerable.Range(1, 3).Select(i => requestParameters.Aggregation is HistoryAggregationTime
                        ? new HistoryItemBar { TicksLeft = this.t0.AddSeconds(i).Ticks, Open = 10 + i, High = 10 + i, Low = 10 + i, Close = 10 + i, Volume = i }
                        : (IHistoryItem)new HistoryItemLast { TicksLeft = this.t0.AddSeconds(i).Ticks, Price = 10 + i, Volume = i, AggressorFlag = AggressorFlag.Buy })
                    .Where(i => i.TimeLeft >= requestParameters.FromTime && i.TimeLeft < requestParameters.ToTime).ToList();
        }
    }
}
