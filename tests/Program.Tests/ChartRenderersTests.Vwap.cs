using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        [Fact]
        public void VwapShownByItsCommandDrawsItsLineAtTheVolumeWeightedPriceOfTheHourSoFar()
        {
            // The platform builds VWAP history with the processor registered for it (035's).
            Core.Instance.HistoryAggregations.Register(typeof(HistoryProcessorVwap.HistoryProcessorVwap));
            var chart = new Chart();
            chart.Model.Symbol = Connect(new CycleVendor());
            chart.RefreshChart();
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            window.Width = 800;

            new SetVwapVisibilityChartCommand(chart, 1).Execute();
            var renderer = chart.VolumeAnalysisRenderersSet.VwapRenderer1;
            Assert.True(renderer.Visible);
            Assert.True(SpinWait.SpinUntil(() => !renderer.IsLoading, TimeSpan.FromSeconds(10)));
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                renderer.Draw(graphics, window, chart.windowsContainer, new ChartRendererDrawingAdvancedParams());

            // The newest shown bar with an earlier bar of its hour (hourly VWAP of the bars' open prices, the settings'
            // default): the line reaches it at the open prices weighed by volume since the hour began.
            var bars = chart.MainCashItemSeries.ChartScreenData;
            int i = Enumerable.Range(1, bars.Count - 1).Last(n => bars[n - 1].HistoryItem.TimeLeft.Hour == bars[n].HistoryItem.TimeLeft.Hour);
            var time = bars[i].HistoryItem.TimeLeft;
            var hour = chart.MainCashItemSeries.CashItem.historicalData.Where(b => b.TimeLeft.Date == time.Date && b.TimeLeft.Hour == time.Hour && b.TimeLeft <= time).ToList();
            double vwap = hour.Sum(b => b[PriceType.Open] * b[PriceType.Volume]) / hour.Sum(b => b[PriceType.Volume]);
            double average = hour.Average(b => b[PriceType.Open]);
            int x = 800 - 8 * (bars.Count - i) + 4 - 1;
            bool Line(double price) => Enumerable.Range(-2, 5).Any(d => bitmap.GetPixel(x, (int)Math.Round(window.PointsConverter.GetScreenY(price)) + d).ToArgb() ==
                Application.Instance.Themes.SelectedTheme.WarningColor.ToArgb());
            Assert.True(Line(vwap));
            if (Math.Abs(window.PointsConverter.GetScreenY(vwap) - window.PointsConverter.GetScreenY(average)) > 8)
                Assert.False(Line(average));
        }
    }
}
