// The positions table's columns that the panel reaches by index (the order of PositionTableItem's columns).
namespace OrdersPanel.Positions
{
    internal static class PositionColumns
    {
        public const int TrailingStop = 14;
    }
}
