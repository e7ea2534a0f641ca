/*
 * These xunit tests open each dialog plugin with NativeWindow.Open, mostly with a PluginParameters
 * bag whose keys come from Id<T>. They drive the dialog by raising browser events on element ids
 * or by calling the plugin's OnKeyDown, then check element values, callbacks and whether the
 * window closed. Callbacks are the Add methods of local lists, so the assertions check both how
 * many calls were made and in what order. Some tests change shared state in Application.Instance
 * or Core.Instance. Those that subscribe to its events unsubscribe in finally, so a failed
 * assertion cannot leave a handler attached for later tests.
 */
using System;
using System.IO;
using PlatformHost;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.OTP;
using ApplicationLocked = global::ApplicationLockedPlugin.ApplicationLockedPlugin;
using Breakeven = global::BreakevenParametersPlugin.BreakevenParametersPlugin;
using ConfirmationPopup = global::ConfirmationPopupPlugin.ConfirmationPopupPlugin;
using DealTicketDetails = global::DealTicketDetailInfoPlugin.DealTicketDetailInfoPlugin;
using LicenceState = global::LicenceManagerStatePlugin.LicenceManagerStatePlugin;
using OTP = global::SymbolListRenamePlugin.OTPPlugin;
using PluginHover = global::PluginHoverPlugin.PluginHoverPlugin;
using Rename = global::SymbolListRenamePlugin.RenamePlugin;
using RenameTemplate = global::SymbolListRenamePlugin.RenameTemplatePlugin;
using ForceUpdate = global::ForceUpdatePlugin.ForceUpdatePlugin;
using ListItemCreator = global::ListItemCreatorPlugin.ListItemsCreatorPlugin;
using OAuth = global::OAuthPlugin.OAuthPlugin;
using MessageBox = global::MessageBoxScreenPlugin.MessageBoxScreenPlugin;
using Edit = global::EditPlugin.EditPlugin;
using TradingPlatform.BusinessLayer.Licence;
using System.Linq;
using System.Net;
using TradingPlatform.PresentationLayer;

namespace Program.Tests
{
    /// <summary>
    /// The dialog screens, each opened from its GetInfo() in a stand-in window as its caller opens it, with
    /// the parameter keys and element ids that the module's own string getters give.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Prefixes the getter name with "@" and passes it, with typeof(T), to
        /// DialogCommands.Resolve. The tests use the returned string as a parameter key, an element
        /// id, an event name or an expected message text, so none of these values is written out as
        /// a literal here.
        /// </summary>
        private static string Id<T>(string getter) => DialogCommands.Resolve(typeof(T), "@" + getter);

        [Fact]
        public void HoverPopupOpensByItsNameAsATransparentScreen()
        {
            // A fresh registry that knows only the hover plugin's assembly, so the name lookup
            // below can only match within it.
            var registry = new ModuleRegistry();
            registry.Register(typeof(PluginHover).Assembly);
            // The lookup uses the Name that the plugin's own GetInfo() reports, so the test breaks
            // if that name stops resolving to a registered type.
            var type = PresentationCommands.FindPlugin(registry, PluginHover.GetInfo().Name);

            // No parameters are passed: the hover popup must open from its type alone.
            var window = NativeWindow.Open(type);

            Assert.IsType<PluginHover>(window.Plugin);
            Assert.True(window.Info.WindowParameters.AllowsTransparency);
            Assert.False(window.IsClosed);
        }

        [Fact]
        public void ConfirmationPopupShowsTheMessageAndRunsTheCallbackOnConfirm()
        {
            // Counts calls to the confirm callback; the later check for exactly 1 catches both a
            // missing call and a repeated one.
            int confirmed = 0;
            var window = NativeWindow.Open(typeof(ConfirmationPopup), new PluginParameters()
                .Add(Id<ConfirmationPopup>("Message"), "Delete the list?")
                .Add(Id<ConfirmationPopup>("YesClick"), new Action(() => confirmed++)));
            // The browser is indexed by element id, and Values is keyed by the setter name, here
            // the HTML the plugin gave the popup's div.
            Assert.Equal("Delete the list?", window.Browser[Id<ConfirmationPopup>("PopupHtmlDiv")].Values["SetHtml"]);

            // Both the element id and the event name are resolved from the plugin's getters, not
            // the usual "click".
            window.Browser.RaiseEvent(Id<ConfirmationPopup>("SendConfirmationPopup"), Id<ConfirmationPopup>("MessageToPlugin"));

            Assert.Equal(1, confirmed);
            Assert.True(window.IsClosed);
        }

