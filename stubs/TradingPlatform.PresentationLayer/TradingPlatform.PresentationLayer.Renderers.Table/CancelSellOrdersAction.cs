// Stand-in for the trading platform's API: the table alert action that cancels the sell orders of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CancelSellOrdersAction : TableAlertAction
    {
        public CancelSellOrdersAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CancelSellOrdersAction;


        public override object Clone(AlertBase alert) => new CancelSellOrdersAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var order in OrdersOf(obj).Where(o => o.Side == Side.Sell).ToList())
                Core.Instance.CancelOrder(order);
        }
    }
}
