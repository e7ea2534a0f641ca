/*
 * Tests market-data screens. The exchange times board is checked through its view model, viewer
 * and menu helper, which the test wires by hand. The indicator manager screen is opened with
 * callbacks. A second class runs the price statistic panel on SyteNoFixture's symbol and checks
 * its levels table, the filtered-volume setting, the handoff to the date-range picker and the
 * rollover menu. Global state such as the selected time zone is restored, and CommandSent handlers
 * are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using TimeZone = TradingPlatform.BusinessLayer.TimeZone;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The market data panels, opened from their GetInfo() in a stand-in window or run behind it.</summary>
    public class MarketTests
    {
        /// <summary>
        /// 062: the exchange times board. The panel's default exchange list names its time zones by hidden strings, so
        /// the panel can't build it here (its window refuses to open); the engine it runs on is driven as its service
        /// wires it, on exchanges given with real time zones: the status and the rows follow the clock, and the
        /// exchange menu hides an exchange and moves one to the top.
        /// </summary>
        [Fact]
        public void ExchangeBoardShowsOpenAndClosedExchangesAndItsMenuHidesAndMovesThem()
        {
            // Opening the panel itself must throw TimeZoneNotFoundException, so the rest of the
            // test works on the engine objects directly.
            Assert.Throws<TimeZoneNotFoundException>(() => Open<ExchangeTimesPanel.ExchangeTimesPanel>());

            var utc = new TimeZone(TimeZoneType.UTC, TimeZoneInfo.Utc);
            var saved = Core.Instance.TimeUtils.SelectedTimeZone;
            // The terminal zone is set to UTC, the zone in which the sessions below are built from
            // UtcNow.
            Core.Instance.TimeUtils.SelectedTimeZone = utc;
            try
            {
                var now = DateTime.UtcNow;
                // Open runs from one hour before now to one hour after, two hours in all; Closed
                // starts two hours from now.
                var open = new ExchangeTimesPanel.ExchangeTimeInfo("Group", "Open", now.AddHours(-1).TimeOfDay, now.AddHours(1).TimeOfDay, utc);
                var closed = new ExchangeTimesPanel.ExchangeTimeInfo("Group", "Closed", now.AddHours(2).TimeOfDay, now.AddHours(3).TimeOfDay, utc);

                var clock = new ExchangeTimesCore.PluginControllerService();
                var manager = new ExchangeTimesCore.ExchangeTimesViewModel(clock.TerminalTimeZone);
                var viewer = new ExchangeTimesCore.ExchangeViewer();
                var menu = new ExchangeTimesPanel.ExchangeTimesMenuHelper(manager.AvailableExchanges);
                var rows = new List<ExchangeTimesCore.ExchangeViewModel>();
                // The view model's events feed the viewer, and the viewer's events keep rows in
                // display order. A changed row is removed and reinserted at the reported index.
                manager.Added += viewer.Add;
                manager.Removed += viewer.Remove;
                manager.Moved += viewer.Notify;
                viewer.ExchangeAdded += rows.Add;
                viewer.ExchangeRemoved += row => rows.Remove(row);
                viewer.ExchangeValueChanged += (row, index) => { rows.Remove(row); rows.Insert(index, row); };
                menu.HideRequested += id => manager.Unselect(id.Group, id.Name);
                menu.MoveRequested += id => manager.Move(0, id.Group, id.Name);

                // Both exchanges are given in both lists, and Initialize fills rows through the
                // Added to ExchangeAdded chain.
                manager.Initialize(new List<ExchangeTimesPanel.ExchangeTimeInfo> { open, closed }, new List<ExchangeTimesPanel.ExchangeTimeInfo> { open, closed });

                Assert.Equal(new[] { "Open", "Closed" }, rows.Select(r => r.Name));
                Assert.False(rows[0].IsClosed);
                Assert.True(rows[1].IsClosed);
                // WorkingTime is the session length, 02:00:00 for the span from -1 h to +1 h.
                Assert.Equal(TimeSpan.FromHours(2).ToString(), rows[0].WorkingTime);
                Assert.Equal(ExchangeTimesPanel.ExchangeTimeStatus.Open, manager.SelectedExchanges[0].Status);

                menu.UpdateLocalization();
                // The first menu item for Closed moves it to position 0 through MoveRequested and
                // Move(0, ...).
                menu.CreateContextMenu("Group", "Closed").Items[0].Click();
                Assert.Equal(new[] { "Closed", "Open" }, rows.Select(r => r.Name));

                // The second menu item for Open hides it through HideRequested and Unselect, which
                // leaves only Closed.
                var hide = menu.CreateContextMenu("Group", "Open").Items[1];
                hide.Click();
                Assert.Equal(new[] { "Closed" }, rows.Select(r => r.Name));
                clock.Dispose();
            }
            finally
            {
                Core.Instance.TimeUtils.SelectedTimeZone = saved;
            }
        }

        /// <summary>089: the indicator manager screen lists the watchlist's indicators and hands edit, delete and its bottom element's click to its caller.</summary>
        [Fact]
        public void IndicatorManagerScreenHandsEditAndDeleteToItsCaller()
        {
            var first = new WatchlistPanel.Indicators.IndicatorData { ShortName = "SMA" };
            var second = new WatchlistPanel.Indicators.IndicatorData { ShortName = "RSI" };
            WatchlistPanel.Indicators.IndicatorData deleted = null, edited = null;
            int all = 0;
            var window = Open<WatchlistPanel.AdditionalScreens.IndicatorManagerScreen>(new PluginParameters()
                .Add("IndicatorDataList", new List<WatchlistPanel.Indicators.IndicatorData> { first, second })
                .Add("DeleteAllData", new Action(() => all++))
                .Add("EditIndicatorData", new Action<WatchlistPanel.Indicators.IndicatorData>(i => edited = i))
                .Add("DeleteIndicatorData", new Action<WatchlistPanel.Indicators.IndicatorData>(i => deleted = i)));
            // Two indicators give four buttons, in list order.
            var buttons = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController>().ToList();
            Assert.Equal(4, buttons.Count);

            // The delete button beyond index 1 belongs to the second indicator, so deleted must be
            // the RSI data.
            window.Browser.RaiseEvent(buttons.Single(b => b.ElementId.EndsWith("DeleteSuffix") && buttons.IndexOf(b) > 1).ElementId, "click");
            Assert.Same(second, deleted);

            ApplicationCommandOpenPlugin sent = null;
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                // The first button does not call EditIndicatorData directly: it sends an open
                // command for the instrument selector.
                window.Browser.RaiseEvent(buttons[0].ElementId, "click");
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            // Invoking the command's OnSelectedSymbolCallback then hands the first indicator to
            // the edit callback.
            Assert.Equal("InstrumentSelectorScreen", sent.Name);
            ((Action)sent.Parameters["OnSelectedSymbolCallback"])();
            Assert.Same(first, edited);

            // A click on the add element must end in the DeleteAllData callback exactly once.
            window.Browser.RaiseEvent("add_indicator_element", "click");
            Assert.Equal(1, all);
            window.Close();
        }
    }

    /// <summary>050: the price statistic panel on the 103 connection's symbol (ten one-minute prints 1 to 10, sizes 1 to 10).</summary>
    public class PriceStatisticTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public PriceStatisticTests(SyteNoFixture f) => this.f = f;

        /// <summary>
        /// Reads a string from the module's Resources.LocalizedStrings type by getter name, so
        /// setting names and texts match what the module itself returns.
        /// </summary>
        private static string S(string getter) => (string)typeof(global::PriceStatisticPanel.PriceStatisticPanel).Assembly.GetType("Resources.LocalizedStrings")
            .GetMethod(getter, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);

        private static string[] Cells(TradingPlatform.PresentationLayer.Renderers.Table.TableRow row) => row.Cells.Select(c => c.FormattedValue).ToArray();

        [Fact]
        public void PriceLevelsOfTheLastHourAndTheFilteredVolumeFromTheSettings()
        {
            var window = Open<global::PriceStatisticPanel.PriceStatisticPanel>(new PluginParameters());
            var panel = (TablePlugin)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;
            // Loading is asynchronous; the table is ready once all ten price rows are present and
            // no no-data message is shown.
            SyteNoFixture.WaitFor(() => panel.Table.RealRowsCount == 10 && string.IsNullOrEmpty(panel.Table.NoDataMessage));

            // Rows are keyed by the price in cell 0, which covers 1 to 10.
            var rows = panel.Table.RowsArray.ToDictionary(r => (double)r.Cells[0].Value);
            Assert.Equal(Enumerable.Range(1, 10).Select(i => (double)i), rows.Keys.OrderBy(k => k));
            // For the print at price 7: cell 1 holds 1, cells 4 and 5 hold 7, and cell 6 holds
            // 100.
            Assert.Equal(1, rows[7].Cells[1].Value);
            Assert.Equal(7d, rows[7].Cells[4].Value);
            Assert.Equal(7d, rows[7].Cells[5].Value);
            Assert.Equal(100d, rows[7].Cells[6].Value);
            // The first row has 10 in cell 4, the value of the price-10 level, so the highest
            // level is listed first.
            Assert.Equal(10d, panel.Table.RowsArray[0].Cells[4].Value);
            // The total of column 4 is 1 + 2 + ... + 10 = 55.
            Assert.Equal(55d, double.Parse(panel.Table.GetTotalText(4)));

            var settings = panel.Settings;
            // Settings are read, changed and assigned back; the assignment is what applies the new
            // filtered volume.
            settings.Single(i => i.Name == S("FilteredVolumeSettingName")).Value = 5d;
            panel.Settings = settings;
            SyteNoFixture.WaitFor(() => panel.Table.RealRowsCount == 10 && string.IsNullOrEmpty(panel.Table.NoDataMessage));
            rows = panel.Table.RowsArray.ToDictionary(r => (double)r.Cells[0].Value);
            // With the filter at 5, cell 16 is 0 for the level of size 4 and 5 for the level of
            // size 5, so only sizes of 5 or more are counted.
            Assert.Equal(0d, rows[4].Cells[16].Value);
            Assert.Equal(5d, rows[5].Cells[16].Value);
            window.Close();
        }

        [Fact]
        public void DateRangeButtonOpensThePickerWithThePresetsAndItsPickReloadsTheLevels()
        {
            var window = Open<global::PriceStatisticPanel.PriceStatisticPanel>(new PluginParameters());
            var panel = (TablePlugin)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;
            SyteNoFixture.WaitFor(() => panel.Table.RealRowsCount == 10 && string.IsNullOrEmpty(panel.Table.NoDataMessage));

            ApplicationCommandOpenPlugin sent = null;
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                var toolbar = (TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer)window.RenderingControls.Select(c => c.Renderer).Single(r => r is TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer);
                // The toolbar has a single button, and its click sends the open command captured
                // above.
                toolbar.Items.OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem>().Single().Click();
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }

            Assert.Equal(S("DatePickerPluginName"), sent.Name);
            var picker = (TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters.DatePickerParams)sent.Parameters[S("DatePickerParametersKey")];
            // The picker must be offered nine preset ranges.
            Assert.Equal(9, picker.Ranges.Count);
            // The range two to three days ago is set and the callback invoked, as the picker would
            // do; the table must then reload to zero rows with the formatted no-data message
            // naming the symbol.
            picker.RangeSelector = new TradingPlatform.BusinessLayer.Utils.DateTimeRange(DateTime.UtcNow.AddDays(-3), DateTime.UtcNow.AddDays(-2));
            picker.Callback(picker);
            SyteNoFixture.WaitFor(() => panel.Table.RealRowsCount == 0 && panel.Table.NoDataMessage == string.Format(S("NoDataMessageFormat"), S("NoDataText"), this.f.Symbol.Name));
            window.Close();
        }

        [Fact]
        public void TheMenusRolloverListsTheContractsOfTheRootAndRollsTheSymbolOver()
        {
            // A next contract with the same ES root is added to the fixture's data and resolved
            // through Core.
            this.f.Data.Contracts.Add(new SyteNoServer.ContractData { Id = "CON.ES.H27", Name = "ESH7", TickSize = 0.25, TickValue = 12.5 });
            var next = Core.Instance.GetSymbol(new GetSymbolRequestParameters { ConnectionId = this.f.Connection.Id, SymbolId = "CON.ES.H27" });
            var window = Open<global::PriceStatisticPanel.PriceStatisticPanel>(new PluginParameters());
            var panel = (TablePlugin)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;

            SyteNoFixture.WaitFor(() => panel.Table.RealRowsCount == 10 && string.IsNullOrEmpty(panel.Table.NoDataMessage));

            // a right click on a level: the menu's rollover item lists the root's contracts, the current one disabled
            var at = panel.Table.PointOf(panel.Table.RowsArray[0]);
            var table = window.RenderingControls.Single(c => c.Renderer == panel.Table);
            // Both mouse-down and mouse-up are raised at the first row's point to open the table's
            // context menu.
            table.RaiseMouseDown(new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(TradingPlatform.BusinessLayer.Native.NativeMouseButtons.Right, 1, at.X, at.Y, 0));
            table.RaiseMouseUp(new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(TradingPlatform.BusinessLayer.Native.NativeMouseButtons.Right, 1, at.X, at.Y, 0));
            var rollover = window.ContextMenu.Items.Single(i => i.Text == S("SelectNextExpirationText"));
            Assert.True(rollover.Visible);
            // The rollover item lists two contracts: the current one disabled and the added one
            // enabled.
            Assert.Equal(new[] { false, true }, rollover.Items.Select(i => i.Enabled));
            Assert.StartsWith(next.Name, rollover.Items[1].Text);
            rollover.Items[1].Click();
            // Clicking the added contract makes it the panel's current symbol.
            Assert.Same(next, panel.CurrentSymbol);
            window.Close();
        }
    }
}
