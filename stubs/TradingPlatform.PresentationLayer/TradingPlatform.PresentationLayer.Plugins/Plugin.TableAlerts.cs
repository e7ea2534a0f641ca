// Stand-in for the trading platform's API: the alerts that a panel's table may hold, and whether the panel offers them.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public bool AlertsAllowed { get; set; }

        protected virtual List<AlertData> TableAlertsData { get; set; } = new List<AlertData>();
    }
}
