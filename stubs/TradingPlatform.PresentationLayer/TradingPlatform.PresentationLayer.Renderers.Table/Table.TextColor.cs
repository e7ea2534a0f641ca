// Stand-in for the trading platform's API: the colour that a panel gives its table's texts.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public Color TextColor { get; set; }
    }
}
