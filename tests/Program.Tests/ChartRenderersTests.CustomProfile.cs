using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        [Fact]
        public void CustomProfileDrawnOverBarsHoldsTheirVolumeByPriceWithItsPocWhereMostTraded()
        {
            var chart = ChartAtEnd(new CycleVendor());
            var window = chart.MainWindow;
            int last = chart.MainCashItemSeries.Count - 1;
            ChartMouseNativeEventArgs At(int bar, double price) => new ChartMouseNativeEventArgs
            {
                Location = new Point((int)window.PointsConverter.GetScreenX(bar) + 1, (int)window.PointsConverter.GetScreenY(price)),
                Button = NativeMouseButtons.Left,
                Window = window,
            };

            // The volume analysis bar's custom profile button, then the rectangle's two corners over the last 10 bars.
            new CreationDrawingChartCommand(chart, DrawingType.Rectangle).Execute();
            chart.ProcessMouseDown(At(last - 9, 100));
            chart.ProcessMouseDown(At(last, 103));
            var profile = Assert.IsType<CustomProfileDataCacheTool>(chart.Drawings.GetAll(chart.Instrument).Single());
            Assert.Equal(DrawingType.None, chart.NewToolStrategy.DrawingType);

            using var bitmap = new Bitmap(window.Width, window.Height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
                Assert.True(SpinWait.SpinUntil(() => profile.TaskWasLoaded, TimeSpan.FromSeconds(10)));
                chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            }

            // Two cycles of bars, each a print at its close (100 + k) of 10 * (k + 1): the most at 104, its POC row drawn.
            var levels = profile.CurrentCalculationTask.Result.PriceLevels;
            Assert.Equal(new[] { 20d, 40, 60, 80, 100 }, new[] { 100d, 101, 102, 103, 104 }.Select(p => levels[p].Volume));
            int pocY = (int)window.PointsConverter.GetScreenY(104);
            Assert.Equal(profile.HistogramSettings.MaxBackColor.ToArgb(), bitmap.GetPixel((int)window.PointsConverter.GetScreenX(last - 5), pocY).ToArgb());
        }
    }
}
