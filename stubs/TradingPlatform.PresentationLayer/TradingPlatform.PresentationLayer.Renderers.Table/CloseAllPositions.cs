// Stand-in for the trading platform's API: the table alert action that closes every open position.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class CloseAllPositions : TableAlertAction
    {
        public CloseAllPositions(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.CloseAllPositions;


        public override object Clone(AlertBase alert) => new CloseAllPositions(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var position in Core.Instance.Positions)
                position.Close();
        }
    }
}
