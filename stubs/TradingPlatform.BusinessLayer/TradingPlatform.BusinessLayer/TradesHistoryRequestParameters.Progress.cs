// Stand-in for the trading platform's API: where a vendor reports how far loading the trades has come (0..1).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryRequestParameters
    {
        public IProgress<float> Progress { get; set; }
    }
}
