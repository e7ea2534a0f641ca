using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's chart renderers, drawn into a bitmap as the chart draws them.</summary>
    public partial class ChartRenderersTests
    {
        /// <summary>A connection whose symbol (tick 1) trades one-minute bars at 100 + the minute's place in a five-minute
        /// cycle, with volume 10 times that place plus one (so the highest price trades most).</summary>
        private sealed class CycleVendor : Vendor
        {
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", VariableTickList = new List<VariableTick> { new VariableTick(1, 10) }, HistoryType = HistoryType.Last },
            };

            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => MinuteBars.Over(request, t =>
            {
                long k = t.Ticks / TimeSpan.TicksPerMinute % 5;
                return (100 + k, 101 + k, 99 + k, 100 + k, 10 * (k + 1));
            });
        }

        private static Symbol Connect(Vendor vendor)
        {
            string name = "renderers " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return Core.Instance.Symbols.First(s => s.Connection == connection);
        }

        /// <summary>A chart (a new one, or the one given) of the vendor's symbol with its bars loaded, scrolled to the newest
        /// and laid out.</summary>
        private static Chart ChartAtEnd(Vendor vendor, Chart chart = null)
        {
            chart ??= new Chart();
            chart.Model.Symbol = Connect(vendor);
            chart.RefreshChart();
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            return chart;
        }

        [Fact]
        public void LeftProfileShownOnTheChartLoadsItsLastQuarterHourAndDrawsItAtTheLeftEdge()
        {
            var chart = new Chart();
            chart.Model.Symbol = Connect(new CycleVendor());
            chart.RefreshChart();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            window.Width = 800;
            Assert.Equal((99d, 105d), (window.MinPrice, window.MaxPrice));

            // Shown as the chart's volume analysis bar shows it: its enabled profile (the last 15 minutes) is calculated.
            var renderer = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer;
            renderer.Field = VolumeAnalysisField.Volume;
            chart.VolumeAnalysisRenderersSet.AllowLeftProfile = true;
            Assert.True(SpinWait.SpinUntil(() => !chart.VolumeAnalysisRenderersSet.LeftProfileIsLoading && renderer.Items.Any(i => i.HasData), TimeSpan.FromSeconds(10)));
            var profile = renderer.Items.Single(i => i.HasData);
            Assert.Equal(new[] { 100d, 101, 102, 103, 104 }, profile.Data.PriceLevels.Keys.OrderBy(p => p));

            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                renderer.Draw(graphics, window, chart.windowsContainer);

            // 20% of the window from its left edge: the POC (104, at y 67) across it in the max colour, 100 (y 333) a
            // fifth of it; nothing to the right of it.
            Assert.Equal(profile.HistogramSettings.MaxBackColor.ToArgb(), bitmap.GetPixel(100, 67).ToArgb());
            Assert.NotEqual(0, bitmap.GetPixel(10, 333).A);
            Assert.Equal(0, bitmap.GetPixel(100, 333).A);
            Assert.Equal(0, bitmap.GetPixel(300, 67).A);
        }

        [Fact]
        public void LeftProfileReloadsAgainAndAgainOnceItsCustomRangeIsSwitchedOff()
        {
            var chart = ChartAtEnd(new CycleVendor());
            chart.VolumeAnalysisRenderersSet.AllowLeftProfile = true;
            var renderer = chart.VolumeAnalysisRenderersSet.LeftProfileRenderer;
            var custom = renderer.Items.OfType<ChartSideProfileRendererChartCustomRangeItem>().Single();
            custom.SetEnabled(true);
            custom.SetEnabled(false);

            // Each reload of the profile (a new field, symbol or setting) reaches the switched-off range too.
            Assert.Null(Record.Exception(() => renderer.Reload(false)));
            Assert.Null(Record.Exception(() => renderer.Reload(false)));
        }

        [Fact]
        public void StepProfileShownByItsCommandDrawsOneProfilePerHourWithItsPoc()
        {
            var chart = ChartAtEnd(new CycleVendor());
            chart.MainWindow.Width = 800;

            // The sidebar's command shows the first step profile: hourly steps over the chart's day of bars.
            new TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis.SetStepProfileVisibilityChartCommand(chart, 1).Execute();
            var renderer = chart.VolumeAnalysisRenderersSet.StepProfileRenderer1;
            Assert.True(renderer.Visible);
            Assert.True(SpinWait.SpinUntil(() => !chart.VolumeAnalysisRenderersSet.StepProfileIsLoading, TimeSpan.FromSeconds(10)));

            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                renderer.Draw(graphics, chart.MainWindow, chart.windowsContainer);

            // Each hour of the window (the last 100 minutes) has its profile drawn in the hour's span: its POC (104, at
            // y 67) the widest row in the max colour, the row of 102 (y 200) shorter.
            var poc = renderer.HistogramSettings.MaxBackColor.ToArgb();
            var ends = new List<int>();
            for (int x = 0, start = -1; x <= 800; x++)
            {
                bool isPoc = x < 800 && bitmap.GetPixel(x, 67).ToArgb() == poc;
                if (isPoc && start < 0)
                    start = x;
                else if (!isPoc && start >= 0)
                {
                    if (x - start >= 20)
                        ends.Add(x - 1);
                    start = -1;
                }
            }
            Assert.NotEmpty(ends);
            Assert.All(ends, end => Assert.Equal(0, bitmap.GetPixel(end - 10, 200).A));
            // Nothing above the highest price.
            Assert.All(Enumerable.Range(0, 800), x => Assert.Equal(0, bitmap.GetPixel(x, 10).A));
        }

        [Fact]
        public void TimeStatisticsShownUnderTheBarsShadeEachBarsVolumeCellByItsShareOfTheLargest()
        {
            var chart = ChartAtEnd(new CycleVendor());
            chart.MainWindow.Width = 800;

            // Shown, they get each bar's volume analysis; the chart docks them under the bars (here y 300 to 398).
            chart.VolumeAnalysisRenderersSet.AllowTimeStatistics = true;
            var renderer = chart.VolumeAnalysisRenderersSet.TimeStatisticRenderer;
            renderer.Rectangle = new Rectangle(0, 300, 800, 96);
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                renderer.Draw(graphics, chart.MainWindow, chart.windowsContainer, new ChartRendererDrawingAdvancedParams());

            // One cell per shown bar, the newest at the right; its first row is the volume (10 to 50 here): the largest
            // cells are shaded in the highlight colour, the smallest keep the cells' colour; the trades row (none
            // counted from bars) is not shaded.
            var bars = chart.MainCashItemSeries.ChartScreenData;
            Assert.Equal(100, bars.Count);
            Color Cell(int i, int row) => bitmap.GetPixel(800 - 8 * (bars.Count - i) + 4, 300 + 16 * row + 8);
            var byVolume = Enumerable.Range(0, bars.Count).GroupBy(i => bars[i].HistoryItem[PriceType.Volume]).ToDictionary(g => g.Key, g => g.Select(i => Cell(i, 0).ToArgb()).Distinct().Single());
            var plain = Application.Instance.Themes.SelectedTheme.MiddleBackColor.ToArgb();
            Assert.Equal(plain, byVolume[10]);
            Assert.NotEqual(plain, byVolume[50]);
            Assert.Equal(5, byVolume.Values.Distinct().Count());
            Assert.All(Enumerable.Range(0, bars.Count), i => Assert.Equal(plain, Cell(i, 3).ToArgb()));
        }

        [Fact]
        public void ClustersShownByTheirCommandFillEachBarsLevelsInItsColumn()
        {
            var chart = ChartAtEnd(new CycleVendor());
            var window = chart.MainWindow;
            window.Width = 800;
            Assert.Equal((99d, 105d), (window.MinPrice, window.MaxPrice));

            // The volume analysis bar's command shows them: each bar's volume analysis is calculated (one level here, at
            // its close), and the main series' renderer draws them, one 8-pixel column per shown bar.
            new TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis.SetClusterVisibilityChartCommand(chart).Execute();
            Assert.True(chart.VolumeAnalysisRenderersSet.ClusterChartRenderer.Visible);
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                chart.mainPriceRenderer.Draw(graphics, window, chart.windowsContainer);

            // Each bar's level is its largest, so its cell has the max colour; the column is empty at the other prices.
            var max = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.WarningColor);
            var bars = chart.MainCashItemSeries.ChartScreenData;
            Assert.Equal(100, bars.Count);
            int Y(double price) => (int)(400 - (price - 99) * 400 / 6);
            Assert.All(Enumerable.Range(0, bars.Count), i =>
            {
                double close = bars[i].Close;
                var cell = bitmap.GetPixel(8 * i + 4, Y(close));
                Assert.Equal(max.A, cell.A);
                Assert.InRange(Math.Abs(cell.R - max.R) + Math.Abs(cell.G - max.G) + Math.Abs(cell.B - max.B), 0, 6);
                Assert.Equal(0, bitmap.GetPixel(8 * i + 4, Y(close < 102 ? close + 2 : close - 2)).A);
            });
        }

        private static VolumeAnalysisData Profile(params (double Price, double Volume)[] levels) => new VolumeAnalysisData
        {
            PriceLevels = levels.ToDictionary(l => l.Price, l => new VolumeAnalysisItem { Volume = l.Volume, BuyVolume = l.Volume }),
        };

        [Fact]
        public void VolumeProfileHistogramDrawsEachLevelAsLongAsItsShareOfTheLargestAndMarksThePoc()
        {
            // A window of 800 x 400 pixels over prices 90 to 110: one price is 20 pixels high.
            var window = new ChartWindow(new Chart()) { Width = 800, Height = 400, MinPrice = 90, MaxPrice = 110 };
            var settings = new VolumeProfileHistogramSettings { Field = VolumeAnalysisField.Volume, LabelPosition = LabelPosition.Hide };
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                new VolumeProfileHistogramRenderer().DrawVolumeProfileHistogram(
                    new[] { new VolumeProfileHistogramParameters { VolumeAnalysisData = Profile((99, 10), (100, 40), (101, 20)), Settings = settings } },
                    Connect(new CycleVendor()), graphics, window, null, new RectangleF(100, 0, 200, 400), 1, 1);

            // Bars grow from the area's left side: the POC (100, at y 200) the whole width in the max colour, 101 (y 180)
            // half of it in the volume colour and 99 (y 220) a quarter of it, shadowed: the value area (70% of 70) is
            // the POC and its larger neighbour.
            Assert.Equal(settings.MaxBackColor.ToArgb(), bitmap.GetPixel(280, 200).ToArgb());
            var shadowed = bitmap.GetPixel(140, 220);
            Assert.Equal(76, shadowed.A);
            Assert.InRange(Math.Abs(shadowed.G - settings.VolumeColor.G) + Math.Abs(shadowed.B - settings.VolumeColor.B), 0, 6);
            Assert.Equal(0, bitmap.GetPixel(170, 220).A);
            Assert.Equal(settings.VolumeColor.ToArgb(), bitmap.GetPixel(190, 180).ToArgb());
            Assert.Equal(0, bitmap.GetPixel(210, 180).A);
            // Nothing above the highest level or outside the area.
            Assert.Equal(0, bitmap.GetPixel(150, 150).A);
            Assert.Equal(0, bitmap.GetPixel(350, 200).A);
        }
    }
}
