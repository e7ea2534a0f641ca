using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        // The chart panel (093) on the symbol, its chart at the newest bar; its volume analysis bar's custom profile button,
        // then the rectangle's two corners over the last 10 bars. Gives the chart, a left press at a bar and price, the last bar.
        private static (Chart Chart, Func<int, double, ChartMouseNativeEventArgs> At, int Last) ChartPanelWithCustomProfileDrawn()
        {
            var panel = (global::ChartPanel.ChartPanel)PluginWindows.Open<global::ChartPanel.ChartPanel>().Plugin;
            panel.CurrentSymbol = Connect(new CycleVendor());
            var chart = (Chart)typeof(global::ChartPanel.ChartPanel).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            int last = chart.MainCashItemSeries.Count - 1;
            ChartMouseNativeEventArgs At(int bar, double price) => new ChartMouseNativeEventArgs
            {
                Location = new Point((int)window.PointsConverter.GetScreenX(bar) + 1, (int)window.PointsConverter.GetScreenY(price)),
                Button = NativeMouseButtons.Left,
                Window = window,
            };

            var bar = typeof(global::ChartPanel.ChartPanel).GetField("VolumeAnalisisBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            ((ToolBarRendererButtonItem)bar.GetType().GetField("CustomProfileBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar)).Click();
            chart.ProcessMouseDown(At(last - 9, 100));
            chart.ProcessMouseDown(At(last, 103));
            return (chart, At, last);
        }

        [Fact]
        public void CustomProfileDrawnOverBarsHoldsTheirVolumeByPriceWithItsPocWhereMostTraded()
        {
            var (chart, At, last) = ChartPanelWithCustomProfileDrawn();
            var window = chart.MainWindow;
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

            // A press on it selects it: drawn again, its buttons show below it, and a click on the value area's switches
            // the histogram's value area off.
            chart.ProcessMouseDown(At(last - 5, 102));
            using (var graphics = Graphics.FromImage(bitmap))
                chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            var view = chart.ToolsRenderer.AllTools.Single();
            var button = view.GetType().GetField("valueAreaButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            var onButton = (Rectangle)button.GetType().GetProperty("ClientRectangle").GetValue(button);
            var click = new ChartMouseNativeEventArgs { Location = new Point(onButton.X + 2, onButton.Y + 2), Button = NativeMouseButtons.Left, Window = window };
            chart.ProcessMouseDown(click);
            chart.ProcessMouseUp(click);
            Assert.Equal(VolumeProfileValueAreaView.None, profile.HistogramSettings.ValueAreaView);
        }
    }
}
