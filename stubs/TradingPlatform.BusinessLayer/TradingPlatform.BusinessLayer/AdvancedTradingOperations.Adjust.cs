// Stand-in for the trading platform's API: merging a position's stop-loss (or take-profit) orders into one order for the
// position's whole quantity: the first order is kept and resized (at the given offset from the open price, when one is
// given, else at its own price), the others are cancelled.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        public AdvancedTradingOperationResult<string> AdjustStopLoss(Position position, IList<Order> orders, SlTpHolder initialOffset, CancellationToken token, string sendingSource) =>
            Adjust(position, orders, initialOffset, position.Side == Side.Buy ? -1 : 1, sendingSource);

        public AdvancedTradingOperationResult<string> AdjustTakeProfit(Position position, IList<Order> orders, SlTpHolder initialOffset, CancellationToken token, string sendingSource) =>
            Adjust(position, orders, initialOffset, position.Side == Side.Buy ? 1 : -1, sendingSource);

        /// <param name="direction">Where the orders lie from the open price: -1 below, 1 above.</param>
        private static AdvancedTradingOperationResult<string> Adjust(Position position, IList<Order> orders, SlTpHolder initialOffset, int direction, string sendingSource)
        {
            var kept = orders?.FirstOrDefault();
            if (position == null || kept == null)
                return new AdvancedTradingOperationResult<string> { Status = AdvancedTradingOperationResultStatus.Fail, Message = "No position or no orders" };
            foreach (var order in orders.Skip(1))
            {
                var cancelled = order.Cancel(sendingSource);
                if (cancelled.Status != TradingOperationResultStatus.Success)
                    return new AdvancedTradingOperationResult<string> { Status = AdvancedTradingOperationResultStatus.Fail, Message = cancelled.Message };
            }
            var modify = new ModifyOrderRequestParameters(kept) { Quantity = position.Quantity, SendingSource = sendingSource };
            if (initialOffset != null)
                modify.SetExecutionPrice(initialOffset.PriceMeasurement == PriceMeasurement.Absolute ? initialOffset.Price
                    : position.Symbol.CalculatePrice(position.OpenPrice, direction * initialOffset.Price));
            var result = Core.Instance.ModifyOrder(modify);
            return result.Status == TradingOperationResultStatus.Success
                ? new AdvancedTradingOperationResult<string> { Status = AdvancedTradingOperationResultStatus.Success, Value = result.OrderId ?? kept.Id }
                : new AdvancedTradingOperationResult<string> { Status = AdvancedTradingOperationResultStatus.Fail, Message = result.Message };
        }
    }
}
