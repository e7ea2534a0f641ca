// Stand-in for the trading platform's API: how many of the vendor's connections may be connecting at once.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class VendorMetaData
    {
        public int SimultaneousConnectingProcessLimit { get; set; }
    }
}
