// Stand-in for the trading platform's API: where a vendor reports how its connecting goes (the platform shows it).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectRequestParameters
    {
        public IProgress<string> ConnectingProgress { get; set; }
    }
}
