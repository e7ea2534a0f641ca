// Stand-in for the trading platform's API: what an order message also carries for the orders history (the orders history storage keeps it).
using System;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOpenOrder
    {
        public DateTime ExpirationTime { get; set; }
        public double TrailOffset { get; set; }
        public double AverageFillPrice { get; set; }
        public string PositionId { get; set; }
        public string Comment { get; set; }
    }
}
