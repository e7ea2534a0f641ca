// Stand-in for the trading platform's API: the table alert action that places a market order of the action's side and quantity for the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class PlaceOrderAction : TableAlertAction
    {
        public PlaceOrderAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.PlaceOrderAction;

        public const string SideSettingName = "Side";
        public const string QuantitySettingName = "Quantity";

        public Side Side { get; set; }

        public double Quantity { get; set; } = 1;

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemString(SideSettingName, this.Side.ToString()));
                settings.Add(new SettingItemString(QuantitySettingName, this.Quantity.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                return settings;
            }
            set
            {
                base.Settings = value;
                if (value.TryGetValue(SideSettingName, out string side))
                    this.Side = System.Enum.Parse<Side>(side);
                if (value.TryGetValue(QuantitySettingName, out string quantity))
                    this.Quantity = double.Parse(quantity, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public override object Clone(AlertBase alert) => new PlaceOrderAction(alert) { Enabled = this.Enabled, Side = this.Side, Quantity = this.Quantity };

        public override void Run(object obj)
        {
            this.PlaceMarketOrder(obj, this.Side);
        }

        protected void PlaceMarketOrder(object obj, Side side)
        {
            var symbol = SymbolOf(obj);
            var account = AccountOf(obj);
            if (symbol == null || account == null)
                return;
            var result = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = side, Quantity = this.Quantity, OrderTypeId = OrderType.Market });
            if (result.Status != TradingOperationResultStatus.Success)
                this.Notify("Order", result.Message);
        }
    }
}
