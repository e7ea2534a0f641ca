// Stand-in for the trading platform's API: the vendor of a connection's description, as registered.
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class VendorInfo
    {
        public VendorInfo(VendorMetaData metaData) => this.MetaData = metaData;

        public VendorMetaData MetaData { get; }
    }
}
