/*
 * Drives the single, embedded and multiple order entry panels the way a user would, by raising
 * events on their browser elements, then checks what the panels produce. Tests built on
 * SyteNoFixture open panels on its shared symbol and account and wait for the resulting positions
 * in Core. The broker tests register a BrokerVendor under a name of their own, connect to it and
 * read the requests it records. Most tests switch DisplayQuantityInLots off before opening a
 * panel, Pump the window, raise events and answer the confirmation box. Every broker test
 * disconnects its connections in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;
using OrderEntryPanel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The single order entry panel (037) on its own 103 connection (its positions are its own).</summary>
    public class OrderEntryPanelTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// Holds the fixture that xUnit hands to the constructor, shared by the tests of this
        /// class; its Symbol and Account link each panel opened here.
        /// </summary>
        private readonly SyteNoFixture f;

        public OrderEntryPanelTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>
        /// The lots setting is switched off before the panel opens, so a quantity typed by a test
        /// is read as units. The panel is linked to both the fixture's symbol and account, and the
        /// window is pumped before it is returned so its elements exist when events are raised.
        /// </summary>
        private NativeWindow OpenPanel()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = Open<SingleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = this.f.Symbol, [Plugin.AccountLinkingKey] = this.f.Account });
            window.Pump();
            return window;
        }

        [Fact]
        public void SingleOrderEntryPanelPlacesTheOrderTheUserEnters()
        {
            var window = OpenPanel();
            // The first order type of the symbol (market) shows its settings; the user sells two and places the order.
            window.Browser.RaiseEvent("Side_value", "change", "Sell");
            // Quantities reach the panel as strings, the way the browser element would send them.
            window.Browser.RaiseEvent("Quantity_value", "change", "2");
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            // Placing asks for confirmation first; Assert.Single requires exactly one message box
            // whose text starts with the side, quantity and symbol.
            var question = Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message.StartsWith("Sell 2 ESZ6"));
            // Only after the Yes answer does the order go on to the connection.
            Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
            // Placement completes asynchronously, so the test waits until a sell position of 2
            // shows up on the fixture's symbol.
            SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Side == Side.Sell && p.Quantity == 2));
        }
    }

    /// <summary>The single order entry panel (037) on a broker of the test that keeps the orders it is asked to place.</summary>
    public class OrderEntryPanelBrokerTests
    {
        /// <summary>A broker with one symbol (lots of 100) whose market and stop order types may carry brackets.</summary>
        private sealed class BrokerVendor : Vendor
        {
            /// <summary>
            /// Records every single-order request, in arrival order. It is locked both here and
            /// where tests read it, so PlaceOrder and the test thread never touch the list at the
            /// same time.
            /// </summary>
            public readonly List<PlaceOrderRequestParameters> Placed = new List<PlaceOrderRequestParameters>();

            /// <summary>
            /// One symbol with LotSize 100 and lots from 1 to 100 in steps of 1. This lot size is
            /// why 100 units typed in a panel are one lot in the requests.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1, LotSize = 100 },
            };

            /// <summary>
            /// Exactly one account, so Accounts.Single(a =&gt; a.Connection == connection) finds
            /// it.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "A1", AccountName = "A1", AssetId = "USD", Balance = 1000 } };

            /// <summary>
            /// A public, writable list set through an object initializer, so each test decides
            /// which order types the broker allows; market and stop by default.
            /// GetAllowedOrderTypes hands out this list itself.
            /// </summary>
            public List<OrderType> OrderTypes = new List<OrderType> { new MarketOrderType(TimeInForce.GTC), new StopOrderType(TimeInForce.GTC) };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => this.OrderTypes;

            /// <summary>
            /// Accepts every request. The id is built from the count after the add, so the first
            /// order is answered with "O1" and the second with "O2".
            /// </summary>
            public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
            {
                lock (this.Placed)
                    this.Placed.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "O" + this.Placed.Count);
            }

            /// <summary>
            /// Multi-order requests, locked and numbered the same way: the first group's id is
            /// "G1".
            /// </summary>
            public readonly List<PlaceMultiOrderOrderRequestParameters> Groups = new List<PlaceMultiOrderOrderRequestParameters>();

            public override TradingOperationResult PlaceMultiOrder(PlaceMultiOrderOrderRequestParameters parameters)
            {
                lock (this.Groups)
                    this.Groups.Add(parameters);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, "G" + this.Groups.Count);
            }
        }

        /// <summary>
        /// The name is used as both the vendor name and the connection name, so each test passes
        /// its own name to keep its broker apart from others registered in the same process. The
        /// factory returns the same vendor instance every time, so the caller can read what it
        /// records. Connect must succeed, and exactly one symbol must belong to the connection. The
        /// panel is linked only to the symbol. The caller owns the connection and must disconnect
        /// it.
        /// </summary>
        private static (Connection, BrokerVendor, NativeWindow) OpenOnBroker(string name)
        {
            var vendor = new BrokerVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var symbol = Core.Instance.Symbols.Single(s => s.Connection == connection);
            var window = Open<SingleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = symbol });
            window.Pump();
            return (connection, vendor, window);
        }

        /// <summary>A private field of the object, declared on its type or a base type (the panels keep their controllers and models to themselves).</summary>
        internal static object Field(object owner, string name)
        {
            // Walks up the base types until one declares a non-public instance field of that name,
            // because GetField with these flags does not return private fields declared on a base
            // type. The field must exist somewhere in the chain: past System.Object the type
            // becomes null and the next call throws.
            var type = owner.GetType();
            while (type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) == null)
                type = type.BaseType;
            return type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks the place button, requires exactly one confirmation box whose text starts with
        /// the given question, and answers Yes. The order is then sent asynchronously, so callers
        /// wait on vendor.Placed afterwards.
        /// </summary>
        private static void PlaceAndConfirm(NativeWindow window, string question)
        {
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            var box = Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message.StartsWith(question));
            Application.Instance.Notifications.Answer(box, MessageBoxResult.Yes);
        }

        [Fact]
        public void SingleOrderEntryPanelSendsTheStopLossTheUserSetsWithTheOrder()
        {
            var (connection, vendor, window) = OpenOnBroker("OrderEntryPanelBracket");
            try
            {
                // The user switches the stop loss on, gives its price and places a buy of one lot (100 units shown and confirmed).
                window.Browser.RaiseEvent("Quantity_value", "change", "100");
                // Element ids are used as the panel names them, suffix words included.
                window.Browser.RaiseEvent("stopLossBracketEnableCheckNameSuffix_value", "change", "true");
                window.Browser.RaiseEvent("stopLossBracketValueControllerNameSuffix_value", "change", "98");
                // The side was never changed, so the question starts with Buy; the quantity is
                // shown in units.
                PlaceAndConfirm(window, "Buy 100 ES");
                // Takes the same lock as PlaceOrder before reading the count.
                SyteNoFixture.WaitFor(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; });
                var sl = Assert.Single(vendor.Placed[0].StopLossItems);
                // The typed 98 arrives as an absolute stop-loss price.
                Assert.Equal((CloseOrderType.SL, 98.0, PriceMeasurement.Absolute), (sl.Type, sl.Price, sl.PriceMeasurement));
                // The StopLoss property must be the very object in StopLossItems, not a copy.
                Assert.Same(sl, vendor.Placed[0].StopLoss);
                // Only the stop loss was switched on, so no take-profit item is sent.
                Assert.Empty(vendor.Placed[0].TakeProfitItems);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void SingleOrderEntryPanelShowsTheStopLossOnASymbolWhereOnlyATrailingStopIsRefused()
        {
            // One broker also takes trailing stops, the other stop orders only.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryPanelTrailing" }, () => new BrokerVendor { OrderTypes = new List<OrderType> { new MarketOrderType(TimeInForce.GTC), new StopOrderType(TimeInForce.GTC), new TrailingStopOrderType(TimeInForce.GTC) } });
            // This connection is created by hand because its vendor allows trailing stops; the
            // test never needs that vendor instance.
            var trailing = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryPanelTrailing", VendorName = "OrderEntryPanelTrailing" });
            Assert.True(trailing.Connect().Success);
            var (plain, _, window) = OpenOnBroker("OrderEntryPanelNoTrailing");
            try
            {
                // Assigning CurrentSymbol moves the panel to the symbol of the trailing broker;
                // Pump lets the panel process the switch.
                window.Plugin.CurrentSymbol = Core.Instance.Symbols.Single(s => s.Connection == trailing);
                window.Pump();
                // The panel's stop loss is a trailing one; the user then turns to the symbol of the other broker.
                var stopLoss = (OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController.BracketViewController)Field(Field(window.Plugin, "orderEntry"), "StopLossController");
                // A stop loss at an offset of 4; the next assertion shows the third argument makes
                // it trailing.
                stopLoss.Bracket = SlTpHolder.CreateSL(4, PriceMeasurement.Offset, true);
                Assert.True(stopLoss.IsTrailing && stopLoss.Visible);
                // The other broker allows stop orders but not trailing stops.
                window.Plugin.CurrentSymbol = Core.Instance.Symbols.Single(s => s.Connection == plain);
                window.Pump();
                // After the switch the stop loss is no longer trailing, yet it stays visible
                // because plain stop orders are still allowed.
                Assert.False(stopLoss.IsTrailing);
                Assert.True(stopLoss.Visible);
            }
            finally
            {
                trailing.Disconnect();
                plain.Disconnect();
            }
        }

        [Fact]
        public void MultipleBracketsScreenSetsTheOrdersStopLossLevels()
        {
            // The brackets screen must be registered as a plugin before the panel can open it.
            Application.Instance.RegisterPlugin(typeof(MultipleBracketsScreen));
            var (connection, vendor, window) = OpenOnBroker("OrderEntryPanelBrackets");
            try
            {
                // In the multi-bracket mode the panel's SL/TP button opens the brackets screen for the order's quantity
                // (one lot: 100 units).
                window.Browser.RaiseEvent("brackets_mode", "change", "1");
                window.Browser.RaiseEvent("Quantity_value", "change", "100");
                Assert.True(window.Browser.RaiseEvent("slTpBox", "click"));
                // Takes the most recently opened brackets screen that is still open.
                var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is MultipleBracketsScreen && !w.IsClosed);
                // The user switches the stop losses on, adds one 8 ticks away and saves.
                screen.Browser.RaiseEvent("SlSavedOrdersScripterNameEnabledSuffix_value", "change", "true");
                // Stop losses are switched on first, then this button adds a level.
                Assert.True(screen.Browser.RaiseEvent("SlSavedOrdersScripterNameButtonSuffix", "click"));
                // After adding one level, exactly one element key must end with
                // numericEditor_value without being a lot editor; Single fails if there are none
                // or several.
                string offset = screen.Browser.Elements.Keys.Single(k => k.EndsWith("numericEditor_value") && !k.EndsWith("lotNumericEditor_value"));
                screen.Browser.RaiseEvent(offset, "change", "8");
                Assert.True(screen.Browser.RaiseEvent("SaveButton", "click"));
                // Saving closes the screen.
                Assert.True(screen.IsClosed);
                // The order that the panel places carries that stop loss.
                PlaceAndConfirm(window, "Buy 100 ES");
                SyteNoFixture.WaitFor(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; });
                var sl = Assert.Single(vendor.Placed[0].StopLossItems);
                // The 8 entered on the screen arrives as an offset, not as an absolute price.
                Assert.Equal((CloseOrderType.SL, 8.0, PriceMeasurement.Offset), (sl.Type, sl.Price, sl.PriceMeasurement));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void EmbeddedOrderEntryPanelsStopLossButtonOpensThePopupThatSetsTheOrdersStopLoss()
        {
            // The popup must be registered before the button can open it.
            Application.Instance.RegisterPlugin(typeof(SingleBracketPopup));
            // This factory builds a new vendor on each call; the test reads the order from the
            // panel, not from the vendor.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryEmbeddedSl" }, () => new BrokerVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryEmbeddedSl", VendorName = "OrderEntryEmbeddedSl" });
            Assert.True(connection.Connect().Success);
            try
            {
                var symbol = Core.Instance.Symbols.Single(s => s.Connection == connection);
                var account = Core.Instance.Accounts.Single(a => a.Connection == connection);
                Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
                var window = Open<EmbeddedOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = symbol, [Plugin.AccountLinkingKey] = account });
                window.Pump();
                // The user clicks the panel's stop-loss button: its popup opens on the order's stop loss.
                var button = window.Browser.ViewControllers.OfType<OrderEntryPanel.ViewControllers.Brackets.Single.BracketButtonViewController>().First();
                Assert.True(window.Browser.RaiseEvent(button.ElementId, "click"));
                var popup = Application.Instance.OpenedWindows.Last(w => w.Plugin is SingleBracketPopup && !w.IsClosed);
                // The popup is pumped before its elements receive events.
                popup.Pump();
                // There the user switches the stop loss on and gives its price; the button shows it.
                popup.Browser.RaiseEvent("SingleBracketEnableCheckNameSuffix_value", "change", "true");
                popup.Browser.RaiseEvent("SingleBracketValueControllerNameSuffix_value", "change", "98");
                // The button's Bracket changes as soon as the popup is edited; nothing has to be
                // saved.
                Assert.Equal((CloseOrderType.SL, 98.0), (button.Bracket.Type, button.Bracket.Price));
                // The button is bound to the order's stop loss: the order that the panel hands its host carries it.
                var order = ((EmbeddedOrderEntryPanel)window.Plugin).GetCurrentPlaceOrderParameters(null);
                // Assert.Same checks identity: the button's bracket object is the order's only
                // stop-loss item.
                Assert.Same(button.Bracket, Assert.Single(order.StopLossItems));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void EmbeddedOrderEntryPanelKeepsItsStopLossButtonHiddenWhereBracketsAreNotAllowed()
        {
            // A broker that takes market orders only: no stop loss can be attached.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryEmbeddedNoSl" }, () => new BrokerVendor { OrderTypes = new List<OrderType> { new MarketOrderType(TimeInForce.GTC) } });
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryEmbeddedNoSl", VendorName = "OrderEntryEmbeddedNoSl" });
            Assert.True(connection.Connect().Success);
            try
            {
                var symbol = Core.Instance.Symbols.Single(s => s.Connection == connection);
                var account = Core.Instance.Accounts.Single(a => a.Connection == connection);
                Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
                var window = Open<EmbeddedOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = symbol, [Plugin.AccountLinkingKey] = account });
                window.Pump();
                var button = window.Browser.ViewControllers.OfType<OrderEntryPanel.ViewControllers.Brackets.Single.BracketButtonViewController>().First();
                // The button is hidden from the start.
                Assert.False(button.Visible);
                // The user switches to multiple brackets and back: the button stays hidden.
                window.Browser.RaiseEvent("brackets_mode", "change", "1");
                window.Browser.RaiseEvent("brackets_mode", "change", "0");
                Assert.False(button.Visible);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void SingleOrderEntryPanelSavesATemplateThatAnotherPanelLoads()
        {
            // The vendor returned here is not used by this test.
            var (connection, vendor, window) = OpenOnBroker("OrderEntryPanelTemplate");
            try
            {
                window.Browser.RaiseEvent("Side_value", "change", "Sell");
                window.Browser.RaiseEvent("Quantity_value", "change", "300");
                // The user saves the panel as a template from its settings menu and names it in the dialog it opens.
                ApplicationCommandOpenPlugin dialog = null;
                System.Action<ApplicationCommand> sent = c => dialog = c as ApplicationCommandOpenPlugin ?? dialog;
                Application.Instance.CommandSent += sent;
                // The settings trigger builds the context menu when it gets CONTEXT_MENU.
                window.Browser.RaiseEvent("DIALOG_TRIGGERS_SETTINGS", "CONTEXT_MENU");
                window.ContextMenu.Items.Single(i => i.Text == "SaveTemplate").Click();
                // The handler is removed right after the click, so later commands cannot replace
                // the captured dialog.
                Application.Instance.CommandSent -= sent;
                ((System.Action<IRenamable>)dialog.Parameters.GetParam("RENAME_COMMAND_ID"))(new Renamable { Name = "Sell 300" });
                // Another panel on the symbol loads it from its menu: the side and quantity come back.
                var other = Open<SingleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = window.Plugin.CurrentSymbol });
                other.Pump();
                // The new panel does not start on Sell, so the values checked after loading must
                // have come from the template.
                Assert.NotEqual("Sell", other.Browser["Side_value"].Values["SetValueString"]);
                other.Browser.RaiseEvent("DIALOG_TRIGGERS_SETTINGS", "CONTEXT_MENU");
                // Each saved template is a submenu named after it, and LoadTemplate applies it.
                other.ContextMenu.Items.Single(i => i.Text == "Sell 300").Items.Single(i => i.Text == "LoadTemplate").Click();
                other.Pump();
                // The side and quantity are read from what the panel last sent to each element
                // through SetValueString.
                Assert.Equal(("Sell", "300"), (other.Browser["Side_value"].Values["SetValueString"], other.Browser["Quantity_value"].Values["SetValueString"]));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void TemplateRenamedToTheNameOfAnotherKeepsItsOwn()
        {
            var (connection, _, window) = OpenOnBroker("OrderEntryPanelRename");
            ApplicationCommandOpenPlugin dialog = null;
            // Stays subscribed for the whole test, because renaming opens a dialog too.
            System.Action<ApplicationCommand> sent = c => dialog = c as ApplicationCommandOpenPlugin ?? dialog;
            Application.Instance.CommandSent += sent;
            // Opens the menu again on each call, so its items reflect the templates as they are at
            // that moment.
            NativeMenuItem[] Menu() { window.Browser.RaiseEvent("DIALOG_TRIGGERS_SETTINGS", "CONTEXT_MENU"); return window.ContextMenu.Items.ToArray(); }
            // The first template is named in a plain dialog, the others in the templates dialog.
            void Name(string name) => (dialog.Parameters.GetParam("RENAME_COMMAND_ID") as System.Action<string> ?? (n => ((System.Action<IRenamable>)dialog.Parameters.GetParam("RENAME_COMMAND_ID"))(new Renamable { Name = n })))(name);
            try
            {
                // Saves two templates, named "Kept" and then "Renamed".
                foreach (var name in new[] { "Kept", "Renamed" })
                {
                    Menu().Single(i => i.Text == "SaveTemplate").Click();
                    Name(name);
                }
                // Renames "Renamed" to "Kept", a name another template already has.
                Menu().Single(i => i.Text == "Renamed").Items.Single(i => i.Text == "Rename").Click();
                Name("Kept");
                // The rename to an existing name leaves the template's own name in the menu.
                Assert.Contains(Menu(), i => i.Text == "Renamed");
            }
            finally
            {
                // Removes every template named "Kept" or "Renamed" that the menu still lists,
                // before unsubscribing and disconnecting.
                foreach (var item in Menu().Where(i => i.Text is "Kept" or "Renamed"))
                    item.Items.Single(i => i.Text == "Remove").Click();
                Application.Instance.CommandSent -= sent;
                connection.Disconnect();
            }
        }

        [Fact]
        public void MultipleOrderEntryPanelSendsTheSelectedLimitOrdersAsOneOcoGroup()
        {
            // Limit and stop orders only. The vendor is kept in a local so the test can read its
            // groups.
            var vendor = new BrokerVendor { OrderTypes = new List<OrderType> { new LimitOrderType(TimeInForce.GTC), new StopOrderType(TimeInForce.GTC) } };
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = "OrderEntryPanelOco" }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = "OrderEntryPanelOco", VendorName = "OrderEntryPanelOco" });
            Assert.True(connection.Connect().Success);
            try
            {
                Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
                var window = Open<MultipleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = Core.Instance.Symbols.Single(s => s.Connection == connection), [Plugin.AccountLinkingKey] = Core.Instance.Accounts.Single(a => a.Connection == connection) });
                window.Pump();
                // Two limit orders saved from the form (a buy below and a sell above the market) are selected as they are saved.
                window.Browser.RaiseEvent("Quantity_value", "change", "100");
                window.Browser.RaiseEvent("Price_value", "change", "99");
                Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
                // Quantity 100 stays in the form, so only the side and price change for the second
                // order.
                window.Browser.RaiseEvent("Side_value", "change", "Sell");
                window.Browser.RaiseEvent("Price_value", "change", "101");
                Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
                // Sending them as one-cancels-other places both in one OCO group.
                var model = Field(window.Plugin, "orderEntryModel");
                ((System.Windows.Input.ICommand)model.GetType().GetProperty("SubmitAsOcoCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(model)).Execute(null);
                // Exactly one group is recorded.
                var group = Assert.Single(vendor.Groups);
                Assert.Equal(GroupOrderType.OCO, group.GroupOrderType);
                // The orders are sorted by price, so their order inside the group does not matter:
                // a buy at 99 and a sell at 101.
                Assert.Equal(new[] { (Side.Buy, 99.0), (Side.Sell, 101.0) }, group.OrderParameters.Select(o => (o.Side, o.Price)).OrderBy(o => o.Price));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void SingleOrderEntryPanelSendsLotsAndRefusesNoQuantity()
        {
            var (connection, vendor, window) = OpenOnBroker("OrderEntryPanelLots");
            try
            {
                // Without a quantity the order is not valid: nothing is asked or sent.
                Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
                Assert.DoesNotContain(Application.Instance.Notifications.MessageBoxes, m => m.Message.StartsWith("Buy 0 ES"));
                // Quantities are shown in units (the general setting): 300 units of a 100-lot symbol are 3 lots.
                window.Browser.RaiseEvent("Side_value", "change", "Sell");
                window.Browser.RaiseEvent("Quantity_value", "change", "300");
                // 300 units of a symbol with LotSize 100 are 3 lots.
                PlaceAndConfirm(window, "Sell 300 ES");
                SyteNoFixture.WaitFor(() => { lock (vendor.Placed) return vendor.Placed.Count == 1; });
                // The request carries lots, 300 / 100 = 3.0, and the market order type, the first
                // one the vendor allows.
                Assert.Equal((Side.Sell, 3.0, OrderType.Market), (vendor.Placed[0].Side, vendor.Placed[0].Quantity, vendor.Placed[0].OrderTypeId));
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}

namespace Program.Tests
{
    /// <summary>The multiple order entry panel (037) on its own 103 connection: the orders it saves and sends.</summary>
    public class MultipleOrderEntryPanelTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        /// <summary>
        /// xUnit passes the shared fixture, whose symbol and account each test here links to.
        /// </summary>
        public MultipleOrderEntryPanelTests(SyteNoFixture fixture) => this.f = fixture;

        [Fact]
        public void MultipleOrderEntryPanelSavesOrdersAndSendsThemAll()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = Open<MultipleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = this.f.Symbol, [Plugin.AccountLinkingKey] = this.f.Account });
            window.Pump();
            // The form's button saves the order in the panel's table (nothing is placed yet): a buy of 1 and a sell of 3.
            window.Browser.RaiseEvent("Quantity_value", "change", "1");
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            window.Browser.RaiseEvent("Side_value", "change", "Sell");
            window.Browser.RaiseEvent("Quantity_value", "change", "3");
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            var panel = (MultipleOrderEntryPanel)window.Plugin;
            // Column 5 holds a signed quantity: the buy of 1 as 1.0 and the sell of 3 as -3.0.
            // Sorted ascending they give -3, 1.
            Assert.Equal(new[] { -3.0, 1.0 }, panel.Table.GetTableItems<TradingPlatform.PresentationLayer.Renderers.Table.TableItem>().Select(i => (double)i.GetCellValue(5).Item1).OrderBy(q => q));
            // No position on the symbol yet shows that saving placed nothing.
            Assert.DoesNotContain(Core.Instance.Positions, p => p.Symbol == this.f.Symbol);
            // Send all places the saved (selected) orders: the position nets them.
            Assert.True(window.Browser.RaiseEvent("send-all-btn", "click"));
            // Sending both nets them: a buy of 1 against a sell of 3 leaves a sell position of 2.
            SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Side == Side.Sell && p.Quantity == 2));
        }

        [Fact]
        public void ContextMenuOfTheSelectedSavedOrdersOffersToDeleteThemUnderThatName()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = Open<MultipleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = this.f.Symbol, [Plugin.AccountLinkingKey] = this.f.Account });
            window.Pump();
            // Saves two buy orders, of 1 and then of 2.
            foreach (var quantity in new[] { "1", "2" })
            {
                window.Browser.RaiseEvent("Quantity_value", "change", quantity);
                Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            }
            // The user selects both saved orders and right-clicks one: the item that deletes them says so.
            var table = ((MultipleOrderEntryPanel)window.Plugin).Table;
            // Only rows that carry a data object and are not group rows are saved orders.
            var rows = table.RowsArray.Where(r => r.item?.DataObject != null && r is not TradingPlatform.PresentationLayer.Renderers.Table.TableGroupRow).ToList();
            Assert.Equal(2, rows.Count);
            table.SelectRow(rows[0]);
            // The true argument adds the second row to the selection instead of replacing it.
            table.SelectRow(rows[1], true);
            // The row's position gives the coordinates of the right click.
            var at = table.PointOf(rows[0]);
            var control = window.RenderingControls.Single(c => c.Renderer == table);
            // A right button down and up on the table's control opens its context menu.
            control.RaiseMouseDown(new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(TradingPlatform.BusinessLayer.Native.NativeMouseButtons.Right, 1, at.X, at.Y, 0));
            control.RaiseMouseUp(new TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs(TradingPlatform.BusinessLayer.Native.NativeMouseButtons.Right, 1, at.X, at.Y, 0));
            // The menu's items are the table's own, filled as the menu opens.
            table.ContextMenuItems.Single(i => i.Text == "Delete (2)").Click();
            // Both saved orders are gone.
            Assert.Empty(table.GetTableItems<TradingPlatform.PresentationLayer.Renderers.Table.TableItem>());
        }

        [Fact]
        public void MultipleOrderEntryPanelKeepsTheSavedOrderWhenItsEditHasNoQuantity()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = Open<MultipleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = this.f.Symbol, [Plugin.AccountLinkingKey] = this.f.Account });
            window.Pump();
            window.Browser.RaiseEvent("Quantity_value", "change", "4");
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            // The user opens the saved order in the form, clears its quantity and saves it.
            var table = ((MultipleOrderEntryPanel)window.Plugin).Table;
            // The data object of the only saved row.
            var saved = table.RowsArray.Single(r => r.item?.DataObject != null && r is not TradingPlatform.PresentationLayer.Renderers.Table.TableGroupRow).item.DataObject;
            var model = OrderEntryPanelBrokerTests.Field(window.Plugin, "orderEntryModel");
            ((System.Windows.Input.ICommand)model.GetType().GetProperty("ModifyOrderCommand", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(model)).Execute(new TradingPlatform.PresentationLayer.Renderers.Table.TableCommandParameters(table, null, saved));
            window.Browser.RaiseEvent("Quantity_value", "change", "0");
            // Saving with quantity 0 is refused; the click's result is not checked.
            window.Browser.RaiseEvent("placeOrderButton", "click");
            // The refused edit leaves the stored order as it was.
            var row = Assert.Single(table.GetTableItems<TradingPlatform.PresentationLayer.Renderers.Table.TableItem>());
            // Still 4, as first saved.
            Assert.Equal(4.0, (double)row.GetCellValue(5).Item1);
            // A saved order whose symbol is not resolved still gets its whole row (its delete button too) when the table is filled again.
            row.DataObject.GetType().GetProperty("Symbol").SetValue(row.DataObject, null);
            // Populate fills the table again from the saved orders.
            window.Plugin.Populate();
            // Cell 14 still has its editing info with the symbol gone.
            Assert.NotNull(table.RowsArray.Single(r => r.item?.DataObject != null && r is not TradingPlatform.PresentationLayer.Renderers.Table.TableGroupRow).cells[14].QuickTableEditingInfo);
            // Nor does its account cell fail when the account is not resolved.
            row.DataObject.GetType().GetProperty("Account").SetValue(row.DataObject, null);
            // With the account also cleared, the account cell (column 0) gives null instead of
            // throwing.
            Assert.Null(row.GetCellValue(0).Item2);
        }

        [Fact]
        public void MultipleOrderEntryPanelKeepsItsSavedOrdersInItsSettings()
        {
            Application.Instance.Settings.SetSettingValue("DisplayQuantityInLots", false);
            var window = Open<MultipleOrderEntryPanel>(new PluginParameters { [Plugin.SymbolLinkingKey] = this.f.Symbol, [Plugin.AccountLinkingKey] = this.f.Account });
            window.Browser.RaiseEvent("Quantity_value", "change", "4");
            Assert.True(window.Browser.RaiseEvent("placeOrderButton", "click"));
            // The settings are taken after the order is saved, so they include it.
            var settings = window.Plugin.Settings;
            // A panel restored with those settings shows the saved order again.
            var restored = Open<MultipleOrderEntryPanel>();
            var panel = (MultipleOrderEntryPanel)restored.Plugin;
            // The settings must be assigned before Populate, which then rebuilds the table from
            // them.
            panel.Settings = settings;
            panel.Populate(new PluginParameters());
            var row = Assert.Single(panel.Table.GetTableItems<TradingPlatform.PresentationLayer.Renderers.Table.TableItem>());
            // The restored row keeps the fixture's symbol and quantity 4.
            Assert.Equal((this.f.Symbol, 4.0), (row.CurrentSymbol, (double)row.GetCellValue(5).Item1));
        }
    }
}