        /// <summary>What the user types into a text box: its input element raises input, then change.</summary>
        private static void Type(NativeWindow window, string textBoxId, string text)
        {
            // The same text goes with both events, so a handler bound to either one receives the
            // typed value.
            window.Browser.RaiseEvent(textBoxId + "_value", "input", text);
            window.Browser.RaiseEvent(textBoxId + "_value", "change", text);
        }

        [Fact]
        public void OtpDialogSubmitsTheTypedCodeAndCancelClearsIt()
        {
            // Starts at "old" so the test can see the value being replaced.
            var holder = new OTPHolder { OTPValue = "old" };
            var seen = new List<string>();
            // The callback reads OTPValue at the moment it runs. Each entry in seen is therefore
            // the holder's value at submit or cancel time, not its final value.
            holder.Callback = () => seen.Add(holder.OTPValue);
            // The same bag, and so the same holder, is reused for the second opening below.
            var parameters = new PluginParameters().Add(Id<OTP>("OtpHolderParam"), holder).Add(Id<OTP>("TitleParam"), "Broker login");

            var window = NativeWindow.Open(typeof(OTP), parameters);
            Assert.Equal("Broker login", window.Title);
            // The code typed into the rename box is what the submit click hands to the callback.
            Type(window, Id<OTP>("RenameBoxId"), "123456");
            window.Browser.RaiseEvent(Id<OTP>("SubmitButtonId"), "click");
            Assert.Equal(new[] { "123456" }, seen);
            Assert.True(window.IsClosed);

            // Second opening with the same holder, which now holds "123456" from the submit above.
            window = NativeWindow.Open(typeof(OTP), parameters);
            window.Browser.RaiseEvent(Id<OTP>("CancelButtonId"), "click");
            // Cancel still runs the callback, and it runs after the value is cleared, so null is
            // appended after the submitted code.
            Assert.Equal(new[] { "123456", null }, seen);
            Assert.Null(holder.OTPValue);
        }

        [Fact]
        public void DealTicketDetailsShowTheRowsAndCopyThemToTheClipboard()
        {
            // Two rows. Quantity is at index 1, which is why the row id built below ends in "1"
            // and holds "1.5".
            var items = new List<DealTicketItem> { new DealTicketItem { Key = "Symbol", FormattedValue = "EUR/USD" }, new DealTicketItem { Key = "Quantity", FormattedValue = "1.5" } };
            var window = NativeWindow.Open(typeof(DealTicketDetails), new PluginParameters()
                .Add(Id<DealTicketDetails>("CaptionParam"), "Order placed")
                .Add(Id<DealTicketDetails>("ItemsParam"), items));
            // Row ids are the prefix plus the zero-based item index.
            string row1 = Id<DealTicketDetails>("RowIdPrefix") + "1";
            Assert.Equal("1.5", window.Browser[row1 + Id<DealTicketDetails>("ValueSuffix")].Values["SetInnerHtml"]);
            Assert.Equal("Order placed", window.Browser[Id<DealTicketDetails>("HeaderElementId")].Values["SetInnerHtml"]);

            window.Browser.RaiseEvent(Id<DealTicketDetails>("CopyButtonId"), "click");
            // The clipboard text is checked by polling, for at most 5000 ms. SpinUntil returns
            // false on timeout, which fails the assertion instead of hanging the test.
            Assert.True(SpinWait.SpinUntil(() => window.ClipboardManager.Text != null, 5000));
            // The first row comes first: key, then separator, then formatted value, as in "Symbol"
            // + separator + "EUR/USD".
            Assert.StartsWith("Symbol" + Id<DealTicketDetails>("Separator") + "EUR/USD", window.ClipboardManager.Text);
            // Only containment is checked for the second row, so the text between rows is left
            // open.
            Assert.Contains("Quantity" + Id<DealTicketDetails>("Separator") + "1.5", window.ClipboardManager.Text);

            window.Browser.RaiseEvent(Id<DealTicketDetails>("CloseButtonId"), "click");
            Assert.True(window.IsClosed);

            // a plain-text ticket: its text is what Copy puts on the clipboard
            window = NativeWindow.Open(typeof(DealTicketDetails), new PluginParameters().Add(Id<DealTicketDetails>("ItemsParam"), "Filled 1.5 at 1.1"));
            // Here ItemsParam holds a string rather than a list, and no caption is passed.
            window.Browser.RaiseEvent(Id<DealTicketDetails>("CopyButtonId"), "click");
            Assert.True(SpinWait.SpinUntil(() => window.ClipboardManager.Text != null, 5000));
            Assert.Equal("Filled 1.5 at 1.1", window.ClipboardManager.Text);
        }

