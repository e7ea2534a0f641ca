// Stand-in for the trading platform's API: how the main series' bars are drawn (their style), and the width of a bar and
// of the gap after it in a window (a quarter of the bar's slot, none below 4 pixels; an odd width when asked, so that
// a bar has a middle pixel).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMainPriceRenderer
    {
        public ChartDrawingType ChartDrawingType { get; set; }

        public static void ProcessBarWidth(ChartWindow window, out int barWidth, out int spacing, bool oddWidth = true)
        {
            int slot = Math.Max(1, (int)window.XScale);
            spacing = slot / 4;
            barWidth = slot - spacing;
            if (oddWidth && barWidth > 1 && barWidth % 2 == 0)
            {
                barWidth--;
                spacing++;
            }
        }
    }
}
