using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;
using ChartPanelPlugin = global::ChartPanel.ChartPanel;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>The chart panel (093) opened from its GetInfo() in a stand-in window, fed by a connection.</summary>
    public class ChartPanelTests
    {
        /// <summary>A connection whose symbol has bars of the period asked for (open 100 + the bar's index) over the range asked for.</summary>
        private sealed class BarsVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request)
            {
                var step = request.Aggregation.GetPeriod.Duration;
                var count = (int)((request.ToTime - request.FromTime).Ticks / step.Ticks);
                return Enumerable.Range(0, count)
                    .Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = request.FromTime.Ticks + i * step.Ticks, TicksRight = request.FromTime.Ticks + (i + 1) * step.Ticks - 1, Open = 100 + i, High = 101 + i, Low = 99 + i, Close = 100.5 + i, Volume = 10 })
                    .ToList();
            }
        }

        private static Symbol BarsSymbol()
        {
            string name = "chart panel " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new BarsVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return Core.Instance.Symbols.First(s => s.Connection == connection);
        }

        private static Chart ChartOf(ChartPanelPlugin panel) =>
            (Chart)typeof(ChartPanelPlugin).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);

        private static T Field<T>(ChartPanelPlugin panel, string name) =>
            (T)typeof(ChartPanelPlugin).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);

        [Fact]
        public void ChartPanelShowsItsSymbolsBarsAndFollowsTheSymbolAndPeriodChosen()
        {
            var window = Open<ChartPanelPlugin>();
            var panel = (ChartPanelPlugin)window.Plugin;
            var chart = ChartOf(panel);

            // The symbol comes as linking or the symbol box hands it: the chart loads its history (a day of minutes).
            panel.CurrentSymbol = BarsSymbol();
            var bars = chart.MainCashItemSeries.CashItem;
            Assert.Equal(24 * 60, bars.Count);
            Assert.Equal(100 + 24 * 60 - 1, bars[0, PriceType.Open]);
            Assert.Contains("ES", panel.Title);

            // Another symbol, as the symbol box or linking hands it: the chart shows that symbol's bars.
            var other = BarsSymbol();
            panel.CurrentSymbol = other;
            Assert.Same(other, chart.Model.Symbol);
            Assert.Same(other, chart.MainCashItemSeries.CashItem.historicalData.Symbol);

            // Another period: the chart loads the bars of that period, and the time-frame button shows it.
            var fiveMinutes = new HistoryAggregationTime(Period.MIN5, HistoryType.Last);
            panel.CurrentHistoryAggregation = fiveMinutes;
            Assert.Equal(24 * 12, chart.MainCashItemSeries.CashItem.Count);
            Assert.Equal(fiveMinutes.ToString(), Field<ToolBarRendererComboButtonItem>(panel, "tfController").Text);
        }

        [Fact]
        public void ChartPanelsToolbarButtonsRunTheChartsCommandsThatTheSideBarUndoes()
        {
            var window = Open<ChartPanelPlugin>();
            var panel = (ChartPanelPlugin)window.Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();

            // The quick order entry starts hidden; its toolbar button shows it through the chart's command.
            Assert.False(chart.QuickOERenderer.Visible);
            var quickOrderEntry = Field<ToolBarRendererButtonItem>(panel, "quickOEButtonViewController");
            quickOrderEntry.Click();
            Assert.True(chart.QuickOERenderer.Visible);

            // The side bar's undo switches it back.
            Assert.True(chart.CommandProcessor.CanUndo());
            chart.CommandProcessor.Undo();
            Assert.False(chart.QuickOERenderer.Visible);
        }
        [Fact]
        public void ChartPanelsHotkeysScrollAndZoomItsChart()
        {
            var window = Open<ChartPanelPlugin>();
            var panel = (ChartPanelPlugin)window.Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            int newest = chart.MainCashItemSeries.CashItem.Count - 1;

            // The keys pressed run the hotkeys that the panel type lists, as the platform runs them.
            void Press(NativeKey key) => ChartPanelPlugin.Hotkeys.Single(h => h.Matches(key, NativeModifierKeys.None)).Action(panel);
            Press(NativeKey.End);
            Assert.Equal(newest, chart.i1);
            // Zooming in shows fewer bars; a page back scrolls by the bars shown; the oldest page stops at its last bar.
            Press(NativeKey.OemPlus);
            Assert.Equal(80, chart.MainWindow.im);
            Press(NativeKey.PageDown);
            Assert.Equal(newest - 80, chart.i1);
            Press(NativeKey.Home);
            Assert.Equal(79, chart.i1);
        }

        [Fact]
        public void ChartPanelsLinkedByAColourInTheirHeadersMenuShareTheSymbolPickedInEither()
        {
            var first = Open<ChartPanelPlugin>();
            var second = Open<ChartPanelPlugin>();
            first.Plugin.CurrentSymbol = BarsSymbol();

            // Each header's menu begins with its link colours: both on one colour, the second takes the first's symbol.
            foreach (var window in new[] { first, second })
            {
                window.RightClickHeader();
                window.ContextMenu.Items[0].Items.Single(i => i.Text == "Yellow").Click();
            }
            Assert.Same(first.Plugin.CurrentSymbol, second.Plugin.CurrentSymbol);

            // Another symbol picked in the second's symbol box: the first chart loads it.
            var other = BarsSymbol();
            Field<ToolBarRendererSymbolItem>((ChartPanelPlugin)second.Plugin, "symbolController").CurrentSymbol = other;
            Assert.Same(other, ChartOf((ChartPanelPlugin)first.Plugin).MainCashItemSeries.CashItem.historicalData.Symbol);
        }

        [Fact]
        public void TimeFrameButtonOpensThePickerWhosePeriodTheApplyButtonHandsTheChartInItsLargestUnit()
        {
            Application.Instance.RegisterPlugin(typeof(global::ChartPanel.AdditionalScreens.TimeFrameScreen));
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();

            // The time-frame button opens the picker by name with the chart's aggregation (its period as a setting); the
            // user types 120 minutes, and the apply button hands them back as two hours: the chart loads those bars.
            Field<ToolBarRendererComboButtonItem>(panel, "tfController").Click();
            var picker = Application.Instance.OpenedWindows.Last(w => w.Plugin is global::ChartPanel.AdditionalScreens.TimeFrameScreen);
            picker.Browser.RaiseEvent("Period_value", "change", "120 Minute");
            picker.Browser.RaiseEvent("Favorites_HistoryButton_Text", "click");

            Assert.Equal(Period.HOUR2, ((HistoryAggregationTime)chart.Model.Aggregation).Period);
            Assert.Equal(12, chart.MainCashItemSeries.CashItem.Count);
            Assert.True(picker.IsClosed);
        }

        [Fact]
        public void TimeFramePickersFavouriteTileHandsTheChartItsAggregationAndRangeAtOneClickWhenTheSettingsAreUnpinned()
        {
            Application.Instance.RegisterPlugin(typeof(global::ChartPanel.AdditionalScreens.TimeFrameScreen));
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            var now = Core.Instance.TimeUtils.DateTimeUtcNow;
            panel.HandleLinkingArgument(new global::ChartPanel.HistoryRangeLinkingScope(), new DateTimeRange(now.AddHours(-2), now));
            panel.CurrentHistoryAggregation = new HistoryAggregationTime(Period.MIN5, HistoryType.Last);
            NativeWindow OpenPicker()
            {
                Field<ToolBarRendererComboButtonItem>(panel, "tfController").Click();
                return Application.Instance.OpenedWindows.Last(w => w.Plugin is global::ChartPanel.AdditionalScreens.TimeFrameScreen);
            }

            // The star button keeps the chart's aggregation and range as a favourite: a tile.
            var picker = OpenPicker();
            picker.Browser.RaiseEvent("Favorites_DeleteButton_Html", "click");
            var tile = picker.Browser.ViewControllers.OfType<global::ChartPanel.AdditionalScreens.HtmlResources.FavoriteTile>().Single();
            Assert.Equal(Period.MIN5, ((HistoryAggregationTime)tile.Aggregation).Period);

            // Another period later; with the settings unpinned, the tile's click hands the chart the favourite at once.
            panel.CurrentHistoryAggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last);
            picker = OpenPicker();
            tile = picker.Browser.ViewControllers.OfType<global::ChartPanel.AdditionalScreens.HtmlResources.FavoriteTile>().Single();
            picker.Browser.RaiseEvent("Favorites_PinButton_Html", "click");
            try
            {
                picker.Browser.RaiseEvent(tile.ElementId, "click");
                Assert.Equal(Period.MIN5, ((HistoryAggregationTime)chart.Model.Aggregation).Period);
                Assert.Equal(24, chart.MainCashItemSeries.CashItem.Count);
                Assert.True(picker.IsClosed);
            }
            finally
            {
                // The favourites and the pin are the screen type's: put back as they were.
                picker = OpenPicker();
                picker.Browser.RaiseEvent("Favorites_PinButton_Html", "click");
                tile = picker.Browser.ViewControllers.OfType<global::ChartPanel.AdditionalScreens.HtmlResources.FavoriteTile>().Single();
                picker.Browser.RaiseEvent(tile.ElementId + "_Favorites_DeleteButton_Html", "click");
            }
            Assert.Empty(OpenPicker().Browser.ViewControllers.OfType<global::ChartPanel.AdditionalScreens.HtmlResources.FavoriteTile>());
        }

        [Fact]
        public void FavoriteDrawingsScreenStarsAToolIntoTheFavouritesAndAClickOnAToolStartsDrawingItOnTheChart()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            var window = Open<global::ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.FavoriteDrawingsScreen>(
                new PluginParameters().Add("ScreenContainer", new global::ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.ScreenContainer { Chart = chart }));

            // The screen lists the registry's tools by group, each with its star; the first tool is the first group's.
            var tool = global::ChartPanel.DrawingToolsRegistry.ToolGroups.First().Value.First();
            var star = window.Browser.ViewControllers.OfType<global::ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.View.ViewControllers.DrawingButtonViewController>().First();
            bool wasFavourite = global::ChartPanel.DrawingToolsRegistry.FavoriteTools.Contains(tool);
            window.Browser.RaiseEvent(star.ElementId, "click");
            Assert.Equal(!wasFavourite, global::ChartPanel.DrawingToolsRegistry.FavoriteTools.Contains(tool));
            window.Browser.RaiseEvent(star.ElementId, "click");
            Assert.Equal(wasFavourite, global::ChartPanel.DrawingToolsRegistry.FavoriteTools.Contains(tool));

            // The first tool's item has its icon element filled with the tool's icon markup, and left shown.
            var item = window.Browser.ViewControllers.OfType<global::ChartPanel.Drawings.DrawingItemViewController>().First();
            var icon = window.Browser[item.ElementId + global::a.bj.쒁쓞()];
            Assert.Equal(global::ChartPanel.DrawingToolsRegistry.GetGlyph(tool), icon.Values["InnerHTML"]);
            Assert.True(icon.Visible);
            // A click on the tool starts drawing it on the chart and closes the screen.
            window.Browser.RaiseEvent(item.ElementId, global::a.bj.쒠());
            Assert.Equal(tool, chart.NewToolStrategy.DrawingType);
            Assert.True(window.IsClosed);
        }

        [Theory]
        [InlineData(RolloverPriceAdjustment.Manual, 101.0)]
        [InlineData(RolloverPriceAdjustment.Disabled, 100.0)]
        public void RolloverMovesTheChartsDrawingsToTheNewContractShiftingTheirPricesByTheTicksAsked(RolloverPriceAdjustment adjustment, double price)
        {
            var window = Open<ChartPanelPlugin>();
            var panel = (ChartPanelPlugin)window.Plugin;
            var chart = ChartOf(panel);
            Symbol expiring = BarsSymbol(), next = BarsSymbol();
            panel.CurrentSymbol = expiring;
            var drawing = new DataCacheTool { Symbol = expiring };
            drawing.Points = new[] { new[] { 0, 100.0 } };
            chart.Drawings.Add(drawing);

            panel.Rollover(new RolloverParameters { SymbolsMap = { [expiring] = next }, PriceAdjustment = adjustment, CustomPriceAdjustmentValue = 4 }, CancellationToken.None);

            Assert.Same(next, drawing.Symbol);
            Assert.Equal(price, drawing.Points[0][1]);
        }
        [Fact]
        public void ObjectManagerThatTheChartAsksForListsItsDrawingsAndRemovesTheOneWhoseRemoveButtonIsClicked()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            var line = new DataCacheTool { Symbol = panel.CurrentSymbol, Type = DrawingType.TrendLine, Points = new[] { new[] { 0, 100.0 }, new[] { 1, 101.0 } } };
            var level = new DataCacheTool { Symbol = panel.CurrentSymbol, Type = DrawingType.HorizontalLine, Points = new[] { new[] { 0, 99.0 } } };
            chart.Drawings.Add(line);
            chart.Drawings.Add(level);

            // The chart's object-manager command (its hotkey's; the side bar's drawings button too) opens it on the chart.
            Application.Instance.RegisterPlugin(typeof(global::ObjectManagerPlugin.ObjectManagerPlugin));
            chart.CommandProcessor.ExecuteCommand(new TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.ShowObjectsManagerChartCommand(chart));
            var window = Application.Instance.OpenedWindows.Last(w => w.Plugin is global::ObjectManagerPlugin.ObjectManagerPlugin);
            var rows = window.Browser.ViewControllers.OfType<global::ObjectManagerPlugin.ObjectManagerItemViewController>().Where(r => r.Tag is ToolView).ToList();
            Assert.Equal(new[] { line, level }, rows.Select(r => ((ToolView)r.Tag).dataCacheTool));

            // The row's remove button removes its drawing from the chart.
            window.Browser.RaiseEvent(rows[0].ElementId + "removeButton", "click");
            Assert.Equal(new[] { level }, chart.Drawings.GetAll(panel.CurrentSymbol));

            // With trend lines checked in the type filter, the remove button's first menu item says that it removes the
            // drawings that pass the filter, and it removes those.
            chart.Drawings.Add(line);
            var types = window.Browser.ViewControllers.OfType<global::ObjectManagerPlugin.FilterDrawingTypesButtonViewController>().Single();
            var trendLines = types.filterMenu.Items.Single(i => (DrawingType)i.Tag == DrawingType.TrendLine);
            trendLines.IsChecked = true;
            types.filterMenu.ItemCheckedChanged(trendLines);
            window.Browser.RaiseEvent("all_objects", "click");
            var filtered = window.ContextMenu.Items[0];
            Assert.Equal(loc._("Remove filtered drawings", overrideCulture: LanguageName.EN), filtered.Text);
            filtered.Click();
            Assert.Equal(new[] { level }, chart.Drawings.GetAll(panel.CurrentSymbol));
        }

        [Fact]
        public void ChartPanelsShowHideAndRemoveDrawingsHotkeysActOnItsDrawings()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            chart.Drawings.Add(new DataCacheTool { Symbol = panel.CurrentSymbol, Type = DrawingType.TrendLine, Points = new[] { new[] { 0, 100.0 }, new[] { 1, 101.0 } } });

            // The panel type's hotkeys of one class, told apart by their ids, run on the panel as the platform runs them.
            void Press(string id) => ChartPanelPlugin.Hotkeys.Single(h => h.Information?.Id == id).Action(panel);
            Press(global::a.bj.쓺쓜());
            Assert.False(chart.ToolsRenderer.Visible);
            Press(global::a.bj.쓢쓛());
            Assert.Empty(chart.Drawings.GetAll(panel.CurrentSymbol));
        }

        /// <summary>The volume analysis screen's time statistics editor (093), made as the screen makes it for the chart's renderer.</summary>
        [Fact]
        public void TimeStatisticsEditorShowsTheStatisticsAndItsColumnBoxTogglesThatColumn()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            var renderer = chart.VolumeAnalysisRenderersSet.TimeStatisticRenderer;
            var browser = new NativeBrowser();
            var editor = new VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType.TimeStatisticsPluginType(renderer, browser, chart);
            editor.Populate();

            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(chart.VolumeAnalysisRenderersSet.AllowTimeStatistics);

            // One box per column, in the columns' order: a click on the first box toggles the first column.
            var first = renderer.ColumnsSettings.OrderBy(c => c.Value.SortIndex).First().Value;
            var shown = first.Visible;
            var box = browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.CheckBoxViewController>()
                .First(c => c.ElementId.EndsWith(VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType.ID.CHECKBOX));
            browser.RaiseEvent(box.ElementId + "_value", "change", !box.Checked);
            Assert.Equal(!shown, first.Visible);
        }

        private static (Chart Chart, NativeBrowser Browser) ChartAndEditorView()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            panel.CurrentSymbol = BarsSymbol();
            return (ChartOf(panel), new NativeBrowser());
        }

        /// <summary>The volume analysis screen's step profile editor (093): a row per step profile, as the bar's button hands them.</summary>
        [Fact]
        public void StepProfileEditorsRowShowsItsProfileAndSetsItsStepBase()
        {
            var (chart, browser) = ChartAndEditorView();
            var set = chart.VolumeAnalysisRenderersSet;
            var editor = new VolumeAnalysisPlugin.PluginTypes.StepProfilePlugin(new[] { set.StepProfileRenderer1, set.StepProfileRenderer2 }, browser, chart);
            editor.Populate();

            var row = browser.ViewControllers.OfType<VolumeAnalysisPlugin.PluginTypes.StepProfileItemController>().ToList();
            Assert.Equal(2, row.Count);
            browser.RaiseEvent(row[1].ElementId + "_" + VolumeAnalysisPlugin.PluginTypes.StepProfilePluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(set.StepProfileRenderer2.Visible);
            Assert.False(set.StepProfileRenderer1.Visible);
            // The step bases offered are the renderer's own periods (minute, hour, day, week, month).
            browser.RaiseEvent(row[1].ElementId + "_" + VolumeAnalysisPlugin.PluginTypes.StepProfilePluginType.ID.STEPBASE + "_value", "change", "2");
            Assert.Equal(StepProfilePeriod.Day, set.StepProfileRenderer2.StepValue);
        }

        /// <summary>The volume analysis screen's side profile editor (093), for the left profile as the screen makes it.</summary>
        [Fact]
        public void SideProfileEditorShowsTheLeftProfileAndSetsItsDataSource()
        {
            var (chart, browser) = ChartAndEditorView();
            var renderer = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer;
            var editor = new VolumeAnalysisPlugin.PluginTypes.SideProfilePluginType(renderer, browser, chart, new TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis.SetLeftProfileVisibilityChartCommand(chart), null);
            editor.Populate();

            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.LeftProfilePluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(chart.VolumeAnalysisRenderersSet.AllowLeftProfile);
            // One row per range (the custom range's row is the chart panel's custom range controller).
            Assert.Equal(renderer.Items.Count(), browser.ViewControllers.OfType<VolumeAnalysisPlugin.PluginTypes.LeftProfileChartItemViewController>().Count());
            var source = browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController>()
                .Single(d => d.ElementId == VolumeAnalysisPlugin.PluginTypes.LeftProfilePluginType.ID.DATASOURCE);
            var other = source.Items.FindIndex(i => !Equals(i.Value, renderer.Field));
            browser.RaiseEvent(source.ElementId + "_value", "change", other.ToString());
            Assert.Equal(source.Items[other].Value, renderer.Field);
        }

        /// <summary>The volume analysis screen's time histogram editor (093), for the chart's time histogram.</summary>
        [Fact]
        public void TimeHistogramEditorShowsTheHistogramAndSetsItsField()
        {
            var (chart, browser) = ChartAndEditorView();
            var renderer = chart.VolumeAnalysisRenderersSet.TimeHistogramRenderer;
            var editor = new VolumeAnalysisPlugin.PluginTypes.TimeHistogramPlugin(renderer, browser, chart);
            editor.Populate();

            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.TimeHistogramPluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(chart.VolumeAnalysisRenderersSet.AllowTimeHistogram);
            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.TimeHistogramPluginType.ID.VISIBLE + "_value", "change", false);
            Assert.False(chart.VolumeAnalysisRenderersSet.AllowTimeHistogram);
            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.TimeHistogramPluginType.ID.DATASOURCE + "_value", "change", "1");
            Assert.Equal(VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(true, true, true, false)[1], renderer.HistogramSettings.Field);
        }

        /// <summary>The volume analysis screen's VIP analysis editor (093), for a VIP analysis line's view.</summary>
        [Fact]
        public void VipAnalysisEditorHidesTheLineReloadingItAndARangesBoxDrawsItsPocLine()
        {
            var (chart, browser) = ChartAndEditorView();
            var tool = new VIPAnalysisDataCacheTool();
            var week = new WeekPOCLineDataCacheToolItem { Text = "week" };
            tool.AllItems.Add(week);
            tool.AllItems.Add(new WeekPOCLineDataCacheToolItem { Text = "extra", Additional = true });
            int refreshed = 0;
            var editor = new VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType.VIPAnalysisIPluginType(new VIPAnalysisLineToolView(tool), browser, () => refreshed++, chart, null, null);
            editor.Populate();

            // A row for each range offered (the additional one too, while the line is shown); a row's box draws its POC line.
            var boxes = browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.CheckBoxViewController>()
                .Where(c => c.ElementId.EndsWith(VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType.ID.CHECKBOX)).ToList();
            Assert.Equal(2, boxes.Count);
            browser.RaiseEvent(boxes[0].ElementId + "_value", "change", true);
            Assert.True(week.ShowLine);

            refreshed = 0;
            browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.VIPAnalysisIPluginType.ID.VISIBLE + "_value", "change", false);
            Assert.False(tool.Visible);
            Assert.Equal(1, refreshed);
            Assert.True(tool.LoadingTaskWasInitiazed);
        }

        /// <summary>The volume analysis bar's settings buttons open the volume analysis screen (093) with the chart's renderers.</summary>
        [Fact]
        public void VolumeAnalysisBarsTimeStatisticsButtonOpensTheScreenWhoseEditorShowsTheChartsTimeStatistics()
        {
            Application.Instance.RegisterPlugin(typeof(VolumeAnalysisPlugin.VolumeAnalysisScreen));
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();

            var bar = Field<global::ChartPanel.VolumeAnalisisBar>(panel, "VolumeAnalisisBar");
            ((ToolBarRendererButtonItem)typeof(global::ChartPanel.VolumeAnalisisBar).GetField("HistogramBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar)).Click();
            var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is VolumeAnalysisPlugin.VolumeAnalysisScreen);

            screen.Browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.TimeStatisticsPluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(chart.VolumeAnalysisRenderersSet.AllowTimeStatistics);
        }

        [Fact]
        public void CopySelectedToolsHotkeyCopiesOnlyTheSelectedDrawingForThePaste()
        {
            var panel = (ChartPanelPlugin)Open<ChartPanelPlugin>().Plugin;
            var chart = ChartOf(panel);
            panel.CurrentSymbol = BarsSymbol();
            foreach (var price in new[] { 100.0, 101.0 })
                chart.Drawings.Add(new DataCacheTool { Symbol = panel.CurrentSymbol, Type = DrawingType.TrendLine, Points = new[] { new[] { 0, price } } });
            chart.ToolsRenderer.RepopulateTools();
            chart.ToolsRenderer.AllTools.First().SelectTool();

            ChartPanelPlugin.Hotkeys.OfType<ChartPanelPlugin.CopySelectedToolsHotkey>().Single().Action(panel);
            ChartPanelPlugin.Hotkeys.OfType<ChartPanelPlugin.PasteAllToolsHotkey>().Single().Action(panel);
            Assert.Equal(new[] { 100.0, 101.0, 100.0 }, chart.Drawings.GetAll(panel.CurrentSymbol).Select(d => d.Points[0][1]));
        }

        /// <summary>The volume analysis bar's power trades button, as the chart panel's window shows it, opens the screen whose
        /// editor shows the chart's power trades.</summary>
        [Fact]
        public void VolumeAnalysisBarsPowerTradesButtonOpensTheScreenWhoseEditorShowsThePowerTrades()
        {
            Application.Instance.RegisterPlugin(typeof(VolumeAnalysisPlugin.VolumeAnalysisScreen));
            var window = Open<ChartPanelPlugin>();
            var panel = (ChartPanelPlugin)window.Plugin;
            panel.CurrentSymbol = BarsSymbol();

            var bar = Field<global::ChartPanel.VolumeAnalisisBar>(panel, "VolumeAnalisisBar");
            var button = typeof(global::ChartPanel.VolumeAnalisisBar).GetField("PowerTradesBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            window.RenderingControls.Select(c => c.Renderer).OfType<ToolBarRenderer>().SelectMany(t => t.Items).Single(i => i == button).Click();
            var screen = Application.Instance.OpenedWindows.Last(w => w.Plugin is VolumeAnalysisPlugin.VolumeAnalysisScreen);

            screen.Browser.RaiseEvent(VolumeAnalysisPlugin.PluginTypes.PowerTradesPluginType.ID.VISIBLE + "_value", "change", true);
            Assert.True(ChartOf(panel).VolumeAnalysisRenderersSet.AllowPowerTrades);
        }
    }

    /// <summary>The start's chart command on the 103 connection: the volume analysis shown through the chart's volume analysis bar.</summary>
    public class ChartVolumeAnalysisCommandTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public ChartVolumeAnalysisCommandTests(SyteNoFixture f) => this.f = f;

        [Fact]
        public void ChartCommandShowsTheTimeStatisticsThroughTheBarAndPrintsThePixelsTheyDrew()
        {
            var registry = new PlatformHost.ModuleRegistry();
            foreach (var type in new[] { typeof(SyteNo.SyteNo), typeof(ChartPanelPlugin), typeof(HistoryProcessorVwap.HistoryProcessorVwap) })
                registry.Register(type.Assembly);
            string png = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "chart-va-" + Guid.NewGuid().ToString("N") + ".png");
            var output = new System.IO.StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, PlatformHost.ChartCommands.Run(registry, new[]
                {
                    "SyteNo", "symbol=" + SyteNoFixture.Es, "Username=demo", "Password=key", "ServerAddress=" + SyteNoServer.StandInServer.Address(this.f.Server),
                    "AuditAddress=" + this.f.Gateway.Urls.First(), "va=statistics", "png=" + png,
                }));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Volume analysis statistics: shown", output.ToString());
            Assert.Matches("Volume analysis statistics: [1-9][0-9]* pixels drawn", output.ToString());
            System.IO.File.Delete(png);
        }
    }
}
