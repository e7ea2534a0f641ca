/*
 * Runs the trading simulator panel end to end. The test registers two vendors: one under the
 * simulator name, which builds an emulator connection from the settings the panel passes it, and a
 * feed that offers one spread symbol. It then opens the panel, adds a row, points it at the feed
 * symbol and starts the session. Once the session is running, it checks that a feed quote reaches
 * the simulated symbol, that the row's menu opens the account plug-in and that stopping removes
 * the connection. The static FeedVendor.Last is how the test reaches the feed instance that Core's
 * factory created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using TradingEmulator.TradingSimulationWithExternalSorce;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.PresentationLayer.Plugins;
using TradingSimulatorPanel.Controllers;
using Xunit;
using SimulatorPanel = TradingSimulatorPanel.TradingSimulatorPanel;

namespace Program.Tests
{
    /// <summary>
    /// The trading simulator panel (084): its session runs a technical "Trading Simulator" connection on the emulator
    /// engine (091) over the symbols picked in its rows. The vendor under that name plays the trading simulator
    /// connection (024, which ends the process in its static constructor) as 084 names its settings.
    /// </summary>
    public class TradingSimulatorTests
    {
        /// <summary>
        /// The connection name the panel starts its session under; the vendor registration and the
        /// lookup of the running connection both rely on it.
        /// </summary>
        private const string Simulator = "Trading Simulator";

        /// <summary>The broker connection that gives the spread symbol whose quotes the session follows.</summary>
        private sealed class FeedVendor : Vendor
        {
            /// <summary>
            /// Holds the most recently constructed instance, so the test can push quotes into the
            /// feed connection that Core created through its factory.
            /// </summary>
            public static FeedVendor Last;

            public FeedVendor() => Last = this;

            public void Push(Message message) => this.PushMessage(message);

            public override IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset> { new MessageAsset { Id = "USD", Name = "USD", MinimumChange = 0.01 } };

            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "NYMEX", ExchangeName = "NYMEX" } };

            /// <summary>
            /// A single spread symbol; its id is the text the row's symbol lookup is set to, and
            /// the simulated symbol follows its quotes.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CLF7-CLG7")
                {
                    Name = "CLF7-CLG7",
                    ExchangeId = "NYMEX",
                    SymbolType = SymbolType.Spread,
                    QuotingCurrencyAssetID = "USD",
                    VariableTickList = new List<VariableTick> { new VariableTick(0.01, 10) },
                    MinLot = 1,
                    MaxLot = 100,
                    LotStep = 1,
                },
            };
        }

        /// <summary>The emulator connection set up from the session's settings: snapshot, fees and the source symbols.</summary>
        private sealed class SimulatorVendor : TradeServerEmulatorVendorExternalQuoteGenerator
        {
            /// <summary>
            /// Starts empty, so CreateQuoteGenerator returns null for every symbol until Connect
            /// reads the Symbols setting.
            /// </summary>
            private Dictionary<string, Symbol> sources = new Dictionary<string, Symbol>();

            /// <summary>
            /// Evaluated on every read, so each read yields a fresh name.
            /// </summary>
            protected override string VendorName => "TradingSimulatorTests " + Guid.NewGuid().ToString("N");

            /// <summary>
            /// The base connect runs first; the snapshot, the fee calculators and the source map
            /// are then taken from the three settings declared in this vendor's metadata, which the
            /// panel fills.
            /// </summary>
            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                var result = base.Connect(connectRequestParameters);
                var settings = connectRequestParameters.ConnectionSettings;
                // Reloads the emulator's data from the snapshot object the panel placed in the
                // connection settings.
                this.dataSource.Reload((SnapshotData)settings.GetItemByName("Snapshot").Value);
                // Creates one fee calculator per entry, keyed by that symbol's unique id.
                foreach (var parameters in (IEnumerable<SymbolAdditionalParametersParameters>)settings.GetItemByName("AdditionalParameters").Value)
                    this.CreateFeeCalculator(parameters.UniqueId, parameters.Fee);
                this.sources = (Dictionary<string, Symbol>)settings.GetItemByName("Symbols").Value;
                return result;
            }

            /// <summary>
            /// Only symbols whose id is in the source map get a generator, which forwards the
            /// source symbol's quotes and depth through the emulator's push methods; the others get
            /// null.
            /// </summary>
            protected override QuoteGeneratorFromExternalSource CreateQuoteGenerator(MessageSymbol cachedInst) =>
                this.sources.TryGetValue(cachedInst.Id, out var source) ? new Integrated.QuoteGenerator(cachedInst, source, this.PushNewMessageQuote, this.PushNewDom) : null;
        }

        /// <summary>
        /// Polls every 5 ms for up to 20 seconds, then asserts once more, so a condition that never
        /// turns true fails the test instead of hanging it.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
                Thread.Sleep(5);
            Assert.True(condition());
        }

        [Fact]
        public void SessionRunsTheRowsSymbolOnTheEmulatorAndItsRowOpensTheToolsForTheSimulatedSymbol()
        {
            // The three empty object items carry the names that SimulatorVendor.Connect reads
            // back; without them GetItemByName would have nothing to find.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData
            {
                VendorName = Simulator,
                GetConnectionParameters = () => new List<SettingItem> { new SettingItemObject("Symbols", null), new SettingItemObject("AdditionalParameters", null), new SettingItemObject("Snapshot", null) },
            }, () => new SimulatorVendor());
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(FeedVendor) }, () => new FeedVendor());
            var feed = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(FeedVendor), VendorName = nameof(FeedVendor) });
            feed.Type = ConnectionType.Demo;
            Assert.True(feed.Connect().Success);
            // Collects only plug-in open commands, in the order they are sent; both the menu
            // command and the account command end up here.
            var commands = new List<ApplicationCommandOpenPlugin>();
            Action<ApplicationCommand> onCommand = c => { if (c is ApplicationCommandOpenPlugin open) commands.Add(open); };
            Application.Instance.CommandSent += onCommand;
            var window = PluginWindows.Open<SimulatorPanel>();
            try
            {
                var browser = window.Browser;
                browser.RaiseEvent("AccountAddButtonId", "click");
                var row = Assert.Single(browser.ViewControllers.OfType<SymbolRowViewController>());
                // A row without its symbol can't be started.
                Assert.Equal("True", browser["SessionStartButtonId"].Values["SetDisabled"]);
                // Before a symbol is picked, the start button is disabled and the state element's
                // text names the problem.
                Assert.Equal("InvalidSymbol", browser["SessionStateId"].Values["SetInnerHtml"]);

                // Setting the lookup to the feed symbol's id enables the start button and switches
                // the state to its active class.
                browser.RaiseEvent(row.ElementId + "SymbolLookupSuffix_value", "change", "CLF7-CLG7");
                Assert.Equal("False", browser["SessionStartButtonId"].Values["SetDisabled"]);
                Assert.Equal("StateActive", browser["SessionStateId"].Classes.Single());
                browser.RaiseEvent("SessionStartButtonId", "click");

                // The session starts asynchronously, so the test waits until the simulator
                // connection is connected and the stop button is visible.
                WaitFor(() => Core.Instance.Connections.All.Any(c => c.Name == Simulator && c.Connected) && browser["StopButtonId"].Visible);
                var simulation = Core.Instance.Connections.All.Single(c => c.Name == Simulator);
                Assert.Equal("StateInactiveClass", browser["SessionStateId"].Classes.Single());
                // The emulator exposes exactly one symbol, the simulated counterpart of the row's
                // symbol.
                var simulated = Assert.Single(simulation.BusinessObjects.Symbols);
                double bid = 0;
                SymbolQuoteHandler onQuote = (_, quote) => bid = quote.Bid;
                simulated.NewQuote += onQuote;
                // A quote pushed on the feed must come through on the simulated symbol with the
                // same bid.
                FeedVendor.Last.Push(new Quote("CLF7-CLG7", 0.42, 1, 0.45, 1, DateTime.UtcNow));
                WaitFor(() => bid == 0.42);
                simulated.NewQuote -= onQuote;

                // The row's open button shows the tools' menu for the simulated symbol; its account entry opens the
                // account plug-in with that symbol.
                browser.RaiseEvent(row.ElementId + "OpenButtonSuffix", "click");
                // The open button sends one command whose parameters carry the context menu;
                // Single also proves that no earlier open command was sent.
                var menu = (NativeContextMenu)Assert.Single(commands).Parameters["ContextMenuParameterKey"];
                Assert.Equal(9, menu.Items.Count);
                // Invoking the last item's action with itself sends a second open command, the one
                // checked next.
                menu.Items.Last().Action(menu.Items.Last());
                Assert.Equal("AccountPluginName", commands.Last().Name);
                Assert.Same(simulated, commands.Last().Parameters["SymbolParameterKey"]);

                // Stopping removes the simulated connection from Core and hides the stop button.
                browser.RaiseEvent("StopButtonId", "click");
                Assert.DoesNotContain(simulation, Core.Instance.Connections.All);
                Assert.False(browser["StopButtonId"].Visible);
            }
            finally
            {
                // Unsubscribes first, so commands sent by later tests don't land in this list.
                Application.Instance.CommandSent -= onCommand;
                window.Close();
                feed.Disconnect();
            }
        }
    }
}
