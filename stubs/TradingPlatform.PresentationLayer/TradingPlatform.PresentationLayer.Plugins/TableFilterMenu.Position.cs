// Stand-in for the trading platform's API: where the filter pop-up of a filter menu opens (a toolbar button's menu).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TableFilterMenu
    {
        public Point Position { get; set; }
    }
}
