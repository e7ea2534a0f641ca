/*
 * Reports a positions row as trailing-stop enabled only when its position's stop-loss order has
 * type TrailingStop; a null at any step gives false.
 */
namespace OrdersPanel.Positions
{
    using OrdersPanel.Common;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public class PositionsTrailingStopColumnRenderer : TrailingStopColumnRenderer
    {
        protected override bool IsTrStopEnabled(TableItem tableItem)
        {
            return ((Position)tableItem.DataObject)?.StopLoss?.OrderTypeId == OrderType.TrailingStop;
        }
    }
}
