// Stand-in for the trading platform's API: the table alert action that cancels the alert's order.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CancelOrderAction : TableAlertAction
    {
        public CancelOrderAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CancelOrderAction;


        public override object Clone(AlertBase alert) => new CancelOrderAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            if (obj is Order order)
                Core.Instance.CancelOrder(order);
        }
    }
}
