using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using QuickScreen = global::ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen.TPOChartQuickSettingsScreen;
using TPOPanel = global::TPOChartPanel.TPOChartPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The TPO chart panel (093) with 042's TPO chart settings, opened from its GetInfo() and fed by a connection.</summary>
    public partial class TPOChartPanelTests
    {
        /// <summary>A connection whose symbol (tick 1) has bars of the period asked for: bar i trades from 100 + i % 3 to 102 + i % 3.</summary>
        private sealed class ProfileVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("TPO") { Name = "TPO", VariableTickList = new List<VariableTick> { new VariableTick(1, 1) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request)
            {
                var step = request.Aggregation.GetPeriod.Duration.Ticks;
                long first = (request.FromTime.Ticks + step - 1) / step * step;
                return Enumerable.Range(0, (int)((request.ToTime.Ticks - first) / step))
                    .Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = first + i * step, TicksRight = first + (i + 1) * step - 1, Open = 100 + i % 3, Low = 100 + i % 3, High = 102 + i % 3, Close = 101 + i % 3, Volume = 5 })
                    .ToList();
            }
        }

        private static (TPOPanel Panel, TPOChart Chart) OpenWithSymbol()
        {
            string name = "tpo " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new ProfileVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var panel = (TPOPanel)Open<TPOPanel>().Plugin;
            panel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            return (panel, panel.TPOChart);
        }

        /// <summary>Points the chart's cursor at the bar (from the oldest), as the mouse over the chart does.</summary>
        private static void Hover(TPOChart chart, int bar)
        {
            chart.ToEnd();
            chart.CursorPosition = new Point((int)chart.MainWindow.PointsConverter.GetScreenX(bar + 0.5), 10);
        }

        [Fact]
        public void TPOPanelLoadsItsSymbolsHalfHourBarsIntoDailyProfiles()
        {
            var (panel, chart) = OpenWithSymbol();

            // The chart loads the settings' build-from aggregation (30 minutes) over their range, grouped by day.
            Assert.Equal(new HistoryAggregationTime(new Period(BasePeriod.Minute, 30)).ToString(), chart.Model.Aggregation.ToString());
            var profiles = ((TPOChartCasheItem)chart.CashItem).Profiles;
            Assert.Contains(profiles, p => p.RightIndex - p.LeftIndex == 47);
            Assert.True(profiles.Count >= 5);
            Assert.All(profiles, p => Assert.Equal(p.StartTime.Date, p.StartTime.AddMinutes(30 * (p.RightIndex - p.LeftIndex)).Date));
            Assert.Contains("TPO", panel.Title);
        }

        [Fact]
        public void TPOHotkeysMergeAndDivideTheProfileUnderTheMouseToggleTheSettingsAndHideThePanelsBars()
        {
            var (panel, chart) = OpenWithSymbol();
            var profiles = ((TPOChartCasheItem)chart.CashItem).Profiles;
            int count = profiles.Count;
            var (left, right) = (profiles[^3], profiles[^2]);
            Hover(chart, left.RightIndex);
            void Run<T>() where T : TradingPlatform.PresentationLayer.Plugins.Hotkeys.Hotkey => TPOPanel.Hotkeys.OfType<T>().Single().Action(panel);

            // Merge right: the profile under the mouse and the next one become one; undo brings both back.
            Run<global::TPOChartPanel.TPOMergeRightHotkey>();
            Assert.Equal(count - 1, profiles.Count);
            Assert.Equal((left.LeftIndex, right.RightIndex), (profiles[^2].LeftIndex, profiles[^2].RightIndex));
            Assert.Equal(left.TPO + right.TPO, profiles[^2].TPO);
            Run<global::TPOChartPanel.TPOMUndoLastMergeHotkey>();
            Assert.Same(left, profiles[^3]);
            Assert.Same(right, profiles[^2]);

            // Divide at the bar under the mouse: the profile splits before that bar.
            Hover(chart, left.LeftIndex + 10);
            Run<global::TPOChartPanel.TPOMDivideAtBarHotkey>();
            Assert.Equal((left.LeftIndex, left.LeftIndex + 9), (profiles[^4].LeftIndex, profiles[^4].RightIndex));
            Assert.Equal(left.LeftIndex + 10, profiles[^3].LeftIndex);

            // The setting toggles: the POC flips between its two kinds, the value area shows and hides.
            Run<global::TPOChartPanel.TPOShowPOCHotkey>();
            Assert.Equal(TPOChartPOCType.Standard3D, chart.TPOChartSettings.POCType);
            bool valueArea = chart.TPOChartSettings.ShowValueArea;
            Run<global::TPOChartPanel.TPOShowValueAreaHotkey>();
            Assert.Equal(!valueArea, chart.TPOChartSettings.ShowValueArea);

            // The view toggle hides the panel's bars and restores those that were shown.
            Assert.True(panel.ShowToolBar && panel.ShowVABar);
            Run<global::TPOChartPanel.TPOToggleViewHotkey>();
            Assert.False(panel.ShowToolBar || panel.ShowVABar || panel.ShowSideBar);
            Run<global::TPOChartPanel.TPOToggleViewHotkey>();
            Assert.True(panel.ShowToolBar && panel.ShowVABar);
        }
        [Fact]
        public void AggregationButtonOpensTheQuickSettingsWhoseApplyReloadsTheChartInTheNewPeriodUnlessItDoesNotDivideTheProfile()
        {
            Application.Instance.RegisterPlugin(typeof(QuickScreen));
            var (panel, chart) = OpenWithSymbol();

            // The aggregation button opens the quick settings by name, with the chart, on their aggregation panel.
            ((ToolBarRendererButtonItem)typeof(TPOPanel).GetField("aggregationButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel)).Click();
            var window = Application.Instance.OpenedWindows.Last(w => w.Plugin is QuickScreen);
            Assert.Equal(global::ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen.TPOChartQuickSettingsScreenType.Aggregation, ((QuickScreen)window.Plugin).Type);

            // 7 minutes don't divide a day: a warning shows and the apply button is disabled.
            window.Browser.RaiseEvent("buildFromKoef_value", "change", "7");
            window.Browser.RaiseEvent("volumeAnalysisList", "click");
            Assert.Equal(30, chart.TPOChartSettings.BuildFromKoeficient);

            // An hour does: applying builds the profiles from hourly bars, 24 periods a day.
            window.Browser.RaiseEvent("buildFromKoef_value", "change", "60");
            window.Browser.RaiseEvent("volumeAnalysisList", "click");
            Assert.Equal(60, chart.TPOChartSettings.BuildFromKoeficient);
            Assert.Equal(new HistoryAggregationTime(new Period(BasePeriod.Minute, 60)).ToString(), chart.Model.Aggregation.ToString());
            Assert.Contains(((TPOChartCasheItem)chart.CashItem).Profiles, p => p.RightIndex - p.LeftIndex == 23);

            // The apply button writes a pending period as well, unless it doesn't divide a day.
            window.Browser.RaiseEvent("buildFromKoef_value", "change", "7");
            window.Browser.RaiseEvent("applySettings", "click");
            Assert.Equal(60, chart.TPOChartSettings.BuildFromKoeficient);
            window.Browser.RaiseEvent("buildFromKoef_value", "change", "30");
            window.Browser.RaiseEvent("applySettings", "click");
            Assert.Equal(30, chart.TPOChartSettings.BuildFromKoeficient);

            // A style check box writes its setting straight away.
            bool initialBalance = chart.TPOChartSettings.ShowInitialBalance;
            window.Browser.RaiseEvent("initialbalance_value", "change", (!initialBalance).ToString());
            Assert.Equal(!initialBalance, chart.TPOChartSettings.ShowInitialBalance);
        }

        [Fact]
        public void ExportOfTheTPOStatisticsGivesEachBarTheValuesOfItsProfile()
        {
            var (panel, chart) = OpenWithSymbol();
            var profile = ((TPOChartCasheItem)chart.CashItem).Profiles[^2];

            // The panel adds the TPO statistics to its exporter: a column per statistic, shown as the user picks them.
            var collector = new global::ChartPanel.Internal.TpoStatisticsDataCollector(chart);
            collector.Initialize();
            foreach (var column in collector.AllExportColumns)
                column.Visible = (TPOChartStatisticRendererItemType)((TradingPlatform.PresentationLayer.Exporting.RowColumn)column).ValueKey is TPOChartStatisticRendererItemType.TPO or TPOChartStatisticRendererItemType.POC;
            var cells = collector.GetCells(profile.LeftIndex + 1).ToList();
            Assert.Equal(new double[] { profile.TPO, profile.POCLevel }, cells.Select(c => (double)c.Value));
        }

        [Fact]
        public void PanelSettingsCarryTheTPOChartSettingsBackToTheChart()
        {
            var (panel, chart) = OpenWithSymbol();
            chart.TPOChartSettings.ShowValueArea = true;
            chart.TPOChartSettings.ValueAreaPercent = 0.7;

            // The panel's settings hold the TPO chart's group; edited and given back, the chart takes them.
            var settings = panel.Settings;
            var group = (List<SettingItem>)settings.First(s => s.Value is List<SettingItem> list && list.Any(i => i.Name == "ShowValueArea")).Value;
            group.First(i => i.Name == "ShowValueArea").Value = false;
            group.First(i => i.Name == "Percentage").Value = 60;
            panel.Settings = settings;
            Assert.False(chart.TPOChartSettings.ShowValueArea);
            Assert.Equal(0.6, chart.TPOChartSettings.ValueAreaPercent);
        }
    }
}
