// Stand-in for the trading platform's API: the table alert action that cancels the orders of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CancelAllOrdersAction : TableAlertAction
    {
        public CancelAllOrdersAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CancelAllOrdersAction;


        public override object Clone(AlertBase alert) => new CancelAllOrdersAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var order in OrdersOf(obj).ToList())
                Core.Instance.CancelOrder(order);
        }
    }
}
