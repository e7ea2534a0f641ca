using System;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using DOMSurfacePanel = global::ChartPanel.DOMSurfacePanel;
using DomSurfaceQuickSettingsScreen = global::ChartPanel.AdditionalScreens.OrderFlowSurfaceScreen.DomSurfaceQuickSettingsScreen;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    public partial class ChartTests
    {
        [Fact]
        public void DomSurfacePanelTakesTheSymbolsBookAtEachTickOfItsTimerWithTheLevelsTypedInItsQuickSettingsAndKeepsThePriceLevelsItsHotkeyGives()
        {
            var vendor = new BookVendor();
            string name = "surface panel " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var window = Open<DOMSurfacePanel>();
            var panel = (DOMSurfacePanel)window.Plugin;
            panel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            // The panel hands its trades renderer the surface's history (which its chart made for the symbol).
            var data = panel.tradesOrderFlowRenderer.HistoricalData;
            DomSurfaceHistoryItem Newest() => data.OfType<DomSurfaceHistoryItem>().LastOrDefault();

            // The panel's timer takes the book as it is at each tick.
            vendor.Book((QuotePriceType.Bid, 99, 5), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Ask, 101, 3));
            Assert.True(SpinWait.SpinUntil(() => Newest()?.Bids.Length == 2, TimeSpan.FromSeconds(5)));
            Assert.Equal(new[] { 101d }, Newest().Asks.Select(a => a.Price));

            // Fewer levels typed in its quick settings (its toolbar's dots button opens them on its settings): the next
            // snapshots keep that many a side.
            Application.Instance.RegisterPlugin(typeof(DomSurfaceQuickSettingsScreen));
            window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).Single(i => i.Text == a.bj.쓺쒘()).Click();
            var quick = Application.Instance.OpenedWindows.Last(w => w.Plugin is DomSurfaceQuickSettingsScreen);
            Assert.True(quick.Browser.RaiseEvent(a.bj.쑻쒲() + "_value", "change", "1"));
            vendor.Book((QuotePriceType.Bid, 100, 1), (QuotePriceType.Bid, 99, 4), (QuotePriceType.Ask, 102, 6));
            Assert.True(SpinWait.SpinUntil(() => Newest().Bids.Select(b => b.Price).SequenceEqual(new[] { 100d }), TimeSpan.FromSeconds(5)));

            // Its price levels hotkey hands the panel its levels, in order.
            DOMSurfacePanel.Hotkeys.OfType<global::ChartPanel.SetPriceLevelsHotkey>().Single().Action(panel);
            Assert.Equal((142.68999999999999, 143.52), (panel.PriceLevels[0].Price1, panel.PriceLevels[0].Price2));
            Assert.Equal(248, panel.PriceLevels.Count);
            quick.Close();
            window.Close();
            connection.Disconnect();
        }
    }
}
