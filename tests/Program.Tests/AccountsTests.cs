/*
 * Exercises the account panels against a SyteNoFixture connection, which each class receives from
 * xUnit's class fixture. Orders placed through Core.Instance reach that connection, and the tests
 * read the panels' tables after forcing their timers or after polling with the fixture's WaitFor.
 * Other classes' connections may be live in the same Core, so every lookup is narrowed to the
 * fixture's connection, account or symbol id. The account operations test registers its own vendor
 * instead, whose operation records each run, and uses it to check the form, the confirmation and
 * the failure path. PanelExtensions gives every test the plugin's table through ITablePlugin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.VerticalTable;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using AccountOperations = global::AccountOperationsPanel.AccountOperationsPanel;
using CurrencyExposure = global::CurrencyExposurePanel.CurrencyExposurePanel;
using Reports = global::ReportsPanel.ReportsPanel;
using AccountOverview = global::AccountOverviewPanel.AccountOverviewPanel;
using AccountDetails = global::AccountDetailsPanel.AccountDetailsPanel;

namespace Program.Tests
{
    /// <summary>
    /// The account panels, each opened from its GetInfo() in a stand-in window, on the 103 connection against
    /// its stand-in server.
    /// </summary>
    public class AccountsTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of the class, so state such as an open position
        /// carries from one test to the next.
        /// </summary>
        private readonly SyteNoFixture f;

        public AccountsTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>
        /// Only the fixture connection's positions, since Core.Instance holds those of every
        /// connection that is connected.
        /// </summary>
        private Position[] Positions() => Core.Instance.Positions.Where(p => p.Connection == this.f.Connection).ToArray();

        private void Buy(double quantity)
        {
            // Counted before ordering so the wait can require at least as many positions as
            // before, and at least one.
            int count = this.Positions().Length;
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, Quantity = quantity, OrderTypeId = OrderType.Market });
            // Waits until some quantity is held and the list hasn't shrunk; with no earlier
            // position, Max(0, 1) requires one.
            SyteNoFixture.WaitFor(() => this.Positions().Sum(p => p.Quantity) > 0 && this.Positions().Length >= System.Math.Max(count, 1));
        }

        [Fact]
        public void CurrencyExposureShowsTheAccountsPositionsPerCurrencyWithTheirPnLAndDropsAClosedOne()
        {
            this.Buy(2);
            var window = NativeWindow.Open(typeof(CurrencyExposure));
            window.Plugin.CurrentAccount = this.f.Account;
            // The totals are recalculated on the platform's timer.
            window.Plugin.OnAsyncTimer();

            // Single: the position just bought is the only row, in the symbol's quoting currency.
            var row = Assert.Single(window.Plugin.Table().RowsArray);
            Assert.Equal(this.f.Symbol.QuotingCurrency, row.Cells[0].Value);
            // Buying the symbol pays its quoting currency: the amount is the quantity at the open price, negative.
            var position = this.Positions().Single();
            // For example, 2 bought at an open price of 10 give −20.
            Assert.Equal(-position.Quantity * position.OpenPrice, (double)row.Cells[1].Value);
            // The platform keeps the open position's symbol quoted: its gross P/L is priced at the bid.
            SyteNoFixture.WaitFor(() => { window.Plugin.OnAsyncTimer(); return !double.IsNaN((double)window.Plugin.Table().RowsArray.Single().Cells[2].Value); });
            // Gross P/L is (bid − open price) × 50 × quantity; a bid of 10.5, an open price of 10
            // and a quantity of 2 give 50.
            Assert.Equal((this.f.Symbol.Bid - position.OpenPrice) * 50 * position.Quantity, (double)window.Plugin.Table().RowsArray.Single().Cells[2].Value);

            // No timer tick is forced here, so the row must go without a forced recalculation.
            position.Close();
            SyteNoFixture.WaitFor(() => window.Plugin.Table().RowsArray.Count == 0);
            window.Close();
        }
    }

    /// <summary>The account overview panel (119) on the 103 connection.</summary>
    public class AccountOverviewTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public AccountOverviewTests(SyteNoFixture fixture) => this.f = fixture;

        private NativeWindow Open()
        {
            var window = NativeWindow.Open(typeof(AccountOverview));
            // Other tests' connections may be connected too: the user picks this connection's platform.
            var platforms = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single()
                .Items.OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolbarRendererComboBoxItem>().First();
            // Single fails if the fixture's vendor appears twice or not at all.
            platforms.SelectedItem = platforms.Items.Single(i => (string)i.Value == this.f.Connection.Info.VendorName);
            return window;
        }

        [Fact]
        public void OverviewShowsEachAccountOfThePlatformWithItsInfoAndKeepsAnEditedComment()
        {
            var window = this.Open();
            var table = window.Plugin.Table();
            var row = table.RowsArray.Single(r => r.item.DataObject == this.f.Account);
            // Cells 0, 1 and 3 are the connection name, account id and balance; the Where drops
            // cell 2.
            Assert.Equal(new object[] { this.f.Connection.Name, this.f.Account.Id, this.f.Account.Balance }, row.Cells.Take(4).Where((_, i) => i != 2).Select(c => c.Value));
            // The connection's account info (its "can trade" status) gets a column of its own after the fixed ones.
            var canTrade = this.f.Account.AdditionalInfo.Single();
            // Columns from index 8 on come from the connection, and Single requires exactly one
            // shown, matching the one AdditionalInfo item.
            int column = table.columns.Single(c => c.Index >= 8 && c.Visible && !c.Hidden).Index;
            Assert.Equal(canTrade.Value, row.Cells[column].Value);

            // The comment column is edited in place and kept as the account's own property.
            Assert.True(table.EditCell(row, 5, "watch margin"));
            // Read back from the provider under the key Comments rather than from the table.
            Assert.Equal("watch margin", Core.Instance.CustomAccountPropertiesProvider.GetProperty(this.f.Account, "Comments"));
            // The row is looked up afresh to read what the table shows now.
            Assert.Equal("watch margin", table.RowsArray.Single(r => r.item.DataObject == this.f.Account).Cells[5].Value);
            window.Close();
        }

        [Fact]
        public void CopyItemsOfTheRowsMenuPutsTheChosenColumnOfTheAccountOnTheClipboardWhenConnectionsAreGrouped()
        {
            var window = this.Open();
            var table = window.Plugin.Table();
            var control = window.RenderingControls.Single(c => c.Renderer == table);
            // Right-clicks the account's row by raising a down and an up at its point, then
            // returns the menu the window now holds.
            NativeContextMenu RightClick()
            {
                var at = table.PointOf(table.RowsArray.First(r => r.item.DataObject == this.f.Account));
                control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, at.X, at.Y, 0));
                control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, at.X, at.Y, 0));
                return window.ContextMenu;
            }
            NativeMenuItem CopyItems(NativeContextMenu menu) => menu.Items.Single(i => i.Text == "Copy Items");

            // The platform's connections are not grouped by default: the menu shows no Copy Items.
            Assert.False(CopyItems(RightClick()).Visible);
            // The setting's name is given with its quotes, exactly as written.
            Application.Instance.Settings.SetSettingValue("'UseConnectionsGroup'", true);
            try
            {
                // Copy Items holds a submenu per column group; a group's Items may be null, hence
                // the empty fallback, and the wanted item is the one whose Tag is column 5.
                var comments = CopyItems(RightClick()).Items.SelectMany(group => group.Items ?? new()).First(i => (i.Tag as TableColumn)?.Index == 5);
                comments.Click();
                // The column's header, then the account's reference to that column: its id, the column's key and the connection.
                Assert.Equal($"{table.columns[5].HeaderText}{System.Environment.NewLine}([Connection][Name]<InternalName>(<{this.f.Account.Id}><Comments><{this.f.Connection.Name}>)\t{System.Environment.NewLine}",
                    window.ClipboardManager.Text);
            }
            finally
            {
                // Reset in finally so the grouping setting doesn't carry into other tests.
                Application.Instance.Settings.SetSettingValue("'UseConnectionsGroup'", false);
                window.Close();
            }
        }

        [Fact]
        public void APlatformWithoutAccountsShowsTheSavedColumnLayout()
        {
            var window = this.Open();
            // The HeaderKey of the one visible connection column, to be looked for again after the
            // restore.
            string header = window.Plugin.Table().columns.Single(c => c.Index >= 8 && c.Visible && !c.Hidden).HeaderKey;
            // Read before closing, so the settings hold the layout that includes that column.
            var saved = window.Plugin.Settings;
            window.Close();
            // Restored for a platform that has no accounts now (as while it is disconnected).
            saved.OfType<SettingItemString>().Single(s => s.Name == "connectionId").Value = "no accounts";
            var restored = NativeWindow.Open(typeof(AccountOverview));
            restored.Plugin.Settings = saved;
            // Contains rather than Single: the restored layout must keep the column even though no
            // account supplies it.
            Assert.Contains(header, restored.Plugin.Table().columns.Where(c => c.Index >= 8 && c.Visible && !c.Hidden).Select(c => c.HeaderKey));
            restored.Close();
        }
    }

    /// <summary>The account details panel (031) on the 103 connection.</summary>
    public class AccountDetailsTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public AccountDetailsTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>
        /// Passes the getter name, prefixed with @, to DialogCommands.Resolve; the same call gives
        /// both the row keys and the property key checked below.
        /// </summary>
        private static string Key(string getter) => DialogCommands.Resolve(typeof(AccountDetails), "@" + getter);

        [Fact]
        public void DetailsShowTheChosenAccountsItemsAndKeepAnEditedCategory()
        {
            var window = NativeWindow.Open(typeof(AccountDetails));
            var table = window.Plugin.Table();
            window.Plugin.CurrentAccount = this.f.Account;
            TableRow Row(string key)
            {
                // Searches under the lock on RowsArray and returns null until the row with that
                // key has loaded.
                lock (table.RowsArray)
                    return table.RowsArray.FirstOrDefault(r => (r.item?.DataObject as VerticalTableInfoItem)?.Key == key);
            }
            // The details load once the choice has rested a moment (and again for each account chosen meanwhile).
            var canTrade = this.f.Account.AdditionalInfo.Single();
            // Waits for three rows: the name row holding the account's name, the connection's info
            // row and the editable category row.
            SyteNoFixture.WaitFor(() => Row(Key("쓗"))?.Cells[1].Value as string == this.f.Account.Name && Row(canTrade.Id) != null && Row(Key("쓞")) != null);

            // Cell 1 of each row holds the item's value.
            Assert.Equal(this.f.Account.Balance, Row(Key("쑽")).Cells[1].Value);
            // The connection's own info field is a row of its group.
            Assert.Equal((canTrade.Value, canTrade.GroupInfo), (Row(canTrade.Id).Cells[1].Value, Row(canTrade.Id).Cells[2].Value));

            // The account's category is edited in place and kept as the account's own property.
            Assert.True(table.EditCell(Row(Key("쓞")), 1, "swing"));
            // Stored under the same resolved key that the row uses.
            Assert.Equal("swing", Core.Instance.CustomAccountPropertiesProvider.GetProperty(this.f.Account, Key("쓞")));
            // A timer tick makes the table show the stored value.
            window.Plugin.OnAsyncTimer();
            Assert.Equal("swing", Row(Key("쓞")).Cells[1].Value);
            window.Close();
        }

        [Fact]
        public void EmbeddedDetailsShowTheTableWithoutTheToolbarForTheirHost()
        {
            var host = NativeWindow.Open(typeof(AccountOverview));
            // The resolved key names the parameter that hands the embedded panel its host plugin.
            var window = NativeWindow.Open(typeof(global::AccountDetailsPanel.AccountDetailsEmbeddedPanel), new PluginParameters(Key("쓡"), host.Plugin));
            var table = window.Plugin.Table();

            // The table reports the host, not the embedded panel, as its owner.
            Assert.Same(host.Plugin, table.OwnerPlugin);
            Assert.False(window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single().Visible);
            window.Plugin.CurrentAccount = this.f.Account;
            // ToArray and the null-safe chain let the wait poll while rows are still being filled
            // in.
            SyteNoFixture.WaitFor(() => table.RowsArray.ToArray().Any(r => r?.Cells?.ElementAtOrDefault(1)?.Value as string == this.f.Account.Name));
            window.Close();
            host.Close();
        }
    }

    /// <summary>The reports panel (110) on the 103 connection, whose vendor offers an orders report.</summary>
    public class ReportsTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public ReportsTests(SyteNoFixture fixture) => this.f = fixture;

        [Fact]
        public void ReportShowsTheBrokersOrdersOfTheSymbolAndSaysSoWhenThereAreNone()
        {
            // A market buy of 2, placed before the panel opens; it is the row the report must
            // show.
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market });
            var window = NativeWindow.Open(typeof(Reports));
            var broker = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController>().First(d => d.ElementId == "Broker");
            // Other tests' connections may be connected too: the user picks this one.
            if ((string)broker.SelectedItem.Value != this.f.Connection.Id)
                window.Browser.RaiseEvent("Broker_value", "change", broker.Items.FindIndex(i => (string)i.Value == this.f.Connection.Id).ToString());
            var control = window.RenderingControls.Single(c => c.Renderer is TradingPlatform.PresentationLayer.Renderers.Table.Table);
            var table = (TradingPlatform.PresentationLayer.Renderers.Table.Table)control.Renderer;

            // Typed by its id: other tests' connections have symbols of the same name.
            window.Browser.RaiseEvent("Symbol_value", "change", this.f.Symbol.Id);
            // A range wide enough to include the order just placed.
            window.Browser.RaiseEvent("From_value", "change", "2000-01-01T00:00:00");
            window.Browser.RaiseEvent("To_value", "change", "2100-01-01T00:00:00");
            window.Browser.RaiseEvent("ButtonGetReports", "click");
            // The table becomes visible once the report has arrived.
            SyteNoFixture.WaitFor(() => control.Visible);

            var row = Assert.Single(table.RowsArray);
            // Cell 4 holds the quantity and cell 6 the side; Convert accepts whatever numeric type
            // the cell holds.
            Assert.Equal((2.0, Side.Buy), (System.Convert.ToDouble(row.Cells[4].Value), row.Cells[6].Value));

            // A range that ends before it starts gives the broker's empty report: the message, no table.
            window.Browser.RaiseEvent("To_value", "change", "1999-01-01T00:00:00");
            window.Browser.RaiseEvent("ButtonGetReports", "click");
            SyteNoFixture.WaitFor(() => !control.Visible);
            Assert.Empty(table.RowsArray);
            // The localized no-reports text, formatted with noReports, appears in the
            // GetReportsError element.
            Assert.Equal(string.Format(loc.key("ReportsPanelNoReports"), "noReports"), window.Browser["GetReportsError"].Values["SetValue"]);
            window.Close();
        }
    }

    /// <summary>The account operations panel (090) on a connection whose vendor offers an operation (no vendor here does).</summary>
    public class AccountOperationsTests
    {
        private static string Id(string getter) => DialogCommands.Resolve(typeof(AccountOperations), "@" + getter);

        [Fact]
        public void OperationRunsWithTheFormsSettingsAndAsksFirstWhenItsConfirmationSaysSo()
        {
            // A new Guid makes the vendor name differ from any earlier registration in the
            // process.
            string vendorName = "transfers " + Guid.NewGuid().ToString("N");
            var info = new ConnectionInfo { Name = vendorName, VendorName = vendorName };
            var vendor = new TransferVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName, GetDefaultConnections = () => new List<ConnectionInfo> { info } }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(info);
            connection.Connect();
            try
            {
                var window = NativeWindow.Open(typeof(AccountOperations));
                // The button shows the operation's ButtonText.
                Assert.Equal("Send", window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController>().Single().Text);

                window.Browser.RaiseEvent("Amount_value", "change", "250");
                window.Browser.RaiseEvent(Id("ExecuteButtonId"), "click");
                // 250 is under 1000, so BuildConfirmation returns null and the operation runs at
                // once.
                Assert.Equal(new[] { 250.0 }, vendor.Transfer.Executed);
                // The form works on a copy: the operation's own settings keep their value.
                Assert.Equal(0.0, vendor.Transfer.Settings[0].Value);

                window.Browser.RaiseEvent("Amount_value", "change", "5000");
                window.Browser.RaiseEvent(Id("ExecuteButtonId"), "click");
                // 5000 is over 1000, so a message box asks first and nothing runs until it is
                // answered.
                var question = Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message == "Send 5000?");
                Assert.Single(vendor.Transfer.Executed);
                // Accepting runs the operation with 5000.
                Application.Instance.Notifications.Answer(question, MessageBoxResult.Accepted);
                Assert.Equal(new[] { 250.0, 5000.0 }, vendor.Transfer.Executed);

                // An operation whose confirmation fails to build is not run.
                window.Browser.RaiseEvent("Amount_value", "change", "-5");
                // −5 makes BuildConfirmation throw, so the click runs nothing and the list keeps
                // its two entries.
                window.Browser.RaiseEvent(Id("ExecuteButtonId"), "click");
                Assert.Equal(new[] { 250.0, 5000.0 }, vendor.Transfer.Executed);
            }
            finally
            {
                // Disconnects even when an assertion fails, so the vendor's connection doesn't
                // stay connected in Core.
                connection.Disconnect();
            }
        }

        private sealed class TransferVendor : Vendor
        {
            public readonly TransferOperation Transfer = new TransferOperation();

            /// <summary>
            /// Offers one operation, the same instance the test inspects.
            /// </summary>
            public override IList<AccountOperation> GetAccountOperations() => new List<AccountOperation> { this.Transfer };
        }

        private sealed class TransferOperation : AccountOperation
        {
            public readonly List<double> Executed = new List<double>();

            public TransferOperation()
            {
                this.Name = "Transfer";
                this.ButtonText = "Send";
                // One double setting named Amount with a default of 0; the form edits a copy of
                // it.
                this.Settings = new List<SettingItem> { new SettingItemDouble("Amount", 0) };
            }

            /// <summary>
            /// Negative amounts throw, amounts over 1000 return a question, and any other amount
            /// returns null, which means no confirmation: 250 gives null, 5000 gives "Send 5000?"
            /// and −5 throws.
            /// </summary>
            public override string BuildConfirmation(IList<SettingItem> settings) => (double)settings[0].Value < 0 ? throw new ArgumentOutOfRangeException(nameof(settings)) : (double)settings[0].Value > 1000 ? $"Send {settings[0].Value}?" : null;

            /// <summary>
            /// Records each run's amount in the order the runs happen.
            /// </summary>
            public override void Execute(IList<SettingItem> settings) => this.Executed.Add((double)settings[0].Value);
        }
    }

    internal static class PanelExtensions
    {
        /// <summary>
        /// A plugin that doesn't implement ITablePlugin makes the cast throw InvalidCastException.
        /// </summary>
        public static TradingPlatform.PresentationLayer.Renderers.Table.Table Table(this Plugin plugin) => ((ITablePlugin)plugin).Table;
    }
}
