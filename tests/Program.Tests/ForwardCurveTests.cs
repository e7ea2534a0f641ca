/*
 * Drives the forward curve panel against a broker serving three forward contracts of one root. The
 * test pushes live last prices, and the broker computes daily history closes from each contract's
 * number. The panel gets its root either through the symbol lookup callback or through saved
 * settings. The tests call OnAsyncTimer directly so the table and chart refresh at once. Table
 * cells are found by item Index and column: row 0 holds the expiry, row 6 the price and row 13 the
 * first history date's close, while columns from 3 onwards hold the contracts, nearest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ForwardCurvePanel.Presentation;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using Panel = global::ForwardCurvePanel.ForwardCurvePanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The forward curve panel (026), opened from its GetInfo() in a stand-in window.</summary>
    public class ForwardCurveTests
    {
        /// <summary>A broker with three forward contracts of the root CL, expiring one, two and three months ahead.</summary>
        private sealed class ForwardsVendor : Vendor
        {
            /// <summary>
            /// Exposes the protected PushMessage so the tests can send last prices after
            /// connecting.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>Daily bars closing at 60 + the contract's number.</summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) =>
                Enumerable.Range(0, (int)(request.ToTime - request.FromTime).TotalDays).Select(d => (IHistoryItem)new HistoryItemBar
                {
                    // Bar d covers day d from FromTime's date and ends one tick before the next
                    // day. Its close is 60 plus the number after the two-letter prefix, so CL1
                    // closes 61 and CL3 closes 63. A span shorter than a whole day yields no bars,
                    // because the day count is truncated to an int.
                    TicksLeft = request.FromTime.Date.AddDays(d).Ticks,
                    TicksRight = request.FromTime.Date.AddDays(d + 1).Ticks - 1,
                    Close = 60 + int.Parse(request.SymbolId.Substring(2)),
                }).ToList();

            /// <summary>
            /// CL1 to CL3 expire one, two and three months after today's UTC date, so their place
            /// on the curve matches their number. All three share the root and exchange id that the
            /// tests later pick.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => Enumerable.Range(1, 3).Select(i => new MessageSymbol("CL" + i)
            {
                Name = "CL" + i, Root = "CL", ExchangeId = "NYMEX", SymbolType = SymbolType.Futures, FutureContractType = FutureContractType.FuturesForwards,
                ExpirationDate = DateTime.UtcNow.Date.AddMonths(i), VariableTickList = new List<VariableTick> { new VariableTick(0.01, 0.01) },
            }).ToList();
        }

        /// <summary>
        /// Finds the one row whose ForwardCurveTableItem has this index and returns the column's
        /// display text (Item2), not its raw value.
        /// </summary>
        private static string Cell(Table table, int row, int column) =>
            table.RowsArray.Single(r => r.item is ForwardCurveTableItem item && item.Index == row).item.GetCellValue(column).Item2;

        /// <summary>
        /// Each test passes its own vendor name so the registered factory returns that test's
        /// vendor.
        /// </summary>
        private static (ForwardsVendor, Connection) Connect(string name)
        {
            var vendor = new ForwardsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return (vendor, connection);
        }

        /// <summary>Runs the panel's timer until the cell of the price row in that column shows something.</summary>
        private static void WaitForPrice(Panel panel, int column) =>
            Assert.True(SpinWait.SpinUntil(() => { panel.OnAsyncTimer(); return !string.IsNullOrEmpty(Cell(panel.Table, 6, column)); }, TimeSpan.FromSeconds(5)));

        [Fact]
        public void ARootPickedInTheLookupShowsItsCurveAndTakesACustomPointDraggedOnTheChart()
        {
            var (vendor, connection) = Connect("ForwardsBroker");
            var window = Open<Panel>();
            try
            {
                var panel = (Panel)window.Plugin;
                var table = panel.Table;
                var chart = window.RenderingControls.Select(c => c.Renderer).OfType<ForwardCurveChart>().Single();
                // Last prices 70.5, 71 and 71.5; dividing by 2.0 keeps the half, so the curve is
                // not flat.
                for (int i = 1; i <= 3; i++)
                    vendor.Push(new Last("CL" + i, 70 + i / 2.0, 1, DateTime.UtcNow));

                // A right click on a data column while no root is open: the menu shows, its custom point item off.
                var control = window.RenderingControls.Single(c => c.Renderer == table);
                // The hit-test info is set directly so the right click falls on column 3, a
                // contract column.
                table.lastMoveTestInfo = new TableHitTestInfo { ColumnIndex = 3 };
                control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, 100, 40, 0));
                control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, 100, 40, 0));
                // With no root open there is no contract to place a point after, so the custom
                // point item is disabled.
                Assert.False(window.ContextMenu.Items.Single(i => i.Text == global::ForwardCurvePanel.LocKeys.Indicator_mnuContactSettings).Enabled);

                // "+" on the tabs: the platform's symbol lookup (by the panel's name for it) picks the root CL.
                ApplicationCommandOpenPlugin lookup = null;
                // Keeps the last open-plugin command sent and ignores other command types, so the
                // lookup request can be inspected after the click.
                Action<ApplicationCommand> capture = c => lookup = c as ApplicationCommandOpenPlugin ?? lookup;
                Application.Instance.CommandSent += capture;
                try
                {
                    var tabs = window.RenderingControls.Select(c => c.Renderer).OfType<GroupPanelTabsRenderer>().Single();
                    tabs.Items.Single(i => i.Text == "+").Click();
                    // Lets the window process the click while the handler is still attached.
                    window.Pump();
                }
                finally
                {
                    Application.Instance.CommandSent -= capture;
                }
                // The lookup callback takes root, exchange id and connection id; calling it acts
                // as the user's pick of the root.
                Assert.Equal(global::ForwardCurvePanel.PluginKeys.SymbolLookupViewControllerGuid, lookup.Name);
                ((Action<string, string, string>)lookup.Parameters[global::ForwardCurvePanel.PluginKeys.CustomParameterActionName])("CL", "NYMEX", connection.Id);

                // The root's tab, and one column per contract (nearest first) with its price, expiry and days to expiry.
                Assert.True(SpinWait.SpinUntil(() => { panel.OnAsyncTimer(); return Cell(table, 6, 5) != null && Cell(table, 6, 5) != string.Empty; }, TimeSpan.FromSeconds(5)));
                // After the pick there is exactly one tab, the root's, and it is selected.
                var tab = window.RenderingControls.Select(c => c.Renderer).OfType<GroupPanelTabsRenderer>().Single().Items.OfType<ToolBarRendererGroupPanelItem>().Single();
                Assert.True(tab.Selected);
                var symbols = Enumerable.Range(1, 3).Select(i => Core.Instance.Symbols.Single(s => s.Connection == connection && s.Id == "CL" + i)).ToList();
                // Row 6 of columns 3 to 5 shows each contract's last price, formatted by that
                // contract's own symbol.
                Assert.Equal(symbols.Select(s => s.FormatPrice(s.Last)), new[] { 3, 4, 5 }.Select(c => Cell(table, 6, c)));
                Assert.Equal(symbols.Select(s => s.Name), new[] { 3, 4, 5 }.Select(c => table.columns[c].HeaderText));
                // Row 0 of column 3 is the nearest contract's expiry date.
                Assert.Equal(Core.Instance.TimeUtils.GetFormatedDate(symbols[0].ExpirationDate.Date), Cell(table, 0, 3));
                // Column 6 is room for a custom point; none exists yet, so it must not show.
                Assert.False(table.columns[6].Visible && !table.columns[6].Hidden);

                // The chart: the curve of the three prices.
                Assert.Equal(symbols.Select(s => s.Last), chart.PricesSeries.Single().data.Select(p => p.y));

                // A custom point after the first contract (the table's menu over its column), dragged to 71.3 on the chart.
                table.lastMoveTestInfo = new TableHitTestInfo { ColumnIndex = 3 };
                // With the hit column at 3, the menu item adds a custom point after the first
                // contract; the timer run then puts it on the chart.
                table.ContextMenuItems.Single(i => i.Text == global::ForwardCurvePanel.LocKeys.Indicator_mnuContactSettings).Click();
                panel.OnAsyncTimer();
                // Among the curve's points only the custom one allows modifying, so it is picked
                // out by AllowModifying.
                var custom = chart.PricesSeries.Single().data.OfType<TerceraXYSeriesModifyableData>().Single(p => p.AllowModifying);
                // Drags the custom point to 71.3. The next timer run must carry the value into the
                // table, and the test accepts it in any column from 3 to 6.
                Assert.True(chart.ModifyValue(chart.PricesSeries.Single(), custom, 71.3));
                panel.OnAsyncTimer();
                Assert.Contains(symbols[0].FormatPrice(71.3), new[] { 3, 4, 5, 6 }.Select(c => Cell(table, 6, c)));

                // The view type "chart" picked on the toolbar (its second box): the table goes, the chart stays.
                var viewType = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).OfType<ToolbarRendererComboBoxItem>().ElementAt(1);
                // The second combo box is the view type; its second item shows only the chart, so
                // the table's layout hides.
                viewType.SelectedItem = viewType.Items[1];
                Assert.False(table.Layout.Visible);
                Assert.True(chart.Layout.Visible);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void SavedSettingsReopenTheRootWithItsCustomPointAndTheHistoryDatesShowPastCloses()
        {
            var (vendor, connection) = Connect("ForwardsBroker2");
            var window = Open<Panel>();
            IList<SettingItem> saved;
            try
            {
                var panel = (Panel)window.Plugin;
                // Last prices 71, 72 and 73.
                for (int i = 1; i <= 3; i++)
                    vendor.Push(new Last("CL" + i, 70 + i, 1, DateTime.UtcNow));
                // A saved layout with the root CL, a custom point at 72.25 and the term structure.
                panel.Settings = new List<SettingItem>
                {
                    new SettingItemGroup(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_Group_Contracts, new List<SettingItem>
                    {
                        new SettingItemGroup(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_Group_ChartSettings, new List<SettingItem>
                        {
                            new SettingItemString(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_String_Root, "CL"),
                            new SettingItemString(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_String_ExchangeID, "NYMEX"),
                            new SettingItemString(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_String_ConnectionID, connection.Id),
                            new SettingItemBoolean(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_Boolean_ShowFairPrice, false),
                            new SettingItemSymbol(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_SpotSymbol, null),
                            new SettingItemGroup(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_Group_ExpirationDates, new List<SettingItem>
                            {
                                new SettingItemGroup(global::ForwardCurvePanel.LocKeys.Indicator_row, new List<SettingItem>
                                {
                                    new SettingItemDateTime(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_String_ExpDate, DateTime.UtcNow.Date.AddDays(45)),
                                    new SettingItemDouble(global::ForwardCurvePanel.LocKeys.Indicator_thPrice, 72.25),
                                }),
                            }),
                        }),
                    }),
                };
                // The custom point's date is 45 days out, between the first and second contracts.
                // The test therefore looks across columns 3 to 6 for 72.25 rather than at one
                // column.
                WaitForPrice(panel, 6);
                var prices = new[] { 3, 4, 5, 6 }.Select(c => Cell(panel.Table, 6, c)).ToList();
                Assert.Contains("72.25", prices);
                // These settings, with the root and custom point, are what the second panel
                // restores.
                saved = panel.Settings;

                // History date 1 (three days ago) turned on: the contracts' daily closes of that day.
                panel.Settings = new List<SettingItem>
                {
                    new SettingItemDateTime(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_HistoryDate1, DateTime.UtcNow.Date.AddDays(-3)),
                    new SettingItemBoolean(global::ForwardCurvePanel.LocKeys.ForwardCurveSettings_Boolean_HistoryDate1Enabled, true),
                };
                // Three days back the CL1 bar closes 61, shown with two decimals. Row 13, column 3
                // is the nearest contract's close on history date 1.
                Assert.True(SpinWait.SpinUntil(() => { panel.OnAsyncTimer(); return Cell(panel.Table, 13, 3) == "61.00"; }, TimeSpan.FromSeconds(5)));
            }
            finally
            {
                // Only the window closes here; the connection stays up so the restored panel finds
                // the root on it.
                window.Close();
            }

            // The layout restored in another panel: the same root and custom point.
            var restored = Open<Panel>();
            try
            {
                // The saved list alone, with no lookup, must rebuild the root and its custom point
                // in a fresh panel.
                restored.Plugin.Settings = saved;
                WaitForPrice((Panel)restored.Plugin, 6);
                Assert.Contains("72.25", new[] { 3, 4, 5, 6 }.Select(c => Cell(((Panel)restored.Plugin).Table, 6, c)));
            }
            finally
            {
                restored.Close();
                // The connection is dropped only after both panels have used it.
                connection.Disconnect();
            }
        }
    }
}
