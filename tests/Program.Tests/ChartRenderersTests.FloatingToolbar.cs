using System.Drawing;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        [Fact]
        public void FloatingToolbarOfTheSelectedDrawingSwitchesItsOnOffSetting()
        {
            // The chart panel's custom profile drawn over the last 10 bars, then pressed on: selected, its toolbar shows.
            var panel = (global::ChartPanel.ChartPanel)PluginWindows.Open<global::ChartPanel.ChartPanel>().Plugin;
            panel.CurrentSymbol = Connect(new CycleVendor());
            var chart = (Chart)typeof(global::ChartPanel.ChartPanel).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            chart.ToEnd();
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            int last = chart.MainCashItemSeries.Count - 1;
            ChartMouseNativeEventArgs At(Point location) => new ChartMouseNativeEventArgs { Location = location, Button = NativeMouseButtons.Left, Window = window };
            Point On(int bar, double price) => new Point((int)window.PointsConverter.GetScreenX(bar) + 1, (int)window.PointsConverter.GetScreenY(price));
            var bar = typeof(global::ChartPanel.ChartPanel).GetField("VolumeAnalisisBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            ((ToolBarRendererButtonItem)bar.GetType().GetField("CustomProfileBtn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar)).Click();
            chart.ProcessMouseDown(At(On(last - 9, 100)));
            chart.ProcessMouseDown(At(On(last, 103)));
            var profile = (CustomProfileDataCacheTool)chart.Drawings.GetAll(chart.Instrument).Single();
            using var bitmap = new Bitmap(window.Width, window.Height);
            using var graphics = Graphics.FromImage(bitmap);
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            chart.ProcessMouseDown(At(On(last - 5, 102)));
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);

            // A click on its on/off button of the profile's total switches the drawing's total off.
            var showTotal = chart.ToolsRenderer.ToolbarButtons.Single(b => b.GetType().Name == "StateToolButton"
                && ((SettingItem)b.GetType().GetProperty("SettingItem").GetValue(b)).Name == nameof(profile.ShowTotal));
            Assert.True(profile.ShowTotal);
            chart.ProcessMouseDown(At(new Point(showTotal.Bounds.X + 2, showTotal.Bounds.Y + 2)));
            Assert.False(profile.ShowTotal);
        }
    }
}
