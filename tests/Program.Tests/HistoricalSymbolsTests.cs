/*
 * Tests that drive the historical symbols manager and its symbol settings screen through their
 * plugin windows. A fake vendor supplies one-minute bars and pushed trades for a source symbol.
 * Each test adds its own uniquely named symbols with the settings screen's Apply. Each test also
 * pulls the callbacks out of the open-plugin commands the manager sends, and calls them in place
 * of the dialogs the platform would open. Core.Instance, Application.Instance and the static
 * HistoryTasks dictionary are shared by every test, so each test removes its symbols, disconnects
 * and unhooks its listeners when it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Manager = global::HistoricalSymbolsManagerScreenPlugin.HistoricalSymbolsManagerScreenPlugin;
using SymbolSettingsScreen = global::HistoricalSymbolsManagerScreenPlugin.HistoricalSymbolSettinsScreenPlugin;
using static Program.Tests.LookupTreesTests;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The historical symbols manager and its symbol settings screen (054), opened as the platform opens them:
    /// the user's own symbols, described in the settings screen, filled with history imported from another symbol.
    /// </summary>
    public class HistoricalSymbolsTests
    {
        /// <summary>
        /// Fixed UTC start of every imported range; the first cell of an imported row is compared
        /// against it, and a five-minute range from it yields five bars.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 12, 1, 14, 30, 0, DateTimeKind.Utc);

        /// <summary>A connection whose symbol has one-minute bars over the range asked for.</summary>
        private sealed class BarsVendor : Vendor
        {
            /// <summary>
            /// The single symbol's HistoryType is Last, matching the Last aggregations the tests
            /// request from it.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("GC") { Name = "GC", VariableTickList = new List<VariableTick> { new VariableTick(0.1, 10) }, HistoryType = HistoryType.Last },
            };

            /// <summary>
            /// Builds one bar per whole minute of the range: the count is the truncated
            /// TotalMinutes, so FromTime to FromTime+5 min gives 5 bars, and a range under a minute
            /// gives none. Each bar runs from FromTime+i minutes to one tick before the next bar
            /// starts.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) =>
                Enumerable.Range(0, (int)(request.ToTime - request.FromTime).TotalMinutes)
                    .Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = request.FromTime.AddMinutes(i).Ticks, TicksRight = request.FromTime.AddMinutes(i + 1).Ticks - 1, Open = 100, High = 101, Low = 99, Close = 100, Volume = 1, Ticks = 1 })
                    .ToList();

            /// <summary>A trade of the symbol at that time.</summary>
            public void Trade(double price, DateTime time) => this.PushMessage(new Last("GC", price, 1, time));
        }

        /// <summary>
        /// Registers the vendor under a fresh Guid-based name so tests never collide on a
        /// registration. The factory returns the same instance so the caller can push trades
        /// through it. The returned symbol is the first one belonging to this connection, which is
        /// GC.
        /// </summary>
        private static (Connection Connection, BarsVendor Vendor, Symbol Symbol) Connect()
        {
            string vendorName = "historical " + Guid.NewGuid().ToString("N");
            var vendor = new BarsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            // Checked before the symbol lookup, since First throws when the connection has no
            // symbols.
            Assert.True(connection.Connect().Success);
            return (connection, vendor, Core.Instance.Symbols.First(s => s.Connection == connection));
        }

        /// <summary>The user picks the item of the manager's Actions menu; returns what the manager asks the platform to open.</summary>
        private static ApplicationCommandOpenPlugin ChooseAction(NativeWindow window, string item)
        {
            // Stays null when no matching command is sent, and the caller then gets null back.
            ApplicationCommandOpenPlugin asked = null;
            // Only open-plugin commands marked with this window's plugin ID count; ??= keeps the
            // first match, and any non-matching command assigns null, which leaves it unset.
            Action<ApplicationCommand> listen = c => asked ??= c is ApplicationCommandOpenPlugin o && o.Marker == window.Plugin.ID ? o : null;
            // Subscribed only while the click runs; the finally below unsubscribes even if a click
            // throws, so later tests' commands are never captured here.
            Application.Instance.CommandSent += listen;
            try
            {
                window.Browser.RaiseEvent(S("ActionsButtonId"), "click");
                // Single fails the test if the localized item text matches no menu item or
                // several.
                window.ContextMenu.Items.Single(i => i.Text == S(item)).Click();
            }
            finally
            {
                Application.Instance.CommandSent -= listen;
            }
            return asked;
        }

        /// <summary>What the module's string getter of that name gives.</summary>
        private static string S(string getter) => (string)typeof(Manager).Assembly.GetType("App.Text.StringTable")
            .GetMethod(getter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

        /// <summary>
        /// Single throws unless the window renders exactly one Table.
        /// </summary>
        private static Table TableOf(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();

        /// <summary>
        /// Opens the settings screen with empty parameters, which is new-symbol mode, then sets the
        /// name input and clicks Apply. The symbol is then found by name in the core's list;
        /// Guid-suffixed names keep that Single unambiguous.
        /// </summary>
        private static HistoricalSymbol AddedBySettingsScreen(string name)
        {
            var window = Open<SymbolSettingsScreen>(new PluginParameters());
            window.Browser.RaiseEvent(S("쓣") + "_value", "change", name);
            window.Browser.RaiseEvent(S("ApplyButtonId"), "click");
            // Asserted before the lookup, so a screen that stayed open after Apply fails here
            // rather than at Single.
            Assert.True(window.IsClosed);
            return Core.Instance.HistoricalSymbols.Single(s => s.Name == name);
        }

        /// <summary>
        /// Runs the host program in-process with console output captured, expecting exit code 0 and
        /// the line naming the symbol that was added.
        /// </summary>
        [Fact]
        public void TheStartPrintsTheHistoricalSymbolThatTheScreensApplyAdded()
        {
            string name = "Silver " + Guid.NewGuid().ToString("N");
            var registry = new PlatformHost.ModuleRegistry();
            registry.Register(typeof(Manager).Assembly);
            var output = new System.IO.StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The arguments name the dialog, then set the input and click Apply, the same two
                // steps AddedBySettingsScreen performs through browser events.
                Assert.Equal(0, PlatformHost.Program.Run(registry, new[] { "dialog", "HistoricalSymbolSettinsScreenPlugin", "input=@쓣:" + name, "click=@ApplyButtonId" }));
            }
            finally
            {
                // Restored in finally, so a failing run doesn't leave Console.Out redirected for
                // other tests.
                Console.SetOut(console);
            }
            Assert.Contains("historical symbol: " + name, output.ToString());
            // The core is shared between tests, so the symbol the command added is removed here.
            Core.Instance.RemoveHistoricalSymbol(Core.Instance.HistoricalSymbols.Single(s => s.Name == name));
        }

        [Fact]
        public void SettingsScreenAddsTheSymbolDescribedAndEditsItLater()
        {
            string name = "Gold " + Guid.NewGuid().ToString("N");
            var window = Open<SymbolSettingsScreen>(new PluginParameters());
            var container = window.Browser.ViewControllers.OfType<SettingItemContainerViewController>().Single();
            // A new symbol starts from the defaults (the first free default name, a forex symbol).
            Assert.StartsWith(S("쓢쓴"), (string)container.Settings.Single(s => s.Name == S("쓣")).Value);
            // Closed without Apply, so this first opening adds no symbol.
            window.Close();

            var symbol = AddedBySettingsScreen(name);
            // Only the name was changed, so the added symbol keeps the defaults: forex, lot size
            // 10000, tick size 0.00001.
            Assert.Equal(SymbolType.Forex, symbol.SymbolType);
            Assert.Equal(10000, symbol.LotSize);
            Assert.Equal(0.00001, symbol.TickSize);

            // Opened on the symbol, the screen shows its values; a changed value applied updates the symbol.
            window = Open<SymbolSettingsScreen>(new PluginParameters(S("HistoricalSymbolParam"), symbol));
            container = window.Browser.ViewControllers.OfType<SettingItemContainerViewController>().Single();
            Assert.Equal(name, container.Settings.Single(s => s.Name == S("쓣")).Value);
            // A second setting's input is changed to "100"; the asserts below expect LotSize 100
            // and an unchanged name.
            window.Browser.RaiseEvent(S("쒠") + "_value", "change", "100");
            window.Browser.RaiseEvent(S("ApplyButtonId"), "click");
            // The symbol object obtained before the edit carries the new value, so the screen
            // updates the symbol in place rather than replacing it.
            Assert.Equal(100, symbol.LotSize);
            Assert.Equal(name, symbol.Name);
            Core.Instance.RemoveHistoricalSymbol(symbol);
        }

        [Fact]
        public void ManagerListsTheSymbolAndTheHistoryImportedIntoItFromAnotherSymbol()
        {
            var (connection, _, source) = Connect();
            // Opened before the symbol exists, so the listing below comes from the manager
            // reacting to an addition, not from its first load.
            var window = Open<Manager>(new PluginParameters());
            try
            {
                // A symbol added anywhere is listed and selected.
                var symbol = AddedBySettingsScreen("Imported " + Guid.NewGuid().ToString("N"));
                // View controllers are matched by type name.
                Assert.Contains(window.Browser.ViewControllers, v => v.GetType().Name == "HistoricalSymbolItemViewController");

                // Actions > import from a symbol asks the platform for its history request screen; the request made there
                // comes back through the callback and is imported as a task of the symbol.
                var asked = ChooseAction(window, "ImportFromSymbolKey");
                Assert.Equal(S("HistoryDownloadPluginName"), asked.Name);
                // The callback is stored under the CallbackKey parameter; invoking it stands in
                // for the user confirming the history request screen.
                var import = (Action<HistoryRequestParameters>)asked.Parameters.GetParam(S("CallbackKey"));
                import(new HistoryRequestParameters { Symbol = source, Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last), FromTime = T0, ToTime = T0.AddMinutes(5) });

                // When it completes, the table shows the history stored: one row of one-minute bars over the range, with
                // the number of bars.
                var table = TableOf(window);
                // Waits for the fourth cell to hold an int, not just for a row to exist, so the
                // asserts never read a row whose count is not yet set.
                WaitFor(() => table.RowsArray.Count == 1 && table.RowsArray[0].Cells[3].Value is int);
                // HistoryTasks is static and keyed by symbol Id; this import is the symbol's only
                // task so far.
                var task = global::SymbolViews.HistoricalSymbolViewController.HistoryTasks[symbol.Id].Single();
                Assert.Equal(HistoryTaskStateEnum.Completed, task.TaskState);
                var row = table.RowsArray[0];
                Assert.Equal(T0, row.Cells[1].Value);
                // Five bars, matching BarsVendor's one bar per minute over T0..T0+5 min.
                Assert.Equal(5, row.Cells[3].Value);

                // The table's Reload asks first, then loads the row's range again as a task of the symbol.
                table.SelectRow(row);
                table.ContextMenuItems.Single(i => i.Text == S("ReloadItemKey")).Click();
                // Reload first shows a confirmation box in the notifications; it is answered Yes
                // here.
                var box = Application.Instance.Notifications.MessageBoxes.Single(b => b.Message == S("ReloadConfirmKey"));
                Application.Instance.Notifications.Answer(box, MessageBoxResult.Yes);
                // The list is held by reference, so the wait below sees the reload task appended
                // as the second entry.
                var tasks = global::SymbolViews.HistoricalSymbolViewController.HistoryTasks[symbol.Id];
                Assert.Equal(2, tasks.Count);
                WaitFor(() => tasks[1].TaskState == HistoryTaskStateEnum.Completed);

                // Removing the symbol drops it from the list.
                Core.Instance.RemoveHistoricalSymbol(symbol);
                // Removal through the core alone must drop the item's view controller from the
                // open manager.
                Assert.DoesNotContain(window.Browser.ViewControllers, v => v.GetType().Name == "HistoricalSymbolItemViewController");
            }
            finally
            {
                // Runs even on failure, so no window or connection outlives the test.
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void AFileImportAndARangeDeletionGoToTheSymbolSelectedWhenTheirDialogOpened()
        {
            var (connection, _, source) = Connect();
            var window = Open<Manager>(new PluginParameters());
            var asked = new List<ApplicationCommandOpenPlugin>();
            // Unlike ChooseAction, this records every open-plugin command, because two dialogs are
            // asked for in turn and each is looked up by name later.
            Action<ApplicationCommand> listen = c => { if (c is ApplicationCommandOpenPlugin o) asked.Add(o); };
            Application.Instance.CommandSent += listen;
            // A stubbed file dialog that always answers "bars.csv" lets Import from file proceed;
            // it is cleared in finally because Application.Instance is shared.
            Application.Instance.OpenFileDialog = (name, filter, folder) => "bars.csv";
            try
            {
                // The file is picked and the range to delete asked for on one symbol; then another one is added (and selected).
                var symbol = AddedBySettingsScreen("Picked " + Guid.NewGuid().ToString("N"));
                window.Browser.RaiseEvent(S("ActionsButtonId"), "click");
                window.ContextMenu.Items.Single(i => i.Text == S("ImportFromFileKey")).Click();
                // Delete on the table asks for the history download screen, which the request
                // callback below answers.
                TableOf(window).ContextMenuItems.Single(i => i.Text == S("DeleteItemText")).Click();
                // Added after both dialogs were asked for, so it becomes the selected symbol
                // before either callback runs.
                var other = AddedBySettingsScreen("Other " + Guid.NewGuid().ToString("N"));

                var request = new HistoryRequestParameters { Symbol = source, Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last), FromTime = T0, ToTime = T0.AddMinutes(5) };
                // The file-import callback takes a provider, a period and a history type, unlike
                // the download callback's request parameters.
                var import = (Action<IHistoryDataProvider, Period, HistoryType>)asked.Single(c => c.Name == S("ImportFilePluginName")).Parameters.GetParam(S("CallbackKey"));
                import(new HistoryDataSymbolProvider(source, request), Period.MIN1, HistoryType.Last);
                ((Action<HistoryRequestParameters>)asked.Single(c => c.Name == S("HistoryDownloadPluginName")).Parameters.GetParam(S("CallbackKey")))(request);
                // Last picks the newest delete confirmation, in case earlier boxes with the same
                // message are still recorded.
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(b => b.Message == S("DeleteConfirmKey")), MessageBoxResult.Yes);
                var tasks = global::SymbolViews.HistoricalSymbolViewController.HistoryTasks[symbol.Id];
                // The import and the deletion both landed on the symbol that was selected when the
                // dialogs opened.
                Assert.Equal(2, tasks.Count);
                // No HistoryTasks entry exists at all for the symbol selected later.
                Assert.False(global::SymbolViews.HistoricalSymbolViewController.HistoryTasks.ContainsKey(other.Id));
                WaitFor(() => tasks.All(t => t.TaskState == HistoryTaskStateEnum.Completed));
                Core.Instance.RemoveHistoricalSymbol(symbol);
                Core.Instance.RemoveHistoricalSymbol(other);
            }
            finally
            {
                // Both global hooks are undone before the window closes, so later tests start
                // without them.
                Application.Instance.CommandSent -= listen;
                Application.Instance.OpenFileDialog = null;
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void RealtimeRecordingChecksItsRangeAndImportsTheTradesMadeInIt()
        {
            var (connection, vendor, source) = Connect();
            var window = Open<Manager>(new PluginParameters());
            try
            {
                var symbol = AddedBySettingsScreen("Recorded " + Guid.NewGuid().ToString("N"));
                var asked = ChooseAction(window, "RealtimeImportKey");
                Assert.Equal(S("HistoryDownloadPluginName"), asked.Name);

                // The range must lie ahead: a start or an end already past is refused with its message.
                var validate = (Action<HistoryRequestParameters>)asked.Parameters.GetParam(S("ValidationKey"));
                var now = DateTime.UtcNow;
                // Assert.Throws needs the exact Exception type; a start one minute in the past
                // gives the start-time message.
                Assert.Equal(S("StartTimeError"), Assert.Throws<Exception>(() => validate(new HistoryRequestParameters { Symbol = source, FromTime = now.AddMinutes(-1), ToTime = now.AddMinutes(1) })).Message);
                // Here the start lies ahead but the end is in the past, which gives the end-time
                // message.
                Assert.Equal(S("EndTimeError"), Assert.Throws<Exception>(() => validate(new HistoryRequestParameters { Symbol = source, FromTime = now.AddMinutes(1), ToTime = now.AddMinutes(-1) })).Message);

                // A range accepted records the symbol's trades in it, then imports them as ticks.
                var request = new HistoryRequestParameters { Symbol = source, Aggregation = new HistoryAggregationTick(HistoryType.Last), FromTime = now.AddMinutes(1), ToTime = now.AddMinutes(1) };
                // A range starting and ending one minute ahead passes without throwing.
                validate(request);
                // After validation, the range is moved to begin now and last 400 ms so the
                // recording ends quickly. Validation isn't run again on the moved range.
                request.FromTime = DateTime.UtcNow;
                request.ToTime = request.FromTime.AddMilliseconds(400);
                ((Action<HistoryRequestParameters>)asked.Parameters.GetParam(S("CallbackKey")))(request);
                // Falls 1 ms after the start, so inside the range.
                vendor.Trade(1900, request.FromTime.AddMilliseconds(1));
                // Falls a minute after the end, so outside the range; that is why exactly one tick
                // is expected.
                vendor.Trade(1901, request.ToTime.AddMinutes(1));
                var table = TableOf(window);
                WaitFor(() => table.RowsArray.Count == 1 && table.RowsArray[0].Cells[3].Value is int);
                // One recorded trade is imported, so the row's count cell shows 1.
                Assert.Equal(1, table.RowsArray[0].Cells[3].Value);
                Core.Instance.RemoveHistoricalSymbol(symbol);
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
