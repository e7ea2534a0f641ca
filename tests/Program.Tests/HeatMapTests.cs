/*
 * Drives the market heat map panel against a fixture connection whose main symbol has daily closes
 * and whose second contract has no bars. Symbols reach the panel through the var_symbols
 * parameter, the source button's picker callback or a symbol list menu. Live change and volume
 * come from quotes set on the fixture's exchange. The Grid and Cells renderers are toolbar
 * renderers whose items are read by reflection through their DataContainer's Symbol and their
 * GetValue, GetValueText and Background members. Cells are rebuilt while data loads, so reads go
 * through WaitFor, which retries on the exceptions a half-built cell throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The 103 connection with daily bars: ES closed 96, 100, 105 and 110 on the last four days (today last).</summary>
    public class HeatMapFixture : SyteNoFixture
    {
        /// <summary>
        /// 86400 seconds gives daily bars. The closes run oldest first, so today's is 110,
        /// yesterday's 105, then 100 and 96.
        /// </summary>
        public HeatMapFixture() : base(86400, 0, new double[] { 90, 91, 92, 93, 94, 95, 96, 100, 105, 110 })
        {
        }

        /// <summary>The second contract (no bars), which the connection finds by its id.</summary>
        public Symbol Other => Core.Instance.GetSymbol(new GetSymbolRequestParameters { ConnectionId = this.Connection.Id, SymbolId = "CON.XX.Z26" });
    }

    /// <summary>022: the market heat map on the 103 connection (its toolbar, its grid and tree renderers, its menus).</summary>
    public class HeatMapTests : IClassFixture<HeatMapFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class, so each test opens and closes
        /// its own window.
        /// </summary>
        private readonly HeatMapFixture f;

        public HeatMapTests(HeatMapFixture f) => this.f = f;

        /// <summary>
        /// Opens the panel with these symbols already in its list through the var_symbols
        /// parameter.
        /// </summary>
        private static NativeWindow OpenWith(params Symbol[] symbols) =>
            Open<global::MarketHeatMapPanel.MaketHeatMapPanel>(new PluginParameters { ["var_symbols"] = symbols.ToList() });

        private static ToolBarRenderer Renderer(NativeWindow window, string id) =>
            (ToolBarRenderer)window.RenderingControls.Single(c => c.Id == id).Renderer;

        private static ToolBarRenderer Toolbar(NativeWindow window) => Renderer(window, "ToolBar");

        /// <summary>
        /// Finds the one item whose data container holds this symbol, compared by reference. Single
        /// throws while the cell is missing or doubled, and WaitFor absorbs that throw.
        /// </summary>
        private static object Cell(NativeWindow window, string id, Symbol symbol) => Renderer(window, id).Items.Single(i =>
        {
            var container = i.GetType().GetProperty("DataContainer").GetValue(i);
            return container.GetType().GetProperty("Symbol").GetValue(container) == symbol;
        });

        // The cells are made anew while a load runs: a look at one then may find it half made, so a wait looks again.
        private static void WaitFor(Func<bool> condition) => SyteNoFixture.WaitFor(() =>
        {
            // Only these three exception types count as a cell not ready yet; any other error
            // still fails the test. TargetInvocationException covers errors thrown inside the
            // reflected getters.
            try { return condition(); }
            catch (Exception e) when (e is NullReferenceException || e is InvalidOperationException || e is System.Reflection.TargetInvocationException) { return false; }
        });

        /// <summary>
        /// The cell's raw number: the change in percent by default, or the volume once Source is
        /// set to 1.
        /// </summary>
        private static double Value(object cell) => (double)cell.GetType().GetMethod("GetValue").Invoke(cell, null);

        private static Color Background(object cell) => (Color)cell.GetType().GetProperty("Background").GetValue(cell);

        /// <summary>
        /// Keeps the last open-plugin command the action sends and detaches the handler even if the
        /// action throws; returns null if no such command was sent.
        /// </summary>
        private static ApplicationCommandOpenPlugin Sent(Action act)
        {
            ApplicationCommandOpenPlugin sent = null;
            Action<ApplicationCommand> capture = c => sent = c as ApplicationCommandOpenPlugin ?? sent;
            Application.Instance.CommandSent += capture;
            try
            {
                act();
            }
            finally
            {
                Application.Instance.CommandSent -= capture;
            }
            return sent;
        }

        /// <summary>The server's quote with the day's change given, pushed until the symbol shows it (the subscription is asynchronous).</summary>
        private void Quote(Symbol symbol, double changePercent, double volume) => WaitFor(() =>
        {
            // ChangePercent is a fraction, so 2 is sent as 0.02, while the symbol reports percent.
            // The quote is set again on each try until the symbol shows 2 within 1e-9.
            this.f.Exchange.SetQuote(symbol.Id, new QuoteData { Bid = 100, Ask = 100.25, ChangePercent = changePercent / 100, Volume = volume });
            return Math.Abs(symbol.ChangePercentage - changePercent) < 1e-9;
        });

        [Fact]
        public void SymbolsPickedFromTheSourceButtonShowTheirLiveChangeColouredInTheGridAndTheTree()
        {
            // Opens with no symbols; the picker supplies them.
            var window = Open<global::MarketHeatMapPanel.MaketHeatMapPanel>(new PluginParameters());
            // the user's click on the source button (the first item of the toolbar) opens the symbol picker
            var toolbarControl = window.RenderingControls.Single(c => c.Id == "ToolBar");
            // The click is aimed 2 pixels inside the first item. A move comes before down and up
            // so the toolbar has a hovered item to press.
            var button = Toolbar(window).Items[0].ClientRectangle;
            var sent = Sent(() =>
            {
                toolbarControl.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.None, 0, button.X + 2, button.Y + 2, 0));
                toolbarControl.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, button.X + 2, button.Y + 2, 0));
                toolbarControl.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, button.X + 2, button.Y + 2, 0));
            });
            // The picker command is recognised by its name, and its callback, under the panel's
            // parameter key, takes the picked symbols.
            Assert.Equal("쓭", sent.Name);
            ((Action<IList<Symbol>>)sent.Parameters["쒖"])(new List<Symbol> { this.f.Symbol, this.f.Other });
            // The title ends with the symbol count in brackets, so " (2)" means both picks
            // arrived.
            WaitFor(() => window.Title.EndsWith(" (2)"));

            // A rise of 2% with volume 500 and a fall of 1% with volume 300.
            this.Quote(this.f.Symbol, 2, 500);
            this.Quote(this.f.Other, -1, 300);
            var theme = Application.Instance.Themes.SelectedTheme;
            // Each timer run recolours the cells: a rising change takes the theme's success colour
            // and a falling one its danger colour.
            WaitFor(() =>
            {
                window.Plugin.OnAsyncTimer();
                return Background(Cell(window, "Grid", this.f.Symbol)) == theme.SuccessColor && Background(Cell(window, "Cells", this.f.Other)) == theme.DangerColor;
            });
            Assert.Equal(2, Value(Cell(window, "Grid", this.f.Symbol)), 9);
            Assert.Equal(-1, Value(Cell(window, "Cells", this.f.Other)), 9);
            // The tree cell's text is the change to two decimals between the plus-sign and
            // percent-sign parts.
            Assert.Equal("PlusSign2.00PercentSign", Cell(window, "Cells", this.f.Symbol).GetType().GetMethod("GetValueText").Invoke(Cell(window, "Cells", this.f.Symbol), null));
            // the tree gives each symbol an area by the size of its change: ES's twice NQ's
            var es = Cell(window, "Cells", this.f.Symbol) as ToolBarRendererBaseItem;
            var other = Cell(window, "Cells", this.f.Other) as ToolBarRendererBaseItem;
            // Areas follow the size of the change, 2 against 1, so the ratio must be near 2; the
            // 1.9 to 2.1 range allows for whole-pixel rounding.
            Assert.InRange((double)(es.ClientRectangle.Width * es.ClientRectangle.Height) / (other.ClientRectangle.Width * other.ClientRectangle.Height), 1.9, 2.1);
            window.Close();
        }

        [Fact]
        public void HistoryModeShowsTheChangeOfThePickedDayAndTheArrowsStepADay()
        {
            var window = OpenWith(this.f.Symbol, this.f.Other);
            var toolbar = Toolbar(window);
            // The third combo box picks the data; its value 1 switches to history.
            var data = toolbar.Items.OfType<ToolbarRendererComboBoxItem>().ElementAt(2);
            data.SelectedItem = data.Items.Single(i => (int)i.Value == 1);

            // yesterday by default: 105 after 100
            WaitFor(() => Math.Abs(Value(Cell(window, "Grid", this.f.Symbol)) - 5) < 1e-9 && toolbar.Items.Last().Text == string.Empty);
            // The second contract has no bars, so its history change is 0.
            Assert.Equal(0, Value(Cell(window, "Grid", this.f.Other)));
            // Items 9 and 10, the step-back arrow and the date button, must show in history mode.
            Assert.True(toolbar.Items[9].Visible && toolbar.Items[10].Visible);

            // One day back: 100 after 96 gives (100 - 96) / 96 × 100 = 400 / 96 ≈ 4.17.
            toolbar.Items[9].Click();
            WaitFor(() => Math.Abs(Value(Cell(window, "Grid", this.f.Symbol)) - 400d / 96) < 1e-9);

            // The date button sends the date picker, and its callback sets the day directly.
            var sent = Sent(() => toolbar.Items[10].Click());
            Assert.Equal("DatePickerPluginName", sent.Name);
            ((Action<DateTime>)sent.Parameters["ParameterKey_DateSelected"])(DateTime.UtcNow.Date);
            // Today: 110 after 105 gives 500 / 105 ≈ 4.76, and the date button's text becomes
            // today's short date.
            WaitFor(() => Math.Abs(Value(Cell(window, "Grid", this.f.Symbol)) - 500d / 105) < 1e-9);
            Assert.Equal(DateTime.UtcNow.Date.ToShortDateString(), toolbar.Items[10].Text);

            // a day with no bar of its own (tomorrow) shows no change
            toolbar.Items[11].Click();
            // Item 11 steps forward to tomorrow, which has no bar, so the value is 0 and the last
            // item's text is empty.
            WaitFor(() => Value(Cell(window, "Grid", this.f.Symbol)) == 0 && toolbar.Items.Last().Text == string.Empty);
            window.Close();
        }

        [Fact]
        public void TheAddButtonShowsTheUsersSymbolListsAndAppendsTheOnePicked()
        {
            // A unique name so that the lookup of the menu item by list name finds only this list.
            var list = Core.Instance.AddSymbolList("Heat map list " + Guid.NewGuid().ToString("N"), new[] { this.f.Other });
            var window = OpenWith(this.f.Symbol);
            // The add button sends a command that carries a context menu of the user's symbol
            // lists, each with an Append item.
            var shown = Sent(() => Toolbar(window).Items[1].Click());
            var menu = (NativeContextMenu)shown.Parameters[PluginParameter.NotificationContextMenu];
            menu.Items.Single(i => i.Text == list.Name).Items.Single(i => i.Text == "Append").Click();
            // Appending the list's one symbol raises the count in the title from 1 to 2.
            WaitFor(() => window.Title.EndsWith(" (2)"));
            window.Close();
        }

        [Fact]
        public void ACellClickedOpensItsSymbolInThePanelsLinkedInTheMapsColour()
        {
            var window = OpenWith(this.f.Symbol, this.f.Other);
            var linked = Open<global::PriceStatisticPanel.PriceStatisticPanel>(new PluginParameters());
            // Both panels take the same link colour, so a click in the map sets the linked panel's
            // symbol.
            var color = Application.Instance.Linking.AllColors[3];
            foreach (var panel in new[] { window, linked })
                panel.Plugin.GetService<TradingPlatform.PresentationLayer.Plugins.Services.Linking.LinkingPluginService>().SelectedColor = color;
            // Waits until the second contract's grid cell exists before clicking it.
            WaitFor(() => Cell(window, "Grid", this.f.Other) != null);
            ((ToolBarRendererBaseItem)Cell(window, "Grid", this.f.Other)).Click();
            Assert.Same(this.f.Other, linked.Plugin.CurrentSymbol);
            linked.Close();
            window.Close();
        }

        [Fact]
        public void SettingsSwitchViewAndSourceAndTheCellMenuRemovesTheSymbol()
        {
            var window = OpenWith(this.f.Symbol, this.f.Other);
            this.Quote(this.f.Symbol, 2, 500);
            var settings = window.Plugin.Settings;
            // Settings are read, changed and assigned back. View 1 shows the tree, and Source 1
            // makes cells show volume, so the fixture symbol's cell reads 500.
            settings.GetItemByName("View").Value = 1;
            settings.GetItemByName("Source").Value = 1;
            window.Plugin.Settings = settings;
            Assert.False(window.RenderingControls.Single(c => c.Id == "Grid").Visible);
            Assert.True(window.RenderingControls.Single(c => c.Id == "Cells").Visible);
            WaitFor(() => Value(Cell(window, "Cells", this.f.Symbol)) == 500);

            // a right click on ES's cell: the panel's items come first in its menu; "remove" takes the cell away
            var cells = window.RenderingControls.Single(c => c.Id == "Cells");
            var es = (ToolBarRendererBaseItem)Cell(window, "Cells", this.f.Symbol);
            // The centre of the tree cell, where the right click is aimed.
            int x = es.ClientRectangle.X + es.ClientRectangle.Width / 2, y = es.ClientRectangle.Y + es.ClientRectangle.Height / 2;
            cells.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.None, 0, x, y, 0));
            cells.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, x, y, 0));
            // The panel's own items lead the menu, and item 1 removes the symbol under the cursor.
            var menu = window.ContextMenu.Items;
            Assert.True(menu[1].Enabled);
            menu[1].Click();
            // The count in the title drops to 1, and the old item is gone from the tree renderer.
            Assert.EndsWith(" (1)", window.Title);
            Assert.DoesNotContain(Renderer(window, "Cells").Items, i => i == es);
            window.Close();
        }
    }
}