        [Fact]
        public void BreakevenDialogPassesTheTypedOffsetOnEnter()
        {
            var offsets = new List<int>();
            // This constructor takes a single key and value, where the other tests chain Add.
            var window = NativeWindow.Open(typeof(Breakeven), new PluginParameters(Id<Breakeven>("CallbackParameterKey"), new Action<int>(offsets.Add)));

            // The offset is typed as the text "250"; the callback receives the integer 250.
            Type(window, Id<Breakeven>("ValueInputId"), "250");
            // Enter goes to the plugin's key handler directly; no button is clicked.
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));

            Assert.Equal(new[] { 250 }, offsets);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void LockScreenUnlocksOnlyWithTheStoredPinAndRefusesToClose()
        {
            // The stored PIN lives in the global settings, and the next test overwrites it with
            // null. Each lock-screen test therefore sets its own value before opening the window.
            Application.Instance.Settings.SetSettingValue(Id<ApplicationLocked>("PasswordSettingKey"), "1234");
            int unlocked = 0;
            var window = NativeWindow.Open(typeof(ApplicationLocked), new PluginParameters(Id<ApplicationLocked>("UnlockCallbackKey"), new Action(() => unlocked++)));

            ((INativeWindow)window).Close(PluginClosingContext.UserInteractiveClose);
            // A close marked as user-interactive leaves the lock screen open.
            Assert.False(window.IsClosed);

            // The lock screen's ids "textBox" and "unlock" are plain literals here, not resolved
            // through Id<T>.
            Type(window, "textBox", "1111");
            window.Browser.RaiseEvent("unlock", "click");
            Assert.Equal(0, unlocked);
            Assert.False(window.IsClosed);
            // A wrong PIN keeps the window open, skips the callback and posts an error
            // notification whose message equals the resolved WrongPasswordMessage string.
            Assert.Contains(Application.Instance.Notifications.Errors, e => e.Message == Id<ApplicationLocked>("WrongPasswordMessage"));

            // The padded input " 1234 " still unlocks, so surrounding spaces do not count against
            // the stored PIN.
            Type(window, "textBox", " 1234 ");
            window.Browser.RaiseEvent("unlock", "click");
            Assert.Equal(1, unlocked);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void LockScreenWithNoStoredPinAcceptsAnyInputAndItsExitButtonAsksTheApplicationToExit()
        {
            // With no stored PIN, the check below accepts arbitrary text.
            Application.Instance.Settings.SetSettingValue(Id<ApplicationLocked>("PasswordSettingKey"), null);
            var commands = new List<ApplicationCommand>();
            Action<ApplicationCommand> record = commands.Add;
            // Records every command the application sends while the window is open.
            Application.Instance.CommandSent += record;
            try
            {
                var window = NativeWindow.Open(typeof(ApplicationLocked));
                window.Browser.RaiseEvent("exit", "click");
                // The exit command is looked for only after Pump has run.
                window.Pump();
                Assert.Contains(commands, c => c is ApplicationCommandExitApplication);

                // Any text unlocks when no PIN is stored, and the window closes.
                Type(window, "textBox", "anything");
                window.Browser.RaiseEvent("unlock", "click");
                Assert.True(window.IsClosed);
            }
            finally
            {
                // The handler is removed even when an assertion above throws.
                Application.Instance.CommandSent -= record;
            }
        }

        [Fact]
        public void LicenceStateWindowShowsTheRefusedLoginAndItsButtonRetries()
        {
            // The connection is attempted before the window opens, so LastErrorText and State are
            // already set when the window reads them.
            Core.Instance.Licences.ConnectToAuthServer();
            var window = NativeWindow.Open(typeof(LicenceState));

            // The description element shows the licence manager's last error text, written through
            // SetValue.
            Assert.Equal(Core.Instance.Licences.LastErrorText, window.Browser[Id<LicenceState>("DescriptionElementId")].Values["SetValue"]);
            Assert.True(window.Browser[Id<LicenceState>("LoginButtonId")].Visible);

            // The login button closes the window. Afterwards the licence state reads Error, as the
            // retry is refused again.
            window.Browser.RaiseEvent(Id<LicenceState>("LoginButtonId"), "click");
            Assert.True(window.IsClosed);
            Assert.Equal(ConnectionState.Error, Core.Instance.Licences.State);
        }

        [Fact]
        public void RenameDialogRenamesWithAnAllowedNameOnly()
        {
            // "Taken" is excluded, so it is the name the dialog must refuse.
            var renamable = new Renamable { Name = "Old", ExcludeNames = new List<string> { "Taken" } };
            var renamed = new List<IRenamable>();
            var window = NativeWindow.Open(typeof(Rename), new PluginParameters()
                .Add(Id<Rename>("RenamableKey"), renamable)
                .Add(Id<Rename>("OnStartKey"), new Action<IRenamable>(renamed.Add)));

            // The excluded name is typed, then Enter is pressed.
            Type(window, Id<Rename>("NewNameTextBoxId"), "Taken");
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
            Assert.False(window.IsClosed);
            // A refused name leaves the window open and writes a non-empty message into the
            // element whose id is the text box id plus "_error".
            Assert.NotEmpty(window.Browser[Id<Rename>("NewNameTextBoxId") + "_error"].Values["SetInnerHtml"]);

            Type(window, Id<Rename>("NewNameTextBoxId"), "New");
            // The start button also confirms the rename.
            window.Browser.RaiseEvent(Id<Rename>("StartButtonId"), "click");
            Assert.Equal("New", renamable.Name);
            // Assert.Single returns the only element, and Assert.Same checks that it is the very
            // object passed in.
            Assert.Same(renamable, Assert.Single(renamed));
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void RenameTemplateDialogRenamesBothOrSavesAsAnExistingList()
        {
            var item = new Renamable { Name = "Item", ExcludeNames = new List<string> { "Taken" } };
            var template = new Renamable { Name = "Template" };
            var done = new List<IRenamable>();
            // Each call builds a new bag, but all bags share item, template and done. State left
            // by one dialog is therefore visible to the next.
            PluginParameters Parameters() => new PluginParameters()
                .Add(Id<RenameTemplate>("ParamRenamable"), item)
                .Add(Id<RenameTemplate>("ParamTemplate"), template)
                .Add(Id<RenameTemplate>("ParamCallback"), new Action<IRenamable>(done.Add))
                .Add(Id<RenameTemplate>("ParamLists"), new List<string> { "First", "Second" });

            // with no lists the dialog is short: the radio and list blocks hide; with lists they show
            var window = NativeWindow.Open(typeof(RenameTemplate), Parameters().Add(Id<RenameTemplate>("ParamLists"), null));
            // The bag already holds the lists key. Adding it again with null gives the no-lists
            // case, so this check relies on a later Add for the same key replacing the earlier
            // value.
            Assert.False(window.Browser[Id<RenameTemplate>("ListsBlockId")].Visible);
            window = NativeWindow.Open(typeof(RenameTemplate), Parameters());
            Assert.True(window.Browser[Id<RenameTemplate>("ListsBlockId")].Visible);
            // A taken item name blocks OK and keeps the window open.
            Type(window, Id<RenameTemplate>("NameControlId"), "Taken");
            window.Browser.RaiseEvent(Id<RenameTemplate>("OkButtonId"), "click");
            Assert.False(window.IsClosed);
            Type(window, Id<RenameTemplate>("NameControlId"), "Renamed");
            Type(window, Id<RenameTemplate>("TemplateNameControlId"), "Short");
            // Enter accepts both typed names at once.
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
            Assert.True(window.IsClosed);
            // Both objects are renamed: the item to "Renamed" and the template to "Short".
            Assert.Equal(("Renamed", "Short"), (item.Name, template.Name));

            window = NativeWindow.Open(typeof(RenameTemplate), Parameters());
            // Choosing the save-as radio moves the dialog from typing a name to picking an
            // existing list.
            window.Browser.RaiseEvent(Id<RenameTemplate>("SaveAsRadioId") + "_value", "change", true);
            // The list choice "1" selects "Second" from { "First", "Second" }, and that becomes
            // the item's name.
            window.Browser.RaiseEvent(Id<RenameTemplate>("TemplateListId") + "_value", "change", "1");
            window.Browser.RaiseEvent(Id<RenameTemplate>("OkButtonId"), "click");
            Assert.Equal("Second", item.Name);
            // done holds the item twice, once for the Enter above and once for this save-as. The
            // template is never passed to the callback.
            Assert.Equal(new IRenamable[] { item, item }, done);
        }

        [Fact]
        public void ForceUpdateGateStartsTheUpdateAndLocksItsWayOut()
        {
            var window = NativeWindow.Open(typeof(ForceUpdate));
            // The first label acts as the dialog's title.
            string title = Id<ForceUpdate>("FirstLabelId");
            Assert.Equal(Id<ForceUpdate>("UpdateRequiredTitle"), window.Browser[title].Values["SetInnerHtml"]);

            // The download reports its progress once the window shows that it is downloading.
            var titles = new List<string>();
            // Each progress event records what the title reads at that moment. titles[0] is
            // therefore the title when the download first reported progress.
            Action<float> record = _ => titles.Add(window.Browser[title].Values["SetInnerHtml"]);
            Application.Instance.UpdatesManager.DownloadProgressChanged += record;
            try
            {
                window.Browser.RaiseEvent(Id<ForceUpdate>("UpdateButtonId"), "click");
                // Waits at most 5000 ms for the first progress event.
                Assert.True(SpinWait.SpinUntil(() => titles.Count >= 1, 5000));
            }
            finally
            {
                Application.Instance.UpdatesManager.DownloadProgressChanged -= record;
            }

            // By the first progress event, the title has already switched to the downloading text.
            Assert.Equal(Id<ForceUpdate>("DownloadingTitle"), titles[0]);
            // The gate hides the window's control box and disables its close button; SetDisabled
            // holds the string "True".
            Assert.False(((Plugin)window.Plugin).ControlBoxVisible);
            Assert.Equal("True", window.Browser[Id<ForceUpdate>("CloseButtonId")].Values["SetDisabled"]);
            Assert.False(window.IsClosed);
        }

        [Fact]
        public void OAuthWindowReportsEachPageItLoadsAndDeletesTheSiteCookiesOnClose()
        {
            // This test opens the plugin the way the application does: register the type, then
            // send an open command by name.
            Application.Instance.RegisterPlugin(typeof(OAuth));
            OAuth plugin = null;
            // The command callback is the only way to get the plugin instance. The next line uses
            // it at once, so it must have run by the time SendCommand returns.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = OAuth.GetInfo().Name, CommandCallback = p => plugin = (OAuth)p });
            var window = (NativeWindow)plugin.Window;
            // Single also checks that the window has exactly one HTML control.
            var browser = window.HtmlControls.Single();
            // The plugin itself implements IOAuthBrowserControl.
            IOAuthBrowserControl control = plugin;
            var pages = new List<string>();
            bool closed = false;
            // Each address reported by Navigated is appended in order.
            control.Navigated += pages.Add;
            control.BrowserClosed += () => closed = true;
            // Hotkeys stay blocked for as long as the window is open.
            Assert.True(Application.Instance.HotkeysBlocked);

            const string login = "https://login.example.org/authorize?client=platform";
            control.ShowBrowser(login, true);
            // The browser's Url is set asynchronously; this waits at most 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => browser.Url != null, 5000));
            window.Pump();
            // A cookie for the login site is added so that closing can be seen to delete it.
            browser.Cookies.Add(new Uri(login), new Cookie("session", "1"));
            // A second page load, which must be reported after the first.
            browser.LoadHTML("https://login.example.org/done?code=abc");
            window.Pump();
            // Right-clicking the header must not bring up any visible context-menu item.
            window.RightClickHeader();
            control.CloseBrowser();

            // Both addresses are reported once each, in load order.
            Assert.Equal(new[] { login, "https://login.example.org/done?code=abc" }, pages);
            Assert.True(browser.AllowOpenNewWindow);
            // The site's cookies are gone after close.
            Assert.Empty(browser.Cookies.GetCookies(new Uri(login)));
            Assert.DoesNotContain(window.ContextMenu.Items, item => item.Visible);
            Assert.True(closed);
            Assert.True(window.IsClosed);
            // Closing disposes the browser control and lifts the hotkey block.
            Assert.True(browser.IsDisposed);
            Assert.False(Application.Instance.HotkeysBlocked);
        }

        [Fact]
        public void OAuthWindowIgnoresARelativeAddress()
        {
            // The address is relative, with no scheme or host.
            var window = NativeWindow.Open(typeof(OAuth), new PluginParameters().Add(Id<OAuth>("param_url"), "/authorize"));
            // The short sleep and the pump give any navigation a chance to run before Url is
            // checked.
            Thread.Sleep(50);
            window.Pump();

            Assert.Null(window.HtmlControls.Single().Url);
        }

        /// <summary>
        /// Builds the list dialog's bag. created collects new-list names and chosen collects picked
        /// existing lists. Defaults: two lists "List1" and "List2", entity name "List", a limit of
        /// 1000.
        /// </summary>
        private static PluginParameters ListItemParameters(List<string> created, List<string> chosen, int max = 1000, List<string> names = null) => new PluginParameters()
            .Add(Id<ListItemCreator>("newListAlert"), new Action<string>(created.Add))
            .Add(Id<ListItemCreator>("existingListAlert"), new Action<string>(chosen.Add))
            .Add(Id<ListItemCreator>("listNames"), names ?? new List<string> { "List1", "List2" })
            .Add(Id<ListItemCreator>("entityPluginName"), "List")
            .Add(Id<ListItemCreator>("maxAllowedItemsAmount"), max);

        [Fact]
        public void ListNameDialogOffersTheFirstFreeNameAndRefusesATakenOne()
        {
            var created = new List<string>();
            var window = NativeWindow.Open(typeof(ListItemCreator), ListItemParameters(created, new List<string>()));
            string textBox = Id<ListItemCreator>("listItemPluginNewListName"), ok = Id<ListItemCreator>("ok");
            // The suggested name is the entity name plus the first free number. With "List1" and
            // "List2" taken, that is "List3".
            Assert.Equal("List3", window.Browser[textBox + "_value"].Values["SetValueString"]);

            Type(window, textBox, "List1");
            // A taken name blocks OK: nothing is created and the window stays open.
            window.Browser.RaiseEvent(ok, "click");
            Assert.Empty(created);
            Assert.False(window.IsClosed);

            // Existing list checked, then unchecked: back to the new list, whose taken name keeps OK off.
            string existing = Id<ListItemCreator>("listItemPluginAddToExistingList") + "_value";
            // Switching to an existing list and back leaves OK blocked, as the new-list box still
            // holds the taken name.
            window.Browser.RaiseEvent(existing, "change", true);
            window.Browser.RaiseEvent(existing, "change", false);
            window.Browser.RaiseEvent(ok, "click");
            Assert.Empty(created);

            Type(window, textBox, "Mine");
            window.Browser.RaiseEvent(ok, "click");
            // A free name is passed to the new-list callback once, and the window closes.
            Assert.Equal(new[] { "Mine" }, created);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void ListNameDialogAtTheListLimitAddsToTheChosenExistingList()
        {
            var chosen = new List<string>();
            // The limit is 2 and two lists already exist, so no new list can be made.
            var window = NativeWindow.Open(typeof(ListItemCreator), ListItemParameters(new List<string>(), chosen, max: 2));

            // OK with no other input adds to the first existing list, "List1".
            window.Browser.RaiseEvent(Id<ListItemCreator>("ok"), "click");

            Assert.Equal(new[] { "List1" }, chosen);
            Assert.True(window.IsClosed);

            // Enter does what OK does.
            window = NativeWindow.Open(typeof(ListItemCreator), ListItemParameters(new List<string>(), chosen, max: 2));
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
            // chosen is shared with the first window, so it now holds "List1" twice.
            Assert.Equal(new[] { "List1", "List1" }, chosen);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void ListNameDialogWithNoListsOffersNoExistingListToAddTo()
        {
            var chosen = new List<string>();
            // The names list is empty, so there is no existing list to add to.
            var window = NativeWindow.Open(typeof(ListItemCreator), ListItemParameters(new List<string>(), chosen, names: new List<string>()));

            // Neither OK nor Enter does anything while the existing-list option is chosen with no
            // lists.
            window.Browser.RaiseEvent(Id<ListItemCreator>("listItemPluginAddToExistingList") + "_value", "change", true);
            window.Browser.RaiseEvent(Id<ListItemCreator>("ok"), "click");
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));

            Assert.Empty(chosen);
            Assert.False(window.IsClosed);

            // The new-list box checked, then unchecked: again no list to add to, so OK stays off.
            string newList = Id<ListItemCreator>("addToNewList") + "_value";
            // Toggling the new-list box on and off still leaves OK without effect.
            window.Browser.RaiseEvent(newList, "change", true);
            window.Browser.RaiseEvent(newList, "change", false);
            window.Browser.RaiseEvent(Id<ListItemCreator>("ok"), "click");
            Assert.False(window.IsClosed);
        }

        [Fact]
        public void MessageBoxAnswersOnceWithTheClickedButtonAndPlaysTheAlert()
        {
            var results = new List<MessageBoxResult>();
            var sounds = new List<ApplicationCommand>();
            // Only play-sound commands are kept, so other commands do not affect the count.
            Action<ApplicationCommand> record = command => { if (command is ApplicationCommandPlaySound) sounds.Add(command); };
            Application.Instance.CommandSent += record;
            try
            {
                // A yes/no question box, with the results list as its callback.
                var box = new MessageBoxParameters { Message = "Delete the list?", Buttons = MessageBoxButton.YesNo, IconType = MessageBoxIconType.Question, Callback = results.Add };
                var window = NativeWindow.Open(typeof(MessageBox), box);
                Assert.Equal("Delete the list?", window.Browser[Id<MessageBox>("MESSAGE_BOX_MESSAGE_ID")].Values["SetHtml"]);

                // The refuse button of a yes/no box answers No.
                window.Browser.RaiseEvent(Id<MessageBox>("MESSAGE_BOX_REFUSE_BUTTON_ID"), Id<MessageBox>("ON_CLICK_EVENT"));

                Assert.Equal(new[] { MessageBoxResult.No }, results);
                Assert.True(window.IsClosed);
                // Exactly one sound command was sent while the box was shown.
                Assert.Single(sounds);
            }
            finally
            {
                Application.Instance.CommandSent -= record;
            }
        }

        [Fact]
        public void MessageBoxCancelsOnEscapeOrWhenClosedAndKeepsTheDontShowAgainMark()
        {
            var results = new List<MessageBoxResult>();
            // AllowShowNextTime enables the don't-show-again checkbox.
            var box = new MessageBoxParameters { Message = "Saved", Buttons = MessageBoxButton.OK, AllowShowNextTime = true, Callback = results.Add };
            var window = NativeWindow.Open(typeof(MessageBox), box);
            // The checkbox is ticked before Escape, and the tick is kept even though the box is
            // cancelled.
            window.Browser.RaiseEvent(Id<MessageBox>("MESSAGE_BOX_CHECKBOX_TEMPLATE") + "_value", "change", true);
            // Escape answers Cancel.
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Escape));

            // A second box closed through INativeWindow.Close() also answers Cancel.
            var closed = NativeWindow.Open(typeof(MessageBox), new MessageBoxParameters { Message = "Saved", Callback = results.Add });
            ((INativeWindow)closed).Close();

            Assert.Equal(new[] { MessageBoxResult.Cancel, MessageBoxResult.Cancel }, results);
            // The mark is written back into the parameters object passed in.
            Assert.True(box.NotShowNextTime);
            Assert.True(window.IsClosed);

            // The OK button of an OK/Cancel box answers OK.
            var okCancel = NativeWindow.Open(typeof(MessageBox), new MessageBoxParameters { Message = "Close?", Buttons = MessageBoxButton.OKCancel, Callback = results.Add });
            // The success button of an OK/Cancel box answers OK, the last entry in results.
            okCancel.Browser.RaiseEvent(Id<MessageBox>("MESSAGE_BOX_SUCCESS_BUTTON_ID"), Id<MessageBox>("ON_CLICK_EVENT"));
            Assert.Equal(MessageBoxResult.OK, results.Last());
        }

        /// <summary>
        /// Opens the value editor for a setting item. applied collects each value the editor hands
        /// back.
        /// </summary>
        private static NativeWindow OpenEditor(SettingItem item, List<object> applied, bool applyOnEachInput = false)
        {
            var parameters = new PluginParameters().Add(Id<Edit>("EditPluginItemValueParam"), item).Add(Id<Edit>("EditPluginItemValueChangeActionParam"), new Action<object>(applied.Add));
            // The apply-on-each-input key is added only when requested. The return value of Add is
            // dropped here, so this relies on Add changing the bag it is called on.
            if (applyOnEachInput)
                parameters.Add(Id<Edit>("EditPluginApplyOnEachInput"), true);
            return NativeWindow.Open(typeof(Edit), parameters);
        }

        [Fact]
        public void ValueEditorHandsTheTypedValueToTheCallerWhenItCloses()
        {
            var applied = new List<object>();
            var window = OpenEditor(new SettingItemString("Name", "Old"), applied);
            // The editor's element id is the setting's name plus "_value".
            Assert.Equal("Old", window.Browser["Name_value"].Values["SetValueString"]);

            // An input event alone applies nothing.
            window.Browser.RaiseEvent("Name_value", "input", "New");
            Assert.Empty(applied);
            // Enter hands over the typed value "New" once and closes the editor.
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));

            Assert.Equal(new object[] { "New" }, applied);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void ValueEditorClosesAtOnceWhenAnItemIsPicked()
        {
            var applied = new List<object>();
            var items = new List<SelectItem> { new SelectItem("One", 1), new SelectItem("Two", 2) };
            var window = OpenEditor(new SettingItemSelectorLocalized("Count", 1, items), applied);

            // A change on a selector picks an item and closes the editor at once.
            window.Browser.RaiseEvent("Count_value", "change", "2");

            // The callback receives the SelectItem object items[1], not the raw string "2".
            Assert.Equal(new object[] { items[1] }, applied);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void IntegerEditorReportsEachChangeAndEscapeDropsTheEdit()
        {
            var applied = new List<object>();
            var window = OpenEditor(new SettingItemInteger("Offset", 5), applied, applyOnEachInput: true);

            // With apply-on-each-input set, a change is reported at once, as the integer 7.
            window.Browser.RaiseEvent("Offset_value", "change", "7");
            window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Escape));

            // Escape closes the editor and adds nothing more: 7 stays the only value applied, and
            // the old value 5 is not reported.
            Assert.Equal(new object[] { 7 }, applied);
            Assert.True(window.IsClosed);
        }
    }
}
