/*
 * Extension methods that read and configure a positions table. They pull out the selected Position
 * rows, lock the cells of Position rows except edit columns and Symbol, colour rows by the
 * position's broker, and reset column visibility to a fixed default set. Each method works
 * directly on the Table passed in and keeps no state of its own.
 */
using System.Linq;
using OrdersPanel.Common;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Common;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions.Extensions;

internal static class TableExtensions
{
    /// <summary>
    /// OfType skips any selected row that is not a Position, so the list can be shorter than
    /// SelectedItems.Count; an empty selection yields an empty list.
    /// </summary>
    public static List<Position> GetSelectedPositions(this Table table) => 
        [.. table.SelectedItems.OfType<Position>()];

    public static void SetEditability(this Table table)
    {
        foreach (var item in table.Items)
        {
            // An exact type match, so rows whose type merely derives from Position are left
            // untouched here.
            if (item.GetType() == typeof(Position))
            {
                var cells = item.GetCells();
                // Cells in edit columns and the Symbol column are skipped rather than set to
                // editable, so they keep whatever editability they already had.
                foreach (var c in cells)
                    if (!c.Column.IsEditColumn && c.Column.Id != ColumnID.Symbol)
                        c.Editable = false;
            }
        }
    }

    public static List<ColumnID> GetColumnIds(this Table table) => 
        table.GetColumns().Select(x => x.Id).ToList();

    public static void ApplyStyles(this Table table)
    {
        // Both palettes are built once per call and captured by the PaintRow delegate below, so
        // repainting rows does not recreate them.
        var garnerenPalette = new StaticPaletteWithSelection(ColorList.Garneren).GetRowColor;
        var brokerPalette = new StaticPaletteWithSelection(ColorList.BrokerRow).GetRowColor;
        // Rows that are not positions get null, so the table's default colouring applies;
        // positions from the Core.GarnerenConnectionName broker get their own palette.
        table.PaintRow = _item => _item is not Position position ? null : position.Asset.BrokerName == Core.GarnerenConnectionName ? garnerenPalette(position) : brokerPalette(position);
    }

    public static void SetVisibilityByDefault(this Table table)
    {
        // This first pass hides every column except Symbol, and the calls below then switch on the
        // default set, so any column not named there ends up hidden.
        table.GetColumns().ToList().ForEach(x => table.SetVisibility(x.Id, x.Id == ColumnID.Symbol));

        table.SetVisibility(ColumnID.ID, true);
        table.SetVisibility(ColumnID.Symbol, true);
        table.SetVisibility(ColumnID.Side, true);
        table.SetVisibility(ColumnID.Quantity, true);
        table.SetVisibility(ColumnID.Avg_price, true);
        table.SetVisibility(ColumnID.StopLoss, true);
        table.SetVisibility(ColumnID.TakeProfit, true);
        table.SetVisibility(ColumnID.Account, true);
        table.SetVisibility(ColumnID.Broker, true);
        table.SetVisibility(ColumnID.LiqPrice, true);
        table.SetVisibility(ColumnID.NetPnL, true);
        table.SetVisibility(ColumnID.GrossPnL, true);
        table.SetVisibility(ColumnID.Commission, true);
        table.SetVisibility(ColumnID.Fee, true);
        table.SetVisibility(ColumnID.Change, true);
        table.SetVisibility(ColumnID.Results, true);
        table.SetVisibility(ColumnID.PriceDirection, true);
        table.SetVisibility(ColumnID.OpenTime, true);
    }
}
