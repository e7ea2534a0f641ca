/*
 * Opens the market depth panel on the fixture's symbol and sets a quote on SyteNoFixture's
 * exchange. It waits until the symbol's aggregated book shows that quote, then calls OnAsyncTimer
 * by hand so the panel refreshes before any assertion reads it. The tests check the first row of
 * the visible columns, the hotkeys' orders and positions, the position strip and the right-click
 * menu. The fixture is shared across the class, so each test uses its own bid size and closes its
 * window.
 */
using System.Linq;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using Depth = global::LadderViewPanelPlugins.MarketDepthPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The market depth panel (086) on 042's market depth control, opened from its GetInfo() in a stand-in
    /// window, on the 103 connection against its stand-in server.
    /// </summary>
    public class MarketDepthTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public MarketDepthTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>The cell texts of the first row of the visible columns, left to right.</summary>
        private static string[] FirstRow(MarketDepthControl depth) =>
            depth.Renderers.OfType<MarketDepthColumnBase>().Where(c => c.Visible && !c.IsSeparator).Select(c => c.TextAt(0)).ToArray();

        /// <summary>
        /// Each test passes a different bid size, so the wait can tell the new book apart from one
        /// left by an earlier test.
        /// </summary>
        private (NativeWindow Window, Depth Panel, MarketDepthControl Depth) OpenOnBook(double bidSize)
        {
            var window = Open<Depth>();
            var panel = (Depth)window.Plugin;
            panel.CurrentSymbol = this.f.Symbol;
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = bidSize, AskSize = 4 });
            // Quotes arrive asynchronously; this blocks until the aggregated bids hold exactly
            // 99.5 at the given size.
            SyteNoFixture.WaitFor(() => this.f.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Bids.Any(b => b.Price == 99.5 && b.Size == bidSize));
            // The timer tick is driven by hand, because the control is read right after it.
            panel.OnAsyncTimer();
            // The window hosts exactly one MarketDepthControl renderer.
            return (window, panel, window.RenderingControls.Select(c => c.Renderer).OfType<MarketDepthControl>().Single());
        }

        [Fact]
        public void TheDepthShowsTheBestLevelsOfTheSymbolsBookOnEachSideAndFollowsIt()
        {
            var (window, panel, depth) = this.OpenOnBook(3);
            // The visible non-separator columns of row 0 read bid price, bid size, ask size and
            // ask price: 99.5, 3, 4, 99.75.
            Assert.Equal(new[] { this.f.Symbol.FormatPrice(99.5), "3", "4", this.f.Symbol.FormatPrice(99.75) }, FirstRow(depth));

            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = 8, AskSize = 4 });
            SyteNoFixture.WaitFor(() => this.f.Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections().Bids.Any(b => b.Size == 8));
            panel.OnAsyncTimer();
            // After a new quote with bid size 8 and another tick, the bid size cell follows the
            // book.
            Assert.Equal("8", FirstRow(depth)[1]);
            window.Close();
        }

        [Fact]
        public void ItsHotkeysPlaceALimitAtTheBestBidAndCancelAllOnTheDepthsSymbol()
        {
            var (window, panel, depth) = this.OpenOnBook(5);
            // A local function, so each call queries again: this connection's orders priced at the
            // best bid, 99.5.
            Order[] working() => Core.Instance.Orders.Where(o => o.Connection == this.f.Connection && o.Price == 99.5).ToArray();
            // Hotkey actions are invoked with the panel, just as a key press would invoke them.
            Depth.Hotkeys.Single(h => h.Information.Id == "SetBuyLimitOrderHotkey").Action(panel);
            SyteNoFixture.WaitFor(() => working().Length == 1);
            Assert.Equal(Side.Buy, working().Single().Side);

            Depth.Hotkeys.Single(h => h.Information.Id == "CancelAllHotkey").Action(panel);
            SyteNoFixture.WaitFor(() => working().Length == 0);
            window.Close();
        }

        [Fact]
        public void AnOpenPositionOnTheDepthsSymbolShowsThePositionStripUntilTheFlattenHotkeyClosesIt()
        {
            var (window, panel, depth) = this.OpenOnBook(6);
            // positionInfoRenderer is read by reflection from MarketDepthControl's non-public
            // instance field.
            var strip = (PositionInfoRenderer)typeof(MarketDepthControl).GetField("positionInfoRenderer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(depth);
            bool open() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol);
            Assert.False(strip.Visible);
            Depth.Hotkeys.Single(h => h.Information.Id == "BuyMarketHotkey").Action(panel);
            SyteNoFixture.WaitFor(open);
            // Another manual tick must follow the fill before the strip's Visible reflects the new
            // position.
            panel.OnAsyncTimer();
            Assert.True(strip.Visible);

            Depth.Hotkeys.Single(h => h.Information.Id == "TriggerFlattenGoFlatPosition").Action(panel);
            SyteNoFixture.WaitFor(() => !open());
            // After the flatten closes the position, a further tick must hide the strip again.
            panel.OnAsyncTimer();
            Assert.False(strip.Visible);
            window.Close();
        }

        [Fact]
        public void ARightClickOnTheDepthOpensItsMenuWhoseItemsShowAndHideThePanelsParts()
        {
            var (window, _, depth) = this.OpenOnBook(2);
            // A right mouse-down at (50, 60) on the depth's native control opens the window's
            // context menu. The toolbar starts visible, and the ToolbarContextMenu item under
            // MainSettings hides it.
            var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single();
            ((RenderingNativeControl)depth.NativeControl).RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, 50, 60, 0));
            Assert.True(toolbar.Visible);
            window.ContextMenu.Items.Single(i => i.Text == "MainSettings").Items.Single(i => i.Text == "ToolbarContextMenu").Click();
            Assert.False(toolbar.Visible);
            window.Close();
        }
    }
}
