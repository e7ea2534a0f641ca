/*
 * A view model that edits an existing order by reusing the regular order entry flow. Assigning
 * Order copies its side, and populating fills the additional settings from the order, enabling or
 * hiding them according to trading rules. Requests are built as modify parameters carrying the
 * order id and are sent only after the user confirms. The constructor subscribes to order removal
 * and local order deletion, and Dispose unsubscribes. If the edited order disappears, the window
 * closes with a message. Order is set to null on every exit path, so later removal events stop
 * matching.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using OrderEntryPanel.L10n;
using OrderEntryPanel.ViewModels;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Utils;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    /// <summary>
    /// The view model for the order modification panel.
    /// </summary>
    public class ModifyOrderViewModel : RegularOrderEntryViewModel
    {
        #region Properties

        /// <summary>
        /// The selected side.
        /// </summary>
        [Bindable("side")]
        private Side Side
        {
            get => side;
            set => SetValue(ref side, value);
        }
        private Side side;

        #region AllowModifyOrderType

        [Bindable("allowModifyOrderType")]
        private bool AllowModifyOrderType
        {
            get { return allowModifyOrderType; }
            set
            {
                // The HTML is updated only when SetValue reports that the value actually changed.
                if (!SetValue(ref allowModifyOrderType, value))
                    return;

                // Adds or removes the modify-order-type button style so that it matches the rule
                // result.
                this.Window?.Browser?.UpdateHtml(PluginStrings.ModifyOrderType, this.AllowModifyOrderType ? HtmlAction.Add : HtmlAction.Remove, TPStyle.ButtonModifyOrderStyle);
            }
        }
        private bool allowModifyOrderType;

        #endregion

        #region Order

        /// <summary>
        /// The order which will be modified.
        /// </summary>
        [Bindable("order")]
        public IOrder? Order
        {
            get => order;
            set
            {
                if (!SetValue(ref order, value))
                    return;

                // Side follows a non-null order only. Clearing Order leaves the previous side in
                // place.
                if (this.Order != null)
                    this.Side = this.Order.Side;
            }
        }
        private IOrder? order;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor for ModifyOrderViewModel.
        /// </summary>
        public ModifyOrderViewModel()
        {
            // These are events on the Core.Instance singleton, so they keep a reference to this
            // instance until Dispose removes the handlers.
            Core.Instance.OrderRemoved += Instance_OnOrderRemoved;
            Core.Instance.LocalOrders.Updated += Instance_OnLocalOrdersUpdated;
        }

        #endregion

        #region Methods

        private protected override void PopulateSettings(OrderEntryModel model)
        {
            base.PopulateSettings(model);

            // Settings are built from the model's parameters and then overlaid with the model's
            // additional parameters. ApplyAdditionalParameters then overlays the order's own
            // AdditionalInfo, so the order's values win.
            var parameters = OrderType.GetOrderSettings(model.OrderParameters, new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots });
            parameters.UpdateValues(model.OrderParameters.AdditionalParameters);
            this.ApplyAdditionalParameters(parameters);

            // This rule is checked against the account alone. Only an Allowed status enables the
            // order type change.
            this.AllowModifyOrderType = Core.Instance.RulesManager.IsAllowed(PluginStrings.AllowModifyOrderType, this.Account).Status == TradingOperationStatus.Allowed;
        }

        private protected override void RefreshOrderTypes()
        {
            var orderTypes = GetAllowedOrderTypes();
            this.OrderTypes = orderTypes;
        }

        private protected override void UpdateSLTPValues()
        {
            // Updates are suppressed while settings are being populated, and base logic runs only
            // afterwards.
            if (this.IsPopulatingNow)
                return;

            base.UpdateSLTPValues();
        }

        private protected override void ApplyAdditionalParameters(IList<SettingItem> parameters)
        {
            // The condition is false when Order or AdditionalInfo is null, or when the info is
            // empty. In that case the parameters keep the model values.
            if (Order?.AdditionalInfo?.Count > 0)
            {
                parameters.UpdateValues(Order.AdditionalInfo);
            }

            base.ApplyAdditionalParameters(parameters);

            // These two rules are checked per account, symbol and order type. Any status other
            // than Allowed counts as forbidden.
            var allowModifyTimeInForce = Core.Instance.RulesManager.IsAllowed(PluginStrings.AllowModifyTimeInForce, this.Account, this.Symbol, OrderType).Status == TradingOperationStatus.Allowed;
            var allowModifyExpirationDate = Core.Instance.RulesManager.IsAllowed(PluginStrings.AllowModifyExpirationDate, this.Account, this.Symbol, OrderType).Status == TradingOperationStatus.Allowed;
            
            if (this.AdditionalParameters.TryGetItemByName(Strings.TimeInForce, out var timeInForce))
            {
                timeInForce.Enabled = allowModifyTimeInForce;
            }

            if (this.AdditionalParameters.TryGetItemByName(PluginStrings.Expiration, out var expiration))
            {
                expiration.Enabled = allowModifyExpirationDate;
            }

            // The expiration date is hidden rather than disabled when that rule is not allowed.
            if (this.AdditionalParameters.TryGetItemByName(PluginStrings.ExpirationDate, out var expirationDate))
            {
                expirationDate.Visible = allowModifyExpirationDate;
            }

            // Tag and Comment are both enabled by the expiration-date rule result.
            if (this.AdditionalParameters.TryGetItemByName(PluginStrings.Tag, out var tag))
            {
                tag.Enabled = allowModifyExpirationDate;
            }

            if (this.AdditionalParameters.TryGetItemByName(PluginStrings.Comment, out var comment))
            {
                comment.Enabled = allowModifyExpirationDate;
            }
        }

        /// <summary>
        /// Gets order parameters of ModifyOrder.
        /// </summary>
        public override OrderRequestParameters GetOrderParameters()
        {
            // With no order to modify, such as after removal or closing, no parameters are
            // produced.
            if (this.Order == null)
                return null;

            var parameters = base.GetOrderParameters();

            // The id is attached only when the base returned modify parameters.
            if (parameters is ModifyOrderRequestParameters modifyOrderParameters)
                modifyOrderParameters.OrderId = this.Order?.Id;

            return parameters;
        }

        internal override bool PlaceOrder(OrderRequestParameters parameters, Action? onSuccess = null)
        {
            // Invalid parameters return false without showing a confirmation.
            if (!parameters.IsValid())
                return false;

            // The method returns true once the confirmation is shown. The actual modification
            // happens later in the callback.
            this.ConfirmPlaceOrder(parameters.OrderType.GetConfirmMessage(parameters, new FormatSettings { DisplayQuantityInLots = DisplayQuantityInLots }), callbackResult =>
            {
                // Any answer other than Yes cancels and leaves the window open.
                if (callbackResult != MessageBoxResult.Yes)
                    return;

                // Clearing Order first makes ClearOrdersCache ignore removal events that the
                // modification may trigger.
                this.Order = null;

                // The "as" cast yields null if the parameters are not modify parameters.
                Core.Instance.ModifyOrder(parameters as ModifyOrderRequestParameters);
                this.Window.Close();
            }, "Reason:"
            );

            return true;
        }

        public override void Dispose()
        {
            Core.Instance.OrderRemoved -= Instance_OnOrderRemoved;
            Core.Instance.LocalOrders.Updated -= Instance_OnLocalOrdersUpdated;

            base.Dispose();
        }

        private protected override OrderRequestParameters? CreateOrderRequestParameters()
        {
            // The request is seeded from the current order.
            var modifyOrderParameters = new ModifyOrderRequestParameters(this.Order);

            // Stop loss and take profit lists start empty.
            modifyOrderParameters.StopLossItems.Clear();
            modifyOrderParameters.TakeProfitItems.Clear();

            return modifyOrderParameters;
        }

        private void Instance_OnOrderRemoved(Order e)
        {
            this.ClearOrdersCache(e);
        }

        private void Instance_OnLocalOrdersUpdated(object sender, TradingPlatform.BusinessLayer.LocalOrders.LocalOrderEventArgs e)
        {
            // Only deletions matter here. Creations and updates are ignored.
            if (e.Lifecycle != EntityLifecycle.Deleted)
                return;

            this.ClearOrdersCache(e.LocalOrder);
        }

        private void ClearOrdersCache(ITradingObject e)
        {
            if (this.Order == null)
                return;

            // Events about other orders are ignored. Example: while editing an order with id A,
            // the removal of B does nothing.
            if (this.Order.Id != e.Id)
                return;


            // Order is cleared before the message, so a second event for the same order returns
            // early instead of showing another box.
            this.Order = null;

            Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
            {
                Message = loc._("Order no longer exists.", null, PluginStrings.OrdersPanelDomain),
                Buttons = MessageBoxButton.Ok
            }, null);

            this.Window.Close();
        }

        private protected override void CloseWindow(object? e)
        {
            // Clearing Order on close makes removal events arriving afterwards return early.
            this.Order = null;

            base.CloseWindow(e);
        }

        #endregion
    }
}
