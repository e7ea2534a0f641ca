// Stand-in for the trading platform's API: an area of the chart where the power-trades renderer found a power trade: the
// power trade (its history item), where it was last drawn, whether it is selected, and the order book's share it had.
using System.Drawing;
using TradingPlatform.BusinessLayer.PowerTrades;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class PowerTradesArea
    {
        public PowerTradesArea(IPowerTradesHistoryItem data) => this.Data = data;

        public IPowerTradesHistoryItem Data { get; }

        public bool IsSelected { get; set; }

        public RectangleF Bounds { get; set; }

        /// <summary>The area's volume as a percentage of the order book's side when it came (NaN when not known).</summary>
        public double Leve2RatioPercent { get; set; } = double.NaN;

        public void SetBounds(float x, float y, float width, float height) => this.Bounds = new RectangleF(x, y, width, height);
    }
}
