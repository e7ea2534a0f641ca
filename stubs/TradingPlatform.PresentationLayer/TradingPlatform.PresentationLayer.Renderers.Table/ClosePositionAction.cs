// Stand-in for the trading platform's API: the table alert action that closes the alert's position.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class ClosePositionAction : TableAlertAction
    {
        public ClosePositionAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.ClosePositionAction;


        public override object Clone(AlertBase alert) => new ClosePositionAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            if (obj is Position position)
                position.Close();
        }
    }
}
