/*
 * Drives the ladder panel through its rendering control as a user would, and checks what it draws,
 * which orders reach the connection and what it passes to the hosted order table. Every test opens
 * the panel through OpenOnSymbol. That method sets the fixture's symbol, pushes a quote to the
 * exchange, waits until the depth of market holds it, and then ticks the panel once so the rows
 * are filled. Mouse input goes through Click, which turns a price into a pixel row, and
 * WorkingOrders reads the result back from Core. The fixture is shared by every test in the class,
 * so each test cancels what it placed and closes its window before it ends.
 */
using System;
using System.Linq;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls;
using Xunit;
using Ladder = global::LadderViewPanelPlugins.LadderViewPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The DOM ladder panel (086), opened from its GetInfo() in a stand-in window with the order table that it
    /// hosts, on the 103 connection against its stand-in server.
    /// </summary>
    public class LadderTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// The single fixture instance for the class; it supplies the connection, account, symbol
        /// and the exchange whose quotes reach the symbol's book.
        /// </summary>
        private readonly SyteNoFixture f;

        public LadderTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>
        /// Single throws unless the window holds exactly one DOM renderer, so a second ladder
        /// control in the window would fail every test here.
        /// </summary>
        private static DOMControl DomOf(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<DOMControl>().Single();

        /// <summary>
        /// Rows are matched on exact double equality; a price that is not on the ladder gives null,
        /// and the test then fails on the member access that follows.
        /// </summary>
        private static ScalperRow Row(DOMControl dom, double price) => dom.Rows.SingleOrDefault(r => r.Price == price);

        /// <summary>Opens the panel on the fixture's symbol with the book 99.5 x 99.75 (sizes 3 and 4).</summary>
        private (NativeWindow Window, Ladder Panel, DOMControl Dom) OpenOnSymbol()
        {
            var window = Open<Ladder>();
            var panel = (Ladder)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;
            // The quote is set under the exchange's own symbol id; the wait after it holds until
            // the ask of 99.75 appears in the aggregated book, so the panel never reads an empty
            // book.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = 3, AskSize = 4 });
            SyteNoFixture.WaitFor(() => this.f.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Asks.Any(a => a.Price == 99.75));
            // Rows are refreshed only on the panel's timer; calling it here fills them at once, so
            // the returned control already shows size 3 on the 99.5 row and size 4 on the 99.75
            // row.
            panel.OnAsyncTimer();
            return (window, panel, DomOf(window));
        }

        /// <summary>The top of the price's row in the control.</summary>
        private static int RowTop(DOMControl dom, double price) => dom.TopMargin + dom.Rows.ToList().FindIndex(r => r.Price == price) * ScalperControlBase.RowHeight;

        /// <summary>
        /// Presses the left button on a price's row, at y = TopMargin + index * RowHeight + 1. With
        /// a margin of 20, a row height of 20 and the price in the fourth row, y is 20 + 3 * 20 + 1
        /// = 81. If the price is absent, FindIndex gives -1 and the press lands one row above the
        /// first.
        /// </summary>
        private static void Click(DOMControl dom, double price, bool bidSide)
        {
            var control = (RenderingNativeControl)dom.NativeControl;
            // Five pixels in from the left edge hits the bid side, and five pixels in from the
            // right edge hits the ask side.
            int x = bidSide ? 5 : control.Size.Width - 5;
            // One pixel below the row's top keeps the press inside that row and off the border
            // with the row above.
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, x, RowTop(dom, price) + 1, 0));
        }

        /// <summary>
        /// Filters every order that Core holds by this connection and exact price, without looking
        /// at status, so a count drops to zero only once a cancelled order has left the collection.
        /// </summary>
        private Order[] WorkingOrders(double price) => Core.Instance.Orders.Where(o => o.Connection == this.f.Connection && o.Price == price).ToArray();

        [Fact]
        public void TheLadderShowsTheSymbolsBookAroundTheMarketAndFollowsIt()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            // The bid of 99.5 with size 3 shows on the 99.5 row, and the ask size shows on the
            // 99.75 row.
            Assert.Equal(3, Row(dom, 99.5).BidSize);
            Assert.Equal(4, Row(dom, 99.75).AskSize);
            // The ask row carries no bid, so its bid size reads 0.
            Assert.Equal(0, Row(dom, 99.75).BidSize);

            // The book moves: the next tick shows the new sizes.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = 8, AskSize = 4 });
            // Only the bid size changes, so the wait keys on a bid of size 8 reaching the book
            // before the panel is ticked again.
            SyteNoFixture.WaitFor(() => this.f.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Bids.Any(b => b.Size == 8));
            panel.OnAsyncTimer();
            Assert.Equal(8, Row(dom, 99.5).BidSize);
            // Closing marks the window closed, which keeps it out of the OpenedWindows searches
            // that later tests make with Last and !IsClosed.
            window.Close();
        }

        [Fact]
        public void AClickOnABidRowOfTheBidSizeColumnPlacesABuyLimitAtThatPriceThroughTheHostedOrderTableUnlessMouseTradingIsLocked()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            // The panel opened the platform's order table in its window; the order's quantity is the table's.
            var table = (OrderTablePlugin)Application.Instance.OpenedWindows.Last(w => w.Plugin is OrderTablePlugin && !w.IsClosed).Plugin;
            ((IPlugin)table).SetSharedPropertyValue("Toolbar.OeQuantity", 2d);
            // The quantity of 2 is set through the table's shared property before the click;
            // trading must already be allowed on the control for the click to count.
            Assert.True(dom.IsTradingAllowed);

            // The bid size column (042's quantity column) frames the row under the mouse in the buy colour.
            var control = (RenderingNativeControl)dom.NativeControl;
            int y = RowTop(dom, 98.5);
            // Hovering at x = 5, five pixels into the 98.5 row, frames that row. The check reads
            // pixel (1, top + 1), just inside the frame's top left corner, which must be in the
            // theme's buy colour.
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.None, 0, 5, y + 5, 0));
            Assert.Equal(Application.Instance.Themes.SelectedTheme.BuyColor.ToArgb(), control.GetImage().GetPixel(1, y + 1).ToArgb());

            Click(dom, 98.5, bidSide: true);
            // The order goes through the connection asynchronously, so the test waits for exactly
            // one order at 98.5 before reading it.
            SyteNoFixture.WaitFor(() => this.WorkingOrders(98.5).Length == 1);
            var order = this.WorkingOrders(98.5).Single();
            Assert.Equal(Side.Buy, order.Side);
            // 2 is the quantity given to the table above, which shows that the ladder takes its
            // quantity from the table.
            Assert.Equal(2, order.TotalQuantity);
            Assert.Equal(this.f.Account, order.Account);
            // Cancelled here so that no order from the first click is left working at 98.5 during
            // the locked check below.
            order.Cancel();

            // The toolbar's lock button locks mouse trading (on the table as well): a click places nothing.
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
            // The button is found by its glyph name; First throws if the toolbar has no such
            // button.
            var lockButton = toolbar.Items.OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem>().First(i => i.Glyph == "iconfont_TargetMouseTrading");
            lockButton.Click();
            Assert.True(dom.IsMouseTradingLocked);
            // Locking mouse trading on the ladder must lock the hosted table as well.
            Assert.True(table.IsTradingLocked);
            // With the lock on, a click on the ask side at 100.5 must leave that price with no
            // order.
            Click(dom, 100.5, bidSide: false);
            // This wait covers the earlier cancel reaching Core; the check after it finds no order
            // at 100.5.
            SyteNoFixture.WaitFor(() => this.WorkingOrders(98.5).Length == 0);
            Assert.Empty(this.WorkingOrders(100.5));
            window.Close();
        }

        [Fact]
        public void TheToolbarsTimeAndSalesButtonShowsTheColumnWith064sPrintsOfTheSymbol()
        {
            // The embedded time and sales plugin must be registered before the panel opens, since
            // the panel opens it as a child of its own window; the search below picks the last
            // open one.
            Application.Instance.RegisterPlugin(typeof(TimeAndSalesPanel.ScalperTimeSalesEmbedded));
            var (window, panel, dom) = this.OpenOnSymbol();
            var tape = Application.Instance.OpenedWindows.Last(w => w.Plugin is TimeAndSalesPanel.ScalperTimeSalesEmbedded && !w.IsClosed);
            Assert.Same(window, tape.ParentWindow);
            // The tape starts hidden and is shown only by the toolbar button with the connected
            // glyph.
            Assert.False(tape.Layout.Visible);
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
            toolbar.Items.OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererButtonItem>().First(i => i.Glyph == "iconfont_Connected").Click();
            Assert.True(tape.Layout.Visible);

            // A print at 99.25 with size 7 reaches the tape as a row.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, Last = 99.25, LastSize = 7 });
            var rows = ((TablePlugin)tape.Plugin).Table.RowsArray;
            // Cells 2 and 3 hold price and size. The wait holds the rows array's lock while it
            // reads the array, and the casts to double throw if a cell holds another type.
            SyteNoFixture.WaitFor(() => { lock (rows) return rows.Any(r => (double)r.Cells[2].Value == 99.25 && (double)r.Cells[3].Value == 7); });
            window.Close();
        }

        [Fact]
        public void AnAltClickOnAPriceMarksItAndThePriceColumnDrawsItsRowInTheMarkedColour()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            var control = (RenderingNativeControl)dom.NativeControl;
            var theme = Application.Instance.Themes.SelectedTheme;
            // A third of the width plus two pixels lands inside the price column, two pixels below
            // the top of the 98.5 row; that pixel starts in the theme's primary back colour.
            int x = control.Size.Width / 3 + 2, y = RowTop(dom, 98.5) + 2;
            Assert.Equal(theme.PrimaryBackColor.ToArgb(), control.GetImage().GetPixel(x, y).ToArgb());

            // The move comes first so that the control knows the hovered row before the press.
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.None, 0, x, y, 0));
            // Alt is held through both down and up, which makes the press a mark rather than a
            // trade. It is released afterwards so later input on the control is not read as an Alt
            // click.
            control.ModifierKeys = NativeModifierKeys.Alt;
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, x, y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, x, y, 0));
            control.ModifierKeys = NativeModifierKeys.None;
            Assert.Equal(theme.WarningColor.ToArgb(), control.GetImage().GetPixel(x, y).ToArgb());
            // Marking the row must not place an order at 98.5.
            Assert.Empty(this.WorkingOrders(98.5));
            window.Close();
        }

        [Fact]
        public void TradingHotkeysPlaceAndCancelOnTheLaddersSymbolAndKeyboardTradingHandsKeysToTheOrderTableOnlyWhenOn()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            var table = (OrderTablePlugin)Application.Instance.OpenedWindows.Last(w => w.Plugin is OrderTablePlugin && !w.IsClosed).Plugin;
            // A bid side click gives the ladder one order at 98.25 for the hotkey to cancel.
            Click(dom, 98.25, bidSide: true);
            SyteNoFixture.WaitFor(() => this.WorkingOrders(98.25).Length == 1);

            // Alt+C cancels all the ladder's orders.
            Ladder.Hotkeys.Single(h => h.Matches(NativeKey.C, NativeModifierKeys.Alt)).Action(panel);
            SyteNoFixture.WaitFor(() => this.WorkingOrders(98.25).Length == 0);

            // Keyboard trading: a key reaches the order table as its command only while keyboard trading is on.
            var keys = (IKeyboardTradingActions)panel;
            keys.LOnBuyKeyDown();
            // With keyboard trading off, the buy key leaves the table's BTCommand unset.
            Assert.Null(table.GetSharedPropertyValue("BTCommand"));
            panel.ToggleKeyboardTrading();
            Assert.True(dom.IsKeyBoardTradingActive);
            keys.LOnBuyKeyDown();
            // Once keyboard trading is on, the same key reaches the table as the command
            // PlaceOrderBuyAction.
            Assert.Equal("PlaceOrderBuyAction", table.GetSharedPropertyValue("BTCommand"));
            window.Close();
        }

        [Fact]
        public void TheTableOnlyHotkeyHidesTheBarsAndShowsAgainWhatWasShown()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
            // The day map is hidden before the first toggle, so the second toggle must bring back
            // only the toolbar, header and total bar, which were shown.
            dom.DayMapVisible = false;
            var hotkey = Ladder.Hotkeys.Single(h => h.Information.Id == "ToggleTableOnlyViewHotkeyId");
            // The first call hides the bars, and the second call brings back only those that were
            // visible before the first.
            hotkey.Action(panel);
            Assert.False(toolbar.Visible);
            Assert.False(dom.ShowTableHeader);
            Assert.False(dom.ShowTotalBar);
            hotkey.Action(panel);
            Assert.True(toolbar.Visible);
            Assert.True(dom.ShowTableHeader);
            Assert.True(dom.ShowTotalBar);
            // The day map was hidden before the first call and stays hidden after both.
            Assert.False(dom.DayMapVisible);
            window.Close();
        }

        [Fact]
        public void EachSymbolPickedInTheToolbarGetsBackTheOrderQuantityThatWasLastUsedOnIt()
        {
            var (window, panel, dom) = this.OpenOnSymbol();
            var table = (OrderTablePlugin)Application.Instance.OpenedWindows.Last(w => w.Plugin is OrderTablePlugin && !w.IsClosed).Plugin;
            var lookup = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single()
                .Items.OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererSymbolItem>().Single();
            // A second symbol on the same connection; the table's quantity is remembered
            // separately for each symbol.
            var other = Core.Instance.GetSymbol(new GetSymbolRequestParameters { ConnectionId = this.f.Connection.Id, SymbolId = "CON.XX.Z26" });
            ((IPlugin)table).SetSharedPropertyValue("Toolbar.OeQuantity", 3d);
            // Picking a symbol in the toolbar's lookup moves the DOM control to that symbol too.
            lookup.CurrentSymbol = other;
            Assert.Equal(other, dom.Symbol);
            ((IPlugin)table).SetSharedPropertyValue("Toolbar.OeQuantity", 5d);
            lookup.CurrentSymbol = this.f.Symbol;
            // 3 was set while the fixture's symbol was current and 5 while the other was, so each
            // switch restores that symbol's own value.
            Assert.Equal(3d, table.Quantity);
            lookup.CurrentSymbol = other;
            Assert.Equal(5d, table.Quantity);
            window.Close();
        }
    }
}
