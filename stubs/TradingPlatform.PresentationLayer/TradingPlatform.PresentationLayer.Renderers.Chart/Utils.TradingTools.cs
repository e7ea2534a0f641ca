// Stand-in for the trading platform's API: the chart's text format centred both ways, and whether trading from the UI is locked.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static StringFormat StringFormatCenterCenter { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        /// <summary>Trading from the UI is locked (the platform's lock; off unless set).</summary>
        public static bool LockTrading { get; set; }
    }
}
