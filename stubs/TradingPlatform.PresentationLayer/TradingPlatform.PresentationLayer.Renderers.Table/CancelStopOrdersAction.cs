// Stand-in for the trading platform's API: the table alert action that cancels the stop orders of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CancelStopOrdersAction : TableAlertAction
    {
        public CancelStopOrdersAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CancelStopOrdersAction;


        public override object Clone(AlertBase alert) => new CancelStopOrdersAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var order in OrdersOf(obj).Where(o => o.OrderTypeId == OrderType.Stop || o.OrderTypeId == OrderType.StopLimit).ToList())
                Core.Instance.CancelOrder(order);
        }
    }
}
