using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins.VerticalTable;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using TradingPlatform.PresentationLayer.Renderers.Table;
using GlobalTimes = global::GlobalTimesPanel.GlobalTimesPanel;
using SymbolDetails = global::SymbolDetailsPanel.SymbolDetailsPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The information panels, each opened from its GetInfo() in a stand-in window as the platform opens it,
    /// with the element ids and parameter keys that the module's own string getters give.
    /// </summary>
    public class InfoPanelsTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter) => PlatformHost.DialogCommands.Resolve(typeof(T), "@" + getter);

        /// <summary>Runs the user's action and returns the plug-in that the panel asked the platform to open by that name.</summary>
        private static ApplicationCommandOpenPlugin Opened(string name, Action action)
        {
            var sent = new List<ApplicationCommandOpenPlugin>();
            Action<ApplicationCommand> handler = c => { if (c is ApplicationCommandOpenPlugin open && open.Name == name) lock (sent) sent.Add(open); };
            Application.Instance.CommandSent += handler;
            try { action(); }
            finally { Application.Instance.CommandSent -= handler; }
            lock (sent) return Assert.Single(sent);
        }

        /// <summary>The clock script that the panel last sent to its page (the JSON of the clock's view).</summary>
        private static string ClockScript(NativeWindow window) => window.Browser[S<GlobalTimes>("쒁")].Values["Replace"];

        /// <summary>The clock view in that script.</summary>
        private static System.Text.Json.JsonElement View(NativeWindow window)
        {
            string script = ClockScript(window);
            return System.Text.Json.JsonDocument.Parse(script.Substring(script.IndexOf('{'), script.LastIndexOf('}') - script.IndexOf('{') + 1)).RootElement;
        }

        private static NativeMenuItem MenuItem(ApplicationCommandOpenPlugin menu, int index) =>
            ((NativeContextMenu)menu.Parameters.GetParam(S<GlobalTimes>("쓇"))).Items[index];

        private static ApplicationCommandOpenPlugin ClockMenu(NativeWindow window, string clockId)
        {
            dynamic info = new ExpandoObject();
            info.domElementID = clockId;
            return Opened(S<GlobalTimes>("쒭"), () => window.Browser.RaiseEvent(S<GlobalTimes>("쒽"), S<GlobalTimes>("쓨"), (object)info));
        }

        /// <summary>"Add clock" adds a clock of the local zone, sends its view to the page and opens its settings; each
        /// timer tick sends the clocks' time again; the container's menu hides the toolbar.</summary>
        [Fact]
        public void GlobalTimesAddsAClockAndKeepsItsTimeOnTheTimer()
        {
            var window = Open<GlobalTimes>();
            var settings = Opened(S<GlobalTimes>("쒕"), () => Assert.True(window.Browser.RaiseEvent(S<GlobalTimes>("쓔"), "click")));
            Assert.StartsWith(S<GlobalTimes>("쓰") + "{", ClockScript(window));
            Assert.Contains($"\"Name\":\"{TimeZoneInfo.Local.StandardName}\"", ClockScript(window));

            window.Plugin.OnAsyncTimer();
            Assert.StartsWith(S<GlobalTimes>("쒶") + "{", ClockScript(window));
            var shown = TimeSpan.Parse(View(window).GetProperty("TimeValue").GetString());
            var now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.Local).TimeOfDay;
            Assert.True(Math.Abs((now - shown).TotalMinutes % (24 * 60)) < 2, $"{shown} at {now}");

            var menu = Opened(S<GlobalTimes>("쒭"), () => window.Browser.RaiseEvent(S<GlobalTimes>("쒖"), S<GlobalTimes>("쓶")));
            MenuItem(menu, 2).Action(MenuItem(menu, 2));
            Assert.False(window.Browser[S<GlobalTimes>("쓅")].Visible);
            // the panel's own settings (a hidden toolbar) applied again leave it hidden
            window.Plugin.Settings = window.Plugin.Settings;
            Assert.Equal(false, window.Plugin.Settings.Single(i => i.Name == S<GlobalTimes>("쒴")).Value);
            window.Close();
        }

        /// <summary>A clock's menu: Edit opens its settings, whose committed changes reach the page; Clone adds a copy;
        /// Remove takes it off the page and brings the placeholder back when it was the last.</summary>
        [Fact]
        public void GlobalTimesClockMenuEditsClonesAndRemovesTheClock()
        {
            var window = Open<GlobalTimes>();
            Opened(S<GlobalTimes>("쒕"), () => window.Browser.RaiseEvent(S<GlobalTimes>("쓔"), "click"));
            string id = View(window).GetProperty("Id").GetString();

            var menu = ClockMenu(window, id);
            var edit = Opened(S<GlobalTimes>("쒕"), () => MenuItem(menu, 0).Action(MenuItem(menu, 0)));
            var clockSettings = (ICustomizable)edit.Parameters.GetParam(S<GlobalTimes>("쓙"));
            var group = (SettingItemGroup)clockSettings.Settings.Single();
            group.Items.Single(i => i.Name == S<GlobalTimes>("쓄")).Value = "Desk";
            clockSettings.Settings = new List<SettingItem> { group };
            Assert.StartsWith(S<GlobalTimes>("쒶"), ClockScript(window));
            Assert.Contains("\"Name\":\"Desk\"", ClockScript(window));

            menu = ClockMenu(window, id);
            Opened(S<GlobalTimes>("쒕"), () => MenuItem(menu, 1).Action(MenuItem(menu, 1)));
            Assert.StartsWith(S<GlobalTimes>("쓰"), ClockScript(window));
            Assert.DoesNotContain(id, ClockScript(window));

            menu = ClockMenu(window, id);
            MenuItem(menu, 2).Action(MenuItem(menu, 2));
            Assert.Equal(S<GlobalTimes>("쒛") + id + S<GlobalTimes>("쓃"), ClockScript(window));
            window.Close();
        }

        /// <summary>The panel's settings (opened from its button) change the clocks' container: joined clocks, centred.</summary>
        [Fact]
        public void GlobalTimesPanelSettingsSetTheContainerLayout()
        {
            var window = Open<GlobalTimes>();
            Assert.True(window.Browser.RaiseEvent(S<GlobalTimes>("쓫"), "click"));
            var (groupName, panelSettings) = window.Plugin.ShownPanelSettings;
            Assert.Equal(S<GlobalTimes>("쓭"), groupName);
            var group = (SettingItemGroup)panelSettings.Settings.Single();
            group.Items.Single(i => i.Name == "Containment style").Value = "Common";
            group.Items.Single(i => i.Name == "Horizontal Alignment").Value = "Center";
            panelSettings.Settings = new List<SettingItem> { group };
            var classes = window.Browser[S<GlobalTimes>("쒽")].Classes;
            Assert.Contains(S<GlobalTimes>("쒬") + S<GlobalTimes>("쒡") + S<GlobalTimes>("쓟"), classes);
            window.Close();
        }

        /// <summary>The clocks and the toolbar's state are saved in the panel's settings and come back in a new panel.</summary>
        [Fact]
        public void GlobalTimesRestoresItsClocksFromItsSettings()
        {
            var window = Open<GlobalTimes>();
            Opened(S<GlobalTimes>("쒕"), () => window.Browser.RaiseEvent(S<GlobalTimes>("쓔"), "click"));
            var menu = Opened(S<GlobalTimes>("쒭"), () => window.Browser.RaiseEvent(S<GlobalTimes>("쒖"), S<GlobalTimes>("쓶")));
            MenuItem(menu, 2).Action(MenuItem(menu, 2));
            var saved = window.Plugin.Settings;
            window.Close();

            var restored = Open<GlobalTimes>();
            restored.Plugin.Settings = saved;
            Assert.StartsWith(S<GlobalTimes>("쓰"), ClockScript(restored));
            Assert.Contains($"\"Name\":\"{TimeZoneInfo.Local.StandardName}\"", ClockScript(restored));
            Assert.False(restored.Browser[S<GlobalTimes>("쓅")].Visible);
            restored.Close();
        }

        private static Dictionary<string, string> ValuesByName(NativeWindow window) =>
            ((TablePlugin)window.Plugin).Table.RowsArray.ToDictionary(r => r.Cells[0].FormattedValue, r => r.Cells[1].FormattedValue);

        /// <summary>The linked symbol's details, one row each (the rows that don't apply to it are left out); another
        /// symbol picked in the toolbar replaces them.</summary>
        [Fact]
        public void SymbolDetailsShowsTheRowsOfTheLinkedSymbol()
        {
            var symbols = ScreensTests.Symbols("ESZ6", "NQZ6");
            var window = Open<SymbolDetails>();
            window.Plugin.CurrentSymbol = symbols[0];
            var rows = ValuesByName(window);
            Assert.Equal("ESZ6", rows[S<SymbolDetails>("쓩")]);
            Assert.Equal(symbols[0].Id, rows[S<SymbolDetails>("쒆")]);
            Assert.Equal("Futures", rows[S<SymbolDetails>("쒖")]);
            Assert.False(rows.ContainsKey(S<SymbolDetails>("쒽")));   // no product asset: the product row is left out
            Assert.EndsWith("ESZ6", window.Title);

            window.Plugin.CurrentSymbol = symbols[1];
            Assert.Equal("NQZ6", ValuesByName(window)[S<SymbolDetails>("쓩")]);
            window.Close();
        }

        /// <summary>Copy name / Copy value of the selected row put its name, or a reference to the symbol's value, on the
        /// clipboard.</summary>
        [Fact]
        public void SymbolDetailsCopiesTheSelectedRow()
        {
            var symbol = ScreensTests.Symbols("ESZ6")[0];
            var window = Open<SymbolDetails>();
            window.Plugin.CurrentSymbol = symbol;
            var table = ((TablePlugin)window.Plugin).Table;
            table.SelectRow(table.RowsArray.Single(r => r.Cells[0].FormattedValue == S<SymbolDetails>("쓩")));
            var copy = table.ContextMenuItems.Single().Items;

            copy[0].Action(copy[0]);
            Assert.Equal(S<SymbolDetails>("쓩") + S<SymbolDetails>("쓤") + S<SymbolDetails>("쒮"), window.ClipboardManager.Text);
            copy[1].Action(copy[1]);
            string quote = S<SymbolDetails>("쒿");
            Assert.Contains(quote + symbol.Id + quote, window.ClipboardManager.Text);
            Assert.Contains(quote + S<SymbolDetails>("쒄") + quote, window.ClipboardManager.Text);
            Assert.Contains(quote + symbol.Connection.Name + quote, window.ClipboardManager.Text);
            window.Close();
        }

        /// <summary>Connects a vendor that offers these symbols; returns them as the platform made them.</summary>
        private static List<Symbol> Connect(params MessageSymbol[] messages)
        {
            string vendorName = "info " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => new SymbolsVendor(messages));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            Assert.True(connection.Connect().Success);
            return messages.Select(m => Core.Instance.Symbols.First(s => s.Connection == connection && s.Id == m.Id)).ToList();
        }

        private sealed class SymbolsVendor : Vendor
        {
            private readonly MessageSymbol[] messages;

            public SymbolsVendor(MessageSymbol[] messages) => this.messages = messages;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.messages;
        }

        private static List<string> RowKeys(NativeWindow window, Symbol symbol)
        {
            window.Plugin.CurrentSymbol = symbol;
            return ((TablePlugin)window.Plugin).Table.RowsArray.Where(r => r is not TableGroupRow).Select(r => ((VerticalTableItem)r.item).InfoKey).ToList();
        }

        /// <summary>Which rows a symbol gets follows its type, netting and quote delay: a future has the derivative rows,
        /// a stock only their dates, an option them and the trading rows; hedging netting drops the netting row, a
        /// quote without delay the delay row.</summary>
        [Fact]
        public void SymbolDetailsLeavesOutTheRowsThatDontApplyToTheSymbol()
        {
            var symbols = Connect(
                new MessageSymbol("FUT") { Name = "FUT", SymbolType = SymbolType.Futures, NettingType = NettingType.Hedging, QuoteDelay = TimeSpan.FromMinutes(15) },
                new MessageSymbol("STK") { Name = "STK", SymbolType = SymbolType.Stocks },
                new MessageSymbol("OPT") { Name = "OPT", SymbolType = SymbolType.Options });
            var window = Open<SymbolDetails>();
            string strike = S<SymbolDetails>("쓧"), expiration = S<SymbolDetails>("쓷"), netting = S<SymbolDetails>("쒥"), delay = S<SymbolDetails>("쒙");

            var future = RowKeys(window, symbols[0]);
            Assert.Contains(strike, future);
            Assert.Contains(expiration, future);
            Assert.Contains(delay, future);
            Assert.DoesNotContain(netting, future);

            var stock = RowKeys(window, symbols[1]);
            Assert.Contains(expiration, stock);
            Assert.DoesNotContain(strike, stock);
            Assert.DoesNotContain(delay, stock);
            Assert.Contains(netting, stock);

            var option = RowKeys(window, symbols[2]);
            Assert.Contains(expiration, option);
            Assert.Contains(strike, option);
            Assert.Contains(netting, option);
            window.Close();
        }

        /// <summary>An analog clock can't put its label on the right: picking the analog style in the panel's settings
        /// cuts the placements to left and top and moves a right label to the left.</summary>
        [Fact]
        public void GlobalTimesAnalogStyleLimitsTheLabelPlacements()
        {
            var window = Open<GlobalTimes>();
            Assert.True(window.Browser.RaiseEvent(S<GlobalTimes>("쓫"), "click"));
            var items = ((SettingItemGroup)window.Plugin.ShownPanelSettings.Settings.Settings.Single()).Items;
            var style = (SettingItemSelectorLocalized)items.Single(i => i.Name == "Clock style");
            var placement = (SettingItemSelector)items.Single(i => i.Name == "Labels placement");
            placement.Value = "Right";

            style.Value = "Analog";
            Assert.True(placement.Relation.Evaluate(new SettingItemRelationParameters { ChangedItem = style, DependentItem = placement }));
            Assert.Equal(new[] { "Left", "Top" }, placement.Items);
            Assert.Equal("Left", placement.Value);

            style.Value = "Digital";
            placement.Relation.Evaluate(new SettingItemRelationParameters { ChangedItem = style, DependentItem = placement });
            Assert.Equal(new[] { "Left", "Top", "Right" }, placement.Items);
            window.Close();
        }
    }
}
