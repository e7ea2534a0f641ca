// Stand-in for the trading platform's API: the table alert action that hides the alert's row.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class HidingAction : TableAlertAction
    {
        public HidingAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.HidingAction;


        public override object Clone(AlertBase alert) => new HidingAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            if (obj is TableRow row)
                row.Visible = false;
        }
    }
}
