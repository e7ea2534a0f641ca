/*
 * Tests the arbitrage symbol list setting as the settings screen shows it. A small vendor supplies
 * one pair whose two assets have different minimum changes. Holder exposes one
 * SettingItemArbitageSymbols and records the names of settings written back. The test drives the
 * screen's view controllers by raising browser events: the empty list shows a warning, its add
 * click shows a blank row, and choosing a symbol stores it and writes the setting back. The
 * max-size inputs then step by the assets' minimum changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using SettingsEditor = global::SettingsScreenPlugin.SettingsScreenPlugin;

namespace Program.Tests
{
    /// <summary>
    /// 042's arbitrage symbol list (Plugins/SymboSetting), shown by the settings screen (070) for an arbitrage
    /// setting, as the platform's setting editors give it.
    /// </summary>
    public class ArbitrageSettingsTests
    {
        private sealed class PairVendor : Vendor
        {
            /// <summary>
            /// ARB steps by 0.001 and ARQ by 0.01; these become the size inputs' increments and
            /// decimal places checked below.
            /// </summary>
            public override IList<MessageAsset> GetAssets(CancellationToken token) =>
                new List<MessageAsset> { new MessageAsset { Id = "ARB", Name = "ARB", MinimumChange = 0.001 }, new MessageAsset { Id = "ARQ", Name = "ARQ", MinimumChange = 0.01 } };

            /// <summary>
            /// The pair's product asset is ARB and its quoting currency ARQ, which is how the
            /// screen finds the two assets.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new List<MessageSymbol> { new MessageSymbol("ARB/ARQ") { Name = "ARB/ARQ", ProductAssetId = "ARB", QuotingCurrencyAssetID = "ARQ" } };
        }

        private sealed class Holder : ICustomizable
        {
            public SettingItemArbitageSymbols Item { get; } = new SettingItemArbitageSymbols("arbitrage", new List<ArbitrageSymbol>());

            public List<string> Applied { get; } = new List<string>();

            public IList<SettingItem> Settings
            {
                // A new list is returned on each read but it always holds the same item, so the
                // screen edits that item in place.
                get => new List<SettingItem> { this.Item };
                // The written settings are not stored; only their names are recorded, so the test
                // can see that the screen applied the setting.
                set => this.Applied.AddRange(value.Select(s => s.Name));
            }
        }

        [Fact]
        public void EmptyListWarnsAndItsAddButtonGivesARowWhoseSymbolIsStoredWithTheMaxSizesInItsAssets()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "ArbitragePair" }, () => new PairVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "ArbitragePair", VendorName = "ArbitragePair" });
            Assert.True(connection.Connect().Success);
            var holder = new Holder();
            // The holder is passed under the key that the screen's CustomizableParam getter gives.
            var window = PluginWindows.Open<SettingsEditor>(new PluginParameters().Add(PlatformHost.DialogCommands.Resolve(typeof(SettingsEditor), "@CustomizableParam"), holder));
            try
            {
                var browser = window.Browser;
                // The rows container's id is the setting's controller id with "arbitragerItems"
                // appended.
                string rows = browser.ViewControllers.OfType<SettingItemViewController>().Single(c => c.SettingItem == holder.Item).ElementId + "arbitragerItems";
                var warning = browser.ViewControllers.Single(c => c.GetType().Name == "WarningViewController");
                Assert.True(browser[warning.ElementId].Visible);
                Assert.False(browser[rows].Visible);

                // The warning's add button gives a blank row, shown to be filled; the stored list stays empty.
                Assert.True(browser.RaiseEvent(warning.ElementId, "click"));
                Assert.False(browser[warning.ElementId].Visible);
                Assert.True(browser[rows].Visible);
                // The blank row adds nothing to the stored list until a symbol is chosen.
                Assert.Empty((List<ArbitrageSymbol>)holder.Item.Value);

                var lookup = browser.ViewControllers.OfType<SymbolLookupViewController>().Single();
                // A change on the lookup's value element with the pair's name selects that symbol
                // on the connected vendor.
                browser.RaiseEvent(lookup.ElementId + "_value", "change", "ARB/ARQ");
                var stored = Assert.Single((List<ArbitrageSymbol>)holder.Item.Value);
                Assert.Equal(("ARB/ARQ", connection), (stored.Symbol.Name, stored.Symbol.Connection));
                Assert.Same(stored, holder.Item.AddedSymbol);
                Assert.Contains("arbitrage", holder.Applied);

                // The max sizes step in the first row's base product and quoting currency, and are written to the item.
                var sizes = browser.ViewControllers.OfType<NumericViewController>().ToDictionary(c => c.ElementId);
                // Base 0.001 gives 3 decimal places and quoting 0.01 gives 2.
                Assert.Equal((0.001m, 3, 0.01m, 2), (sizes["BaseTradingQuanity"].Increment, sizes["BaseTradingQuanity"].DecimalPlaces, sizes["QuotingTradingQuanity"].Increment, sizes["QuotingTradingQuanity"].DecimalPlaces));
                browser.RaiseEvent("QuotingTradingQuanity_value", "change", "250.5");
                // The typed value 250.5 is stored on the item as the quoting max trading quantity.
                Assert.Equal(250.5m, holder.Item.QuotingMaxTradingQuantity);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
