using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        /// <summary>A connection whose symbol trades one-minute bars at 100 (volume 90) in even minutes and at 110 (volume
        /// 10) in odd ones: after each odd minute the hour's VWAP is 101, while the prices' average is 105.</summary>
        private sealed class TwoPriceVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("NQ") { Name = "NQ", VariableTickList = new List<VariableTick> { new VariableTick(1, 10) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => MinuteBars.Over(request, t =>
            {
                double price = t.Minute % 2 == 0 ? 100 : 110;
                return (price, price, price, price, price == 100 ? 90 : 10);
            });
        }

        [Fact]
        public void VwapShownByItsCommandDrawsItsLineAtTheVolumeWeightedPriceOfTheHourSoFar()
        {
            // The platform builds VWAP history with the processor registered for it (035's).
            Core.Instance.HistoryAggregations.Register(typeof(HistoryProcessorVwap.HistoryProcessorVwap));
            var chart = ChartAtEnd(new TwoPriceVendor());
            var window = chart.MainWindow;
            window.Width = 800;

            new SetVwapVisibilityChartCommand(chart, 1).Execute();
            var renderer = chart.VolumeAnalysisRenderersSet.VwapRenderer1;
            Assert.True(renderer.Visible);
            Assert.True(SpinWait.SpinUntil(() => !renderer.IsLoading, TimeSpan.FromSeconds(10)));
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                renderer.Draw(graphics, window, chart.windowsContainer, new ChartRendererDrawingAdvancedParams());

            // The newest shown bar of an odd minute past 3 (hourly VWAP of the bars' open prices, the settings'
            // default): the line passes it at 101, not at the average of the prices.
            var bars = chart.MainCashItemSeries.ChartScreenData;
            int i = Enumerable.Range(0, bars.Count).Last(n => bars[n].HistoryItem.TimeLeft.Minute % 2 == 1 && bars[n].HistoryItem.TimeLeft.Minute >= 3);
            int x = 800 - 8 * (bars.Count - i) + 4;
            bool Line(double price) => Enumerable.Range(-3, 7).Any(d => bitmap.GetPixel(x, (int)Math.Round(window.PointsConverter.GetScreenY(price)) + d).ToArgb() ==
                Application.Instance.Themes.SelectedTheme.WarningColor.ToArgb());
            Assert.True(Line(101));
            Assert.False(Line(105));
        }

        [Fact]
        public void VwapRowOfTheVolumeAnalysisScreenShowsItsLineOnTheChart()
        {
            Core.Instance.HistoryAggregations.Register(typeof(HistoryProcessorVwap.HistoryProcessorVwap));
            var chart = new Chart();
            chart.Model.Symbol = Connect(new TwoPriceVendor());
            chart.RefreshChart();
            var set = chart.VolumeAnalysisRenderersSet;

            // As the volume analysis screen makes it for the chart's VWAP button: a row per VWAP line.
            var browser = new NativeBrowser();
            var type = new VolumeAnalysisPlugin.PluginTypes.VwapPluginType.VwapPluginType(
                new[] { set.VwapRenderer1, set.VwapRenderer2, set.VwapRenderer3, set.VwapRenderer4, set.VwapRenderer5 }, browser, chart);
            type.Populate();
            var boxes = browser.ViewControllers.OfType<CheckBoxViewController>().ToList();
            Assert.Equal(5, boxes.Count);

            // Ticking the second row shows the second line (through the chart's command), which loads its VWAP history.
            browser.RaiseEvent(boxes[1].ElementId + "_value", "change", true);
            Assert.True(set.VwapRenderer2.Visible);
            Assert.False(set.VwapRenderer1.Visible);
            Assert.Same(chart.Model.Symbol, set.VwapRenderer2.CurrentSymbol);
            Assert.True(SpinWait.SpinUntil(() => !set.VwapRenderer2.IsLoading, TimeSpan.FromSeconds(10)));
            browser.RaiseEvent(boxes[1].ElementId + "_value", "change", false);
            Assert.False(set.VwapRenderer2.Visible);
            type.Dispose();
        }
    }
}
