// Stand-in for the trading platform's API: the width of a bar drawn in a window and the space between two bars (a
// fifth of the bar's step, none below 3 pixels). The last flag (a drawing option of the host) changes nothing here.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMainPriceRenderer
    {
        public static void ProcessBarWidth(ChartWindow window, out int width, out int spacing, bool option = true)
        {
            int step = Math.Max(1, (int)window.XScale);
            spacing = step < 3 ? 0 : Math.Max(1, step / 5);
            width = step - spacing;
        }
    }
}
