// Stand-in for the trading platform's API: the table alert action that closes the positions of the alert's symbol.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class ClosePositionBySymbol : TableAlertAction
    {
        public ClosePositionBySymbol(AlertBase alert)
            : base(alert)
        {
        }

        protected override TableAlertActionCodes ActionCode => TableAlertActionCodes.ClosePositionBySymbol;


        public override object Clone(AlertBase alert) => new ClosePositionBySymbol(alert) { Enabled = this.Enabled };

        public override void Run(object obj)
        {
            foreach (var position in PositionsOf(obj).ToList())
                position.Close();
        }
    }
}
