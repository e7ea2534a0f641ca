// Stand-in for the trading platform's API: what a chart also hands the volume-analysis screen for a drawn tool: how to
// redraw the chart, its sessions and the time zone it shows.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class VolumeAnalysisParameters
    {
        public Action RefreshChart { get; set; }

        public ISessionsContainer SessionsContainer { get; set; }

        public TimeZone CurrentTimezone { get; set; }
    }
}
