// Stand-in for the trading platform's API: an asset (currency) a vendor offers.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageAsset : Message
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double MinimumChange { get; set; }
    }
}
