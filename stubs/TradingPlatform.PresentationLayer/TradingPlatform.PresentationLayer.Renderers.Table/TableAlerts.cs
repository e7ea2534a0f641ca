// Stand-in for the trading platform's API: the alerts that a table's rows and cells hold (their actions are disposed
// with the table).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableAlerts
    {
        public List<AlertBase> alerts = new List<AlertBase>();
    }
}
