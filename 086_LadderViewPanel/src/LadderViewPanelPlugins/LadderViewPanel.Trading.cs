// The ladder's trading commands that its trading hotkeys (ScalperHotkey through IScalperTradingCommands) call, each on the ladder's
// symbol and account: orders go through the order entry's parameters as the ladder's clicks do.
using TradingPlatform.BusinessLayer;
using k = a.k;

namespace LadderViewPanelPlugins
{
    public sealed partial class LadderViewPanel
    {
        /// <summary>
        /// Market orders pass no price argument.
        /// </summary>
        void IScalperTradingCommands.SellMarket() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Market);
        /// <summary>
        /// Limit orders take the current best bid or ask. With no symbol the price is NaN, so the
        /// outcome then depends on how domControl.PlaceOrder treats NaN.
        /// </summary>
        void IScalperTradingCommands.SellAtBid() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Limit, CurrentSymbol?.Bid ?? double.NaN);
        void IScalperTradingCommands.SellAtAsk() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Limit, CurrentSymbol?.Ask ?? double.NaN);
        void IScalperTradingCommands.BuyMarket() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Market);
        void IScalperTradingCommands.BuyAtBid() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Limit, CurrentSymbol?.Bid ?? double.NaN);
        void IScalperTradingCommands.BuyAtAsk() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Limit, CurrentSymbol?.Ask ?? double.NaN);
        /// <summary>
        /// The predicate selects which of the ladder's orders to cancel; this one matches every
        /// order.
        /// </summary>
        void IScalperTradingCommands.CancelAllOrders() => domControl.CancelOrders(o => true);
        void IScalperTradingCommands.CancelBuyOrders() => domControl.CancelOrders(o => o.Side == Side.Buy);
        /// <summary>
        /// The bool picks the closest order (true) or the furthest one (false), matching the
        /// command pairs below.
        /// </summary>
        void IScalperTradingCommands.CancelClosestBuyOrder() => domControl.CancelOrder(Side.Buy, true);
        void IScalperTradingCommands.CancelFurthestBuyOrder() => domControl.CancelOrder(Side.Buy, false);
        void IScalperTradingCommands.CancelSellOrders() => domControl.CancelOrders(o => o.Side == Side.Sell);
        void IScalperTradingCommands.CancelClosestSellOrder() => domControl.CancelOrder(Side.Sell, true);
        void IScalperTradingCommands.CancelFurthestSellOrder() => domControl.CancelOrder(Side.Sell, false);
        void IScalperTradingCommands.CloseAllPositions() => domControl.ClosePositions();

        /// <summary>
        /// Every order is cancelled before positions are closed, so no working order is left that
        /// could fill after the close.
        /// </summary>
        void IScalperTradingCommands.Flatten()
        {
            domControl.CancelOrders(o => true);
            domControl.ClosePositions();
        }

        void IScalperTradingCommands.ReversePosition() => domControl.ReversePositions();
        void IScalperTradingCommands.Breakeven() => domControl.PlaceBreakevenStops();

        /// <summary>The order entry adjusts the SL/TP of the position: the command goes to it under the hotkey's id.</summary>
        void IScalperTradingCommands.AdjustSlTp() => InvokeOeTradingOperation(k.쓎());

        /// <summary>
        /// This follows the same order as Flatten: orders are cancelled first, then positions are
        /// reversed.
        /// </summary>
        void IScalperTradingCommands.ReverseAndCancelOrders()
        {
            domControl.CancelOrders(o => true);
            domControl.ReversePositions();
        }

        /// <summary>
        /// OrderType may be null. The ?. then yields null, which is not equal to Limit, so such
        /// orders are kept.
        /// </summary>
        void IScalperTradingCommands.CancelLimitOrders() => domControl.CancelOrders(o => o.OrderType?.Behavior == OrderTypeBehavior.Limit);
        void IScalperTradingCommands.CancelStopOrders() => domControl.CancelOrders(o => o.OrderType?.Behavior == OrderTypeBehavior.Stop);

        /// <summary>The order entry's quantity becomes the position's.</summary>
        void IScalperTradingCommands.MatchOrderSizeToPosition()
        {
            // Quantity is summed over every open position regardless of side: a buy of 2 and a
            // sell of 1 give 3. With no positions, OeQuantity is left unchanged.
            var positions = domControl.OpenPositions;
            if (positions.Length > 0)
                OeQuantity = System.Linq.Enumerable.Sum(positions, p => p.Quantity);
        }
    }
}
