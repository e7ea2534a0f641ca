/*
 * Drives each lookup and picker plug-in the way its caller opens it: Open from PluginWindows
 * starts it with the parameters that caller passes, browser events are raised on the ids it
 * reports, and the tests assert on the callbacks, on the shared Core and Application state, and on
 * whether the window closed. Parameter keys, event names and element ids come from the plug-in
 * module's own string getters through S, never from literals here. Core.Instance and
 * Application.Instance are shared by every test, so names get a GUID suffix, CommandSent handlers
 * are removed in finally blocks and the terminal's time zone is restored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.LocalOrders;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Xunit;
using DatePickerPopup = global::DatePickerPopupPlugin.DatePickerPopupPlugin;
using SymbolListCreator = global::SymbolListCreatorPlugin.SymbolListCreatorPlugin;
using SymbolListManager = global::InstrumentListManagerPlugin.SymbolListManagerPlugin;
using ConfirmationPopup = global::ConfirmationPopupPlugin.ConfirmationPopupPlugin;
using RenameScreen = global::SymbolListRenamePlugin.RenamePlugin;
using TimeZoneFavorite = global::TimeZoneFavoritePlugin.TimeZoneFavoritePlugin;
using ConnectionsSelector = global::ConnectionsSelectorPlugin.ConnectionsSelectorPlugin;
using RangePicker = global::DateRangePicker.DateRangePickerPlugin;
using FilterPopup = global::TableFilterPopupPlugin.FilterPopupPlugin;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The lookups and pickers, each opened from its GetInfo() in a stand-in window as its caller opens it, with
    /// the parameter keys and element ids that the module's own string getters give.
    /// </summary>
    public class LookupsTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter)
        {
            // Public and non-public statics are both searched, so a getter still matches if it is
            // internal or private; Type.EmptyTypes limits the match to parameterless overloads.
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            // Scans every type in the plug-in's assembly and invokes, without a target, the first
            // parameterless static method of that name that returns string. If no type has one,
            // First throws InvalidOperationException, so a missing getter fails the test at once
            // rather than producing a null key.
            return typeof(T).Assembly.GetTypes().Select(t => t.GetMethod(getter, statics, Type.EmptyTypes))
                .First(m => m != null && m.ReturnType == typeof(string)).Invoke(null, null) as string;
        }

        /// <summary>
        /// The click is raised on the browser under the button's ElementId, so the plug-in receives
        /// it as a raised event rather than through a direct call.
        /// </summary>
        private static void Click(NativeWindow window, ButtonViewController button) => window.Browser.RaiseEvent(button.ElementId, "click");

        [Fact]
        public void DatePickerSendsTheClickedDayToTheCallbackAndCloses()
        {
            DateTime picked = default;
            var window = Open<DatePickerPopup>(new PluginParameters()
                .Add(S<DatePickerPopup>("SelectedDateParameter"), new DateTime(2024, 3, 1))
                .Add(S<DatePickerPopup>("DateSetterParameter"), new Action<DateTime>(d => picked = d)));

            // A selection whose payload is not a date must leave the window open, so the later
            // close can only come from a valid day.
            window.Browser.RaiseEvent(S<DatePickerPopup>("SelectEventName"), S<DatePickerPopup>("SelectEventToken"), "not a date");
            Assert.False(window.IsClosed);

            var day = new DateTime(2024, 3, 15);
            // The day is formatted with the module's SelectedDateFormat under the invariant
            // culture, so the payload text does not depend on the test machine's culture.
            window.Browser.RaiseEvent(S<DatePickerPopup>("SelectEventName"), S<DatePickerPopup>("SelectEventToken"), day.ToString(S<DatePickerPopup>("SelectedDateFormat"), CultureInfo.InvariantCulture));

            // picked is only set by the DateSetterParameter callback, so equality shows the parsed
            // day reached the caller.
            Assert.Equal(day, picked);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void SymbolListCreatorCreatesTheListUnderItsDefaultNameOrReportsATakenName()
        {
            var symbols = new List<Symbol>();
            var window = Open<SymbolListCreator>(new PluginParameters(S<SymbolListCreator>("SymbolsParamKey"), symbols));
            var nameBox = window.Browser.ViewControllers.OfType<TextBoxViewController>().Single();
            // The creator pre-fills its single text box; the name is read rather than assumed
            // because it only has to start with DefaultListName.
            string name = nameBox.Text;
            Assert.StartsWith(S<SymbolListCreator>("DefaultListName"), name);

            Click(window, window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == S<SymbolListCreator>("CreateButtonId")));

            // SymbolList is global, so the new list is found by that exact pre-filled name.
            Assert.Contains(Core.Instance.SymbolList, l => l.Name == name);
            Assert.True(window.IsClosed);

            var again = Open<SymbolListCreator>(new PluginParameters(S<SymbolListCreator>("SymbolsParamKey"), symbols));
            // Typing is simulated by an input event on the name box's id followed by "_value",
            // carrying the name that is now taken.
            again.Browser.RaiseEvent(S<SymbolListCreator>("NameTextBoxId") + "_value", "input", name);
            // Enter goes to the plug-in directly rather than through the Create button; with the
            // name already taken, the expected outcome is a message box that mentions the name.
            again.Plugin.OnKeyDown(new TradingPlatform.BusinessLayer.NativeKeyEventArgs(TradingPlatform.BusinessLayer.NativeKey.Enter));
            Assert.Contains(Application.Instance.Notifications.MessageBoxes, m => m.Message.Contains(name));
        }

        [Fact]
        public void SymbolListManagerReturnsTheClickedListToItsCaller()
        {
            // The GUID suffix keeps the name unique in the global list, so Single on the button
            // text cannot match a list left by another test.
            string name = "manager " + Guid.NewGuid().ToString("N");
            var list = Core.Instance.AddSymbolList(name, new List<Symbol>());
            SymbolList chosen = null;
            var window = Open<SymbolListManager>(new PluginParameters(S<SymbolListManager>("CallbackParameterKey"), new Action<SymbolList>(l => chosen = l)));

            Click(window, window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.Text == name));

            // Same rather than Equal: the callback must receive the very object AddSymbolList
            // returned.
            Assert.Same(list, chosen);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void SymbolListManagerHandsTheCallersSymbolsToTheDuplicateListScreen()
        {
            var symbols = ScreensTests.Symbols("ESZ6", "NQZ6");
            Core.Instance.AddSymbolList("duplicate " + Guid.NewGuid().ToString("N"), new List<Symbol>());
            var window = Open<SymbolListManager>(new PluginParameters(S<SymbolListManager>("SymbolsParameterKey"), symbols));
            ApplicationCommandOpenPlugin opened = null;
            // The ?? keeps the last open-plugin command, so a later command of another type does
            // not overwrite it with null.
            Action<ApplicationCommand> record = c => opened = c as ApplicationCommandOpenPlugin ?? opened;
            Application.Instance.CommandSent += record;
            try
            {
                window.Browser.RaiseEvent(S<SymbolListManager>("DuplicateButtonId"), "click");
            }
            finally
            {
                // Application.Instance outlives the test, so without this removal the handler
                // would keep recording into this closure.
                Application.Instance.CommandSent -= record;
            }

            Assert.Equal(S<SymbolListManager>("DuplicateListPluginName"), opened.Name);
            // Same shows the caller's symbol collection is passed on by reference under the same
            // key the manager read it from.
            Assert.Same(symbols, opened.Parameters.GetParam(S<SymbolListManager>("SymbolsParameterKey")));
            Assert.True(window.IsClosed);
        }

        /// <summary>The manager (on a list of that name) and the id of that list's row, whose buttons' ids end in their suffixes.</summary>
        private static (NativeWindow, string) ManagerOn(string name)
        {
            // Opened with no parameters. The row id is the name button's ElementId minus
            // NameButtonSuffix; for example, a 12-character id with a 5-character suffix keeps its
            // first 7 characters. DeleteButtonSuffix or EditButtonSuffix is then appended to reach
            // that row's other buttons.
            var window = Open<SymbolListManager>(new PluginParameters());
            string id = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.Text == name).ElementId;
            return (window, id.Substring(0, id.Length - S<SymbolListManager>("NameButtonSuffix").Length));
        }

        [Fact]
        public void SymbolListManagerDeletesAListOnceItsConfirmationPopupIsAnswered()
        {
            string name = "delete " + Guid.NewGuid().ToString("N");
            Core.Instance.AddSymbolList(name, new List<Symbol>());
            // The confirmation popup is registered before the manager is opened.
            Application.Instance.RegisterPlugin(typeof(ConfirmationPopup));
            var (window, row) = ManagerOn(name);

            window.Browser.RaiseEvent(row + S<SymbolListManager>("DeleteButtonSuffix"), "click");
            // Takes the newest popup that is still open, because OpenedWindows can also hold
            // popups from earlier tests.
            var popup = Application.Instance.OpenedWindows.Last(w => w.Plugin is ConfirmationPopup && !w.IsClosed);
            // Until the popup is answered, the list must still exist.
            Assert.Contains(Core.Instance.SymbolList, l => l.Name == name);

            // Raising the popup's confirmation event is the only step between the two assertions,
            // so it alone triggers the removal.
            popup.Browser.RaiseEvent(S<ConfirmationPopup>("SendConfirmationPopup"), S<ConfirmationPopup>("MessageToPlugin"));
            Assert.DoesNotContain(Core.Instance.SymbolList, l => l.Name == name);
        }

        [Fact]
        public void SymbolListManagerRenamesAListOnTheRenameScreenItOpens()
        {
            string name = "rename " + Guid.NewGuid().ToString("N");
            var list = Core.Instance.AddSymbolList(name, new List<Symbol>());
            Application.Instance.RegisterPlugin(typeof(RenameScreen));
            var (window, row) = ManagerOn(name);

            window.Browser.RaiseEvent(row + S<SymbolListManager>("EditButtonSuffix"), "click");
            // Takes the newest open rename screen, for the same reason as the confirmation popup
            // above.
            var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is RenameScreen && !w.IsClosed);
            screen.Browser.RaiseEvent(S<RenameScreen>("NewNameTextBoxId") + "_value", "input", name + " renamed");
            screen.Browser.RaiseEvent(S<RenameScreen>("StartButtonId"), "click");

            // The list object returned by AddSymbolList is checked, so the rename must happen in
            // place rather than through a new list.
            Assert.Equal(name + " renamed", list.Name);
        }

        [Fact]
        public void FavoriteTimeZonesSetTheClickedZoneAsTheTerminalsAndClose()
        {
            // The second zone is a custom UTC+3 zone; its standard name "Plus Three" is the text
            // expected in its cities element.
            var zones = new List<TradingPlatform.BusinessLayer.TimeZone>
            {
                new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.UTC, TimeZoneInfo.Utc),
                new TradingPlatform.BusinessLayer.TimeZone(TimeZoneType.TimeZoneInfo, TimeZoneInfo.CreateCustomTimeZone("Plus3", TimeSpan.FromHours(3), "(UTC+03:00) Plus Three", "Plus Three")),
            };
            int selected = 0;
            // The terminal's selected zone is global; finally puts it back even if an assertion
            // fails.
            var previous = Core.Instance.TimeUtils.SelectedTimeZone;
            var window = Open<TimeZoneFavorite>(new PluginParameters()
                .Add(S<TimeZoneFavorite>("TimeZonesKey"), zones)
                .Add(S<TimeZoneFavorite>("SelectedActionKey"), new Action(() => selected++)));
            // One TemplateViewController per zone in list order, so items[1] is the custom zone.
            var items = window.Browser.ViewControllers.OfType<TemplateViewController>().ToList();
            // The cities element's id is the item id plus CitiesSuffix, and its text is read from
            // its InnerHtml value.
            Assert.Equal("Plus Three", window.Browser[items[1].ElementId + S<TimeZoneFavorite>("CitiesSuffix")].Values["InnerHtml"]);

            try
            {
                window.Browser.RaiseEvent(items[1].ElementId, S<TimeZoneFavorite>("ClickEventName"), S<TimeZoneFavorite>("ClickEventValue"));
                Assert.Same(zones[1], Core.Instance.TimeUtils.SelectedTimeZone);
            }
            finally
            {
                Core.Instance.TimeUtils.SelectedTimeZone = previous;
            }
            // SelectedActionKey's action must run exactly once for the single click.
            Assert.Equal(1, selected);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void FavouriteConnectionsConnectAndDisconnectAfterConfirmingItsLocalOrders()
        {
            // A fresh vendor name per run. Both connections are favourites, so the selector lists
            // two rows, which the last step relies on.
            string vendorName = "favourite " + Guid.NewGuid().ToString("N");
            var info = new ConnectionInfo { Name = vendorName, VendorName = vendorName, IsFavourite = true };
            var other = new ConnectionInfo { Name = vendorName + " 2", VendorName = vendorName, IsFavourite = true };
            // FavouriteVendor adds nothing to Vendor; the factory lets Core.Instance.Connections
            // create and connect these connections.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName, GetDefaultConnections = () => new List<ConnectionInfo> { info, other } }, () => new FavouriteVendor());
            int starChanges = 0;
            var window = Open<ConnectionsSelector>(new PluginParameters(S<ConnectionsSelector>("UpdateFavoriteStateKey"), new Action(() => starChanges++)));
            var row = window.Browser.ViewControllers.OfType<FavoriteConnectionViewController>().Single(c => c.ConnectionInfo == info);

            // The row id plus "_toggle" is the connect switch. Connecting is asynchronous, so
            // SpinUntil polls for up to five seconds.
            window.Browser.RaiseEvent(row.ElementId + "_toggle", "click");
            var connection = Core.Instance.Connections[info.ConnectionId];
            Assert.True(SpinWait.SpinUntil(() => connection.Connected, 5000));

            // While a local order exists on the connection, a second toggle must show a
            // confirmation naming the vendor and leave the connection up.
            var order = new LocalOrder(info.ConnectionId);
            Core.Instance.LocalOrders.Add(order);
            window.Browser.RaiseEvent(row.ElementId + "_toggle", "click");
            var confirmation = Assert.Single(Application.Instance.Notifications.MessageBoxes, m => m.Message.Contains(vendorName));
            Assert.True(connection.Connected);
            // The order leaves the shared LocalOrders before the Yes answer; after that answer the
            // connection must drop within five seconds.
            Core.Instance.LocalOrders.Remove(order);
            Application.Instance.Notifications.Answer(confirmation, MessageBoxResult.Yes);
            Assert.True(SpinWait.SpinUntil(() => !connection.Connected, 5000));

            // The row id plus "_star" clears the favourite flag and must call the
            // UpdateFavoriteStateKey callback once.
            window.Browser.RaiseEvent(row.ElementId + "_star", "click");
            Assert.False(info.IsFavourite);
            Assert.Equal(1, starChanges);

            // with two favourites, a click on a row opens its own connection alone
            var opened = new List<ApplicationCommand>();
            // The method group opened.Add yields equal delegates for += and -=, since they share
            // target and method, so the removal detaches it.
            Application.Instance.CommandSent += opened.Add;
            window.Browser.RaiseEvent(row.ElementId, "click");
            Application.Instance.CommandSent -= opened.Add;
            // The single open command must carry this row's own ConnectionInfo under
            // ConnectionDataKey.
            Assert.Same(info, ((ApplicationCommandOpenPlugin)Assert.Single(opened)).Parameters[S<ConnectionsSelector>("ConnectionDataKey")]);
        }

        private sealed class FavouriteVendor : Vendor
        {
        }

        /// <summary>Opens the date-range picker in Date format with one preset (the last day) and applies from..to.</summary>
        private static DatePickerParams PickDates(DateTime from, DateTime to, out NativeWindow window)
        {
            // Every result is collected, so the Single at the end also proves the picker applied
            // exactly once.
            var picked = new List<DatePickerParams>();
            // One preset, named Day, for the current one-day period; the starting selection is the
            // last seven days in UTC.
            var parameters = new DatePickerParams
            {
                Format = DatePickerPluginFormat.Date,
                Ranges = new Dictionary<string, DateTimeRange> { ["Day"] = new DateTimeRange(Period.DAY1, DateTimeRangeType.Current) },
                RangeSelector = new DateTimeRange(DateTime.UtcNow.AddDays(-7), DateTime.UtcNow),
                Callback = picked.Add,
            };
            window = Open<RangePicker>(new PluginParameters().Add(S<RangePicker>("쒇"), parameters));
            // Dates are formatted with the terminal's culture and its short date pattern, not the
            // invariant culture.
            string format = Core.Instance.TimeUtils.CultureInfo.DateTimeFormat.ShortDatePattern;
            // An ExpandoObject serves as a dynamic payload whose two members hold the from and to
            // texts.
            IDictionary<string, object> dates = new System.Dynamic.ExpandoObject();
            dates["쒡"] = from.ToString(format, Core.Instance.TimeUtils.CultureInfo);
            dates["쓭"] = to.ToString(format, Core.Instance.TimeUtils.CultureInfo);
            window.Browser.RaiseEvent(S<RangePicker>("쓢"), S<RangePicker>("쓀"), dates);
            return Assert.Single(picked);
        }

        [Fact]
        public void DateRangePickerMapsTheAppliedDaysToTheirPresetAndCloses()
        {
            var preset = new DateTimeRange(Period.DAY1, DateTimeRangeType.Current);
            // The preset's own From and To are sent, so the applied days coincide with the Day
            // preset.
            var picked = PickDates(preset.From, preset.To, out var window);

            // Days equal to a preset must come back as that preset's range type, Current, not as a
            // custom range.
            Assert.Equal(DateTimeRangeType.Current, picked.RangeSelector.RangeType);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void DateRangePickerKeepsOtherDaysAsTheUsersOwnRange()
        {
            // Past days that match no preset.
            var picked = PickDates(new DateTime(2024, 3, 1), new DateTime(2024, 3, 5), out _);

            // Days that match no preset come back as a Custom range that keeps the chosen end day.
            Assert.Equal(DateTimeRangeType.Custom, picked.RangeSelector.RangeType);
            Assert.Equal(new DateTime(2024, 3, 5), picked.RangeSelector.To);
        }

        /// <summary>
        /// Every filter popup receives its menu object under one key, and the assertions read the
        /// results back from that same object.
        /// </summary>
        private static NativeWindow OpenFilter(TableFilterMenu menu) => Open<FilterPopup>(new PluginParameters().Add(S<FilterPopup>("쓀"), menu));

        /// <summary>
        /// Controllers are matched by the name of their runtime type; index picks the nth
        /// controller of that type in browser order.
        /// </summary>
        private static ViewController Controller(NativeWindow window, string typeName, int index = 0) =>
            window.Browser.ViewControllers.Where(c => c.GetType().Name == typeName).ElementAt(index);

        [Fact]
        public void TableFilterPopupTogglesAColumnValueAndCancelsTheFiltering()
        {
            var changed = new List<string>();
            int cleared = 0;
            // Both values start checked.
            var menu = new TableStringFilterMenu
            {
                ColumnName = "Side",
                Items = { new TableStringFilterMenuItem { Key = "Buy", IsChecked = true }, new TableStringFilterMenuItem { Key = "Sell", IsChecked = true } },
                ItemCheckedChanged = item => changed.Add(item.Key),
                ClearRequested = () => cleared++,
            };
            var window = OpenFilter(menu);
            // This element is hidden while every value is checked.
            Assert.False(window.Browser[S<FilterPopup>("쒇")].Visible);

            // Controller index 1 is the Sell item; raising EventName on its input unchecks it and
            // reports its key through ItemCheckedChanged.
            window.Browser.RaiseEvent(Controller(window, "FilterMenuItemViewController", 1).ElementId + S<FilterPopup>("InputSuffix"), S<FilterPopup>("EventName"));
            Assert.Equal(new[] { "Sell" }, changed);
            Assert.False(menu.Items[1].IsChecked);
            // With one value unchecked, the same element becomes visible.
            Assert.True(window.Browser[S<FilterPopup>("쒇")].Visible);

            // An event on that element calls ClearRequested once and closes the popup.
            window.Browser.RaiseEvent(S<FilterPopup>("쒇"), S<FilterPopup>("쓯"));
            Assert.Equal(1, cleared);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void TableFilterPopupWritesANumberBoundAndADateRangeBack()
        {
            int changes = 0;
            var numbers = new TableNumberFilterMenu { ColumnName = "Price", ValueChanged = () => changes++ };
            var window = OpenFilter(numbers);
            // The text "12.5" typed into the number range becomes the decimal 12.5m on the menu's
            // MoreEqualThan.
            window.Browser.RaiseEvent(Controller(window, "NumberRangeViewController").ElementId + S<FilterPopup>("쒥"), S<FilterPopup>("쒓"), "12.5");
            Assert.Equal(12.5m, numbers.MoreEqualThan);

            var dates = new TableDateFilterMenu { ColumnName = "Time", ValueChanged = () => changes++ };
            // A second popup is opened for the date menu; changes keeps counting across both
            // menus.
            window = OpenFilter(dates);
            // The second predefined range is chosen. Its start, within the minute up to seven days
            // ago, and its end, after now, show it is a range of the last seven days.
            window.Browser.RaiseEvent(Controller(window, "PredefinedDateRangeViewController", 1).ElementId, S<FilterPopup>("쓯"));
            Assert.InRange(dates.StartDate.Value, DateTime.Now.AddDays(-7).AddMinutes(-1), DateTime.Now.AddDays(-7));
            Assert.True(dates.EndDate > DateTime.Now);
            // One change from the number menu and one from the date menu.
            Assert.Equal(2, changes);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void TableFilterPopupSearchesLongValueListsIgnoringCase()
        {
            var menu = new TableStringFilterMenu { ColumnName = "Symbol" };
            // Eleven values: ESZ6 at index 3 and NQ followed by the index everywhere else.
            for (int i = 0; i < 11; i++)
                menu.Items.Add(new TableStringFilterMenuItem { Key = i == 3 ? "ESZ6" : "NQ" + i });
            var window = OpenFilter(menu);

            // Typing lower-case "esz" into the search field must leave only ESZ6 visible, so
            // matching ignores case.
            window.Browser.RaiseEvent(Controller(window, "SearchFieldTemplateViewController").ElementId + "_value", "input", "esz");

            Assert.Equal(new[] { "ESZ6" }, menu.Items.Where(i => i.Visible).Select(i => i.Key));
        }
    }
}
