// Stand-in for the trading platform's API: the colour an indicator's line is drawn in.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class LineSeries
    {
        public Color Color { get; set; }
    }
}
