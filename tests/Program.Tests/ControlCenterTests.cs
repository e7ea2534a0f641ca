/*
 * Drives the platform's top bar, its about screen and its licences screen in windows opened
 * through PluginWindows, raising browser events and answering message boxes as a user would. It
 * checks what the screens show and which application commands they send. Sent runs one step and
 * collects every ApplicationCommand raised on Application.Instance.CommandSent during it, so a
 * test can assert on just that step's commands. All tests share the process-wide Application and
 * Core instances, so each one uses Guid-based names for what it adds and closes its window at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using MainBar = global::ControlCenter.ControlCenter;
using LicencesScreen = global::ControlCenter.UserLicencesManagerScreenPlugin;
using About = global::ControlCenter.AboutScreen;
using TickerItem = global::ControlCenter.TickerItemController;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The control center (122): the platform's top bar and its licences screen, opened from their GetInfo() in stand-in
    /// windows. Their element ids, event names and texts are the `a.n` / `LocalStrings` getters' own names.
    /// </summary>
    public class ControlCenterTests
    {
        /// <summary>
        /// The handler is attached only while the action runs, and the finally detaches it even
        /// when the action throws, so a failed test leaves no handler on the shared Application
        /// instance.
        /// </summary>
        private static List<ApplicationCommand> Sent(Action action)
        {
            var sent = new List<ApplicationCommand>();
            // The lock guards the list in case commands are raised from more than one thread while
            // the action runs.
            Action<ApplicationCommand> record = c => { lock (sent) sent.Add(c); };
            Application.Instance.CommandSent += record;
            try
            {
                action();
            }
            finally
            {
                Application.Instance.CommandSent -= record;
            }
            // The list is returned after the handler is gone, so nothing more is added while the
            // caller reads it.
            return sent;
        }

        private static NativeWindow OpenMainBar() => Open<MainBar>();

        [Fact]
        public void TheWorkspaceMenuListsTheWorkspacesAndSwitchesToOne()
        {
            // The Guid suffix makes the workspace name unique, so the Single lookup by name below
            // cannot match a workspace left by another test.
            var other = Application.Instance.AddWorkspace("Other " + Guid.NewGuid().ToString("N"));
            var window = OpenMainBar();

            // A right click on the bar shows its menu; its workspaces item lists them, the active one checked.
            Assert.True(window.Browser.RaiseEvent("쓳", "쒑"));
            var workspaces = window.ContextMenu.Items.Single(i => i.Text == "쓹").Items;
            Assert.True(workspaces.Single(i => i.Text == Application.Instance.ActiveWorkspace.Name).Checked);
            var pick = workspaces.Single(i => i.Text == other.Name);
            Assert.False(pick.Checked);
            // Choosing the item must send exactly one ApplicationCommandSetWorkspace that carries
            // the picked workspace's id; the test checks that command, not which workspace becomes
            // active.
            var sent = Sent(() => pick.Action(pick));
            Assert.Equal(other.Id, sent.OfType<ApplicationCommandSetWorkspace>().Single().WorkspaceId);

            // Its visibility item shows or hides a block of the bar (the ticker tape), and the bar's settings keep that.
            var tickerTape = window.ContextMenu.Items.Single(i => i.Text == "쓝").Items.Single(i => i.Text == "쒢");
            // Checked is flipped by hand before the item's Action runs, as a menu click would flip
            // it; the two asserts below expect the block's visibility and its stored setting to
            // follow the new state.
            tickerTape.Checked = !tickerTape.Checked;
            tickerTape.Action(tickerTape);
            Assert.Equal(tickerTape.Checked, window.Browser.ViewControllers.Single(c => c.GetType().Name == "TickerTapeController").Visible);
            // The bar keeps its block visibilities as a nested List<SettingItem> inside one
            // setting, so both are looked up by name.
            var blocks = (List<SettingItem>)window.Plugin.Settings.Single(s => s.Name == "쒷").Value;
            Assert.Equal(tickerTape.Checked, blocks.Single(s => s.Name == "쓵").Value);
            window.Close();
        }

        [Fact]
        public void ClosingTheBarAsksFirstThenExitsThePlatform()
        {
            var window = OpenMainBar();
            // With confirmation required, closing raises OKCancel message boxes instead of exiting
            // at once.
            Application.Instance.AllowCloseApplicationWithoutConfirmation = false;
            var sent = Sent(() =>
            {
                // Each close asks (open orders or positions, then closing at all); OK goes on; the last one exits.
                ((INativeWindow)window).Close(PluginClosingContext.ClosedByUser);
                // At most three boxes are answered, and the loop stops as soon as the window
                // reports closed, so a run that raises fewer prompts also passes.
                for (int i = 0; i < 3 && !window.IsClosed; i++)
                {
                    // Last picks the newest OKCancel box, which is the one raised by the latest
                    // close step.
                    var box = Application.Instance.Notifications.MessageBoxes.Last(b => b.Buttons == MessageBoxButton.OKCancel);
                    Application.Instance.Notifications.Answer(box, MessageBoxResult.OK);
                }
            });
            Assert.True(window.IsClosed);
            Assert.Contains(sent, c => c is ApplicationCommandExitApplication);
        }

        [Fact]
        public void TheTickerTapeShowsTheSymbolsThatItsPickerReturns()
        {
            // Two unique six-character suffixes keep these symbols apart from symbols made by
            // other tests.
            var symbols = ScreensTests.Symbols("TT" + Guid.NewGuid().ToString("N").Substring(0, 6), "TU" + Guid.NewGuid().ToString("N").Substring(0, 6));
            var window = OpenMainBar();

            // A click on the empty tape asks the platform for the symbol picker, with its callback.
            var open = Sent(() => Assert.True(window.Browser.RaiseEvent("쓢쓱", "쓂"))).OfType<ApplicationCommandOpenPlugin>().Single();
            // The picker's callback is found among the command's parameters by its delegate type;
            // calling it with the symbols and "Change" does what a choice in the picker would do.
            var callback = open.Parameters.Values.OfType<Action<IEnumerable<Symbol>, string>>().Single();
            callback(symbols, "Change");

            var items = window.Browser.ViewControllers.OfType<TickerItem>().ToList();
            // The tape must show one item per symbol, in the order the symbols were passed, each
            // with Change as its extra value.
            Assert.Equal(symbols.Select(s => s.Name), items.Select(i => i.DataProvider.Symbol.Name));
            Assert.All(items, i => Assert.Equal(global::ControlCenter.TickerValueType.Change, i.AdditionalValueType));
            window.Close();
        }

        [Fact]
        public void AFavouriteConnectionsSwitchConnectsAndDisconnectsIt()
        {
            // Marking the first connection info as a favourite makes the bar show a row with a
            // switch for it.
            var info = ConnectionScreenTests.Vendor("Favourite " + Guid.NewGuid().ToString("N"))[0];
            info.IsFavourite = true;
            var window = OpenMainBar();
            var row = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.FavoriteConnectionViewController>().Single(r => r.ConnectionInfo == info);

            Assert.True(window.Browser.RaiseEvent(row.ElementId + "_toggle", "click"));
            // Connecting happens in the background, so the test polls; the ?. covers the moment
            // before the connection exists in Core.Instance.Connections.
            SyteNoFixture.WaitFor(() => Core.Instance.Connections[info.ConnectionId]?.State == ConnectionState.Connected);
            Assert.True(window.Browser.RaiseEvent(row.ElementId + "_toggle", "click"));
            SyteNoFixture.WaitFor(() => Core.Instance.Connections[info.ConnectionId].State == ConnectionState.Disconnected);
            window.Close();
        }

        [Fact]
        public void TheAboutScreenShowsTheVersionAndTellsTheUserOfTheUpdateState()
        {
            var window = Open<About>();
            var updates = Application.Instance.UpdatesManager;
            // The flag is cleared first so the assert below shows that the update check itself set
            // it.
            updates.UserInformedAboutUpdate = false;

            // A change of the update state redraws the screen, with the running version, and counts as told while it shows.
            updates.CheckUpdates();
            Assert.True(updates.UserInformedAboutUpdate);
            Assert.Contains(Core.Instance.CurrentVersion.ToString(), window.Browser.Elements["쓮"].Values.Values);
            window.Close();
        }

        [Fact]
        public void SigningInToTheLicenceServerIsRefusedHere()
        {
            var window = Open<LicencesScreen>();
            Assert.True(window.Browser.RaiseEvent("LoginButtonId", "click"));
            // The sign-in ends asynchronously; the test waits for the licences state to turn to
            // Error before looking at the panels.
            SyteNoFixture.WaitFor(() => Core.Instance.Licences.State == ConnectionState.Error);
            // The timer tick is run by hand so the screen redraws its panels from the new state
            // before their classes are checked.
            window.Plugin.OnAsyncTimer();
            Assert.DoesNotContain("HiddenClass", window.Browser.Elements["LoggedOutPanelId"].Classes);
            Assert.Contains("HiddenClass", window.Browser.Elements["LicencesPanelId"].Classes);
            window.Close();
        }

        [Fact]
        public void ClosingTheBarWithLocalOrdersExitsOnceTheUserConfirms()
        {
            // A pending local order adds its own prompt to the close; the finally removes it so
            // later tests see no local orders.
            var local = new TradingPlatform.BusinessLayer.LocalOrders.LocalOrder("local " + Guid.NewGuid().ToString("N"));
            Core.Instance.LocalOrders.Add(local);
            var window = OpenMainBar();
            Application.Instance.AllowCloseApplicationWithoutConfirmation = false;
            try
            {
                var sent = Sent(() =>
                {
                    ((INativeWindow)window).Close(PluginClosingContext.ClosedByUser);
                    // Each pass answers the newest OKCancel box with OK, for at most three
                    // prompts, until the window is closed.
                    for (int i = 0; i < 3 && !window.IsClosed; i++)
                        Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(b => b.Buttons == MessageBoxButton.OKCancel), MessageBoxResult.OK);
                });
                Assert.True(window.IsClosed);
                Assert.Contains(sent, c => c is ApplicationCommandExitApplication);
            }
            finally
            {
                Core.Instance.LocalOrders.Remove(local);
            }
        }

        [Fact]
        public void ClosingTheBarDisposesTheTickerTapesItems()
        {
            var window = OpenMainBar();
            // One ticker item is added through the picker's callback first, so the close has
            // something to dispose.
            var open = Sent(() => window.Browser.RaiseEvent("쓢쓱", "쓂")).OfType<ApplicationCommandOpenPlugin>().Single();
            open.Parameters.Values.OfType<Action<IEnumerable<Symbol>, string>>().Single()(ScreensTests.Symbols("TV" + Guid.NewGuid().ToString("N").Substring(0, 6)), "Change");
            Assert.NotEmpty(window.Browser.ViewControllers.OfType<TickerItem>());
            window.Close();
            // Once the window is closed the browser must hold no TickerItemController at all.
            Assert.Empty(window.Browser.ViewControllers.OfType<TickerItem>());
        }
    }
}
