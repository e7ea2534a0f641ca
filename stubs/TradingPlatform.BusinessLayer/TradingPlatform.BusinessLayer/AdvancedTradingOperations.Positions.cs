// Stand-in for the trading platform's API: trading operations on many positions at once (close all, or those of a side,
// a symbol, an account, the losing or the winning ones; reverse; flatten) and a break-even stop, done through Core's own
// position and order operations.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        public AdvancedTradingOperationResult ClosePositions(string sendingSource = null) => CloseWhere(_ => true, sendingSource);

        public AdvancedTradingOperationResult ClosePositions(Side side, string sendingSource = null) => CloseWhere(p => p.Side == side, sendingSource);

        public AdvancedTradingOperationResult ClosePositions(Symbol symbol, string sendingSource = null) => CloseWhere(p => symbol.IsSameAs(p.Symbol), sendingSource);

        public AdvancedTradingOperationResult ClosePositions(Account account, string sendingSource = null) => CloseWhere(p => p.Account == account, sendingSource);

        public AdvancedTradingOperationResult CloseNegativePositions(string sendingSource = null) => CloseWhere(p => p.NetPnL?.Value < 0, sendingSource);

        public AdvancedTradingOperationResult ClosePositivePositions(string sendingSource = null) => CloseWhere(p => p.NetPnL?.Value > 0, sendingSource);

        public AdvancedTradingOperationResult ReversePositions(string sendingSource = null) => ReverseWhere(_ => true, sendingSource);

        public AdvancedTradingOperationResult ReversePositions(Symbol symbol, string sendingSource = null) => ReverseWhere(p => symbol.IsSameAs(p.Symbol), sendingSource);

        public AdvancedTradingOperationResult ReversePositions(Account account, string sendingSource = null) => ReverseWhere(p => p.Account == account, sendingSource);

        public AdvancedTradingOperationResult ReversePosition(Symbol symbol, Account account, string sendingSource = null) =>
            ReverseWhere(p => symbol.IsSameAs(p.Symbol) && p.Account == account, sendingSource);

        /// <summary>Cancels all working orders and closes all positions.</summary>
        public AdvancedTradingOperationResult Flatten(string sendingSource = null) =>
            new AdvancedTradingOperationResult(this.CancelOrders(sendingSource).Concat(this.ClosePositions(sendingSource).Results));

        /// <summary>Places a stop that closes the position at its open price, moved by offset ticks into its profit.</summary>
        public AdvancedTradingOperationResult BreakEven(Position position, int offset, string sendingSource = null)
        {
            var stopType = position.Connection.OrderTypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Stop);
            if (stopType == null)
                return new AdvancedTradingOperationResult(new[] { TradingOperationResult.CreateError(0, "No stop order type") });
            int direction = position.Side == Side.Buy ? 1 : -1;
            return new AdvancedTradingOperationResult(new[]
            {
                Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
                {
                    Symbol = position.Symbol, Account = position.Account, Side = position.Side == Side.Buy ? Side.Sell : Side.Buy,
                    Quantity = position.Quantity, OrderTypeId = stopType.Id, PositionId = position.Id, SendingSource = sendingSource,
                    TriggerPrice = position.OpenPrice + direction * offset * position.Symbol.TickSize,
                }),
            });
        }

        private static AdvancedTradingOperationResult CloseWhere(Func<Position, bool> predicate, string sendingSource) =>
            new AdvancedTradingOperationResult(Core.Instance.Positions.Where(predicate)
                .Select(p => Core.Instance.ClosePosition(new ClosePositionRequestParameters { Position = p, CloseQuantity = p.Quantity, SendingSource = sendingSource })).ToList());

        /// <summary>Turns each position into one of the other side and the same size (a market order of twice its size).</summary>
        private static AdvancedTradingOperationResult ReverseWhere(Func<Position, bool> predicate, string sendingSource) =>
            new AdvancedTradingOperationResult(Core.Instance.Positions.Where(predicate).Select(p => Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
            {
                Symbol = p.Symbol, Account = p.Account, Side = p.Side == Side.Buy ? Side.Sell : Side.Buy, Quantity = 2 * p.Quantity, SendingSource = sendingSource,
                OrderTypeId = p.Connection.OrderTypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market)?.Id,
            })).ToList());
    }
}
