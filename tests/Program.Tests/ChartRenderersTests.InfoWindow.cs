using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        [Fact]
        public void InfoWindowShowsTheHoveredBarsValuesInABoxBesideTheMouse()
        {
            var format = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders.FormattedValueProvider();
            var chart = new Chart(null, null, format);
            var symbol = chart.Model.Symbol = Connect(new CycleVendor());
            chart.RefreshChart();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            window.Width = 800;
            window.Height = 400;
            chart.ToEnd();
            // The time statistics shown: the bars get their volume analysis.
            chart.VolumeAnalysisRenderersSet.AllowTimeStatistics = true;

            // The mouse over the bar before the last one.
            var series = chart.MainCashItemSeries;
            var x = (int)(window.PointsConverter.GetScreenX(series.Count - 2) + window.XScale / 2);
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = new Point(x, 100) };
            using var bitmap = new Bitmap(800, 400);
            using (var graphics = Graphics.FromImage(bitmap))
                chart.InfoWindowRenderer.Draw(graphics, window, chart.windowsContainer);

            var bar = series.CashItem[1];
            var values = chart.InfoWindowRenderer.Shown.Select(r => r.Value).ToArray();
            Assert.Equal(Core.Instance.TimeUtils.GetFormatedDate(bar.TimeLeft), values[0]);
            Assert.Equal("1", values[2]);
            Assert.Equal(new[] { PriceType.Open, PriceType.High, PriceType.Low, PriceType.Close }.Select(p => symbol.FormatPrice(bar[p])), values[3..7]);
            Assert.Equal(bar[PriceType.Volume].ToString(), values[8]);
            // Its volume analysis: one print (the bar's volume at its close), bought or sold, its delta.
            Assert.Equal("1", values[10]);
            Assert.Equal(bar[PriceType.Volume], System.Math.Abs(bar.VolumeAnalysisData.Total.Delta));
            Assert.Equal(format.FormatQuantity(bar.VolumeAnalysisData.Total.Delta, symbol, false), values[11]);

            // Near the right edge the box flips to the mouse's left, below it; nothing is drawn elsewhere.
            Assert.NotEqual(0, bitmap.GetPixel(x - 20, 130).A);
            Assert.Equal(0, bitmap.GetPixel(x + 5, 130).A);
            Assert.Equal(0, bitmap.GetPixel(100, 130).A);
        }
    }
}
