// Stand-in for the trading platform's API: the answer of a vendor's Ping.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class PingResult
    {
        public PingEnum State { get; set; }
        public TimeSpan RoundTripTime { get; set; }
        public bool StopReconnecting { get; set; }

        public static PingResult Disconnected() => new PingResult { State = PingEnum.Disconnected };
    }
}
