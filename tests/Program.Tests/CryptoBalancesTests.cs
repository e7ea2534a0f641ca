/*
 * Drives the crypto balances panel through a fake exchange vendor registered on the platform's
 * connections. Each test connects that vendor under its own name, opens the panel, and reads the
 * rendered table, toolbar and context menu to check what a user would see. The vendor serves four
 * assets, one crypto account "C-1" quoted in XUS, three balances (one of them zero) and a single
 * XBT/XUS symbol. Pushing further balance messages through the vendor stands in for live exchange
 * updates. Every test closes the window and disconnects in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using Panel = CryptoBalancesPanel.CryptoBalancesPanel;

namespace Program.Tests
{
    /// <summary>The crypto balances panel (018), on a crypto exchange's account (the 103 connection has none).</summary>
    public class CryptoBalancesTests
    {
        /// <summary>A crypto exchange: one account holding asset balances, and symbols quoted in its assets.</summary>
        private sealed class ExchangeVendor : Vendor
        {
            /// <summary>
            /// Exposes the protected PushMessage so a test can feed balance updates after
            /// connecting, as if they came from the exchange.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>
            /// XSO has no balance when the connection is made, so pushing one later makes it a new
            /// asset row rather than an update of a held one.
            /// </summary>
            public override IList<MessageAsset> GetAssets(CancellationToken token) =>
                new[] { "XBT", "XET", "XUS", "XSO" }.Select(a => new MessageAsset { Id = a, Name = a, MinimumChange = 0.01 }).ToList();

            public override IList<MessageAccount> GetAccounts(CancellationToken token) =>
                new List<MessageAccount> { new MessageCryptoAccount { AccountId = "C-1", AccountName = "C-1", AssetId = "XUS" } };

            /// <summary>
            /// XET's zero balance is the one the panel's filter hides. The USD values 300 and 100
            /// give this exchange a total of 400, which the share checks are computed from.
            /// </summary>
            public override IList<MessageCryptoAssetBalances> GetCryptoAssetBalances(CancellationToken token) =>
                new List<MessageCryptoAssetBalances> { Balance("XBT", 2, 300), Balance("XET", 0, 0), Balance("XUS", 100, 100) };

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new List<MessageSymbol> { new MessageSymbol("XBT/XUS") { Name = "XBT/XUS", ProductAssetId = "XBT", QuotingCurrencyAssetID = "XUS" } };
        }

        /// <summary>
        /// Available always equals total, and the BTC value is one hundredth of the USD one.
        /// Balance("XBT", 2, 300) gives 3 BTC and Balance("XUS", 100, 100) gives 1, so the account
        /// holds 4 BTC in all.
        /// </summary>
        private static MessageCryptoAssetBalances Balance(string asset, double total, double usd) =>
            new MessageCryptoAssetBalances { AccountId = "C-1", AssetId = asset, TotalBalance = total, AvailableBalance = total, TotalInUSD = usd, TotalInBTC = usd / 100 };

        /// <summary>
        /// The vendor and the connection share the given name, and each test passes a distinct name
        /// so that their registrations don't collide. The test fails at once if connecting does not
        /// succeed.
        /// </summary>
        private static (Connection, ExchangeVendor) Connect(string name)
        {
            var vendor = new ExchangeVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return (connection, vendor);
        }

        /// <summary>
        /// Single throws unless the panel renders exactly one table.
        /// </summary>
        private static Table TableOf(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();

        /// <summary>The names shown (rows not hidden), with the connection's name as the group rows show it.</summary>
        private static string[] Shown(Table table, Connection connection) => table.RowsArray
            .Where(r => r.Visible && (r is TableGroupRow || (r.item.DataObject as CryptoAssetBalances)?.Connection == connection))
            .Select(r => r is TableGroupRow g ? "[" + g.GroupValue + "]" : (string)r.Cells[0].Value).ToArray();

        [Fact]
        public void BalancesOfTheChosenAccountHideEmptyOnesAndFollowTheExchangesUpdates()
        {
            var (connection, vendor) = Connect("CryptoBalancesA");
            var window = PluginWindows.Open<Panel>();
            try
            {
                var table = TableOf(window);
                // Selects this exchange's account, found by its connection. Single fails if
                // connecting produced no account, or more than one.
                window.Plugin.CurrentAccount = Core.Instance.Accounts.Single(a => a.Connection == connection);
                // Newest asset names first; the empty XET balance is hidden by the panel's filter.
                Assert.Equal(new[] { "XUS", "XBT" }, Shown(table, connection));
                var xbt = table.RowsArray.Single(r => (string)r.Cells[0].Value == "XBT");
                // Cell 1 holds the total formatted to two decimals, and cell 8 holds the USD
                // value, which is 300 for XBT.
                Assert.Equal(("2.00", 300.0), (xbt.Cells[1].FormattedValue, (double)xbt.Cells[8].Value));
                // Cell 7 is the BTC value, 300 / 100 = 3. Only the prefix is compared, at five
                // decimals.
                Assert.StartsWith(3.0.ToString("F5"), xbt.Cells[7].FormattedValue);
                // The account's BTC value is shared out: XBT holds 3 of its 4.
                Assert.Equal(0.75, xbt.Cells[9].Value);

                // A balance of a new asset adds its row; a new value of a held one shows on the panel's timer.
                vendor.Push(Balance("XSO", 5, 50));
                // XSO is new, so its row appears at once, at the end. XUS is already held, so its
                // new total of 70 reaches the table only after OnAsyncTimer.
                vendor.Push(Balance("XUS", 70, 70));
                Assert.Equal(new[] { "XUS", "XBT", "XSO" }, Shown(table, connection));
                window.Plugin.OnAsyncTimer();
                Assert.Equal(70.0, table.RowsArray.Single(r => (string)r.Cells[0].Value == "XUS").Cells[1].Value);
            }
            finally
            {
                // Closing and disconnecting in finally keeps a failed check from leaving this
                // connection's account in Core for later tests.
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void AllAccountsModeGroupsTheBalancesByCurrencyWithEachGroupsShareOfTheTotal()
        {
            var (connection, _) = Connect("CryptoBalancesB");
            var window = PluginWindows.Open<Panel>();
            try
            {
                var table = TableOf(window);
                // Collects the toolbar's combo boxes in order. Index 0 must be the account-mode
                // choice and index 1 the grouping choice, and exactly one of them may be the
                // account item.
                var combos = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single().Items.OfType<ToolbarRendererComboBoxItem>().ToList();
                var accounts = combos.OfType<ToolBarRendererAccountItem>().Single();
                Assert.True(accounts.Visible);

                // The user picks "all accounts": the account drop-down hides, the grouping one shows; rows group by currency.
                combos[0].SelectedItem = combos[0].Items[1];
                // Choosing the second mode item hides the account picker and shows the grouping
                // picker.
                Assert.False(accounts.Visible);
                Assert.True(combos[1].Visible);
                // Only XBT and XUS names are compared, because XET is hidden and groups of other
                // connections may also be shown.
                Assert.Equal(new[] { "[XBT]", "XBT", "[XUS]", "XUS" }, Shown(table, connection).Where(n => n.Contains("XBT") || n.Contains("XUS")));
                // A group's share of the USD total of all crypto balances (300 of 400 when only this exchange is connected).
                var group = table.RowsArray.OfType<TableGroupRow>().Single(g => g.GroupValue == "XBT");
                // The total sums every crypto account still in Core, so the expected share is
                // computed rather than fixed at 0.75.
                double all = Core.Instance.Accounts.OfType<CryptoAccount>().SelectMany(a => a.Balances).Sum(b => b.TotalInUSD);
                // Cell 9 of a group row is its share as a percentage. With only this exchange
                // connected, 300 / 400 formats as 75.00 % in the current culture.
                Assert.Equal((300 / all).ToString("P2"), group.Cells[9].FormattedValue);
                // The order history menu offers the selected balance's symbols here too, where no account is chosen.
                table.SelectRow(table.RowsArray.Single(r => r is not TableGroupRow && (r.item.DataObject as CryptoAssetBalances)?.Connection == connection && (string)r.Cells[0].Value == "XBT"));
                // XBT/XUS, the vendor's only symbol, is the only entry offered.
                Assert.Equal(new[] { "XBT/XUS" }, table.ContextMenuItems.Single(i => i.Text == "OpenOrdersHistory").Items.Select(i => i.Text));
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void AGroupsShareIsZeroWhileNoBalanceHasAValueInUsd()
        {
            var (connection, vendor) = Connect("CryptoBalancesD");
            var window = PluginWindows.Open<Panel>();
            try
            {
                var table = TableOf(window);
                var combos = window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().Single().Items.OfType<ToolbarRendererComboBoxItem>().ToList();
                // Switches to all-accounts mode, as in the previous test, so that group rows with
                // share cells exist.
                combos[0].SelectedItem = combos[0].Items[1];
                // The exchange reports no USD values yet (the only crypto account connected): shares of 0, as the rows show.
                vendor.Push(Balance("XBT", 2, 0));
                // Both valued balances drop to zero USD, and XET was already zero.
                vendor.Push(Balance("XUS", 100, 0));
                // This precondition holds only while no other crypto account with a USD value is
                // connected. Otherwise the test stops here rather than at the share.
                Assert.Equal(0, Core.Instance.Accounts.OfType<CryptoAccount>().SelectMany(a => a.Balances).Sum(b => b.TotalInUSD));
                // Updates to held balances show only after the timer tick, so this is what makes
                // the zeros reach the rows.
                window.Plugin.OnAsyncTimer();
                var group = table.RowsArray.OfType<TableGroupRow>().Single(g => g.GroupValue == "XBT");
                // A zero total gives a zero share, formatted like any other percentage.
                Assert.Equal(0.0.ToString("P2"), group.Cells[9].FormattedValue);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void SymbolsOfTheSelectedAssetAreOfferedAndTheChosenOneIsPublishedToLinkedPanels()
        {
            var (connection, _) = Connect("CryptoBalancesC");
            var window = PluginWindows.Open<Panel>();
            // Holds the argument of the latest linking state change; the handler is removed in
            // finally.
            object published = null;
            System.EventHandler<LinkingParametersEventArgs> onLinking = (_, e) => published = e.Argument;
            Application.Instance.Linking.StateChanged += onLinking;
            try
            {
                var table = TableOf(window);
                window.Plugin.CurrentAccount = Core.Instance.Accounts.Single(a => a.Connection == connection);
                // Choosing a link color links the panel. Index 2 requires at least three colors.
                window.Plugin.GetService<LinkingPluginService>().SelectedColor = Application.Instance.Linking.AllColors[2];

                table.SelectRow(table.RowsArray.Single(r => (string)r.Cells[0].Value == "XBT"));
                var symbols = table.ContextMenuItems.Single(i => i.Text == "OpenOrdersHistory");
                // The menu is enabled once a balance whose asset has a symbol is selected.
                Assert.True(symbols.Enabled);
                symbols.Items.Single(i => i.Text == "XBT/XUS").Click();
                // The chosen symbol itself, not just its name, is what the linking event carries.
                Assert.Equal("XBT/XUS", Assert.IsAssignableFrom<Symbol>(published).Name);
            }
            finally
            {
                Application.Instance.Linking.StateChanged -= onLinking;
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
