/*
 * Tests the correlation matrix panel end to end on bar data built in the test. BarsVendor serves
 * four symbols whose closes follow i², Connect registers it under a vendor name given by each test
 * and returns its symbols by name, and OpenWithSymbols sets the time frame and range through page
 * events, then adds symbols through the callback of the Symbols lookup the panel opens. The
 * panel's output is read from the last ExecuteScript value of the applyEvent element.
 * RenderedAgain removes that value before acting, so waiting for a new renderMatrix call cannot be
 * met by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using Panel = global::CorrelationMatrixPanel.CorrelationMatrixPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The correlation matrix panel (068), opened from its GetInfo() in a stand-in window.</summary>
    public class StatMatrixTests
    {
        /// <summary>
        /// A connection with symbols of one-minute bars over the range asked for: B's closes rise with A's, C's fall as
        /// A's rise; D has no bars.
        /// </summary>
        private sealed class BarsVendor : Vendor
        {
            /// <summary>
            /// Name equals the id, so ordering by name gives A, B, C, D.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new[] { "A", "B", "C", "D" }.Select(id => new MessageSymbol(id) { Name = id, HistoryType = HistoryType.Last }).ToList();

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request)
            {
                // FromTime is floored to the minute by dropping its remainder of TicksPerMinute:
                // 10:03:25 becomes 10:03:00.
                var start = new DateTime(request.FromTime.Ticks - request.FromTime.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
                if (request.SymbolId == "D")
                    return new List<IHistoryItem>();
                // One bar per whole minute up to ToTime: a start of 10:00 and a ToTime of 10:10
                // give bars i = 0 to 9. Closes are A = 100 + i², B = 200 + 2i² = 2A and C = 50 −
                // i² = 150 − A, so B moves exactly with A and C exactly against A and B.
                return Enumerable.Range(0, (int)((request.ToTime - start).TotalMinutes))
                    .Select(i => (IHistoryItem)new HistoryItemBar
                    {
                        // Each bar spans its minute, ending one tick before the next bar begins.
                        TicksLeft = start.AddMinutes(i).Ticks,
                        TicksRight = start.AddMinutes(i + 1).Ticks - 1,
                        Close = request.SymbolId switch { "A" => 100 + i * i, "B" => 200 + 2 * i * i, _ => 50 - i * i },
                    }).ToList();
            }
        }

        private static List<Symbol> Connect(string name)
        {
            // Each test passes its own vendor name, so every test gets a connection of its own.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new BarsVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            // Only this connection's symbols are returned, sorted by name.
            return Core.Instance.Symbols.Where(s => s.Connection == connection).OrderBy(s => s.Name).ToList();
        }

        /// <summary>The last script that the panel ran on its page.</summary>
        private static string Script(NativeWindow window) => window.Browser["applyEvent"]?.Values.GetValueOrDefault("ExecuteScript");

        /// <summary>The values of the matrix's cells that the page was last given (renderMatrix), by column and row.</summary>
        private static Dictionary<(int Column, int Row), string> Rendered(NativeWindow window)
        {
            // Waits up to five seconds for a render; SpinUntil returns false on timeout and the
            // assertion fails.
            Assert.True(SpinWait.SpinUntil(() => Script(window)?.StartsWith("renderMatrix(") == true, TimeSpan.FromSeconds(5)));
            string script = Script(window);
            // Drops the renderMatrix( prefix and the last two characters, the closing parenthesis
            // and semicolon, leaving the JSON array of cells.
            var cells = JArray.Parse(script.Substring("renderMatrix(".Length, script.Length - "renderMatrix(".Length - 2));
            // Keyed by column and row; ToDictionary throws if the page is given the same position
            // twice.
            return cells.ToDictionary(c => ((int)c["ColumnIndex"], (int)c["RowIndex"]), c => (string)c["Text"]);
        }

        /// <summary>Opens the panel on one-minute bars over ten minutes and adds the symbols through the platform's lookup.</summary>
        private static NativeWindow OpenWithSymbols(IList<Symbol> symbols)
        {
            var window = Open<Panel>();
            window.Browser.RaiseEvent("timeFrameDropDown_value", "change", "4");
            window.Browser.RaiseEvent("rangeDropDown_value", "change", "5");
            AddThroughLookup(window, symbols);
            return window;
        }

        /// <summary>Adds the symbols through the platform's lookup, which the panel's Add button opens.</summary>
        private static void AddThroughLookup(NativeWindow window, IList<Symbol> symbols)
        {
            ApplicationCommandOpenPlugin lookup = null;
            // ?? keeps the last open-plugin command; commands of other kinds do not clear it.
            Action<ApplicationCommand> capture = c => lookup = c as ApplicationCommandOpenPlugin ?? lookup;
            Application.Instance.CommandSent += capture;
            try
            {
                window.Browser.RaiseEvent("addSymbolsButton", "click");
                // Pump is called while the handler is still attached, so a command sent during it
                // is caught too.
                window.Pump();
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            // The lookup's callback is called directly with the symbols, as a pick in the lookup
            // would.
            Assert.Equal("Symbols", lookup.Name);
            ((Action<IList<Symbol>>)lookup.Parameters["Callback"])(symbols);
        }

        [Fact]
        public void AddedSymbolsGetTheirPairwiseCorrelationAndRSquareInTheHeatmap()
        {
            var symbols = Connect("MatrixBroker1");
            // A, B and C only.
            var window = OpenWithSymbols(symbols.Take(3).ToList());
            try
            {
                // The lower triangle (the default values position): B moves with A, C against A and B.
                var cells = Rendered(window);
                // Three symbols in the lower triangle give three cells, (1,0), (2,0) and (2,1);
                // the diagonal is not sent.
                Assert.Equal(3, cells.Count);
                // From the closes: B = 2A gives +1, and C = 150 − A gives −1 against A and against
                // B.
                Assert.Equal(new[] { "1", "-1", "-1" }, new[] { cells[(1, 0)], cells[(2, 0)], cells[(2, 1)] });

                // R² instead of Pearson's correlation.
                window.Browser["applyEvent"].Values.Remove("ExecuteScript");
                window.Browser.RaiseEvent("algorithmDropDown_value", "change", "1");
                cells = Rendered(window);
                // R² is the square of the correlation, so both +1 and −1 become 1.
                Assert.Equal(new[] { "1", "1", "1" }, new[] { cells[(1, 0)], cells[(2, 0)], cells[(2, 1)] });
            }
            finally
            {
                window.Close();
            }
        }

        /// <summary>Answers the last question the panel asked.</summary>
        private static void Answer(string question, MessageBoxResult result)
        {
            // The latest box with exactly this message; Last throws if the panel asked no such
            // question.
            var box = Application.Instance.Notifications.MessageBoxes.Last(b => b.Message == question);
            Application.Instance.Notifications.Answer(box, result);
        }

        private static Dictionary<(int Column, int Row), string> RenderedAgain(NativeWindow window, Action action)
        {
            window.Browser["applyEvent"].Values.Remove("ExecuteScript");
            action();
            return Rendered(window);
        }

        [Fact]
        public void SymbolsAreRemovedClearedReorderedAndTakenFromASymbolList()
        {
            var symbols = Connect("MatrixBroker2");
            var window = OpenWithSymbols(symbols.Take(2).ToList());
            try
            {
                // A and B only, so the single cell (1,0) holds +1.
                Assert.Equal("1", Rendered(window)[(1, 0)]);

                // A saved symbol list appended: its symbol C joins the matrix.
                var list = Core.Instance.AddSymbolList("Matrix list " + Guid.NewGuid().ToString("N"), new[] { symbols[2] });
                // The panel's symbol list menu manager is read from its non-public field so the
                // test can click its items.
                var menu = (SymbolListContextMenuManager)typeof(Panel).GetField("SymbolListContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window.Plugin);
                window.Browser.RaiseEvent("symbolListButton", "click");
                // Append adds the list's symbols to those already shown.
                var cells = RenderedAgain(window, () => menu.ContextMenu.Items.Single(i => i.Text == list.Name).Items.Single(i => i.Text == "Append").Click());
                Assert.Equal(3, cells.Count);
                // Cell (2,0) is C against A.
                Assert.Equal("-1", cells[(2, 0)]);

                // The order editor's new order (C, A, B): the columns follow it.
                ApplicationCommandOpenPlugin editor = null;
                Action<ApplicationCommand> capture = c => editor = c as ApplicationCommandOpenPlugin ?? editor;
                Application.Instance.CommandSent += capture;
                try { window.Browser.RaiseEvent("orderButton", "click"); }
                finally { Application.Instance.CommandSent -= capture; }
                Assert.Equal("VisualPriorityEditor", editor.Name);
                // The items come in the current order A, B, C; the callback is given C, A, B.
                var items = ((IEnumerable<IVisualPriority>)editor.Parameters["Items"]).ToList();
                cells = RenderedAgain(window, () => ((Action<IEnumerable<IVisualPriority>>)editor.Parameters["Callback"])(new[] { items[2], items[0], items[1] }));
                // In the order C, A, B: (1,0) is A against C, −1; (2,0) is B against C, −1; (2,1)
                // is B against A, +1.
                Assert.Equal(new[] { "-1", "-1", "1" }, new[] { cells[(1, 0)], cells[(2, 0)], cells[(2, 1)] });

                // B removed from the page's button (once confirmed): C and A remain.
                dynamic click = new System.Dynamic.ExpandoObject();
                click.info = "B";
                click.btn = "B";
                window.Browser.RaiseEvent("matrixTable", "removeSymbol", (object)click);
                // Nothing is removed until the question is answered, so the new render follows the
                // Yes.
                cells = RenderedAgain(window, () => Answer("Do you want to remove B?", MessageBoxResult.Yes));
                // With C and A left there is one cell, −1.
                Assert.Equal("-1", Assert.Single(cells).Value);
                // Added again, B is back in the matrix.
                cells = RenderedAgain(window, () => AddThroughLookup(window, new[] { symbols[1] }));
                // Three symbols again give three cells.
                Assert.Equal(3, cells.Count);
                // Replaced by a symbol list (once confirmed): only its symbols A and C.
                var other = Core.Instance.AddSymbolList("Matrix list " + Guid.NewGuid().ToString("N"), new[] { symbols[0], symbols[2] });
                window.Browser.RaiseEvent("symbolListButton", "click");
                // Replace first asks to remove everything; the render follows the Yes below.
                menu.ContextMenu.Items.Single(i => i.Text == other.Name).Items.Single(i => i.Text == "Replace").Click();
                cells = RenderedAgain(window, () => Answer("Do you want to remove all symbols?", MessageBoxResult.Yes));
                Assert.Equal("-1", Assert.Single(cells).Value);

                // Clear all, once confirmed: the start screen again.
                window.Browser.RaiseEvent("clearButton", "click");
                Answer("Do you want to remove all symbols?", MessageBoxResult.Yes);
                Assert.DoesNotContain("hidden", window.Browser["startScreen"].Classes);
                Assert.Equal("clearMatrix();", Script(window));
            }
            finally
            {
                window.Close();
            }
        }

        [Fact]
        public void SavedSettingsRestoreTheSymbolsAndTheViewAndTheExportIsTheMatrix()
        {
            var symbols = Connect("MatrixBroker3");
            var window = OpenWithSymbols(symbols.Take(3).ToList());
            IList<SettingItem> saved;
            try
            {
                Rendered(window);
                // The upper triangle instead of the lower: the page gets the mirrored cells.
                var position = window.Plugin.Settings.Single(s => s.Name == "ValuesPosition");
                // Only ValuesPosition is set, to the first entry of the exporter's
                // MatrixValuesPositions; the cells below show that it is the upper triangle.
                var cells = RenderedAgain(window, () => window.Plugin.Settings = new List<SettingItem> { new SettingItemSelector("ValuesPosition", ((string[])typeof(global::StatMatrixPanel.MatrixPanelExporterProvider).GetField("MatrixValuesPositions").GetValue(null))[0], new string[0]) });
                // Mirrored positions: (0,1) is A against B, +1; (0,2) and (1,2) are A and B
                // against C, −1.
                Assert.Equal(new[] { "1", "-1", "-1" }, new[] { cells[(0, 1)], cells[(0, 2)], cells[(1, 2)] });
                // A list holding only ShowToolbar; the restored panel's upper-triangle cells at
                // the end show that ValuesPosition stays as set.
                window.Plugin.Settings = new List<SettingItem> { new SettingItemBoolean("ShowToolbar", false) };
                saved = window.Plugin.Settings;

                // The platform's export: one row per symbol, its name and its values (the shown triangle left blank).
                string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
                // The save dialog is replaced so the export writes to the temporary path without
                // asking.
                Application.Instance.SaveFileDialog = (name, filter) => file;
                try
                {
                    // The export starts the matrix's calculation again: its drawing is waited for before the panel closes.
                    RenderedAgain(window, () => typeof(Plugin).GetMethod("ExportData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(window.Plugin, null));
                    var lines = System.IO.File.ReadAllLines(file);
                    // Three symbols give four lines, so one line comes before the symbol rows.
                    Assert.Equal(4, lines.Length);
                    // The last row is C, which holds −1 against A and B.
                    Assert.StartsWith("C", lines[3]);
                    Assert.Contains("-1", lines[3]);
                }
                finally
                {
                    // Restored and the file deleted even when an assertion above fails.
                    Application.Instance.SaveFileDialog = null;
                    System.IO.File.Delete(file);
                }
            }
            finally
            {
                window.Close();
            }

            // Another panel given the saved settings loads the same symbols, time frame and range, toolbar hidden.
            var restored = Open<Panel>();
            try
            {
                // The settings are given before Populate, whose parameters are empty, so the
                // symbols come from the settings alone.
                restored.Plugin.Settings = saved;
                restored.Plugin.Populate(new PluginParameters());
                var cells = Rendered(restored);
                Assert.Equal(new[] { "1", "-1", "-1" }, new[] { cells[(0, 1)], cells[(0, 2)], cells[(1, 2)] });
                Assert.Equal(false, restored.Plugin.Settings.Single(s => s.Name == "ShowToolbar").Value);
                // Shown again from the context menu.
                restored.Browser.RaiseEvent("matrixContainer", "contextmenu");
                restored.ContextMenu.Items.Single(i => i.Text == "Show toolbar").Click();
                // Showing the toolbar puts the toolbar class back on the main container.
                Assert.Contains("toolbar", restored.Browser["mainContainer"].Classes);
            }
            finally
            {
                restored.Close();
            }
        }

        [Fact]
        public void HeatmapColoursFollowTheLevelsAndTheirSettingsAndAPairWithoutDataShowsNone()
        {
            var symbols = Connect("MatrixBroker4");
            // D is included; it has no bars, so its pairs cannot be calculated.
            var window = OpenWithSymbols(new[] { symbols[0], symbols[1], symbols[2], symbols[3] });
            try
            {
                Assert.True(SpinWait.SpinUntil(() => Script(window)?.StartsWith("renderMatrix(") == true, TimeSpan.FromSeconds(5)));
                // Here the trailing semicolon and parenthesis are trimmed, and the cells are kept
                // whole for their styles and tooltips.
                var cells = JArray.Parse(Script(window).Substring("renderMatrix(".Length).TrimEnd(';', ')'));
                // Single: exactly one cell must exist at each position.
                JToken Cell(int column, int row) => cells.Single(c => (int)c["ColumnIndex"] == column && (int)c["RowIndex"] == row);
                string Back(int column, int row) => (string)Cell(column, row)["Style"]["BackColor"];
                var theme = Application.Instance.Themes.SelectedTheme;
                string Css(System.Drawing.Color color) => global::StatMatrixPanel.ThemeManager.ToCssColor(color);

                // +1 is the fifth (strongest positive) level, -1 the first; D has no bars, so its pairs have no value.
                Assert.Equal(Css(System.Drawing.Color.FromArgb(35, theme.SuccessColor)), Back(1, 0));
                Assert.Equal(Css(System.Drawing.Color.FromArgb(35, theme.DangerColor)), Back(2, 0));
                // A pair with D shows NaN with the no-data tooltip, on the theme's middle
                // background.
                Assert.Equal(("NaN", global::Localization.Texts.NoDataTooltip()), ((string)Cell(3, 0)["Text"], (string)Cell(3, 0)["TooltipText"]));
                Assert.Equal(Css(theme.MiddleBackColor), Back(3, 0));

                // The fifth level's colours set in the settings: the page gets the heatmap again in them.
                window.Browser["applyEvent"].Values.Remove("ExecuteScript");
                // Text white, background black; the cell's BackColor takes the second colour, so
                // the +1 cell turns black.
                window.Plugin.Settings = new List<SettingItem> { new SettingItemPairColor("FifthLevelColorSetting", new PairColor(System.Drawing.Color.White, System.Drawing.Color.Black, "Text", "Background")) };
                Assert.True(SpinWait.SpinUntil(() => Script(window)?.StartsWith("renderMatrix(") == true, TimeSpan.FromSeconds(5)));
                cells = JArray.Parse(Script(window).Substring("renderMatrix(".Length).TrimEnd(';', ')'));
                Assert.Equal(Css(System.Drawing.Color.Black), Back(1, 0));
            }
            finally
            {
                window.Close();
            }
        }

        [Fact]
        public void EachTimeFrameOffersItsRangesAndValuesBetweenLevelsTakeTheLevelBelow()
        {
            var items = new CorrelationMatrixPanel.CorrelationParamsViewModel();
            // A one-minute period maps to a time frame offering 13 ranges, from four minutes up to
            // three months.
            var minute = items.GetAvailableRanges(items.GetAvailableTFByPeriod(new Period(BasePeriod.Minute, 1))).ToList();
            Assert.Equal((13, CorrelationMatrixPanel.RangeItem.FourMinutes, CorrelationMatrixPanel.RangeItem.ThreeMonths), (minute.Count, minute.First(), minute.Last()));
            // One hour offers ranges from five hours up to five months.
            var hour = items.GetAvailableRanges(CorrelationMatrixPanel.TimeFrameItem.OneHour).ToList();
            Assert.Equal((CorrelationMatrixPanel.RangeItem.FiveHours, CorrelationMatrixPanel.RangeItem.FiveMonths), (hour.First(), hour.Last()));

            var theme = new global::StatMatrixPanel.ThemeManager();
            // −0.6 falls in the same band as −1, and 0.1995 in the same band as 0, short of the
            // next level; 0.1 and −1 are in different bands.
            Assert.Equal(theme.GetCellStyle(-0.6).BackColor, theme.GetCellStyle(-1).BackColor);
            Assert.Equal(theme.GetCellStyle(0.1995).BackColor, theme.GetCellStyle(0).BackColor);
            Assert.NotEqual(theme.GetCellStyle(0.1).BackColor, theme.GetCellStyle(-1).BackColor);
        }
    }
}
