using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using Xunit;
using ExporterScreen = global::ChartPanel.AdditionalScreens.ExporterScreen.ExporterScreen;
using ChartDataGroupExporter = global::ChartPanel.Export.ChartDataGroupExporter;
using AddOverlayScreen = global::ChartPanel.AdditionalScreens.OverlayScreen.AddOverlayScreen;
using RolloverScreen = global::ChartPanel.AdditionalScreens.FuturesRolloverScreen.ChartFuturesRolloverScreen;
using DomSurfaceQuickSettingsScreen = global::ChartPanel.AdditionalScreens.OrderFlowSurfaceScreen.DomSurfaceQuickSettingsScreen;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The chart panel's screens (093) and 042's chart pieces, opened from their GetInfo() in a
    /// stand-in window as the chart opens them.
    /// </summary>
    public partial class ChartTests
    {
        private static readonly DateTime T0 = new DateTime(2026, 12, 1, 14, 30, 0, DateTimeKind.Utc);

        /// <summary>A connection whose symbol has one-minute bars (open 100 + the minute) over the range asked for.</summary>
        private sealed class BarsVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("CL") { Name = "CL", VariableTickList = new List<VariableTick> { new VariableTick(0.01, 10) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) =>
                Enumerable.Range(0, (int)(request.ToTime - request.FromTime).TotalMinutes)
                    .Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = request.FromTime.AddMinutes(i).Ticks, TicksRight = request.FromTime.AddMinutes(i + 1).Ticks - 1, Open = 100 + i, High = 101 + i, Low = 99 + i, Close = 100.5 + i, Volume = 10 * (i + 1), Ticks = i + 1 })
                    .ToList();
        }

        private static Symbol BarsSymbol()
        {
            string name = "chart " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new BarsVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return Core.Instance.Symbols.First(s => s.Connection == connection);
        }

        /// <summary>A connection with one symbol whose order book the test pushes.</summary>
        internal class BookVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol> { new MessageSymbol("NQ") { Name = "NQ" } };

            public void Book(params (QuotePriceType Side, double Price, double Size)[] levels)
            {
                var dom = new DOMQuote("NQ", DateTime.UtcNow);
                foreach (var (side, price, size) in levels)
                    (side == QuotePriceType.Bid ? dom.Bids : dom.Asks).Add(new Level2Quote(side, "NQ", price.ToString(System.Globalization.CultureInfo.InvariantCulture), price, size, dom.Time));
                this.PushMessage(dom);
            }
        }

        [Fact]
        public void OrderBookFeedLaysOutBidsUnderAsksAndRecalculatesAtMostOncePerInterval()
        {
            var vendor = new BookVendor();
            string name = "book " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var provider = new MarketDepthDataProvider { CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection) };
            int calculated = 0;
            provider.OnCalculate += () => calculated++;
            provider.Initialize();
            provider.IsActive = true;
            vendor.Book((QuotePriceType.Bid, 99, 5), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Bid, 97, 4), (QuotePriceType.Ask, 101, 3), (QuotePriceType.Ask, 102, 7));

            // Two levels a side: the deeper bid first, then the best bid, the best ask and the deeper ask.
            provider.Populate(2);
            Assert.Equal(new[] { 98d, 99, 101, 102 }, provider.DataContainers.Select(c => c.Price));
            Assert.Equal(new[] { PriceType.Bid, PriceType.Bid, PriceType.Ask, PriceType.Ask }, provider.DataContainers.Select(c => c.PriceType));
            Assert.Equal(new[] { 7d, 5, 3, 10 }, provider.DataContainers.Select(c => c.Cumulative));
            Assert.Equal(62.5, provider.DataContainers[1].Imbalance);
            Assert.Equal(7, provider.MaxAskBidSize);

            // Once the interval since the last calculation has passed, a change is calculated at once; the next one
            // within the interval waits for the timer after it.
            Assert.True(SpinWait.SpinUntil(() => { int n = calculated; vendor.Book((QuotePriceType.Bid, 99, 1), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Ask, 101, 3), (QuotePriceType.Ask, 102, 7)); return calculated == n + 1; }, TimeSpan.FromSeconds(5)));
            Assert.Equal(1, provider.DataContainers[1].Size);
            int before = calculated;
            vendor.Book((QuotePriceType.Bid, 99, 9), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Ask, 101, 3), (QuotePriceType.Ask, 102, 7));
            Assert.Equal(before, calculated);
            Assert.Equal(1, provider.DataContainers[1].Size);
            Assert.True(SpinWait.SpinUntil(() => { provider.OnAsyncTimer(); return calculated == before + 1; }, TimeSpan.FromSeconds(5)));
            Assert.Equal(9, provider.DataContainers[1].Size);
            provider.Dispose();
            connection.Disconnect();
        }

        [Fact]
        public void DomSurfaceKeepsTheBookEachTickFitsItsPricesAndItsGapsRendererMarksATickWithoutABook()
        {
            var vendor = new BookVendor();
            string name = "surface " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var chart = new DomSurfaceChart(null, null, null);
            chart.Model.Symbol = Core.Instance.Symbols.First(s => s.Connection == connection);
            chart.RefreshChart();
            var data = (DomSurfaceHistoricalData)chart.MainCashItemSeries.CashItem.historicalData;

            // A snapshot of the book, a tick without a book (a gap), and the book again.
            vendor.Book((QuotePriceType.Bid, 99, 5), (QuotePriceType.Bid, 98, 2), (QuotePriceType.Ask, 101, 3));
            data.OnTimerTick();
            vendor.Book();
            data.OnTimerTick();
            vendor.Book((QuotePriceType.Bid, 99, 1), (QuotePriceType.Ask, 100, 4), (QuotePriceType.Ask, 102, 6));
            data.OnTimerTick();
            var items = data.Cast<DomSurfaceHistoryItem>().ToArray();
            Assert.Equal(new[] { false, true, false }, items.Select(i => i.Gap));
            Assert.Equal(new[] { 99d, 98 }, items[0].Bids.Select(b => b.Price));
            Assert.Equal(new[] { 0, 1, 2 }, chart.MainCashItemSeries.FIndexList);

            // The window fits the prices from the lowest bid to the highest ask that it shows.
            chart.MainWindow.AutoFit();
            Assert.Equal((98d, 102d), (chart.MainWindow.FminFloatY, chart.MainWindow.FmaxFloatY));

            // The newest snapshot is at the right edge, a bar of 8 px each: the gap's column (18 px, ending at its bar's
            // right edge) is filled, the bars beside it aren't.
            chart.MainWindow.Width = 800;
            using var bitmap = new System.Drawing.Bitmap(800, 400);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(System.Drawing.Color.White);
                var gaps = new DomSurfaceGapsRenderer();
                gaps.Localize();
                gaps.Draw(graphics, chart.MainWindow, chart.windowsContainer, new ChartRendererDrawingAdvancedParams { TerceraChart = chart });
            }
            var back = Application.Instance.Themes.SelectedTheme.SecondaryBackColor.ToArgb();
            Assert.Equal(back, bitmap.GetPixel(777, 399).ToArgb());
            Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(770, 399).ToArgb());
            Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(795, 399).ToArgb());
            connection.Disconnect();
        }

        [Fact]
        public void DomSurfaceQuickSettingsWriteTheMarkerSizeFromItsSliderAndTheChartsOwnTickSize()
        {
            var settings = new DomSurfaceSettings();
            var model = new ChartMvcModel();
            var window = Open<DomSurfaceQuickSettingsScreen>(new PluginParameters().Add(a.bj.쓛(), settings).Add(a.bj.쑻쓪(), new Action<string, ICustomizable>((_, _) => { })).Add(a.bj.쑻쓘(), model));

            // The marker size slider runs from 5 px a step at a time: its 30th step is 35 px.
            Assert.True(window.Browser.RaiseEvent(a.bj.쑻쒟() + "_value", "change", "30"));
            Assert.Equal(35, settings.TradeMarkerSize);

            // Ticking the chart's own step and typing one makes it the chart's tick size.
            Assert.True(window.Browser.RaiseEvent(a.bj.쑻쓡() + "_value", "change", "true"));
            Assert.True(window.Browser.RaiseEvent(a.bj.쑻쓒() + "_value", "change", "0.5"));
            Assert.Equal(0.5, model.CurrentSymbolTickSize);
            window.Close();
        }

        [Fact]
        public void AddOverlayScreenAddsAnOverlayOnlyOnceItHasASymbol()
        {
            int added = 0;
            var overlay = new ChartOverlay();
            var window = Open<AddOverlayScreen>(new PluginParameters().Add(a.bj.쓛(), overlay).Add(a.bj.쒇쒎(), new Action(() => added++)).Add(a.bj.쒒(), true));
            var add = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == a.bj.쑻쓀());
            Assert.False(add.Enabled);

            // The chart's overlay of another symbol: Add hands it to the chart and closes the screen.
            overlay.Symbol = BarsSymbol();
            window = Open<AddOverlayScreen>(new PluginParameters().Add(a.bj.쓛(), overlay).Add(a.bj.쒇쒎(), new Action(() => added++)).Add(a.bj.쒒(), true));
            add = window.Browser.ViewControllers.OfType<ButtonViewController>().Single(b => b.ElementId == a.bj.쑻쓀());
            Assert.True(add.Enabled);
            Assert.True(window.Browser.RaiseEvent(a.bj.쑻쓀(), "click"));
            Assert.Equal(1, added);
            Assert.True(window.IsClosed);
        }

        [Fact]
        public void TpoViewStateHiddenWithTheWorkspaceReopensHiddenAndRestoresThePanels()
        {
            // The TPO chart's view toggle hid its panels: the state saved with the workspace brings that back.
            var state = new global::TPOChartPanel.TPOViewState();
            state.SaveState(showOE: true, showToolBar: false, showVABar: true, showSideBar: false);
            var restored = new global::TPOChartPanel.TPOViewState { Settings = state.Settings };
            Assert.True(restored.HasSavedState);
            Assert.Equal((true, false, true, false), (restored.ShowOE, restored.ShowToolBar, restored.ShowVABar, restored.ShowSideBar));

            // Restoring clears it; an older workspace without some of the keys leaves the others as they are.
            restored.ClearState();
            restored.Settings = new List<SettingItem> { new SettingItemBoolean(a.bj.쓤(), true) };
            Assert.Equal((true, false, false), (restored.ShowOE, restored.ShowToolBar, restored.HasSavedState));
        }

        [Fact]
        public void ChartShowsItsSymbolsHistoryAndExportsItsBarsToTheFileTheUserSaves()
        {
            // The chart panel sets its symbol through the chart's controller; the chart loads the symbol's history.
            var chart = new Chart();
            chart.Model.Range = new DateTimeRange(T0, T0.AddMinutes(3));
            chart.Controller.ExecuteCommand(new ChartMvcCommand(ModelDataType.Symbol), BarsSymbol());
            Assert.Equal(3, chart.MainCashItemSeries.CashItem.Count);
            Assert.Equal(102, chart.MainCashItemSeries.CashItem[0, PriceType.Open]);

            // As the panel does: its exporter over the chart, handed to the exporter screen.
            var exporter = new ChartDataGroupExporter(chart, "CL bars");
            exporter.Initialize();
            exporter.UpdateCollectors();
            var window = Open<ExporterScreen>(new PluginParameters().Add("ScreenContainer", exporter));
            // One group per collector that isn't hidden, a checkbox per column: unticking the time group's header
            // unticks its column.
            var timeGroup = window.Browser.ViewControllers.OfType<CheckBoxViewController>().First(c => c.Label == a.bj.쓠쓒());
            window.Browser.RaiseEvent(timeGroup.ElementId + "_value", "change", false);
            window.Browser.RaiseEvent("separator_value", "change", "1");

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            Application.Instance.SaveFileDialog = (name, filter) => name == "CL bars" && filter.Contains("*.csv") ? file : null;
            try
            {
                Assert.True(window.Browser.RaiseEvent("export", "click"));
                Assert.True(window.IsClosed);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(file) && File.ReadAllLines(file).Length == 4, TimeSpan.FromSeconds(10)));
                var lines = File.ReadAllLines(file).Select(l => l.Split(';')).ToList();
                Assert.Equal(new[] { a.bj.쓠쓷(), "OpenHeader", "HighHeader", "LowHeader", "CloseHeader", "VolumeHeader", "TicksHeader" }, lines[0]);
                // Newest bar first, as the chart's series is indexed.
                Assert.Equal(new[] { "102", "103", "101", "102.5", "30", "3" }, lines[1].Skip(1));
                Assert.Equal(new[] { "100", "101", "99", "100.5", "10", "1" }, lines[3].Skip(1));
            }
            finally
            {
                Application.Instance.SaveFileDialog = null;
                File.Delete(file);
            }
        }

        /// <summary>
        /// The rollover screen's Rollover command: the page binds its buttons to the view model under hidden names (the
        /// table's getters give their own names here, so the page and the [Bindable] names don't meet), so the command is
        /// run as the page's button would run it.
        /// </summary>
        private static void RunRollover(NativeWindow window)
        {
            var viewModel = typeof(RolloverScreen).GetField("viewModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Plugin);
            var command = (ICommand)viewModel.GetType().GetProperty("RolloverCommand", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel);
            command.Execute(null);
        }

        [Fact]
        public void RolloverScreenHandsTheAdjustmentToTheChartAndClosesOrShowsTheError()
        {
            (RolloverPriceAdjustment Adjustment, int Offset)? applied = null;
            var window = Open<RolloverScreen>(new PluginParameters().Add(a.bj.쒇쒎(), new Action<RolloverPriceAdjustment, int>((adjustment, offset) => applied = (adjustment, offset))));
            RunRollover(window);
            Assert.Equal((RolloverPriceAdjustment.Auto, 0), applied);
            Assert.True(window.IsClosed);

            // A chart that fails to roll over keeps the dialog open with the error's messages.
            window = Open<RolloverScreen>(new PluginParameters().Add(a.bj.쒇쒎(), new Action<RolloverPriceAdjustment, int>((_, _) => throw new InvalidOperationException("no next contract"))));
            RunRollover(window);
            Assert.False(window.IsClosed);
            var viewModel = typeof(RolloverScreen).GetField("viewModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Plugin);
            Assert.Equal("no next contract", viewModel.GetType().GetProperty("ErrorText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel));
        }
    }
}
