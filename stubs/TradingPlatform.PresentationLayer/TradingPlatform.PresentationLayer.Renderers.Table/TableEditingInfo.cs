// Stand-in for the trading platform's API: how the user edits a cell in place: with which control, and the zone of the
// cell that was pressed.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public ControlType ControlType { get; set; }

        public int ActiveZone { get; set; }

        /// <summary>The zone under a point: the cell has one zone.</summary>
        public int GetZone(Point point) => 0;
    }
}
