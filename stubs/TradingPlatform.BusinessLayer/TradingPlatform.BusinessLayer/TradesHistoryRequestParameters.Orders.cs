// Stand-in for the trading platform's API: where a request for the trades history reports its progress, and whether it
// asks the server again instead of what was kept.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryRequestParameters
    {
        public IProgress<string> Progress { get; set; }

        public bool ForceReload { get; set; }
    }
}
