// Stand-in for the trading platform's API: the platform's order table (a plug-in of the host, not here), which trading
// panels open by its name and host in their window: it keeps the order's symbol, account and quantity that the panel
// shares with it (its account: the one set, else the symbol's connection's default), hands the current order
// parameters for an order type (the prices it takes at the market), and places the orders that the panel asks for unless
// trading is locked on it.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderTablePlugin : Plugin
    {
        public const string PluginName = nameof(OrderTablePlugin);

        public static PluginInfo GetInfo() => new PluginInfo { Name = PluginName, Title = PluginName, WindowParameters = NativeWindowParameters.Panel };

        public override Symbol CurrentSymbol
        {
            get => base.CurrentSymbol ?? this.GetSharedPropertyValue("Common.Symbol.New") as Symbol;
            set => base.CurrentSymbol = value;
        }

        public override Account CurrentAccount
        {
            get
            {
                var account = base.CurrentAccount ?? this.GetSharedPropertyValue("OE.Account.Save") as Account;
                return this.CurrentSymbol?.GetDefaultAccount(account) ?? account;
            }
            set => base.CurrentAccount = value;
        }

        /// <summary>The quantity of the orders, in lots (1 until the panel sets it).</summary>
        public double Quantity => this.GetSharedPropertyValue("Toolbar.OeQuantity") is double quantity && quantity > 0 ? quantity : 1;

        public bool IsTradingLocked => this.GetSharedPropertyValue("IsTradingLocked") is true;

        public PlaceOrderRequestParameters CurrentPlaceOrderParameters(OrderType orderType) => new PlaceOrderRequestParameters
        {
            Symbol = this.CurrentSymbol,
            Account = this.CurrentAccount,
            OrderTypeId = orderType?.Id,
            Quantity = this.Quantity,
            // The prices that its type takes start at the market (the last price, else the bid) until the caller sets them.
            Price = orderType?.Behavior is OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit ? this.MarketPrice : double.NaN,
            TriggerPrice = orderType?.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit ? this.MarketPrice : double.NaN,
            SendingSource = this.GetSharedPropertyValue("OESendingSource") as string,
        };

        private double MarketPrice => this.CurrentSymbol is Symbol symbol ? (double.IsNaN(symbol.Last) ? symbol.Bid : symbol.Last) : double.NaN;

        /// <summary>Places the order (a new one); false when trading is locked here or the connection refuses it.</summary>
        public bool TryPlaceOrder(OrderRequestParameters requestParameters, Action onSuccessCallback = null)
        {
            if (this.IsTradingLocked || requestParameters is not PlaceOrderRequestParameters parameters)
                return false;
            var result = Core.Instance.PlaceOrder(parameters);
            if (result.Status != TradingOperationResultStatus.Success)
                return false;
            onSuccessCallback?.Invoke();
            return true;
        }
    }
}
