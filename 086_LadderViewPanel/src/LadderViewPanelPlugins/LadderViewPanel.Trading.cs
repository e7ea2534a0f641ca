// The ladder's trading commands that its trading hotkeys (ScalperHotkey through 쓠쒏) call, each on the ladder's
// symbol and account: orders go through the order entry's parameters as the ladder's clicks do.
using TradingPlatform.BusinessLayer;
using k = a.k;

namespace LadderViewPanelPlugins
{
    public sealed partial class LadderViewPanel
    {
        void 쓠.쓠쒏.쒵() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Market);
        void 쓠.쓠쒏.쓢() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Limit, CurrentSymbol?.Bid ?? double.NaN);
        void 쓠.쓠쒏.쓀() => domControl.PlaceOrder(Side.Sell, OrderTypeBehavior.Limit, CurrentSymbol?.Ask ?? double.NaN);
        void 쓠.쓠쒏.쓴() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Market);
        void 쓠.쓠쒏.쒇() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Limit, CurrentSymbol?.Bid ?? double.NaN);
        void 쓠.쓠쒏.쑻() => domControl.PlaceOrder(Side.Buy, OrderTypeBehavior.Limit, CurrentSymbol?.Ask ?? double.NaN);
        void 쓠.쓠쒏.쒁() => domControl.CancelOrders(o => true);
        void 쓠.쓠쒏.쓏() => domControl.CancelOrders(o => o.Side == Side.Buy);
        void 쓠.쓠쒏.쒹() => domControl.CancelOrder(Side.Buy, true);
        void 쓠.쓠쒏.쒜() => domControl.CancelOrder(Side.Buy, false);
        void 쓠.쓠쒏.쒌() => domControl.CancelOrders(o => o.Side == Side.Sell);
        void 쓠.쓠쒏.쒿() => domControl.CancelOrder(Side.Sell, true);
        void 쓠.쓠쒏.쓮() => domControl.CancelOrder(Side.Sell, false);
        void 쓠.쓠쒏.쓺() => domControl.ClosePositions();

        void 쓠.쓠쒏.쓠()
        {
            domControl.CancelOrders(o => true);
            domControl.ClosePositions();
        }

        void 쓠.쓠쒏.쒤() => domControl.ReversePositions();
        void 쓠.쓠쒏.쓖() => domControl.PlaceBreakevenStops();

        /// <summary>The order entry adjusts the SL/TP of the position: the command goes to it under the hotkey's id.</summary>
        void 쓠.쓠쒏.쓯() => InvokeOeTradingOperation(k.쓎());

        void 쓠.쓠쒏.쑾()
        {
            domControl.CancelOrders(o => true);
            domControl.ReversePositions();
        }

        void 쓠.쓠쒏.쒉() => domControl.CancelOrders(o => o.OrderType?.Behavior == OrderTypeBehavior.Limit);
        void 쓠.쓠쒏.쒊() => domControl.CancelOrders(o => o.OrderType?.Behavior == OrderTypeBehavior.Stop);

        /// <summary>The order entry's quantity becomes the position's.</summary>
        void 쓠.쓠쒏.쓎()
        {
            var positions = domControl.OpenPositions;
            if (positions.Length > 0)
                OeQuantity = System.Linq.Enumerable.Sum(positions, p => p.Quantity);
        }
    }
}
