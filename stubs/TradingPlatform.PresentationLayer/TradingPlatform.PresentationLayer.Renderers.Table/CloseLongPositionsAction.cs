// Stand-in for the trading platform's API: the table alert action that closes the long positions of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CloseLongPositionsAction : TableAlertAction
    {
        public CloseLongPositionsAction(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CloseLongPositionsAction;


        public override object Clone(AlertBase alert) => new CloseLongPositionsAction(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var position in PositionsOf(obj).Where(p => p.Side == Side.Buy).ToList())
                position.Close();
        }
    }
}
