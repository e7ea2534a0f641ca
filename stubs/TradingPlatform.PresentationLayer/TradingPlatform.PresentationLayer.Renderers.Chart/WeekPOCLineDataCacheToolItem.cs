// Stand-in for the trading platform's API: one range of a VIP analysis line tool (its POC line's text, whether the line
// is drawn and its colour, and whether the range is offered at all).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class WeekPOCLineDataCacheToolItem
    {
        public string Text { get; set; }

        public bool ShowLine { get; set; }

        public Color Color { get; set; }

        /// <summary>An additional range: offered only while the tool is shown.</summary>
        public bool Additional { get; set; }

        public bool Hidden { get; set; }
    }
}
