/*
 * Maps a hotkey id, matched against the Hotkeys member names through nameof, to an action on the
 * scalper control. Orders are placed, cancelled, closed and reversed on the control itself,
 * brackets go through the order entry's trading operations, and quantity hotkeys write OeQuantity.
 * One quantity step and one absolute net position are computed up front and shared by the quantity
 * cases. An id that matches no case does nothing.
 */
using System;
using TradingPlatform.BusinessLayer;
using static LadderViewPanelPlugins.Hotkeys;

namespace LadderViewPanelPlugins
{
    public partial class MarketDepthPanel
    {
        /// <summary>
        /// Runs the hotkey of that id on this panel: orders on the depth's symbol and account (limits at the best bid or
        /// ask, market orders, brackets through the order entry), cancelling and flattening, centring, and the order
        /// entry's visibility and quantity.
        /// </summary>
        public void ExecuteHotkey(string id)
        {
            // Without a scalper control there is nothing to act on, so every hotkey is ignored.
            var depth = ScalperControlBase;
            if (depth == null)
                return;
            var symbol = CurrentSymbol;
            // The quantity step is the symbol's LotStep when it is positive. Otherwise, including
            // when there is no symbol, the step is 1.
            double step = symbol?.LotStep > 0 ? symbol.LotStep : 1;
            // This is the size of the net position with the sign dropped: long 5 and short 2 give
            // 3.
            double position = Math.Abs(NetPosition(depth));
            switch (id)
            {
                // Buy limits join the best bid and sell limits the best ask. Without a symbol the
                // price is NaN.
                case nameof(SetBuyLimitOrderHotkey): depth.PlaceOrder(Side.Buy, OrderTypeBehavior.Limit, symbol?.Bid ?? double.NaN); break;
                case nameof(SetSellLimitOrderHotkey): depth.PlaceOrder(Side.Sell, OrderTypeBehavior.Limit, symbol?.Ask ?? double.NaN); break;
                case nameof(BuyMarketHotkey): depth.PlaceOrder(Side.Buy, OrderTypeBehavior.Market); break;
                case nameof(SellMarketHotkey): depth.PlaceOrder(Side.Sell, OrderTypeBehavior.Market); break;
                case nameof(BuyBracketHotkey): InvokeOeTradingOperation("PlaceOrderBuyAction"); break;
                case nameof(SellBracketHotkey): InvokeOeTradingOperation("PlaceOrderSellAction"); break;
                case nameof(CancelAllHotkey): depth.CancelOrders(_ => true); break;
                case nameof(CenterPriceHotkey): depth.ResetScale(); break;
                case nameof(RiskProfileHotkey): ShowPanelSettings(LadderViewConstants.OrdersSettings, null); break;
                case nameof(TriggerFlattenGoFlatPosition): depth.ClosePositions(); break;
                case nameof(TriggerFlattenGoneFlatAnyPosition): depth.CancelOrders(_ => true); depth.ClosePositions(); break;
                case nameof(TriggerFlattenReversePosition): depth.ReversePositions(); break;
                case nameof(TriggerFlattenReverseAnyPosition): depth.CancelOrders(_ => true); depth.ReversePositions(); break;
                case nameof(TriggerFlattenTips): depth.PlaceBreakevenStops(); break;
                case nameof(FocusOrderEntry): ShowOe = true; break;
                case nameof(RefreshOrderEntry): SetOeVisibility(ShowOe); break;
                case nameof(DisableMouseTrading): depth.IsMouseTradingLocked = !depth.IsMouseTradingLocked; break;
                case nameof(EnableKeyboardTrading): ToggleKeyboardTrading(); break;
                case nameof(AddQuantityToOrderEntry): OeQuantity += step; break;
                // The quantity never drops below one step: with step 1 and quantity 1 it stays 1.
                case nameof(SubtractQuantityFromOrderEntry): OeQuantity = Math.Max(step, OeQuantity - step); break;
                // The quantity resets to MinLot when that is positive, otherwise to the step.
                case nameof(ResetOrderEntryQuantity): OeQuantity = symbol?.MinLot > 0 ? symbol.MinLot : step; break;
                case nameof(XPlusOrderEntryQuantity): OeQuantity = Math.Max(step, position); break;
                // These add one or two steps to the position: net 3 with step 0.5 gives 3.5 and 4.
                case nameof(NPlusOrderEntryQuantity): OeQuantity = position + step; break;
                case nameof(NPlus2OrderEntryQuantity): OeQuantity = position + 2 * step; break;
            }
        }

        /// <summary>
        /// Buys add their quantity and sells subtract it. With no open positions the result is 0.
        /// </summary>
        private static double NetPosition(TradingPlatform.PresentationLayer.Renderers.Scalper.ScalperControlBase depth)
        {
            double net = 0;
            foreach (var position in depth.OpenPositions)
                net += position.Side == Side.Buy ? position.Quantity : -position.Quantity;
            return net;
        }
    }
}
