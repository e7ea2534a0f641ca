// Stand-in for the trading platform's API: an account pushed or returned by a vendor.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageAccount : Message
    {
        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public double Balance { get; set; }
        public string AssetId { get; set; }
        public List<AdditionalInfoItem> AccountAdditionalInfo { get; set; }
    }
}
