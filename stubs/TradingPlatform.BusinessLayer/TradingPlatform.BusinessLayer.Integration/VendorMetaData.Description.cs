// Stand-in for the trading platform's API: the text that describes a vendor in the connections screen.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class VendorMetaData
    {
        public string VendorDescription { get; set; }
    }
}
