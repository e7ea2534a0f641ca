// Stand-in for the trading platform's API: the table alert action that closes the losing positions of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CloseNegativePositionsAction : TableAlertAction
    {
        public CloseNegativePositionsAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CloseNegativePositionsAction;


        public override object Clone(AlertBase alert) => new CloseNegativePositionsAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var position in PositionsOf(obj).Where(p => p.GrossPnL?.Value < 0).ToList())
                position.Close();
        }
    }
}
