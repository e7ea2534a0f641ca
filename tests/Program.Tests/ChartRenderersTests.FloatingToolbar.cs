using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        [Fact]
        public void FloatingToolbarOfTheSelectedDrawingSwitchesItsOnOffSetting()
        {
            // The chart panel's custom profile drawn over the last 10 bars, then pressed on: selected, its toolbar shows.
            var (chart, At, last) = ChartPanelWithCustomProfileDrawn();
            var window = chart.MainWindow;
            var profile = (CustomProfileDataCacheTool)chart.Drawings.GetAll(chart.Instrument).Single();
            using var bitmap = new Bitmap(window.Width, window.Height);
            using var graphics = Graphics.FromImage(bitmap);
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            chart.ProcessMouseDown(At(last - 5, 102));
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);

            // A click on its on/off button of the profile's total switches the drawing's total off.
            var showTotal = chart.ToolsRenderer.ToolbarButtons.Single(b => b.GetType().Name == "StateToolButton"
                && ((SettingItem)b.GetType().GetProperty("SettingItem").GetValue(b)).Name == nameof(profile.ShowTotal));
            Assert.True(profile.ShowTotal);
            chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(showTotal.Bounds.X + 2, showTotal.Bounds.Y + 2), Button = NativeMouseButtons.Left, Window = window });
            Assert.False(profile.ShowTotal);
        }
    }
}
