/*
 * Tests the quote board on the symbol and exchange given by a shared fixture, reading the board's
 * internal state by reflection. Cells reaches the live cell list through a private view-model
 * field. SavedCells reads the per-cell groups the board writes into its settings. CellMenu asks
 * the page for a cell's context menu and catches the command that carries it. Tests capture
 * open-plugin commands to reach the symbol selection and cell settings screens, pump the window
 * until a screen opens, and answer message boxes through the platform notifications. Each test
 * opens its own board and closes it at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>082: the quote board on the 103 connection's symbol, and its cell settings screen opened from it.</summary>
    public class QuoteBoardTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// Shared fixture that supplies the symbol and the exchange whose quotes the tests set.
        /// </summary>
        private readonly SyteNoFixture f;

        public QuoteBoardTests(SyteNoFixture f) => this.f = f;

        /// <summary>
        /// Reads a public property by name through reflection, so a renamed member makes the test
        /// fail at this call.
        /// </summary>
        private static object Get(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        private static IList Cells(NativeWindow window)
        {
            // The board keeps its cells behind a private field. The field, its QManager property
            // and the GetCells method are all reached by reflection, and the result is used as a
            // non-generic list.
            var model = window.Plugin.GetType().GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.Plugin);
            var manager = Get(model, "QManager");
            return (IList)manager.GetType().GetMethod("GetCells").Invoke(manager, null);
        }

        /// <summary>
        /// The CellSettings item holds one group per cell. Each group is cast to SettingItem so
        /// that its own item list can be read.
        /// </summary>
        private static List<SettingItem> SavedCells(NativeWindow window) =>
            ((List<SettingItem>)window.Plugin.Settings.GetItemByName("CellSettings").Value).Select(g => (SettingItem)g).ToList();

        /// <summary>The cell's menu, as the page asks for it (right click on the cell) and the platform's menu plug-in gets it.</summary>
        private static NativeContextMenu CellMenu(NativeWindow window, Guid cell)
        {
            ApplicationCommandOpenPlugin sent = null;
            // Keeps the last open-plugin command seen and leaves sent unchanged for any other
            // command.
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                IDictionary<string, object> data = new ExpandoObject();
                data["CellId"] = cell.ToString();
                // The page's right click arrives as this event pair, with the cell's id in a
                // dynamic data object. The board answers by sending the open-plugin command
                // captured above.
                window.Browser.RaiseEvent("WndActivated", "WindowResized", data);
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            Assert.Equal("CmdOpenPlugin", sent.Name);
            // The menu travels in the command's SettingsKey parameter, so it is read from there.
            return (NativeContextMenu)sent.Parameters["SettingsKey"];
        }

        [Fact]
        public void SymbolBecomesACellThatFollowsItsQuotesAndItsMenuRemovesIt()
        {
            // Passing a one-symbol list under SettingsKey opens the board with one cell for that
            // symbol.
            var window = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters { ["SettingsKey"] = new List<Symbol> { this.f.Symbol } });
            var cell = Cells(window).Cast<object>().Single();
            var values = (IList)Get(cell, "Values");
            Assert.Equal(this.f.Symbol, Get(Get(cell, "State"), "Symbol"));
            // The saved group's inner list carries the symbol. A saved value of any other type
            // gives null and fails the comparison.
            Assert.Equal(this.f.Symbol, SavedCells(window).Single().Value is List<SettingItem> saved ? saved.GetItemByName("Symbol").Value : null);

            // the board takes the quotes as they come and hands them to the page on the timer (batched)
            SyteNoFixture.WaitFor(() =>
            {
                // The quote is set again on every try and OnAsyncTimer is called by hand, because
                // cell values change only when the timer runs. The first value must reach 101 and
                // the third must reach the change of 1, within 1e-9.
                this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100.75, Ask = 101, Last = 101, ChangePercent = 0.01, Change = 1 });
                window.Plugin.OnAsyncTimer();
                return (double)Get(values[0], "Value") == 101 && Math.Abs((double)Get(values[2], "Value") - 1) < 1e-9;
            });
            // Bars fill separately from quotes, so they are waited for on their own.
            SyteNoFixture.WaitFor(() => ((ICollection)Get(cell, "Bars")).Count > 0);
            // the page got the cell (the script that the board sends it names the cell) and the title counts it
            Assert.Contains(Get(cell, "Id").ToString(), window.Browser[string.Empty].Values["Show"]);
            // The title carries the cell count in brackets: one cell gives "Title (1)".
            Assert.Equal("Title (1)", window.Title);

            // The second menu item removes the cell, and removal also drops its saved group.
            CellMenu(window, (Guid)Get(cell, "Id")).Items[1].Click();
            Assert.Empty(Cells(window));
            Assert.Empty(SavedCells(window));
            window.Close();
        }

        [Fact]
        public void AddSymbolAsksForASymbolAndItsCellSettingsAndClearEmptiesTheBoardWhenConfirmed()
        {
            // The cell settings screen is registered so that the board's request to open it
            // produces a window the test can capture.
            Application.Instance.RegisterPlugin(typeof(global::QuoteBoardPanel.QBoardCellSettingScreen));
            var window = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters());
            Assert.Empty(Cells(window));

            var sent = new List<ApplicationCommandOpenPlugin>();
            NativeWindow screen = null;
            Action<ApplicationCommand> capture = c =>
            {
                if (c is ApplicationCommandOpenPlugin open)
                {
                    sent.Add(open);
                    // The callback receives the opened plug-in. Keeping its window is how the test
                    // reaches the cell settings screen.
                    open.CommandCallback = p => screen = p.Window as NativeWindow;
                }
            };
            Application.Instance.CommandSent += capture;
            try
            {
                // ApplyButton opens the symbol selection. Calling its callback with one symbol
                // makes the board request the cell settings screen next.
                window.Browser.RaiseEvent("ApplyButton", "click");
                Assert.Equal("CmdOpenSymbolSelection", sent.Single().Name);
                ((Action<IList<Symbol>>)sent.Single().Parameters["Callback"])(new List<Symbol> { this.f.Symbol });
                SyteNoFixture.WaitFor(() =>
                {
                    // Runs the board window's loop in 10 ms slices until the settings screen has
                    // opened and been captured.
                    window.Run(TimeSpan.FromMilliseconds(10));
                    return screen != null;
                });
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }

            // Submitting the settings screen is what adds the cell; until then the board stays
            // empty.
            screen.Browser.RaiseEvent("Button_Submit", "click");
            Assert.Equal(this.f.Symbol, Get(Get(Cells(window).Cast<object>().Single(), "State"), "Symbol"));

            // SettingsButton first asks the MsgChangeConnection question. The board is emptied
            // only after the Yes answer below.
            window.Browser.RaiseEvent("SettingsButton", "click");
            var question = Application.Instance.Notifications.MessageBoxes.Last(b => b.Message == "MsgChangeConnection");
            Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
            Assert.Empty(Cells(window));
            Assert.DoesNotContain("EmptyStateClass", window.Browser["EmptyState"].Classes);
            window.Close();
        }

        [Fact]
        public void SavedCellsComeBackOnABoardOpenedFromTheWorkspace()
        {
            var first = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters { ["SettingsKey"] = new List<Symbol> { this.f.Symbol } });
            // The first board's settings hold its cell. Assigning them to a fresh board and
            // calling Populate restores that cell the way a board opened from the workspace does.
            var saved = first.Plugin.Settings;
            first.Close();

            var window = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters());
            window.Plugin.Settings = saved;
            window.Plugin.Populate(new PluginParameters());
            var cell = Cells(window).Cast<object>().Single();
            Assert.Equal(this.f.Symbol, Get(Get(cell, "State"), "Symbol"));
            // The cell made from a plain symbol list has the Day range, and the range survives the
            // settings round trip.
            Assert.Equal("Day", Get(Get(Get(cell, "State"), "Range"), "Name"));
            window.Close();
        }

        [Fact]
        public void CellMenuEditOpensTheSettingsScreenWhoseChoiceChangesTheCell()
        {
            Application.Instance.RegisterPlugin(typeof(global::QuoteBoardPanel.QBoardCellSettingScreen));
            var window = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters { ["SettingsKey"] = new List<Symbol> { this.f.Symbol } });
            var id = (Guid)Get(Cells(window)[0], "Id");

            NativeWindow screen = null;
            // Every command sent gets a callback that keeps the opened window, so the edit screen
            // opened from the menu is captured.
            Action<ApplicationCommand> capture = c => (c as ApplicationCommandOpenPlugin).CommandCallback = p => screen = p.Window as NativeWindow;
            Application.Instance.CommandSent += capture;
            try
            {
                // The first menu item opens the cell settings screen for this cell.
                CellMenu(window, id).Items[0].Click();
                SyteNoFixture.WaitFor(() =>
                {
                    window.Run(TimeSpan.FromMilliseconds(10));
                    return screen != null;
                });
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }

            // the user picks the second range (a week) and confirms: the board's cell (the same one) covers a week now
            Assert.Equal("Day", screen.Browser["Range_value"].Values["SetValueString"]);
            // The range selector takes the option index as a string: index 1 is the week, after
            // Day at index 0.
            screen.Browser.RaiseEvent("Range_value", "change", "1");
            screen.Browser.RaiseEvent("Button_Submit", "click");
            var cell = Cells(window).Cast<object>().Single();
            // The id is unchanged, so the edit changed the existing cell instead of adding
            // another.
            Assert.Equal(id, Get(cell, "Id"));
            Assert.Equal("Week", Get(Get(Get(cell, "State"), "Range"), "Name"));
            // The saved group stores the range under InstrumentDayRange as a period value, here
            // WEEK1.
            Assert.Equal(Period.WEEK1, ((List<SettingItem>)SavedCells(window).Single().Value).GetItemByName("InstrumentDayRange").Value);
            window.Close();
        }

        [Fact]
        public void SettingsAppliedAgainKeepOneSavedCellPerCell()
        {
            var window = Open<global::QuoteBoardPanel.QuoteBoardPanel>(new PluginParameters { ["SettingsKey"] = new List<Symbol> { this.f.Symbol } });
            // Assigning the settings back to the board twice must not duplicate saved groups: one
            // cell still gives one group.
            window.Plugin.Settings = window.Plugin.Settings;
            window.Plugin.Settings = window.Plugin.Settings;
            Assert.Single(SavedCells(window));
            window.Close();
        }
    }
}
