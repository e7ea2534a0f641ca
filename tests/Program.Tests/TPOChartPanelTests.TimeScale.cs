/*
 * Checks the TPO chart's time scale by its pixels. After the windows are laid out, the TPO chart
 * renderer and then the time scale are drawn into one bitmap. For each profile left edge that the
 * chart renderer reports, the test looks for the axis colour just below the scale's top and for
 * text colour just to the right.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    public partial class TPOChartPanelTests
    {
        [Fact]
        public void TPOTimeScaleMarksAndLabelsEachShownProfileAtItsLeftEdge()
        {
            var (_, chart) = OpenWithSymbol();
            chart.ToEnd();
            // Laying out the windows gives the scale its Rectangle, which sizes the bitmap and
            // places the pixel checks.
            chart.windowsContainer.LayoutWindows();
            var window = chart.MainWindow;
            var scale = chart.TimeScaleRenderer;
            using var bitmap = new Bitmap(window.Width, scale.Rectangle.Bottom);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The chart is drawn first; the profiles' rectangles read below come from that
                // draw.
                chart.TPOChartRenderer.Draw(graphics, window, chart.windowsContainer);
                scale.Draw(graphics, window, chart.windowsContainer);
            }

            // The TPO chart's time scale is 042's TPO one: a tick at each shown profile's left edge, its date just right of it.
            var settings = chart.timeScaleRendererSettings;
            // Edges within 40 pixels of the right border are left out, because a label there could
            // fall outside the 30-pixel scan below.
            var shown = chart.TPOChartRenderer.DisplayedProfiles.Values.Select(p => p.Rectangle.Left).Where(x => x >= 0 && x < window.Width - 40).ToList();
            Assert.True(shown.Count >= 2);
            foreach (int x in shown)
            {
                // The tick is looked for 2 pixels below the top of the scale.
                Assert.Equal(settings.ScaleAxisColor.ToArgb(), bitmap.GetPixel(x, scale.Rectangle.Y + 2).ToArgb());
                // A date label has to put text colour somewhere in the 30 columns starting 2
                // pixels right of the edge, in rows 4 to 13 below the scale's top.
                Assert.Contains(Enumerable.Range(x + 2, 30), px => Enumerable.Range(scale.Rectangle.Y + 4, 10).Any(py => bitmap.GetPixel(px, py).ToArgb() == settings.ScaleTextColor.ToArgb()));
            }
        }
    }
}
