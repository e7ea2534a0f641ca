// Stand-in for the trading platform's API: a cell's text colour, as a binding sets it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public Color Foreground { get => this.ForeColor; set => this.ForeColor = value; }
    }
}
