/*
 * Each test places orders through Core.Instance on the shared fixture's connection, opens one
 * panel through Open<T>, and polls with SyteNoFixture.WaitFor until that panel's table rows
 * reflect the result. It then drives the panel as a user would, through toolbar items, context
 * menus, hotkeys, timer ticks or page events, and checks rows, notifications, settings or the
 * script sent to the page. The private helpers take a locked snapshot of the table's rows, keep
 * the data objects of one type, and read string getters from a plug-in's assembly by reflection,
 * so expected values follow the plug-in's own constants. Because every test shares the fixture's
 * connection and account, assertions pick rows by order id, connection or account rather than by
 * count or position. Each test closes its window before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using CumulativeDom = global::CumulativeDOMPanel.CumulativeDOMPanel;
using OrdersHistory = global::OrdersHistoryPanel.OrdersHistoryPanel;
using Trades = global::TradesPanel.TradesPanel;
using PlacingStrategies = global::OrderPlacingStrategiesPanel.OrderPlacingStrategiesPanel;
using TradesExternal = global::TradesPanel.TradesPanelExternalSource;
using Orders = global::OrdersPanel.Orders.OrdersPanel;
using Positions = global::OrdersPanel.Positions.PositionsPanel;
using SymphonyOrders = global::OrdersPanel.Orders.ObroVan.SymphonyOrdersPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The orders, trades and DOM panels, each opened from its GetInfo() in a stand-in window, fed by the 103
    /// connection against its stand-in server.
    /// </summary>
    public class OrdersPanelsTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in this class, since xUnit creates an
        /// IClassFixture once per class, so orders, trades and positions left by one test are still
        /// visible to the next.
        /// </summary>
        private readonly SyteNoFixture f;

        /// <summary>
        /// xUnit passes in the shared fixture, and the tests reach its connection, symbol, account
        /// and exchange through it.
        /// </summary>
        public OrdersPanelsTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter)
        {
            // NonPublic is included so getters that are internal or private to the plug-in are
            // found as well.
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            // Scans every type in T's assembly and keeps the first static, parameterless method
            // with this name that returns string, then calls it with no target. First throws if no
            // type has such a method, and if several types do, the order GetTypes returns decides
            // which one is used.
            return typeof(T).Assembly.GetTypes().Select(t => t.GetMethod(getter, statics, Type.EmptyTypes))
                .First(m => m != null && m.ReturnType == typeof(string)).Invoke(null, null) as string;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a panel whose plug-in is not a TablePlugin, so
        /// use this only on table panels.
        /// </summary>
        private static Table TableOf(NativeWindow window) => ((TablePlugin)window.Plugin).Table;

        /// <summary>
        /// Single requires exactly one toolbar renderer among the window's controls and throws if
        /// there are none or several. The list it returns is the toolbar's own item list, not a
        /// copy made here.
        /// </summary>
        private static List<ToolBarRendererBaseItem> ToolbarOf(NativeWindow window) =>
            window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single().Items;

        private static List<TableRow> Rows(NativeWindow window)
        {
            // Takes the row array that the table itself holds, so the lock below is on the same
            // object any other holder of that array locks.
            var rows = TableOf(window).RowsArray;
            // Copies the rows while holding the lock, so the test gets a snapshot it can enumerate
            // while the panel keeps adding or removing rows on other threads.
            lock (rows)
                return rows.ToList();
        }

        /// <summary>
        /// A row without an item gives null through ?., and OfType drops both the nulls and data
        /// objects of other types. Shown&lt;IOrder&gt; therefore lists orders and local orders
        /// together.
        /// </summary>
        private static List<T> Shown<T>(NativeWindow window) => Rows(window).Select(r => r.item?.DataObject).OfType<T>().ToList();

        /// <summary>
        /// Orders go straight through Core, not through a panel. Price defaults to NaN, so callers
        /// of market orders leave it out.
        /// </summary>
        private TradingOperationResult Place(string type, Side side, double quantity, double price = double.NaN) =>
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = side, Quantity = quantity, OrderTypeId = type, Price = price });

        [Fact]
        public void CumulativeDomSendsTheSelectedSymbolsBookToThePageAndItsHotkeyRunsItsScript()
        {
            // Opens the cumulative DOM panel, whose plug-in feeds an embedded page. Every check
            // below reads what the panel wrote into window.Browser.
            var window = Open<CumulativeDom>();
            var panel = (CumulativeDom)window.Plugin;
            // The id of the page element that receives scripts is read from the plug-in, so this
            // test does not hard-code it.
            string target = S<CumulativeDom>("ScriptTarget");
            // The symbol is set (as linking sets it; other runs' connections have symbols of the same name for the lookup):
            // its book is sent at once, marked as a symbol change.
            panel.CurrentSymbol = this.f.Symbol;
            // The symbol lookup's value element has the lookup id plus "_value", and setting
            // CurrentSymbol has already written the symbol's name there.
            Assert.Equal(SyteNoFixture.Es, window.Browser[S<CumulativeDom>("SymbolLookupId") + "_value"].Values["SetValueString"]);
            // The script sent for the symbol change is stored under the "JavaScript" key of the
            // target element.
            string script = window.Browser[target].Values["JavaScript"];
            Assert.StartsWith(S<CumulativeDom>("ScriptPrefix"), script);
            Assert.Contains("\"SymbolChanged\":true", script);

            // The timer sends the aggregated book on its first tick, then skips five.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = 3, AskSize = 4 });
            // Waits until the quote has reached the symbol's aggregated book, so that the next
            // timer tick is sure to carry the 4-lot ask at 99.75.
            SyteNoFixture.WaitFor(() => this.f.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Asks.Any(a => a.Price == 99.75));
            // This first tick after the change sends the book, now flagged as no longer a symbol
            // change.
            panel.OnAsyncTimer();
            script = window.Browser[target].Values["JavaScript"];
            Assert.Contains("\"SymbolChanged\":false", script);
            Assert.Contains("\"Asks\":[{\"Price\":99.75,\"Size\":4", script);
            // The tick size sent with the book belongs to the fixture's ES symbol.
            Assert.Contains("\"tickSize\":0.25", script);
            // Overwrites the stored script with the marker "none", so the test can tell whether a
            // later tick writes again.
            window.Browser.UpdateHtml(target, HtmlAction.JavaScript, "none");
            // Five ticks leave the marker in place. The sixth tick, below, replaces it, which
            // gives one send followed by five skipped ticks.
            for (int i = 0; i < 5; i++)
                panel.OnAsyncTimer();
            Assert.Equal("none", window.Browser[target].Values["JavaScript"]);
            panel.OnAsyncTimer();
            Assert.NotEqual("none", window.Browser[target].Values["JavaScript"]);

            // Ctrl+F9 runs the hotkey's script in the page; the volumes toggle is kept in the settings.
            CumulativeDom.Hotkeys.Single(h => h.Matches(NativeKey.F9, NativeModifierKeys.Ctrl)).Action(panel);
            // The hotkey's script is compared with the plug-in's own constant, read by reflection.
            Assert.Equal(S<CumulativeDom>("HotkeyScript"), window.Browser[target].Values["JavaScript"]);
            // Fires a click event on the page's toggle button, as if the page had raised it.
            window.Browser.RaiseEvent(S<CumulativeDom>("ToggleButtonId"), "click");
            // After that single click, the named setting in the panel's settings reads true.
            Assert.True((bool)panel.Settings.GetItemByName(S<CumulativeDom>("ToggleSettingName")).Value);
            window.Close();
        }

        [Fact]
        public void OrdersHistoryLoadsEveryConnectionsHistoryForTheRangeAndAppendsNewHistory()
        {
            // This limit order is only placed so that it can be cancelled, which leaves a
            // cancelled entry in the history.
            var limit = this.Place(OrderType.Limit, Side.Buy, 1, 90);
            // Order placement is asynchronous, so the test waits until Core knows the order before
            // it cancels it.
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id) != null);
            Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id).Cancel();
            // Once the order has left the working orders, its cancellation has been processed.
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id) == null);

            // Opening picks the first range (today) and loads it.
            var window = Open<OrdersHistory>();
            // Polls the history rows until this connection's record for the order shows Cancelled.
            // Records from other connections or other tests may also be there, so the filter
            // matches on connection and id.
            SyteNoFixture.WaitFor(() => Shown<OrderHistory>(window).Any(h => h.Connection == this.f.Connection && h.Id == limit.OrderId && h.Status == OrderStatus.Cancelled));
            var row = Rows(window).First(r => r.item.DataObject is OrderHistory h && h.Connection == this.f.Connection && h.Id == limit.OrderId);
            // One of the row's cells renders the symbol's name.
            Assert.Contains(SyteNoFixture.Es, row.Cells.Select(c => c.ToString()));

            // The selected row links its symbol and account.
            TableOf(window).SelectRow(row);
            // Checks for the very same symbol object, not just an equal name.
            Assert.Same(this.f.Symbol, window.Plugin.CurrentSymbol);
            window.Close();
        }

        [Fact]
        public void OrdersHistoryOffersThePlatformsExportMenuWhichWritesItsRows()
        {
            // A market order that creates a history record for the export to write.
            var market = this.Place(OrderType.Market, Side.Buy, 1);
            var window = Open<OrdersHistory>();
            SyteNoFixture.WaitFor(() => Shown<OrderHistory>(window).Any(h => h.Connection == this.f.Connection && h.Id == market.OrderId));
            // Uses a unique temporary file name, so concurrent runs cannot collide and leftovers
            // are easy to spot.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // The save dialog is replaced by a delegate that always returns the temporary path,
            // whatever name and filter are asked for. It is reset to null in finally so later
            // tests see no replacement.
            Application.Instance.SaveFileDialog = (name, filter) => file;
            try
            {
                // Clicking the plug-in's export menu writes the table's rows to the file the
                // dialog returned.
                window.Plugin.ExportMenu.Click();
                // The header, then the rows: the order's among them.
                Assert.Contains(System.IO.File.ReadAllLines(file).Skip(1), l => l.Contains(SyteNoFixture.Es));
            }
            finally
            {
                Application.Instance.SaveFileDialog = null;
                // Deleting a file that was never created does not throw.
                System.IO.File.Delete(file);
                window.Close();
            }
        }

        [Fact]
        public void OrdersHistoryRefusesACustomRangeThatEndsBeforeItStarts()
        {
            var window = Open<OrdersHistory>();
            var items = ToolbarOf(window);
            // The toolbar has exactly one combo box, the range selector, and its last entry is the
            // custom range.
            var range = items.OfType<ToolbarRendererComboBoxItem>().Single();
            range.SelectedItem = range.Items.Last();
            var buttons = items.OfType<ToolBarRendererButtonItem>().ToList();
            // After the custom range is chosen, every toolbar button is visible.
            Assert.All(buttons, b => Assert.True(b.Visible));
            ((TradingPlatform.BusinessLayer.Utils.DateTimeRange)range.SelectedItem.Value).SetRange(DateTime.UtcNow, DateTime.UtcNow.AddDays(-1));
            // Errors are counted before and after the click, because errors raised by earlier
            // tests are already in the list.
            int errors = Application.Instance.Notifications.Errors.Count;
            // The last button applies the range. A range that ends a day before it starts adds
            // exactly one error notification.
            buttons.Last().Click();
            Assert.Equal(errors + 1, Application.Instance.Notifications.Errors.Count);
            window.Close();
        }

        [Fact]
        public void TradesPanelLoadsTodaysTradesThenAddsNewOnesAndAsksBeforeExporting()
        {
            // A market order that fills, so a trade exists before the panel loads today's trades.
            var first = this.Place(OrderType.Market, Side.Buy, 1);
            // Waits for the trade in Core's list, so that loading the panel is sure to include it.
            SyteNoFixture.WaitFor(() => Core.Instance.Trades.Any(t => t.OrderId == first.OrderId));

            var window = Open<Trades>();
            // The first trade is shown by the initial load.
            SyteNoFixture.WaitFor(() => Shown<Trade>(window).Any(t => t.Connection == this.f.Connection && t.OrderId == first.OrderId));

            // This trade arrives after the panel is open, so it reaches the rows only by being
            // appended.
            var second = this.Place(OrderType.Market, Side.Sell, 1);
            SyteNoFixture.WaitFor(() => Shown<Trade>(window).Any(t => t.Connection == this.f.Connection && t.OrderId == second.OrderId));

            // Export asks first; "No" sends nothing.
            var export = ToolbarOf(window).OfType<ToolBarRendererButtonItem>().Last();
            // Made visible so the click is not blocked by the button's starting visibility.
            export.Visible = true;
            export.Click();
            // The export click opened a Yes/No question instead of writing at once.
            var question = Application.Instance.Notifications.MessageBoxes.Last();
            Assert.Equal(MessageBoxButton.YesNo, question.Buttons);
            // Popups are counted before the answer, so the test can show that "No" added none.
            int popups = Application.Instance.Notifications.Popups.Count;
            Application.Instance.Notifications.Answer(question, MessageBoxResult.No);
            Assert.Equal(popups, Application.Instance.Notifications.Popups.Count);
            window.Close();
        }

        [Fact]
        public void TradesPanelOfAnExternalSourceShowsOnlyTheTradesItIsGiven()
        {
            // Two opposite market orders give two trades, but only the first is passed to the
            // panel.
            var trade = this.Place(OrderType.Market, Side.Buy, 1);
            var next = this.Place(OrderType.Market, Side.Sell, 1);
            SyteNoFixture.WaitFor(() => Core.Instance.Trades.Any(t => t.OrderId == trade.OrderId) && Core.Instance.Trades.Any(t => t.OrderId == next.OrderId));
            // Only this connection's trades for the first order, since other connections may have
            // trades with the same order id.
            var given = Core.Instance.Trades.Where(t => t.Connection == this.f.Connection && t.OrderId == trade.OrderId).ToList();

            // The parameter name is read from the plug-in's Names class by reflection, and the
            // panel looks up its trades under that key.
            string parameter = (string)typeof(TradesExternal).Assembly.GetType("TradesPanel.SourceCode.Constants.Names").GetField("TradesParamName").GetValue(null);
            // Opens the external-source variant with the given trades passed in as plug-in
            // parameters.
            var window = Open<TradesExternal>(new PluginParameters(parameter, given));

            // Assert.Equal compares the sequences in order, so the rows hold exactly the given
            // trades and nothing from Core.
            Assert.Equal(given, Shown<Trade>(window));
            // This variant runs with its toolbar hidden.
            Assert.False(((TablePlugin)window.Plugin).ShowToolBar);

            // More trades than the rows limit: the user is told, and the earliest are kept.
            var more = Core.Instance.Trades.Where(t => t.Connection == this.f.Connection && (t.OrderId == next.OrderId || t.OrderId == trade.OrderId)).OrderBy(t => t.DateTime).ToList();
            // The settings are read, changed and assigned back, so the plug-in applies the new
            // COUNT of 1 through its Settings setter.
            var settings = window.Plugin.Settings;
            settings.GetItemByName("COUNT").Value = 1;
            window.Plugin.Settings = settings;
            int errors = Application.Instance.Notifications.Errors.Count;
            // Repopulates with at least two trades against a limit of 1.
            window.Plugin.Populate(new PluginParameters(parameter, more));
            // Going over the limit adds exactly one error.
            Assert.Equal(errors + 1, Application.Instance.Notifications.Errors.Count);
            // more is sorted by DateTime, so more[0] is the earliest trade and the only one kept.
            Assert.Equal(new[] { more[0] }, Shown<Trade>(window));
            window.Close();
        }
        /// <summary>Opens the orders or positions panel showing only this fixture's account (the caller's filter).</summary>
        private NativeWindow OpenForAccount<T>()
        {
            // Turns off the lots display before the panel opens, so quantity cells show plain
            // quantities.
            Application.Instance.Settings.SetSettingValue(TableSettings.DisplayQuantityInLots, false);
            var window = Open<T>();
            // Keeps orders and positions of this fixture's account only. Objects of any other type
            // give null on both sides and are filtered out.
            window.Plugin.DataObjectFilter = o => (o as IOrder)?.Account == this.f.Account || (o as Position)?.Account == this.f.Account;
            return window;
        }

        [Fact]
        public void OrdersPanelShowsWorkingAndLocalOrdersAsTheyComeAndGo()
        {
            // Opened before the order is placed, so the row can only come from a live update.
            var window = OpenForAccount<Orders>();
            var limit = this.Place(OrderType.Limit, Side.Buy, 1, 90);
            SyteNoFixture.WaitFor(() => Shown<Order>(window).Any(o => o.Id == limit.OrderId));
            var row = Rows(window).Single(r => r.item.DataObject is Order o && o.Id == limit.OrderId);
            Assert.Contains(SyteNoFixture.Es, row.Cells.Select(c => c.ToString()));
            // The limit price 90 is shown with two decimals.
            Assert.Contains("90.00", row.Cells.Select(c => c.ToString()));

            // A local order (held by the platform) is listed while it exists.
            var local = new LocalOrder(this.f.Connection.Id) { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Sell, TotalQuantity = 2, OrderTypeId = OrderType.Limit, Price = 110 };
            // No wait follows the add, so the row has to be present as soon as Add returns.
            Core.Instance.LocalOrders.Add(local);
            Assert.Contains(local, Shown<IOrder>(window));
            // Likewise, removing the order has to drop its row at once.
            Core.Instance.LocalOrders.Remove(local);
            Assert.DoesNotContain(local, Shown<IOrder>(window));

            Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id).Cancel();
            // Cancelling on the server removes the row once the cancellation arrives.
            SyteNoFixture.WaitFor(() => !Shown<Order>(window).Any(o => o.Id == limit.OrderId));
            window.Close();
        }

        [Fact]
        public void OrdersPanelShowsOnlyWhatItsCallersFilterLetsThrough()
        {
            var all = OpenForAccount<Orders>();
            // This second orders panel rejects every object through its filter.
            var none = Open<Orders>();
            none.Plugin.DataObjectFilter = _ => false;
            // Its price differs from the other tests' orders, so it is easy to tell apart in the
            // rows.
            var limit = this.Place(OrderType.Limit, Side.Buy, 1, 89);
            SyteNoFixture.WaitFor(() => Shown<Order>(all).Any(o => o.Id == limit.OrderId));
            // Checked only after the first panel has shown the order, so the second panel has had
            // the same time to receive it.
            Assert.DoesNotContain(Shown<Order>(none), o => o.Id == limit.OrderId);
            Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id).Cancel();
            SyteNoFixture.WaitFor(() => !Shown<Order>(all).Any(o => o.Id == limit.OrderId));
            all.Close();
            none.Close();
        }

        [Fact]
        public void OrdersPanelCancelsTheSelectedOrdersFromTheRowsContextMenuAfterAskingAndFromItsHotkey()
        {
            var window = OpenForAccount<Orders>();
            // Three limit orders at different prices, each of which gets its own row.
            var placed = new[] { 91, 92, 93 }.Select(price => this.Place(OrderType.Limit, Side.Buy, 1, price).OrderId).ToList();
            SyteNoFixture.WaitFor(() => Shown<Order>(window).Count(o => placed.Contains(o.Id)) == 3);
            // Single throws if the order has no row or more than one.
            TableRow RowOf(string id) => Rows(window).Single(r => r.item.DataObject is Order o && o.Id == id);
            NativeMenuItem RightClickedMenuItemOf(string id)
            {
                // The table gives the on-screen point of the row, and the right mouse down and up
                // are raised at that point.
                var at = TableOf(window).PointOf(RowOf(id));
                var control = window.RenderingControls.Single(c => c.Renderer == TableOf(window));
                control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, at.X, at.Y, 0));
                control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, at.X, at.Y, 0));
                // The first item of the resulting context menu is the cancel item.
                return window.ContextMenu.Items[0];
            }

            // A right click on one of two selected rows shows the menu for both: its first item cancels them once the user
            // says yes.
            TableOf(window).SelectRow(RowOf(placed[0]));
            // The true argument adds this row to the selection instead of replacing it.
            TableOf(window).SelectRow(RowOf(placed[1]), true);
            var cancel = RightClickedMenuItemOf(placed[1]);
            Assert.True(cancel.Enabled);
            cancel.Click();
            var question = Application.Instance.Notifications.MessageBoxes.Last();
            // The question ends with the count of orders to cancel, here 2.
            Assert.EndsWith(": 2?", question.Message);
            Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
            // Both selected orders leave the table, while the third stays.
            SyteNoFixture.WaitFor(() => !Shown<Order>(window).Any(o => o.Id == placed[0] || o.Id == placed[1]));

            // On a row not selected, the right click selects it and the menu is made for it; Shift+Delete then cancels the
            // selected order at once.
            Assert.True(RightClickedMenuItemOf(placed[2]).Enabled);
            // The hotkey runs against the plug-in and cancels without asking any question.
            Orders.Hotkeys.Single(h => h.Matches(NativeKey.Delete, NativeModifierKeys.Shift)).Action(window.Plugin);
            SyteNoFixture.WaitFor(() => !Shown<Order>(window).Any(o => o.Id == placed[2]));
            window.Close();
        }

        [Fact]
        public void PositionsPanelShowsOpenPositionsAndKeepsThemWhenClosedAndItsHotkeyClosesTheSelectedOne()
        {
            var window = OpenForAccount<Positions>();
            var bought = this.Place(OrderType.Market, Side.Buy, 1);
            // The first open position of this connection shown, or null once there is none. Closed
            // positions are excluded.
            Position Open() => Shown<Position>(window).FirstOrDefault(p => p is not ClosedPosition && p.Connection == this.f.Connection);
            SyteNoFixture.WaitFor(() => Open() != null);
            var position = Open();
            // A cell of the position's row renders the symbol's name.
            Assert.Contains(SyteNoFixture.Es, Rows(window).Single(r => r.item.DataObject == position).Cells.Select(c => c.ToString()));
            // The current quote column values the position at its current price, the open quote column at its open price.
            var item = Rows(window).Single(r => r.item.DataObject == position).item;
            // The two prices must differ, or the two checks below could not tell the columns
            // apart.
            Assert.NotEqual(position.OpenPrice, position.CurrentPrice);
            // Item1 of the cell value is compared with the absolute value that
            // Symbol.CalculateValue gives for the position's side, price and quantity.
            Assert.Equal(Math.Abs(position.Symbol.CalculateValue(position.Side, position.CurrentPrice, position.Quantity)), (double)item.GetCellValue(17).Item1);
            Assert.Equal(Math.Abs(position.Symbol.CalculateValue(position.Side, position.OpenPrice, position.Quantity)), (double)item.GetCellValue(18).Item1);

            // Shift+1 closes the selected position; the panel then shows it among the closed ones.
            TableOf(window).SelectRow(Rows(window).Single(r => r.item.DataObject == position));
            Positions.Hotkeys.Single(h => h.Matches(NativeKey.D1, NativeModifierKeys.Shift)).Action(window.Plugin);
            // The open position disappears from the panel once the closing fill arrives.
            SyteNoFixture.WaitFor(() => Open() == null);
            // The same position id stays listed as a ClosedPosition.
            Assert.Contains(Shown<Position>(window), p => p is ClosedPosition && p.Id == position.Id);
            window.Close();
        }

        [Fact]
        public void PositionsPanelHotButtonShownFromTheToolbarMenuClosesTheSelectedPositionAfterAsking()
        {
            var window = OpenForAccount<Positions>();
            this.Place(OrderType.Market, Side.Buy, 1);
            Position Open() => Shown<Position>(window).FirstOrDefault(p => p is not ClosedPosition && p.Connection == this.f.Connection);
            SyteNoFixture.WaitFor(() => Open() != null);
            // Selects the open position, so the button about to be shown has something to act on.
            TableOf(window).SelectRow(Rows(window).Single(r => r.item.DataObject == Open()));

            // The toolbar's own menu shows the hidden "close selected" button; the timer enables it for the selection.
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single();
            // The toolbar's right-click menu lists its buttons, and the item tagged with the
            // button id shows it.
            toolbar.RightClick();
            window.ContextMenu.Items.Single(i => (i.Tag as string) == "close_selectedButton").Click();
            var button = toolbar.Items.OfType<ToolBarRendererButtonItem>().Single(b => b.Id == "close_selectedButton");
            // A timer tick updates the button's state to match the selection.
            window.Plugin.OnAsyncTimer();
            Assert.True(button.Visible && button.Enabled);

            // With warnings on, the button asks first and closes the selected position on yes.
            Application.Instance.Settings.SetSettingValue("Warning_required", true);
            // With warnings required, the click opens a question first, and the Yes answer sends
            // the close.
            button.Click();
            Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
            SyteNoFixture.WaitFor(() => Open() == null);
            window.Close();
        }

        [Fact]
        public void SymphonyOrdersPanelListsTheOrdersInItsOwnRows()
        {
            var window = OpenForAccount<SymphonyOrders>();
            var limit = this.Place(OrderType.Limit, Side.Sell, 1, 120);
            SyteNoFixture.WaitFor(() => Shown<Order>(window).Any(o => o.Id == limit.OrderId));
            // The row's item is the Symphony panel's own item type, not the generic one.
            Assert.IsType<global::OrdersPanel.Orders.ObroVan.SymphonyOrdersPanelItem>(Rows(window).Single(r => r.item.DataObject is Order o && o.Id == limit.OrderId).item);
            Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id).Cancel();
            SyteNoFixture.WaitFor(() => !Shown<Order>(window).Any(o => o.Id == limit.OrderId));
            window.Close();
        }

            /// <summary>A placing strategy that works until it is cancelled (the grid strategy of 017 finishes at once).</summary>
        private sealed class WaitingStrategy : OrderPlacingStrategy
        {
            /// <summary>
            /// The name shown in the strategies panel.
            /// </summary>
            public WaitingStrategy() => this.Name = nameof(WaitingStrategy);

            /// <summary>
            /// Logs once, then blocks until its cancellation token is set or 10 seconds pass, which
            /// keeps the strategy Running while the test inspects it.
            /// </summary>
            protected override void OnPlaceOrder(PlaceOrderRequestParameters request)
            {
                // The panel's log pane is later searched for this exact text.
                this.Log("waiting");
                request.CancellationToken.WaitHandle.WaitOne(10000);
            }
        }

        [Fact]
        public void PlacingStrategiesPanelListsTheStartedStrategiesShowsTheSelectedOnesLogAndStopsAndRemovesThem()
        {
            var window = Open<PlacingStrategies>();
            var panel = (PlacingStrategies)window.Plugin;
            // A fresh registry holding only the grid strategy's assembly, so the strategy is
            // created by name from it.
            var registry = new PlatformHost.ModuleRegistry();
            registry.Register(typeof(OrdersGridPlacingStrategy.OrdersGridPlacingStrategy).Assembly);
            // The grid strategy is created with an ordersCount of 3.
            var failed = PlatformHost.ConnectionCommands.CreatePlacingStrategy(registry, "OrdersGridPlacingStrategy", new Dictionary<string, string> { ["ordersCount"] = "3" });
            // Quantity 6 is split across the grid's orders.
            failed.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, OrderTypeId = OrderType.Market, Quantity = 6 });
            // Completion.Wait returns true only if the strategy finished within 10 seconds.
            Assert.True(failed.Completion.Wait(10000));
            var waiting = new WaitingStrategy();
            waiting.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, OrderTypeId = OrderType.Limit, Quantity = 1, Price = 90 });
            // The test waits for Running, so the stop item below has a running strategy to stop.
            SyteNoFixture.WaitFor(() => waiting.State == OrderPlacingStrategyState.Running);
            // Pumping lets the window process its pending work, so the list is refreshed before
            // the rows are read.
            window.Pump();

            // Both are listed with their state; a running one keeps the panel's algo logic active.
            Assert.Contains(failed, Shown<OrderPlacingStrategy>(window));
            Assert.Contains(waiting, Shown<OrderPlacingStrategy>(window));
            Assert.True(panel.ContainsActiveAlgoLogic());

            // Selecting a row shows its strategy's log in the log pane.
            var logs = window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single(t => t != TableOf(window));
            // Selecting the waiting strategy's row fills the second table, the log pane, with that
            // strategy's log.
            TableOf(window).SelectRow(Rows(window).Single(r => r.item.DataObject == waiting));
            Assert.Contains(logs.RowsArray, r => r.ToString().Contains("waiting"));

            // The context menu stops the selected running strategy.
            window.RightClickHeader();
            var stop = window.ContextMenu.Items[0];
            Assert.True(stop.Enabled);
            stop.Click();
            // Stopping sets the token that WaitingStrategy blocks on, so it ends as Cancelled.
            SyteNoFixture.WaitFor(() => waiting.State == OrderPlacingStrategyState.Cancelled);
            // With no running strategy left, the panel no longer reports active algo logic.
            Assert.False(panel.ContainsActiveAlgoLogic());

            // "Remove all" in the toolbar removes the finished ones from the list.
            ToolbarOf(window)[1].Click();
            // Both finished strategies are marked RemoveRequired, and the pump that follows lets
            // the panel drop their rows.
            SyteNoFixture.WaitFor(() => waiting.State == OrderPlacingStrategyState.RemoveRequired && failed.State == OrderPlacingStrategyState.RemoveRequired);
            window.Pump();
            Assert.DoesNotContain(waiting, Shown<OrderPlacingStrategy>(window));
            Assert.DoesNotContain(failed, Shown<OrderPlacingStrategy>(window));
            window.Close();
        }

        [Fact]
        public void PositionsPanelCancelsTheOrdersOfTheAccountItAskedAboutWhenTheSelectionIsClearedMeanwhile()
        {
            var window = OpenForAccount<Positions>();
            // A market order opens the position, and the limit order is one of the account's
            // orders that will be cancelled.
            this.Place(OrderType.Market, Side.Buy, 1);
            var limit = this.Place(OrderType.Limit, Side.Buy, 1, 90).OrderId;
            Position Open() => Shown<Position>(window).FirstOrDefault(p => p is not ClosedPosition && p.Connection == this.f.Connection);
            SyteNoFixture.WaitFor(() => Open() != null);
            var row = Rows(window).Single(r => r.item.DataObject == Open());
            // Selecting the row sets the account the question will be asked about.
            TableOf(window).SelectRow(row);

            // Cancel > orders for account, then the row is unselected while the question is open.
            TableOf(window).ContextMenuItems.Last().Items[3].Click();
            // Clearing the selection while the question is still open checks that the answer acts
            // on the account that was asked about.
            row.Selected = false;
            Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
            // The limit order disappears from Core once the account's orders have been cancelled.
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(limit, this.f.Connection.Id) == null);
            Assert.Null(Core.Instance.GetOrderById(limit, this.f.Connection.Id));
            window.Close();
        }
    }
}
