// Stand-in for the trading platform's API: the table alert action that places a buy market order for the alert's symbol.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class PlaceBuyMarkerOrder : PlaceOrderAction
    {
        public PlaceBuyMarkerOrder(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.PlaceBuyMarkerOrder;

        public override object Clone(AlertBase alert) => new PlaceBuyMarkerOrder(alert) { Enabled = this.Enabled, Side = this.Side, Quantity = this.Quantity };

        public override void Run(object obj)
        {
            this.PlaceMarketOrder(obj, Side.Buy);
        }
    }
}
