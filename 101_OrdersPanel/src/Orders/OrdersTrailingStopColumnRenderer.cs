/*
 * Reports a row as having a trailing stop only when its order's StopLoss is an SlTpHolder with
 * IsTrailing set. Rows without an order report false.
 */
namespace OrdersPanel.Orders
{
	using global::OrdersPanel.Common;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.PresentationLayer.Renderers.Table;

	/// <summary>
	/// Trailing stop column renderer for orders.
	/// </summary>
	public class OrdersTrailingStopColumnRenderer : TrailingStopColumnRenderer
	{
		protected override bool IsTrStopEnabled(TableItem tableItem)
		{
			var order = (IOrder)tableItem.DataObject;
			if (order != null && order.StopLoss is SlTpHolder sl)
				return sl.IsTrailing;
			return false;
		}
	}
}
