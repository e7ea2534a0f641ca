// Stand-in for the trading platform's API: what the order entry asks of an order type: its connection, how SL/TP prices
// are given for it, its times in force, the check of a request and the text that confirms a request's SL/TP.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public string ConnectionId => Core.Instance.Connections.Connected.FirstOrDefault(c => c.OrderTypes.Contains(this))?.Id;

        public PriceMeasurement SLTPPriceMeasurement { get; set; } = PriceMeasurement.Absolute;

        public IList<TimeInForce> AllowedTifs => this.AllowedTimeInForce;

        public ValidateResult ValidateOrderRequestParameters(OrderRequestParameters parameters)
        {
            string reason =
                parameters.Symbol == null ? "No symbol" :
                parameters.Account == null ? "No account" :
                !(parameters.Quantity > 0) ? "The quantity must be above zero" :
                !this.AllowedTimeInForce.Contains(parameters.TimeInForce) ? "The time in force is not allowed for this order type" :
                this.Behavior is OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit && !(parameters.Price > 0) ? "No price" :
                this.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit && !(parameters.TriggerPrice > 0) ? "No trigger price" :
                null;
            return new ValidateResult { State = reason == null ? ValidateState.Ok : ValidateState.Error, Reason = reason };
        }

        public static string GetSLTPComfirmMessage(OrderRequestParameters parameters) =>
            $"SL: {Describe(parameters.StopLoss, parameters.Symbol)}, TP: {Describe(parameters.TakeProfit, parameters.Symbol)}";

        private static string Describe(SlTpHolder holder, Symbol symbol) => holder == null ? "none" :
            holder.PriceMeasurement == PriceMeasurement.Absolute && !holder.IsTrailing ? symbol?.FormatPrice(holder.Price) ?? holder.Price.ToString() :
            $"{holder.Price} ticks" + (holder.IsTrailing ? " (trailing)" : string.Empty);
    }
}
