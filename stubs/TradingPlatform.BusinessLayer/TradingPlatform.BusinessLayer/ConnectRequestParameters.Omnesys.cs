// Stand-in for the trading platform's API: the id of the connection being connected, and where its progress goes.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectRequestParameters
    {
        public string ConnectionId { get; set; }

        public IProgress<string> ConnectingProgress { get; set; } = new Progress<string>();
    }
}
