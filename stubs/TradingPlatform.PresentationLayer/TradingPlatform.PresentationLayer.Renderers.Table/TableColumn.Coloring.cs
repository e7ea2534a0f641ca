// Stand-in for the trading platform's API: how a column colours its values (its mode and its up and down colours).
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public ColoringModes ColouringMode { get; set; }

        public Color ValueUpForeColor { get; set; }

        public Color valueDownForeColor { get; set; }
    }
}
