/*
 * Lets the user edit the stop-loss and take-profit attached to an open position, then turns each
 * edit into an order request. Populate stores the starting SL/TP holders twice: once in the bound
 * properties the screen edits, and once in the _prev fields that serve as the baseline. Submitting
 * builds a market request that carries the edited holders. That request is used only for
 * validation and the confirmation text. On confirmation, ApplyChanges runs UpdateSLTP once for
 * stop-loss and once for take-profit. Each call cancels, modifies or places one close order, and
 * the window then closes.
 */
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    public class ModifyPositionViewModel: PositionViewModel
    {
        /// <summary>
        /// An order type counts as usable for SL/TP only when the bit with value 2 is set in its
        /// Usage flags; UpdateSLTP filters on this when picking the order type.
        /// </summary>
        private const int SltpOrderTypeUsageMask = 2;

        #region Properties

        private SlTpHolder _stopLoss;
        private SlTpHolder _takeProfit;
        /// <summary>
        /// These baselines are set only in Populate, so every later comparison in UpdateSLTP is
        /// made against the holders as they were when the screen opened.
        /// </summary>
        private SlTpHolder _prevStopLoss;
        private SlTpHolder _prevTakeProfit;

        [Bindable("stopLoss")]
        private SlTpHolder StopLoss
        {
            get => _stopLoss;
            set => SetValue(ref _stopLoss, value);
        }

        [Bindable("takeProfit")]
        private SlTpHolder TakeProfit
        {
            get => _takeProfit;
            set => SetValue(ref _takeProfit, value);
        }
        #endregion

        public override void Populate(OrderEntryModel model)
        {
            base.Populate(model);

            // The chained assignment puts the same holder into both the edited value and its
            // baseline, so nothing counts as changed until the user edits it.
            StopLoss = _prevStopLoss = model.OrderParameters.StopLoss;
            TakeProfit = _prevTakeProfit = model.OrderParameters.TakeProfit;
        }
        private void UpdateSLTP(Order order, SlTpHolder prevHolder, SlTpHolder newHolder)
        {
            // If SlTpHolder's default equality sees no change, no request is sent; this includes
            // the case where both holders are null.
            if (EqualityComparer<SlTpHolder>.Default.Equals(prevHolder, newHolder)) return;

            // A null new holder means the user removed the level. The existing order is cancelled;
            // if there is no order, nothing happens.
            if (newHolder == null)
            {
                if (order != null) Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = order, SendingSource = OrderEntryDefines.Constants.QO_SLTP_MODIFICATION_SOURCE });
                return;
            }

            var side = Position.Side;
            // Trailing always maps to MarketTrail, whatever its type. A non-trailing stop-loss
            // maps to StopMarket, and a non-trailing take-profit maps to LimitClose.
            var orderTypeBehavior = newHolder.IsTrailing
                ? OrderTypeBehavior.MarketTrail
                : (newHolder.Type == CloseOrderType.SL ? OrderTypeBehavior.StopMarket : OrderTypeBehavior.LimitClose);
            // The null-conditionals make newOrderType null when the connection, its business
            // objects or its order types are missing. That null is reported as an error below.
            var newOrderType = Core.Instance.Connections[Position.ConnectionId]?.BusinessObjects?.OrderTypes?.FirstOrDefault(type =>
               type.Behavior == orderTypeBehavior && ((int)type.Usage & SltpOrderTypeUsageMask) == SltpOrderTypeUsageMask);

            // An existing order is modified in place only if a matching type was found. Otherwise
            // the request falls through to the error or to placing a new order.
            if (order != null && newOrderType != null)
            {
                var orderRequestParameters = new ModifyOrderRequestParameters(order) { OrderTypeId = newOrderType.Id };
                if (newHolder.IsTrailing)
                {
                    orderRequestParameters.TrailOffset = newHolder.Price;
                }
                else
                {
                    // A relative price is an offset, and its sign puts the stop-loss against the
                    // position and the take-profit with it. Example: for a buy position, an SL of
                    // 10 passes -10 to Symbol.CalculatePrice and a TP of 10 passes +10; for a sell
                    // position both signs flip.
                    var price = newHolder.PriceMeasurement == PriceMeasurement.Absolute
                        ? newHolder.Price
                        : Symbol.CalculatePrice(Position.OpenPrice, newHolder.Price * (newHolder.Type == CloseOrderType.SL ? (side == Side.Buy ? -1 : 1) : (side == Side.Buy ? 1 : -1)));

                    // StopMarket orders take the value as their trigger, while LimitClose orders
                    // take it as their limit price.
                    if (orderTypeBehavior == OrderTypeBehavior.StopMarket)
                        orderRequestParameters.TriggerPrice = price;
                    else
                        orderRequestParameters.Price = price;
                }

                Core.Instance.ModifyOrder(orderRequestParameters);
            }
            else
            {
                // This is reached both when no order exists and when an order exists but no SL/TP
                // order type matched.
                if (newOrderType == null)
                {
                    Application.Instance.Notifications.ShowError(OrderEntryDefines.ErrorMessages.NO_RELEVANT_SL_TP, null);
                    return;
                }

                // A trailing holder's Price is used as the raw trail offset. Only non-trailing
                // relative prices are converted, using the same sign rule as the modify branch.
                double price = newHolder.Price;
                if (!newHolder.IsTrailing && newHolder.PriceMeasurement == PriceMeasurement.Relative)
                    price = Symbol.CalculatePrice(Position.OpenPrice, newHolder.Price * (newHolder.Type == CloseOrderType.SL ? (side == Side.Buy ? -1 : 1) : (side == Side.Buy ? 1 : -1)));

                // The new close order takes the side opposite to the position and its full
                // quantity, and is linked to the position by its Id.
                var placeOrder = new PlaceOrderRequestParameters
                {
                    Symbol = Symbol,
                    Account = Account,
                    Side = Position.Side == Side.Buy ? Side.Sell : Side.Buy,
                    Quantity = Position.Quantity,
                    OrderTypeId = newOrderType.Id,
                    PositionId = Position.Id
                };
                if (orderTypeBehavior == OrderTypeBehavior.MarketTrail)
                {
                    placeOrder.TrailOffset = price;
                }
                else if (orderTypeBehavior == OrderTypeBehavior.StopMarket)
                {
                    placeOrder.TriggerPrice = price;
                }
                else
                {
                    placeOrder.Price = price;
                }
                Core.Instance.PlaceOrder(placeOrder);
            }
        }
        #region Commands

        // override
        private protected override void OnSubmitCmdExecuted(object obj)
        {
            if (Position == null) return;

            // This market request is never sent. It only carries the edited SL/TP through
            // validation and into the confirmation text.
            PlaceOrderRequestParameters data = new PlaceOrderRequestParameters()
            {
                Symbol = Symbol,
                Account = Account,
                Side = Position.Side
            };

            data.OrderTypeId = Symbol.GetAlowedOrderTypes(OrderTypeUsage.QuickOrder)?.FirstOrDefault(type => type.Behavior == OrderTypeBehavior.Market)?.Id;

            data.Quantity = Position.Quantity;
            data.StopLoss = StopLoss;
            data.TakeProfit = TakeProfit;

            var parameters = data;
            if (parameters.OrderType != null)
            {
                // The time in force is the first one the order type allows, or the default when
                // the list is empty.
                parameters.TimeInForce = parameters.OrderType.AllowedTifs.FirstOrDefault();
            }

            // A failed validation shows its own error and stops before any confirmation appears.
            if (!Validate(parameters))
                return;

            // ApplyChanges runs when the user answers Yes. It also runs straight away with Yes
            // when the confirmation setting is not a true bool.
            ShowConfirmationMessageBox(GetConfirmMessage(parameters), ApplyChanges, OrderEntryDefines.Constants.CONFIRM_SL_TP_MESSAGEBOX_IDENTIFIER);
        }

        private string GetConfirmMessage(OrderRequestParameters parametrs)
        {
            // An empty string stands in for the Id when the position has already been cleared.
            return "Are you sure you want to change your SL/TP for position " + (Position?.Id ?? string.Empty) + "\n" +
                $"{Symbol}\n" +
                OrderType.GetSLTPComfirmMessage(parametrs) + "\n" +
                $"Current Account is {Account}.";
        }

        private bool Validate(OrderRequestParameters parameters)
        {
            // A null order type means no allowed QuickOrder market type was found for the symbol.
            if (parameters.OrderType == null)
            {
                Application.Instance.Notifications.ShowError(OrderEntryDefines.ErrorMessages.NO_RELEVANT_SL_TP, null);
                return false;
            }

            var validate = parameters.OrderType.ValidateOrderRequestParameters(parameters);
            if (validate.State != ValidateState.Ok)
            {
                Application.Instance.Notifications.ShowError(validate.Reason, null);
                return false;
            }

            return true;
        }

        private void ApplyChanges(MessageBoxResult result)
        {
            // Position may already be null if Core removed it while the dialog was open.
            if (result != MessageBoxResult.Yes || Position == null)
                return;

            // Each level is compared with its own baseline and applied to the live order that the
            // position currently holds for it.
            UpdateSLTP(Position.StopLoss, _prevStopLoss, StopLoss);
            UpdateSLTP(Position.TakeProfit, _prevTakeProfit, TakeProfit);

            // Clearing Position first makes its setter detach the Updated handler before the
            // window closes.
            Position = null;
            Window.Close(PluginClosingContext.CLOSING_INITIATED_FROM_PLUGIN);
        }
        #endregion
    }
}
