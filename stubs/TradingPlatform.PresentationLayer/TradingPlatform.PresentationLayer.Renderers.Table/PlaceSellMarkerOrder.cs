// Stand-in for the trading platform's API: the table alert action that places a sell market order for the alert's symbol.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class PlaceSellMarkerOrder : PlaceOrderAction
    {
        public PlaceSellMarkerOrder(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.PlaceSellMarkerOrder;

        public override object Clone(AlertBase alert) => new PlaceSellMarkerOrder(alert) { Enabled = this.Enabled, Side = this.Side, Quantity = this.Quantity };

        public override void Run(object obj)
        {
            this.PlaceMarketOrder(obj, Side.Sell);
        }
    }
}
