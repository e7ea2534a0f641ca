/*
 * Checks the TPO chart's info window against one profile. It takes the second-to-last profile of
 * the chart's cache item and scrolls to the end, then sets the last mouse position over that
 * profile. Drawing the info window into a bitmap fills Shown, and the test compares Shown's values
 * with the profile's own figures and its bars' volume.
 */
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.TPO;
using Xunit;

namespace Program.Tests
{
    public partial class TPOChartPanelTests
    {
        [Fact]
        public void TPOChartsInfoWindowShowsTheHoveredProfile()
        {
            var (_, chart) = OpenWithSymbol();
            // [^2] is the second profile from the end.
            var profile = ((TPOChartCasheItem)chart.CashItem).Profiles[^2];
            // Scrolling to the end keeps the last profiles in view, so the screen x computed below
            // lies inside the window.
            chart.ToEnd();
            var window = chart.MainWindow;
            // LeftIndex + 1.5 puts the pointer a bar and a half inside the profile's left edge, at
            // a height of 50 pixels.
            chart.lastMouseMoveArgs = new ChartMouseNativeEventArgs { Location = new Point((int)window.PointsConverter.GetScreenX(profile.LeftIndex + 1.5), 50) };
            using var bitmap = new Bitmap(window.Width, window.Height);
            using (var graphics = Graphics.FromImage(bitmap))
                chart.InfoWindowRenderer.Draw(graphics, window, chart.windowsContainer);

            // Start date and time, TPO count, POC, mid price, value area top and bottom, rotation factor of that profile.
            var values = chart.InfoWindowRenderer.Shown.Select(r => r.Value).ToArray();
            Assert.Equal(Core.Instance.TimeUtils.GetFormatedDate(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(profile.StartTime)), values[0]);
            // The range 2..8 takes values[2] through values[7], six values compared in the order
            // the comment above lists them.
            Assert.Equal(new[] { profile.TPO.ToString(), profile.POCLevel.ToString("F0"), profile.MidPointLevel.ToString("F0"), profile.ValueAreaHigh.ToString("F0"), profile.ValueAreaLow.ToString("F0"), profile.RF.ToString() }, values[2..8]);
            // Its volume and trades: its bars' volume analysis (each bar one print of its volume, 5).
            int bars = profile.RightIndex - profile.LeftIndex + 1;
            Assert.Equal(chart.FormattedValueProvider.FormatQuantity(5 * bars, chart.Model.Symbol, VolumeAnalysisUtils.DisplayInLots), values[8]);
            Assert.Equal(bars.ToString(), values[9]);
        }
    }
}
