/*
 * Drives the platform's screens through simulated page events and checks what they hand back:
 * callbacks passed in plug-in parameters, commands raised on Application.Instance.CommandSent,
 * files written and settings changed. Parameter keys and element ids come from S, which resolves a
 * named string getter of the screen's own module, so the tests follow the module's constants
 * instead of copying them. Symbols registers and connects a uniquely named vendor, so screens get
 * real Symbol objects to list and real history to export. Commands and WaitForCommand subscribe to
 * CommandSent only while their action runs and unsubscribe in finally, so a failed assertion
 * leaves no handler behind for later tests. Several tests set global hooks such as file dialogs,
 * the name dialog and stored settings, and some reset them before returning.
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
using Xunit;
using WorkspaceMenu = global::WorkspaceManager.WorkspaceManagerPlugin;
using Welcome = global::WelcomeScreenPlugin.WelcomeScreenPlugin;
using TryOut = global::WelcomeScreenPlugin.SelectConnectionWelcomeScreenPlugin;
using VersionsManager = global::VersionsManagerPlugin.VersionsManagerPlugin;
using LinkTypesManager = global::LinkTypesManagerScreen.LinkTypesManagerScreen;
using ExportScreen = global::ExportScreenPlugin.ExportScreenPlugin;
using TradingPlatform.PresentationLayer.Exporting;
using Browser = global::BrowserPanel.BrowserPanel;
using TechnicalBrowser = global::BrowserPanel.TechnicalBrowserPanel;
using TickerTapeSettings = global::TickersTapeSettingsScreenPlugin.TickerTapeSettingsScreenPlugin;
using BackupManager = global::BackupManagerPlugin.BackupManagerPlugin;
using HistoryExport = global::HistoryExporterPlugin.HistoryExporterPlugin;
using SettingsEditor = global::SettingsScreenPlugin.SettingsScreenPlugin;
using AlertsLog = global::AlertsLogPanel.AlertsLogPanel;
using HistoryImport = global::HistoryImportFromFileScreenPlugin.HistoryImportFromFileScreenPlugin;
using TaskSetup = global::HistoryExporterPlugin.TaskSetupPlugin.TaskSetupPlugin;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The platform screens and data tools, each opened from its GetInfo() in a stand-in window as the
    /// platform or its caller opens it, with the parameter keys and element ids that the module's own string getters give.
    /// </summary>
    public class ScreensTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter) => PlatformHost.DialogCommands.Resolve(typeof(T), "@" + getter);

        /// <summary>
        /// Fails the test when RaiseEvent returns false, with the element id as the failure
        /// message, so a click on an element with no handler names that element.
        /// </summary>
        private static void Click(NativeWindow window, string elementId) => Assert.True(window.Browser.RaiseEvent(elementId, "click"), elementId);

        /// <summary>Connects a vendor that offers the given symbols; returns them as the platform made them.</summary>
        internal static List<Symbol> Symbols(params string[] names)
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call registers a fresh
            // vendor name and repeated calls in one run never meet an earlier registration.
            string vendorName = "screens " + Guid.NewGuid().ToString("N");
            // The factory builds a SymbolsVendor over the given names, so the connection offers
            // exactly these symbols.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => new SymbolsVendor(names));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            // The symbols are looked up below only after a successful connect, because the lookup
            // depends on the connection's symbols being present.
            Assert.True(connection.Connect().Success);
            // Matching on both the connection and the name keeps symbols of the same name from
            // other tests' vendors out; First throws if one is missing, and the result keeps the
            // order of the names passed in.
            return names.Select(n => Core.Instance.Symbols.First(s => s.Connection == connection && s.Name == n)).ToList();
        }

        /// <summary>
        /// A minimal vendor: a fixed list of futures symbols and three synthetic bars for any
        /// history request.
        /// </summary>
        private sealed class SymbolsVendor : Vendor
        {
            /// <summary>
            /// Holds the caller's array as passed; it is read each time symbols are requested.
            /// </summary>
            private readonly string[] names;

            public SymbolsVendor(string[] names) => this.names = names;

            /// <summary>
            /// Each name becomes a MessageSymbol whose id and Name are the same string, all typed
            /// as futures.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                this.names.Select(n => new MessageSymbol(n) { Name = n, SymbolType = SymbolType.Futures }).ToList();

            /// <summary>Minute bars, one a minute from the request's start, closing at 100, 101, 102...</summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => Enumerable.Range(0, 3)
                .Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = request.FromTime.AddMinutes(i).Ticks, Open = 100 + i, High = 100 + i, Low = 100 + i, Close = 100 + i, Volume = 5 }).ToList();
        }

        [Fact]
        public void TickerTapeSettingsReturnsTheCheckedSymbolsInPageOrderWithTheChosenType()
        {
            // Three symbols from one new connection; their order is the order the screen should
            // list them in.
            var symbols = Symbols("ESZ6", "NQZ6", "CLF7");
            (IEnumerable<Symbol> Symbols, string Type) result = default;
            // The callback copies the symbols with ToList, so the asserted result does not depend
            // on the screen's collection after it returns.
            var window = Open<TickerTapeSettings>(new PluginParameters()
                .Add(S<TickerTapeSettings>("Symbols"), symbols)
                .Add(S<TickerTapeSettings>("Types"), new[] { "Change", "ChangePercent" })
                .Add(S<TickerTapeSettings>("SelectType"), "ChangePercent")
                .Add(S<TickerTapeSettings>("Callback"), new Action<IEnumerable<Symbol>, string>((s, t) => result = (s.ToList(), t))));
            // One checkbox per passed symbol, labelled by name and kept in the order given.
            Assert.Equal(new[] { "ESZ6", "NQZ6", "CLF7" }, window.Browser.ViewControllers.OfType<CheckBoxViewController>().Select(c => c.Label));

            // "Add" asks the platform for its symbol picker by name, in single selection, and adds what it returns.
            ApplicationCommandOpenPlugin picker = null;
            // A command that is not an open-plugin command leaves picker as it was, so only
            // open-plugin commands replace it and the last one sent wins.
            Action<ApplicationCommand> sent = c => picker = c as ApplicationCommandOpenPlugin ?? picker;
            // Subscribed only around the click, so commands from other parts of the run are not
            // captured.
            Application.Instance.CommandSent += sent;
            Click(window, S<TickerTapeSettings>("ButtonAdd"));
            Application.Instance.CommandSent -= sent;
            Assert.Equal(S<TickerTapeSettings>("PluginSymbolControllerName"), picker.Name);
            Assert.Equal(SelectionMode.Single, picker.Parameters.GetParam(S<TickerTapeSettings>("SelectMode")));
            // A symbol from a second vendor plays the picker's answer and is passed to the
            // callback the screen supplied to the picker.
            var more = Symbols("GCG7");
            ((Action<IList<Symbol>>)picker.Parameters.GetParam(S<TickerTapeSettings>("Callback")))(more);

            // The user removes the second row and drags the last above the first: the page gives each row's position.
            var rows = window.Browser.ViewControllers.OfType<TemplateViewController>().ToList();
            // The rows are now ESZ6, NQZ6, CLF7, GCG7; the remove button's id is the row's id plus
            // the module's postfix, so this removes NQZ6.
            Click(window, rows[1].ElementId + S<TickerTapeSettings>("ButtonRemoveNamePostfix"));
            // The wanted page order: GCG7 first, then ESZ6, then CLF7.
            var order = new[] { rows[3], rows[0], rows[2] }.Select(r => r.ElementId).ToList();
            // Answers any page script that names a listed row with that row's index, and others
            // with null, since the pattern turns FindIndex's -1 into null; a script naming GCG7's
            // row gets 0, so it is first.
            window.Browser.Page = (script, action, _) => order.FindIndex(id => script.Contains(id)) is int i and >= 0 ? i : null;

            // OK reads the positions through the page hook and passes the rows still present to
            // the callback.
            Click(window, S<TickerTapeSettings>("ButtonOk"));
            // Page order, not insertion order, decides the result, and the removed NQZ6 is absent.
            Assert.Equal(new[] { "GCG7", "ESZ6", "CLF7" }, result.Symbols.Select(s => s.Name));
            Assert.Equal("ChangePercent", result.Type);
            Assert.True(window.IsClosed);
        }
    
        /// <summary>Runs the action and returns the commands that the plug-ins sent the platform meanwhile.</summary>
        private static List<ApplicationCommand> Commands(Action action)
        {
            // Collects every command in the order it is raised.
            var sent = new List<ApplicationCommand>();
            // One delegate instance is both added and removed.
            Action<ApplicationCommand> add = sent.Add;
            Application.Instance.CommandSent += add;
            try
            {
                // Runs synchronously; commands the action starts later, on other threads, may be
                // missed.
                action();
            }
            finally
            {
                // Unsubscribes even when the action throws.
                Application.Instance.CommandSent -= add;
            }
            return sent;
        }

        /// <summary>
        /// The workspaces are given out of name order, and SelectedWorkspaceName names Workspace2.
        /// </summary>
        private static NativeWindow OpenWorkspaces() => Open<WorkspaceMenu>(new PluginParameters()
            .Add("workspaces", new List<WorkspaceManagerItem> { new("w10", "Workspace10", false), new("w2", "Workspace2", true), new("w1", "Workspace1", false), new("t", "Trading", false) })
            .Add("SelectedWorkspaceName", "Workspace2"));

        [Fact]
        public void WorkspaceManagerListsTheWorkspacesAndSwitchesOrRemovesOne()
        {
            var window = OpenWorkspaces();
            // The screen shows one radio button per workspace.
            var rows = window.Browser.ViewControllers.OfType<RadioButtonViewController>().ToList();
            // Sorting is numeric-aware: plain ordinal string order would put Workspace10 before
            // Workspace2.
            Assert.Equal(new[] { "Trading", "Workspace1", "Workspace2", "Workspace10" }, rows.Select(r => r.Label));
            // Only the workspace named by SelectedWorkspaceName is checked.
            Assert.Equal(new[] { false, false, true, false }, rows.Select(r => r.Checked));

            // A double click on Workspace10's row switches to it by its id, w10.
            var sent = Commands(() => window.Browser.RaiseEvent(rows[3].ElementId, "dblclick"));
            Assert.Equal("w10", Assert.IsType<ApplicationCommandSetWorkspace>(Assert.Single(sent)).WorkspaceId);
            Assert.True(window.IsClosed);

            window = OpenWorkspaces();
            // After sorting, the first template row is Trading, so its remove button is built from
            // that row's id plus "_removeButton".
            var remove = window.Browser.ViewControllers.OfType<TemplateViewController>().First().ElementId + "_removeButton";
            sent = Commands(() => Click(window, remove));
            // Removal is asked for by id ("t"), as a single command.
            Assert.Equal("t", Assert.IsType<ApplicationCommandRemoveWorkspace>(Assert.Single(sent)).WorkspaceId);
        }

        [Fact]
        public void WorkspaceManagerActionsAskThePlatformAndCloseAllOpensItsScreenWithAFreeName()
        {
            var window = OpenWorkspaces();
            var sent = Commands(() =>
            {
                // The four clicks run inside one Commands call, and the assertions read the result
                // by index, so each click must raise exactly one command for the indexes to line
                // up.
                Click(window, "closeAllBody_value");
                Click(window, "saveBody_value");
                Click(window, "saveAsBody_value");
                Click(window, "closeBody_value");
            });
            Assert.IsType<ApplicationCommandLockWorkspace>(sent[0]);
            Assert.IsType<ApplicationCommandRenameWorkspace>(sent[1]);
            Assert.IsType<ApplicationCommandSaveAsWorkspace>(sent[2]);
            var closeAll = Assert.IsType<ApplicationCommandOpenPlugin>(sent[3]);
            Assert.Equal("WS Close All...", closeAll.Name);
            // The existing names are Workspace1, Workspace2, Workspace10 and Trading, and
            // Workspace3 is the first numbered name none of them takes.
            Assert.Equal("Workspace3", closeAll.Parameters.GetParam("CloseAllWSclcked"));
        }
    
        [Fact]
        public void WelcomeScreenGreetsWithTheBrandingAndStartCloses()
        {
            // Set before opening, so the screen reads this text when it is built.
            Core.Instance.BrandingInformation.WelcomeScreenText = "Trade well";
            var window = Open<Welcome>();
            // The labels are read only after Localize has run on the plug-in.
            window.Plugin.Localize();
            Assert.Equal("Trade well", window.Browser[S<Welcome>("WelcomeTextLabelId")].Values["InnerText"]);
            // The header ends with the module's separator followed by the application name.
            Assert.EndsWith(S<Welcome>("HeaderSeparator") + Core.Instance.BrandingInformation.ApplicationName, window.Browser[S<Welcome>("HeaderLabelId")].Values["InnerText"]);

            // The start button's event name comes from the module as well.
            window.Browser.RaiseEvent(S<Welcome>("StartButtonId"), S<Welcome>("ClickEvent"));
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void TryOutScreenHandsTheChosenPresetConnectionAndItsWorkspaceToTheCaller()
        {
            // Both preset vendors the screen offers, named by its module, are registered, each
            // with one default connection named after its vendor.
            foreach (string vendor in new[] { S<TryOut>("FirstVendorName"), S<TryOut>("SecondVendorName") })
            {
                var info = new ConnectionInfo { Name = vendor, VendorName = vendor };
                // The vendor factory offers no symbols; the screen only needs the default
                // connection.
                Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendor, GetDefaultConnections = () => new List<ConnectionInfo> { info } }, () => new SymbolsVendor(new string[0]));
            }
            (ConnectionInfo Info, string Workspace) chosen = default;
            // The one-argument-pair constructor passes a single parameter: the callback that
            // receives the connection and the workspace name.
            var window = Open<TryOut>(new PluginParameters(S<TryOut>("ConnectionCallbackParameter"), new Action<ConnectionInfo, string>((i, w) => chosen = (i, w))));

            // Choosing the second preset before pressing start.
            window.Browser.RaiseEvent(S<TryOut>("SecondConnectionId"), S<TryOut>("ConnectionEvent"));
            window.Browser.RaiseEvent(S<TryOut>("StartButtonId"), S<TryOut>("ClickEvent"));
            // Close and callback are checked only after Pump, so they may run from work the window
            // has queued, not inside the click itself.
            window.Pump();

            Assert.True(window.IsClosed);
            Assert.Equal(S<TryOut>("SecondVendorName"), chosen.Info.VendorName);
            Assert.Equal(S<TryOut>("SecondWorkspaceName"), chosen.Workspace);
        }
    
        [Fact]
        public void VersionsManagerUpdatesToTheChosenVersionButNotToTheRunningOne()
        {
            // The update list is cleared and then filled with the running version plus one other,
            // so the drop-down has exactly two entries.
            var updates = Application.Instance.UpdatesManager;
            updates.AvailableVersionsForSpecificUpdate.Clear();
            updates.AvailableVersionsForSpecificUpdate.AddRange(new[] { Core.Instance.CurrentVersion, new Version(9, 9) });
            // Cleared so that the later wait cannot be satisfied by a version left from an earlier
            // run.
            updates.CurrentUpdateProcessVersion = null;
            var window = Open<VersionsManager>();
            string dropDown = S<VersionsManager>("DropDownId");

            // With the drop-down still on its first entry, the running version, Update does
            // nothing visible and the window stays open.
            Click(window, S<VersionsManager>("UpdateButtonId"));
            Assert.False(window.IsClosed);

            // The second version picked: the update server is asked for it, and the window closes.
            window.Browser.RaiseEvent(dropDown + "_value", "change", "1");
            Click(window, S<VersionsManager>("UpdateButtonId"));
            Assert.True(window.IsClosed);
            // The update request runs in the background; Version equality compares values, and the
            // poll gives it up to 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => updates.CurrentUpdateProcessVersion == new Version(9, 9), 5000));
            // Empties the list again so later tests do not see these versions.
            updates.AvailableVersionsForSpecificUpdate.Clear();
        }

        [Fact]
        public void LinkColoursManagerAddsRenamesAndRemovesColoursOnSave()
        {
            var linking = Application.Instance.Linking;
            // Kept to check that removing the added colour restores the count.
            int before = linking.AllColors.Length;
            var window = Open<LinkTypesManager>();
            var rows = window.Browser.ViewControllers.OfType<LinkTypesManagerScreen.ViewControllers.LinkingColorViewController>().ToList();
            // The rows follow AllColors in order and are bound to models carrying the same
            // colours.
            Assert.Equal(linking.AllColors.Select(c => c.Color), rows.Select(r => ((LinkTypesManagerScreen.Models.LinkingColorModel)r.BindingContext).Color));

            // Adding places the new row last, which is where its model is taken from.
            Click(window, "addCommand");
            var added = (LinkTypesManagerScreen.Models.LinkingColorModel)window.Browser.ViewControllers.OfType<LinkTypesManagerScreen.ViewControllers.LinkingColorViewController>().Last().BindingContext;
            var error = window.Browser.ViewControllers.OfType<LabelViewController>().Single(l => l.ElementId == "error");
            // Giving the new colour an existing name shows the error label with that name.
            added.Name = linking.AllColors[0].Name;
            Assert.Contains(linking.AllColors[0].Name, error.Text);
            Assert.True(error.Visible);
            // A unique name hides the error again.
            added.Name = "Mine " + Guid.NewGuid().ToString("N");
            Assert.False(error.Visible);
            // Saving writes the colours and closes the window.
            Click(window, "command");
            Assert.True(window.IsClosed);
            // Exactly one colour with that name, carrying the colour the new row chose.
            var mine = Assert.Single(linking.AllColors, c => c.Name == added.Name);
            Assert.Equal(added.Color, mine.Color);

            window = Open<LinkTypesManager>();
            var row = window.Browser.ViewControllers.OfType<LinkTypesManagerScreen.ViewControllers.LinkingColorViewController>().Single(r => ((LinkTypesManagerScreen.Models.LinkingColorModel)r.BindingContext).Name == mine.Name);
            // The row's remove button id is its element id plus the module's suffix; the removal
            // takes effect on save.
            Click(window, row.ElementId + S<LinkTypesManager>("ButtonIdSuffix"));
            Click(window, "command");
            Assert.Equal(before, linking.AllColors.Length);
            Assert.DoesNotContain(linking.AllColors, c => c.Name == mine.Name);
        }

        [Fact]
        public void ExportDialogWritesTheTickedColumnsWithTheChosenSeparator()
        {
            // Three columns and one row; the price is a double and the size an int, so the file
            // shows how values are written.
            var data = new ExporterData { PanelName = "Trades" };
            data.Columns.AddRange(new[] { new ExporterColumn { Header = "Symbol" }, new ExporterColumn { Header = "Price" }, new ExporterColumn { Header = "Size" } });
            data.Rows.Add(new ExporterRow { Cells = { new ExporterCell { Value = "ESZ6" }, new ExporterCell { Value = 5990.25 }, new ExporterCell { Value = 2 } } });
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            string proposed = null;
            // Records the proposed file name and returns the temp file only for a filter offering
            // CSV, null for any other.
            Application.Instance.SaveFileDialog = (name, filter) => { proposed = name; return filter.Contains("*.csv") ? file : null; };
            var window = Open<ExportScreen>(new PluginParameters(S<ExportScreen>("ExporterDataParameter"), data));

            var price = window.Browser.ViewControllers.OfType<CheckBoxViewController>().Single(c => c.Label == "Price");
            // Unticking Price takes its column out of the export.
            window.Browser.RaiseEvent(price.ElementId + "_value", "change", false);
            // Separator drop-down index "1"; the expected lines below show it is the semicolon.
            window.Browser.RaiseEvent(S<ExportScreen>("SeparatorId") + "_value", "change", "1");
            Click(window, S<ExportScreen>("ExportButtonId"));
            // Reset right after the click; an assertion failing before this line would leave the
            // hook set.
            Application.Instance.SaveFileDialog = null;

            // The panel name is proposed as the file name.
            Assert.Equal("Trades", proposed);
            // With Price unticked, header and row keep only Symbol and Size, joined by the chosen
            // separator.
            Assert.Equal(new[] { "Symbol;Size", "ESZ6;2" }, System.IO.File.ReadAllLines(file));
            System.IO.File.Delete(file);
            // Export success is reported as a popup titled with the plug-in's title.
            Assert.Contains(Application.Instance.Notifications.Popups, p => p.Title == S<ExportScreen>("PluginTitle"));
            Assert.True(window.IsClosed);
        }
    
        [Fact]
        public void BrowserPanelLoadsItsStartAddressThenTheTypedOneAndGoesBack()
        {
            const string start = "http://127.0.0.1:9/start", next = "http://127.0.0.1:9/next";
            var window = Open<Browser>(new PluginParameters(S<Browser>("UrlParam"), start));
            // A single HTML control is shown; its Url is what every check below reads.
            var control = Assert.Single(window.HtmlControls);
            // Opening loads the start address twice, each on a pool thread: the load posted from Populate, and the one
            // that the address box's change starts when Populate fills it. The user types once both have run.
            Assert.True(SpinWait.SpinUntil(() => control.Url == start, 5000));
            // Lets the second start load finish so it cannot overwrite the typed address later.
            Thread.Sleep(200);
            Assert.Equal(start, window.Browser.ViewControllers.OfType<TextBoxViewController>().Single().Text);

            // Typing an address is a change event on the address box's value element.
            window.Browser.RaiseEvent(S<Browser>("UrlBoxId") + "_value", "change", next);
            Assert.True(SpinWait.SpinUntil(() => control.Url == next, 5000));
            // Back and forward are checked at once, with no polling, so they change the control's
            // Url before RaiseEvent returns.
            window.Browser.RaiseEvent(S<Browser>("BackButtonId"), S<Browser>("ClickEvent"));
            Assert.Equal(start, control.Url);
            window.Browser.RaiseEvent(S<Browser>("ForwardButtonId"), S<Browser>("ClickEvent"));
            Assert.Equal(next, control.Url);
        }

        [Fact]
        public void TechnicalBrowserTellsItsCallerOfEachPageAndOfItsClosing()
        {
            var window = Open<TechnicalBrowser>();
            var control = Assert.Single(window.HtmlControls);
            // The plug-in is driven through IBrowser, as its caller would drive it.
            var browser = (IBrowser)window.Plugin;
            var events = new List<string>();
            // Handlers lock the list because page loads raise Navigated from pool threads.
            browser.Navigated += (_, e) => { lock (events) events.Add("navigated " + e.Url); };
            browser.Closed += (_, e) => { lock (events) events.Add("closed"); };
            // Opening loads the panel's start page on a pool thread (posted from Populate), which may be done before the
            // caller subscribes; the caller navigates once it has run.
            Assert.True(SpinWait.SpinUntil(() => control.Url != null, 5000));
            Thread.Sleep(100);

            // Navigate and Close are called right after each other; each should be reported once.
            browser.Navigate("http://127.0.0.1:9/login");
            browser.Close();

            // Only the last two entries are compared, since whether the start page's load was
            // recorded depends on timing.
            Assert.Equal(new[] { "navigated http://127.0.0.1:9/login", "closed" }, events.Skip(events.Count - 2));
            Assert.True(window.IsClosed);

            // A caller that navigates before the window is opened gets that page (loaded as the control is made, and by the
            // load that opening posts), not the start page over it.
            var early = new TechnicalBrowser();
            events.Clear();
            early.Navigated += (_, e) => { lock (events) events.Add(e.Url); };
            early.Navigate("http://127.0.0.1:9/early");
            // Opening it by hand with its own GetInfo, the way the platform opens a panel.
            window = NativeWindow.Open(early, TechnicalBrowser.GetInfo());
            // Waits for both loads: the one made with the control and the one opening posts.
            Assert.True(SpinWait.SpinUntil(() => { lock (events) return events.Count == 2; }, 5000));
            // Both loads report the early page, so the start page never replaces it.
            Assert.Equal(new[] { "http://127.0.0.1:9/early", "http://127.0.0.1:9/early" }, events);
            Assert.Equal("http://127.0.0.1:9/early", Assert.Single(window.HtmlControls).Url);
            window.Close();
        }
    
        /// <summary>Waits (polling) until the platform is sent a command of that type.</summary>
        private static T WaitForCommand<T>(Action action, int seconds = 15) where T : ApplicationCommand
        {
            // Receives the first command of type T; later ones are ignored because ??= assigns
            // only while command is null.
            T command = null;
            Action<ApplicationCommand> sent = c => command ??= c as T;
            Application.Instance.CommandSent += sent;
            try
            {
                action();
                // Polls until a matching command arrives or the time runs out, failing with the
                // type's name; it sits in try so the handler is removed even on failure.
                Assert.True(SpinWait.SpinUntil(() => command != null, TimeSpan.FromSeconds(seconds)), typeof(T).Name);
            }
            finally
            {
                Application.Instance.CommandSent -= sent;
            }
            return command;
        }

        [Fact]
        public void BackupManagerBacksTheSettingsUpIntoTheChosenFileAfterItsStepsAndComesBack()
        {
            // Every open-file dialog in this test returns the same path, whatever name, filter or
            // folder is asked for.
            Application.Instance.OpenFileDialog = (name, filter, folder) => "/tmp/backups/chosen.zip";
            var window = Open<BackupManager>();
            string welcome = S<BackupManager>("쒽");
            // The click on the element built from two module getters opens the settings page
            // checked below.
            Click(window, welcome + S<BackupManager>("쓨"));

            // The settings page proposes a file named by the time in the platform's backup folder; the dialog changes it.
            var file = window.Browser.ViewControllers.OfType<HotInputViewController>().Single();
            // Before the dialog, the proposed file lies in the platform's backup settings folder.
            Assert.StartsWith(FilesHelper.PathBackupSettingsFolder, file.Title);
            Click(window, file.ElementId);
            // The dialog's answer replaces the file shown.
            Assert.Equal("/tmp/backups/chosen.zip", file.Title);
            // Ticks the history checkbox; the command below must carry it as
            // BackupHistoricalSymbolsCache.
            window.Browser.RaiseEvent("CreateBackupbackupHistory_value", "change", "true");

            // The backup page shows its steps done one by one, then asks the platform for the backup.
            var backup = WaitForCommand<ApplicationCommandBackupSettings>(() => Click(window, "next"));
            Assert.Equal(("/tmp/backups/chosen.zip", true), (backup.Path, backup.BackupHistoricalSymbolsCache));
            Assert.Contains("쓈", window.Browser["BackupProcess쑽collectConnections"].Classes);
            // While the backup page is shown, the start screen's entry is gone.
            Assert.DoesNotContain(window.Browser.ViewControllers, c => c.ElementId == welcome + S<BackupManager>("쓨"));
            Click(window, "finish");
            // Finish returns to the start screen, whose entry is back.
            Assert.Contains(window.Browser.ViewControllers, c => c.ElementId == welcome + S<BackupManager>("쓨"));

            // Back on the start screen closes the tool.
            Click(window, "back");
            // Back on the start screen closes the window.
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void BackupManagerShowsTheStoredHistoricalSymbolsChoiceEachTimeItsSettingsOpen()
        {
            // Stored as true before opening; the finally block sets it back to false for other
            // tests.
            Application.Instance.Settings.SetSettingValue(SettingKeys.BackupSettings_BackupHistoricalSymbols, true);
            try
            {
                var window = Open<BackupManager>();
                // Two visits check that the checkbox reads the stored choice each time the page
                // opens, not only the first.
                for (int visit = 0; visit < 2; visit++)
                {
                    // The same start screen entry as in the backup test.
                    Click(window, S<BackupManager>("쒽") + S<BackupManager>("쓨"));
                    Assert.True(window.Browser.ViewControllers.OfType<CheckBoxViewController>().Single().Checked);
                    Click(window, "back");
                }
            }
            finally
            {
                Application.Instance.Settings.SetSettingValue(SettingKeys.BackupSettings_BackupHistoricalSymbols, false);
            }
        }

        [Fact]
        public void BackupManagerRecoverAsksThePlatformToRestoreTheChosenBackup()
        {
            string asked = null;
            // The hook keeps the folder the dialog was given and answers a file inside it.
            Application.Instance.OpenFileDialog = (name, filter, folder) => System.IO.Path.Combine(asked = folder, "old.zip");
            var window = Open<BackupManager>();
            string welcome = S<BackupManager>("쒽");
            // A one-second wait: restore is asked for straight after the dialog, with no steps in
            // between.
            var restore = WaitForCommand<ApplicationCommandRestoreSettings>(() => Click(window, welcome + S<BackupManager>("쓔")), 1);
            // The dialog starts in the platform's backup settings folder.
            Assert.Equal(FilesHelper.PathBackupSettingsFolder, asked);
            Assert.Equal(System.IO.Path.Combine(asked, "old.zip"), restore.Path);
            // The window stays on its start screen after asking for the restore.
            Assert.Contains(window.Browser.ViewControllers, c => c.ElementId == welcome + S<BackupManager>("쓨"));
        }

        [Fact]
        public void HistoryExportWritesTheChosenHistoryIntoACsvFileCountsTheEndedTasksAndRemovesThem()
        {
            // A new temp folder per run, so the single file found below can only be this export's.
            FilesHelper.HistoryExportDefaultFolderPath = System.IO.Directory.CreateTempSubdirectory("export").FullName;
            var symbol = Symbols("ESZ6").Single();
            var window = Open<HistoryExport>();

            // "New download" asks the platform for its history request screen, which hands the chosen request back.
            var request = WaitForCommand<ApplicationCommandOpenPlugin>(() => Click(window, "pExportButtonNewTask"), 1);
            Assert.Equal("history", request.Name);
            var from = new DateTime(2026, 12, 10, 14, 30, 0, DateTimeKind.Utc);
            var export = (Action<HistoryRequestParameters>)request.Parameters.GetParam("HistoryExportProcessor");
            // One hour of one-minute bars is asked for; the vendor answers any request with three
            // bars.
            var parameters = new HistoryRequestParameters
            {
                Symbol = symbol,
                Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last),
                FromTime = from,
                ToTime = from.AddHours(1),
            };
            // Calling the processor as the history screen would adds one task row.
            export(parameters);
            var row = window.Browser.ViewControllers.OfType<TemplateViewController>().Single();
            Assert.True(window.Browser["pExportListTasks"].Visible);
            // Nothing has ended yet, so there is nothing for "Remove completed" to remove.
            Assert.Equal("True", window.Browser["pExportButtonRemoveCompletedTask"].Values["SetDisabled"]);
            Assert.False(window.Browser["pExportExpandEndedTaskBlock"].Visible);

            // The row's start runs the task: the symbol's history is written to a CSV file in the export folder.
            Click(window, row.ElementId + S<HistoryExport>("쓩"));
            // Polls up to five seconds for the counter to read "1:1"; the null-conditional covers
            // the element not being there yet.
            Assert.True(SpinWait.SpinUntil(() => window.Browser["pExportCountTasks"]?.Values.GetValueOrDefault("SetInnerHtml") == "1:1", TimeSpan.FromSeconds(5)));
            string file = Assert.Single(System.IO.Directory.GetFiles(FilesHelper.HistoryExportDefaultFolderPath));
            Assert.EndsWith(".csv", file);
            string[] lines = System.IO.File.ReadAllLines(file);
            Assert.Equal(S<HistoryExport>("BarHeader"), lines[0]);
            // The vendor's bars have open, high, low and close all at 100 + i, so the first field
            // reads 100, 101 and 102 whichever price it holds.
            Assert.Equal(new[] { "100", "101", "102" }, lines.Skip(1).Select(l => l.Split(S<HistoryExport>("Separator"))[0]));

            // "Remove completed" drops the ended task and its row.
            Assert.True(window.Browser["pExportExpandEndedTaskBlock"].Visible);
            // Removing the completed task leaves no rows, and the empty-list notice shows.
            Click(window, "pExportButtonRemoveCompletedTask");
            Assert.Empty(window.Browser.ViewControllers.OfType<TemplateViewController>());
            Assert.True(window.Browser["pExportListNoTasks"].Visible);

            // The list holds at most 150 tasks: at the limit "New download" is disabled.
            for (int i = 0; i < 150; i++)
            {
                // From an empty list, each of the 150 adds is made with the button still enabled.
                Assert.Equal("False", window.Browser["pExportButtonNewTask"].Values["SetDisabled"]);
                export(parameters);
            }
            // After the 150th add the list is full and the button is disabled.
            Assert.Equal("True", window.Browser["pExportButtonNewTask"].Values["SetDisabled"]);
        }

        /// <summary>An object with settings in visual groups (and one outside them).</summary>
        private sealed class Customizable : ICustomizable
        {
            /// <summary>
            /// Setting order: the Lines group is created with 10 and Colors with 5, which decides
            /// their places in the sidebar.
            /// </summary>
            private readonly IList<SettingItem> settings;

            public Customizable()
            {
                // The Lines action records its call in Calls and returns "Lines".
                var lines = new SettingItemVisualGroup("Lines", 10) { FirstActionInfo = new GroupActionInfo(_ => { this.Calls.Add("Lines action"); return "Lines"; }) };
                var colors = new SettingItemVisualGroup("Colors", 5);
                // Name has no group, so it lands in the default group; Style asks for
                // confirmation, Width does not.
                this.settings = new List<SettingItem>
                {
                    new SettingItemString("Name", "Chart") { SortIndex = 1 },
                    new SettingItemString("Width", "1") { VisualGroup = lines, SortIndex = 2 },
                    new SettingItemString("Style", "Solid") { VisualGroup = lines, SortIndex = 1, ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation },
                    new SettingItemString("Title", "Main") { VisualGroup = colors },
                };
            }

            /// <summary>
            /// Records, in order, each value the screen applies and each group action run.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();

            public IList<SettingItem> Settings
            {
                get => this.settings;
                // The setter leaves the list in place and only logs each item pushed as
                // "Name=Value", so the test sees exactly what the screen applied.
                set => this.Calls.AddRange(value.Select(item => $"{item.Name}={item.Value}"));
            }
        }

        /// <summary>
        /// The names of the settings currently shown, in page order.
        /// </summary>
        private static List<string> Shown(NativeWindow window) =>
            window.Browser.ViewControllers.OfType<SettingItemViewController>().Select(c => c.SettingItem.Name).ToList();

        [Fact]
        public void SettingsScreenShowsTheGroupsOfAnObjectAndAppliesEachEditedValue()
        {
            var customizable = new Customizable();
            var window = Open<SettingsEditor>(new PluginParameters().Add(S<SettingsEditor>("CustomizableParam"), customizable));

            // The sidebar: the items outside any group under "restore defaults" (first), then the groups in their order.
            var groups = window.Browser.ViewControllers.Where(c => c.GetType().Name == "SettingsGroupViewController").ToList();
            // The default group first, then Colors (5) before Lines (10).
            Assert.Equal(new[] { S<SettingsEditor>("DefaultGroupKey"), "Colors", "Lines" }, groups.Select(g => window.Browser[g.ElementId + "_label"].Values["Text"]));
            // The default group is shown first and holds only Name.
            Assert.Equal(new[] { "Name" }, Shown(window));

            // groups[2] is Lines; clicking its label shows its settings.
            Click(window, groups[2].ElementId + "_label");
            // Style (SortIndex 1) comes before Width (SortIndex 2).
            Assert.Equal(new[] { "Style", "Width" }, Shown(window));

            // A plain value goes to the object at once; one that asks for confirmation waits for Apply.
            var style = customizable.Settings.Single(s => s.Name == "Style");
            window.Browser.RaiseEvent("Width_value", "change", "2");
            window.Browser.RaiseEvent("Style_value", "change", "Dash");
            // Only Width reached the object; Style waits for confirmation.
            Assert.Equal(new[] { "Width=2" }, customizable.Calls);
            Assert.Equal("Solid", style.Value);
            // A value waiting for confirmation shows the apply panel.
            Assert.True(window.Browser[S<SettingsEditor>("ApplyPanelId")].Visible);
            Click(window, S<SettingsEditor>("ApplyButtonId"));
            // Apply pushes the waiting value to the setting.
            Assert.Equal("Dash", style.Value);
            // Nothing is left to apply: the settings list is shown again, the apply panel hidden.
            Assert.Equal((true, false), (window.Browser[S<SettingsEditor>("SettingsContainerId")].Visible, window.Browser[S<SettingsEditor>("ApplyPanelId")].Visible));

            // A group's action button runs its action.
            Click(window, groups[2].ElementId + "_firstActionButton");
            // Skip(1) passes over the "Width=2" entry; the group action adds one entry.
            Assert.Equal(new[] { "Lines action" }, customizable.Calls.Skip(1));

            // Closing with an edit still waiting asks first; "Yes" applies it and closes.
            window.Browser.RaiseEvent("Style_value", "change", "Dot");
            ((INativeWindow)window).Close();
            // With an edit still waiting, closing does not close the window at once.
            Assert.False(window.IsClosed);
            var question = Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message == S<SettingsEditor>("UnsavedChangesMessage"));
            // Answering Yes applies the edit, then closes.
            Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
            Assert.Equal("Dot", style.Value);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void SettingsScreenFooterSetsAPanelsDefaultsAndSavesATemplateThatANewPanelsScreenLists()
        {
            // The platform hands the screen a panel's settings; a column's width is edited, set as default, saved as "Wide".
            var window = Open<SettingsEditor>(new PluginParameters().Add(S<SettingsEditor>("CustomizableParam"), new PluginSettingsMerger(Open<AlertsLog>().Plugin)));
            // The first shown setting is a column; its value is passed as one string.
            string column = Shown(window)[0] + "_value";
            window.Browser.RaiseEvent(column, "change", "55;True;0");
            // Any name prompt answers "Wide", which becomes the template's name.
            Application.Instance.NameDialog = proposed => "Wide";
            try
            {
                Click(window, S<SettingsEditor>("FooterMenuButtonId"));
                // The first two menu items set the defaults and save the template, in that order.
                window.ContextMenu.Items[0].Click();
                window.ContextMenu.Items[1].Click();

                // A new panel of that type opens with those settings; its screen's footer menu lists the template.
                var next = Open<SettingsEditor>(new PluginParameters().Add(S<SettingsEditor>("CustomizableParam"), new PluginSettingsMerger(Open<AlertsLog>().Plugin)));
                Assert.Equal("55;True;0", next.Browser[column].Values["SetValueString"]);
                Click(next, S<SettingsEditor>("FooterMenuButtonId"));
                // The fourth item of the footer menu is the saved template.
                Assert.Equal("Wide", next.ContextMenu.Items[3].Text);
            }
            finally
            {
                Application.Instance.NameDialog = null;
                // Defaults and templates are cleared so later panels start from the plug-in's own
                // settings.
                Application.Instance.PluginDefaults.Clear();
                Application.Instance.PluginTemplates.Clear();
            }
        }

        [Fact]
        public void HistoryImportReadsTheChosenFileAsBarsOfThePickedPeriodForItsCaller()
        {
            string file = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory("import").FullName, "bars.csv");
            // A header line and two one-minute bars separated by semicolons.
            System.IO.File.WriteAllLines(file, new[] { "Date;Open;High;Low;Close;Volume;Ticks", "2026.12.10 14:30;100;101;99;100.5;10;3", "2026.12.10 14:31;100.5;102;100;101.5;12;4" });
            var symbol = Symbols("ESZ6").Single();
            (IHistoryDataProvider Provider, Period Period, HistoryType Type) imported = default;
            // The caller's callback receives the reader, the period and the history type.
            var window = Open<HistoryImport>(new PluginParameters()
                .Add(S<HistoryImport>("쒊"), new Action<IHistoryDataProvider, Period, HistoryType>((provider, period, type) => imported = (provider, period, type)))
                .Add(S<HistoryImport>("쓏"), symbol));

            // No file yet: the screen says so and the import is off; the open-file dialog gives the file.
            var import = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == S<HistoryImport>("쓯"));
            // With no file chosen, import is disabled.
            Assert.False(import.Enabled);
            Application.Instance.OpenFileDialog = (name, filter, folder) => file;
            // The open-file button takes the file from the dialog hook and enables import.
            Click(window, S<HistoryImport>("쓀"));
            Assert.True(import.Enabled);

            // One-minute bars: Import hands the file's reader to the caller, which reads it as bars.
            window.Browser.RaiseEvent(S<HistoryImport>("쒤") + "_value", "change", "2");
            // Import hands the reader to the callback and closes the window.
            Click(window, S<HistoryImport>("쓯"));
            Assert.True(window.IsClosed);
            // Drop-down index "2" gives one-minute bars of type Last.
            Assert.Equal((Period.MIN1, HistoryType.Last), (imported.Period, imported.Type));
            var bars = new List<IHistoryItem>();
            // The reader is disposed after the loop; a null History reply counts as no items.
            using (var provider = (IDisposable)imported.Provider)
                while (!imported.Provider.AllDataAlreadyProvided)
                    bars.AddRange(imported.Provider.GetHistory(CancellationToken.None)?.History ?? new List<IHistoryItem>());
            // Closing prices of both lines, in file order.
            Assert.Equal(new[] { 100.5, 101.5 }, bars.Cast<HistoryItemBar>().Select(b => b.Close));
            // The second bar's time is the second line's time as written; DateTime equality
            // ignores Kind, so the zone is not checked.
            Assert.Equal(new DateTime(2026, 12, 10, 14, 31, 0), bars[1].TimeLeft);
        }

        [Fact]
        public void TaskSetupReturnsTheRequestWhenItIsValidAndSaysWhyWhenNot()
        {
            var symbol = Symbols("ESZ6").Single();
            var from = new DateTime(2026, 12, 10, 14, 30, 0, DateTimeKind.Utc);
            HistoryRequestParameters chosen = null;
            // Opens a fresh setup dialog for the same symbol and start, with only the end
            // changing.
            NativeWindow OpenSetup(DateTime to) => Open<TaskSetup>(new PluginParameters()
                .Add(S<TaskSetup>("쓐"), new HistoryRequestParameters { Symbol = symbol, Aggregation = new HistoryAggregationTime(Period.MIN1), FromTime = from, ToTime = to })
                .Add(S<TaskSetup>("쓳"), new Action<HistoryRequestParameters>(request => chosen = request)));

            // The end before the start: a message box says so and the dialog stays.
            var window = OpenSetup(from.AddHours(-1));
            Click(window, S<TaskSetup>("쒣"));
            Assert.Null(chosen);
            Assert.False(window.IsClosed);
            // Answering OK dismisses the message box so later tests do not find it.
            Application.Instance.Notifications.Answer(Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message == S<TaskSetup>("쓙")), MessageBoxResult.OK);

            window = OpenSetup(from.AddHours(1));
            // The single drop-down lists the aggregation types; Time must be among them.
            var aggregations = window.Browser.ViewControllers.OfType<DropDownViewController>().Single().Items;
            Assert.Contains(aggregations, item => (string)item.Value == "Time");
            Click(window, S<TaskSetup>("쒣"));
            Assert.True(window.IsClosed);
            // The callback gets the request as set up, with Time aggregation.
            Assert.Equal((symbol, "Time", from, from.AddHours(1)), (chosen.Symbol, chosen.Aggregation.Name, chosen.FromTime, chosen.ToTime));
        }

        [Fact]
        public void HistoryImportAdvancedSettingsReadTheFileWithTheSeparatorTyped()
        {
            string file = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory("import").FullName, "bars.txt");
            // Columns separated by "|", which the default settings do not split.
            System.IO.File.WriteAllLines(file, new[] { "Date|Price", "2026.12.10 14:30|100.5", "2026.12.10 14:31|100.75" });
            // Opened with a file but no callback.
            var window = Open<HistoryImport>(new PluginParameters().Add(S<HistoryImport>("쒜"), file));
            var import = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == S<HistoryImport>("쓯"));
            // The default separator does not read the file, so import stays disabled.
            Assert.False(import.Enabled);

            // The settings grow the window; the separator typed splits the file into its columns; with the price mapped to
            // the second one, the first line of these ticks reads and the file can be imported.
            Click(window, S<HistoryImport>("쑻"));
            // Showing the advanced settings resizes the window to 485 by 700.
            Assert.Equal(new System.Drawing.Size(485, 700), window.Size);
            // The separator is read on input, as it is typed.
            window.Browser.RaiseEvent(S<HistoryImport>("쓢쒇") + "_value", "input", "|");
            // Splitting alone is not enough: the columns are not mapped yet.
            Assert.False(import.Enabled);
            // The last two column rows belong to the file's two columns.
            var rows = window.Browser.ViewControllers.Where(c => c.GetType().Name == "ImportColumnViewController").TakeLast(2).ToList();
            for (int i = 0; i < rows.Count; i++)
                window.Browser.RaiseEvent(rows[i].ElementId + S<HistoryImport>("쓋") + "_value", "change", i.ToString());
            Assert.True(import.Enabled);
        }

        [Fact]
        public void HistoryImportOpenedWithoutACallbackClosesOnImport()
        {
            string file = System.IO.Path.Combine(System.IO.Directory.CreateTempSubdirectory("import").FullName, "bars.csv");
            System.IO.File.WriteAllLines(file, new[] { "Date;Open;High;Low;Close;Volume;Ticks", "2026.12.10 14:30;100;101;99;100.5;10;3" });
            var window = Open<HistoryImport>(new PluginParameters().Add(S<HistoryImport>("쒜"), file));
            // With no callback given, import still closes the window.
            Click(window, S<HistoryImport>("쓯"));
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void HistoryImportSeparateDateAndTimeFieldsSwapTheFormatBoxesInTheShownSettings()
        {
            // Opened with no parameters at all: no file, callback or symbol.
            var window = Open<HistoryImport>(new PluginParameters());
            Click(window, S<HistoryImport>("쑻"));
            // Turns on separate date and time fields.
            window.Browser.RaiseEvent(S<HistoryImport>("쓢쓖") + "_value", "change", "true");
            // Passes when the element is missing (a null Visible) or visible; it fails only when
            // it is hidden.
            Assert.NotEqual(false, window.Browser[S<HistoryImport>("쓢쓴")]?.Visible);
            Assert.True(window.Browser[S<HistoryImport>("쓢쒁")].Visible);
            Assert.False(window.Browser[S<HistoryImport>("쓢쓺")].Visible);
        }
}
}
