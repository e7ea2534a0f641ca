/*
 * Tests the notification toast, the alert message box, the P/L alert balloon and the event log
 * panel, each opened in a NativeWindow whose Browser records the values the screen writes to its
 * elements. Ids and texts are never typed in: Id resolves them through DialogCommands.Resolve from
 * the screen type's own string getters, so the asserts compare what the screen writes with what it
 * names. Timers advance only when a test calls OnAsyncTimer, and queued work runs only on Pump, so
 * each step happens at a known point. The P/L and event log tests share SyteNoFixture's
 * connection, symbol and exchange, and use WaitFor for quotes, positions and log rows that arrive
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using System.Threading;
using Xunit;
using AlertsScreen = global::AlertMessageBoxScreenPlugin.AlertsScreenPlugin;
using Notification = global::NotificationPlugin.NotificationPlugin;

namespace Program.Tests
{
    /// <summary>
    /// Alerts and notifications: each screen or panel opened from its GetInfo() in a stand-in window as the
    /// platform opens it; element ids are what the module's own string getters give.
    /// </summary>
    public class AlertsTests
    {
        /// <summary>
        /// The getter name is passed with an "@" prefix and resolved against T, giving the string
        /// that the screen itself uses for that getter.
        /// </summary>
        private static string Id<T>(string getter) => DialogCommands.Resolve(typeof(T), "@" + getter);

        [Fact]
        public void ToastShowsTheNotificationThenHidesAndClosesOnTheTimer()
        {
            var window = NativeWindow.Open(typeof(Notification), new NotificationParameters { Title = "Order filled", Text = "Bought 2 ESZ6", Image = "fill.png" });

            // Opening the toast brings its window to the front.
            Assert.Same(window, NativeWindow.Front);
            Assert.Equal("Order filled", window.Browser[Id<Notification>("TitleId")].Values["InnerHtml"]);
            Assert.Equal("Bought 2 ESZ6", window.Browser[Id<Notification>("TextId")].Values["InnerHtml"]);
            Assert.Equal("fill.png", window.Browser[Id<Notification>("ImageId")].Values["Source"]);
            // On opening, the container gets the show style added.
            Assert.Equal(Id<Notification>("ShowStyle"), window.Browser[Id<Notification>("ContainerId")].Values["AddStyle"]);

            // After five ticks the toast removes its show style; three more ticks request the
            // close.
            for (int tick = 0; tick < 5; tick++)
                window.Plugin.OnAsyncTimer();
            Assert.Equal(Id<Notification>("ShowStyle"), window.Browser[Id<Notification>("ContainerId")].Values["RemoveStyle"]);
            for (int tick = 0; tick < 3; tick++)
                window.Plugin.OnAsyncTimer();
            // The close only takes effect when Pump runs the window's queued work.
            Assert.False(window.IsClosed);
            window.Pump();
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void ToastClickedHidesAndANewNotificationKeepsTheWindowOpen()
        {
            var window = NativeWindow.Open(typeof(Notification), new NotificationParameters { Title = "First" });
            // Clicking the container starts hiding the toast before its timer would.
            window.Browser.RaiseEvent(Id<Notification>("ContainerId"), Id<Notification>("ClickEvent"));
            for (int tick = 0; tick < 3; tick++)
                window.Plugin.OnAsyncTimer();
            // A new notification arrives while the toast is hiding; after Pump the window is still
            // open and shows the new title.
            window.Plugin.Populate(new NotificationParameters { Title = "Second" });
            window.Pump();

            Assert.False(window.IsClosed);
            Assert.Equal("Second", window.Browser[Id<Notification>("TitleId")].Values["InnerHtml"]);
        }

        [Fact]
        public void AlertMessageBoxListsEachMessageCountsThemAndPlaysTheAlertSound()
        {
            var sounds = new List<ApplicationCommand>();
            Action<ApplicationCommand> listener = c => { if (c is ApplicationCommandPlaySound) sounds.Add(c); };
            Application.Instance.CommandSent += listener;
            try
            {
                var window = NativeWindow.Open(typeof(AlertsScreen), new MessageBoxParameters { Message = "ESZ6 above 6000" });
                // The first message's element is found by its template name; its key is the prefix
                // that the message span selector is appended to.
                string firstId = window.Browser.Elements.First(e => e.Value.Template == Id<AlertsScreen>("AlertTemplateName")).Key;
                Assert.Equal("ESZ6 above 6000", window.Browser[firstId + Id<AlertsScreen>("MessageSpanSelector")].Values["InsertAdjacentHtml"]);
                // With one message the count label shows the single-message text, not a number.
                Assert.Equal(Id<AlertsScreen>("SingleMessageText"), window.Browser[Id<AlertsScreen>("TotalMessagesLabelId")].Values["SetInnerHtml"]);

                window.Plugin.Populate(new MessageBoxParameters { Message = "ESZ6 below 5900" });
                // With two messages the label reads prefix, count, suffix, and each Populate sent
                // one play-sound command.
                Assert.Equal(Id<AlertsScreen>("MessagesCountPrefix") + 2 + Id<AlertsScreen>("MessagesCountSuffix"), window.Browser[Id<AlertsScreen>("TotalMessagesLabelId")].Values["SetInnerHtml"]);
                Assert.Equal(2, sounds.Count);

                // Return closes the box.
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Return));
                Assert.True(window.IsClosed);
            }
            finally
            {
                // Removed so that sounds from later tests are not collected.
                Application.Instance.CommandSent -= listener;
            }
        }

        [Fact]
        public void AlertMessageBoxHiddenForgetsItsMessages()
        {
            var window = NativeWindow.Open(typeof(AlertsScreen), new MessageBoxParameters { Message = "first" });
            window.Plugin.Populate(new MessageBoxParameters { Message = "second" });
            // Hiding drops the messages shown so far, so the third message counts as the only one.
            window.Hide();
            window.Plugin.Populate(new MessageBoxParameters { Message = "third" });

            Assert.Equal(Id<AlertsScreen>("SingleMessageText"), window.Browser[Id<AlertsScreen>("TotalMessagesLabelId")].Values["SetInnerHtml"]);
        }
    }
}

namespace Program.Tests
{
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using PnlAlertScreen = global::TorbeNia.DalsaVio;

    /// <summary>The P/L alert engine and its balloon screen (029) on the 103 connection against its stand-in server.</summary>
    public class PnlAlertTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public PnlAlertTests(SyteNoFixture fixture) => this.f = fixture;

        private static string Id(string getter) => DialogCommands.Resolve(typeof(PnlAlertScreen), "@" + getter);

        [Fact]
        public void ProfitTargetReachedOpensTheBalloonAndItsFlattenClosesThePosition()
        {
            var opened = new List<ApplicationCommandOpenPlugin>();
            // Only open commands whose name matches the one the screen's getter gives are
            // collected.
            Action<ApplicationCommand> listener = c => { if (c is ApplicationCommandOpenPlugin open && open.Name == Id("쓠")) lock (opened) opened.Add(open); };
            Application.Instance.CommandSent += listener;
            SymbolQuoteHandler onQuote = (s, q) => { };
            this.f.Symbol.NewQuote += onQuote;
            try
            {
                // The buy waits for a bid of 100 so the position opens at a known price.
                SyteNoFixture.WaitFor(() => this.f.Symbol.Bid == 100);
                Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, Quantity = 1, OrderTypeId = OrderType.Market });
                SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Connection == this.f.Connection));
                // The engine reads the user's alerts from the setting that its own getter names (it equals the screen's
                // AlertsContainerSettingKey only with the real strings).
                Application.Instance.Settings.SetSettingValue(Id("쒵"), new PnlAlertsContainer { PnlAlerts = new[] { new PnlAlertItem { Symbol = this.f.Symbol, IsChecked = true, TargetValue = 20 } } });

                // The platform hands the screen its settings: that starts the engine, which sees the position at -12.5.
                var window = NativeWindow.Open(typeof(PnlAlertScreen));
                // Hands the screen its settings; per the setting above, the symbol's alert is
                // checked with a target of 20.
                window.Plugin.UpdateSettings();
                // The pause lets the engine take its first reading before the quote moves.
                Thread.Sleep(300);
                // Moving the quote to 101 brings the position's P/L to the target, which makes the
                // engine send one open command.
                this.f.Exchange.SetQuote("CON.ES.Z26", new SyteNoServer.QuoteData { Bid = 101, Ask = 101.25 });
                SyteNoFixture.WaitFor(() => this.f.Symbol.Bid == 101);
                // Waits for exactly one command: the balloon opens once for the target reached.
                SyteNoFixture.WaitFor(() => { lock (opened) return opened.Count == 1; });

                // The platform opens the screen named in the command with its messages (under the screen's own key).
                window.Plugin.Populate(new PluginParameters().Add(Id("AlertMessagesParamKey"), opened[0].Parameters[Id("쒤")]));
                var message = window.Browser.Elements.Single(e => e.Key.EndsWith(Id("쓖"))).Value;
                // The message text is a prefix, the target with two decimals (20.00), then a
                // suffix.
                Assert.Equal(Id("쓀") + "20.00" + Id("쓴"), message.Values["SetInnerHtml"]);
                var flatten = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId.EndsWith(Id("쒉")));
                // Clicking flatten closes the balloon and sends the close for the position.
                window.Browser.RaiseEvent(flatten.ElementId, "click");

                Assert.True(window.IsClosed);
                // Waits until the connection has no positions left.
                SyteNoFixture.WaitFor(() => !Core.Instance.Positions.Any(p => p.Connection == this.f.Connection));
            }
            finally
            {
                Application.Instance.CommandSent -= listener;
                this.f.Symbol.NewQuote -= onQuote;
            }
        }
    }
}

namespace Program.Tests
{
    using TradingPlatform.BusinessLayer;
    using EventLog = global::EventLogPanel.EventLogPanel;

    /// <summary>The event log panel (114) on the platform's log: the loggers that the start sets up, the history they keep and the live entries.</summary>
    public class EventLogTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public EventLogTests(SyteNoFixture f) => this.f = f;

        [Fact]
        public void EventLogShowsTheConnectionsOrdersAndStrategiesThatThePlatformLogsAsItsFilterLets()
        {
            // Logs go to a fresh temp folder, so history from earlier runs is never loaded into
            // the panel.
            FilesHelper.PathLogsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "event-log-tests-" + Guid.NewGuid().ToString("N"));
            var registry = new ModuleRegistry();
            registry.Register(typeof(Log4NetLogger.Application.ApplicationLog4NetLogger).Assembly);
            registry.Register(typeof(StrategySimpleMovingAverageCross.BolingerBandStrategy).Assembly);
            // SetUpLoggers returns the loggers it added; finally removes them from
            // Core.Instance.Loggers.
            var loggers = registry.SetUpLoggers();
            var refused = this.f.Connect("wrong");
            // Connecting with the wrong key fails, which is the error entry the default filter
            // shows.
            refused.Connect();
            var connection = this.f.Connect("key");
            Assert.True(connection.Connect().Success);
            // The strategy is created with no settings; running and stopping it logs its state
            // changes.
            var strategy = ConnectionCommands.CreateStrategy(registry, "BolingerBandStrategy", new Dictionary<string, string>(), connection);
            var symbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = Core.Instance.Accounts.First(a => a.Connection == connection), Side = Side.Buy, OrderTypeId = OrderType.Market, Quantity = 1 });
            strategy.Run();
            strategy.Stop();
            var window = NativeWindow.Open(typeof(EventLog));
            try
            {
                var table = window.Plugin.Table();
                // RowsArray is locked while scanned because rows are added to it as entries
                // arrive.
                bool Shows(string message) { lock (table.RowsArray) return table.RowsArray.Any(r => r.ToString().Contains(message)); }
                // Errors only, by default: the refused connection.
                SyteNoFixture.WaitFor(() => Shows(refused.Name + ": Fail"));
                // A successful connect is not an error, so the default filter hides it.
                Assert.False(Shows(": Connected"));

                // The user checks System and Trading in the filter: the range is loaded again with the connection's
                // state, the order and the strategy's states, and new entries of those types come in.
                var filter = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>()
                    .SelectMany(t => t.Items).Select(i => i.GetType().GetField("FilterMenu")?.GetValue(i)).OfType<TableStringFilterMenu>().Single();
                foreach (var item in filter.Items.Where(i => (LoggingLevel)i.Tag is LoggingLevel.System or LoggingLevel.Trading))
                {
                    item.IsChecked = true;
                    filter.ItemCheckedChanged(item);
                }
                SyteNoFixture.WaitFor(() => Shows(connection.Name + ": Connected") && Shows("PlaceOrder") && Shows(strategy.Name + ": Stopped"));
                // Disconnecting while the panel is open checks live entries, not only the loaded
                // history.
                connection.Disconnect();
                SyteNoFixture.WaitFor(() => Shows(connection.Name + ": Disconnected"));
            }
            finally
            {
                window.Close();
                // Also run when an assert fails before the disconnect above.
                connection.Disconnect();
                // Removed so that later tests don't write into this test's log folder.
                foreach (var logger in loggers)
                    Core.Instance.Loggers.Remove(logger);
            }
        }
    }
}
