// Stand-in for the trading platform's API: an option serie (the options of one underlier and expiration).
using System;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageOptionSerie : Message
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string UnderlierId { get; set; }
        public DateTime ExpirationDate { get; set; }
    }
}
