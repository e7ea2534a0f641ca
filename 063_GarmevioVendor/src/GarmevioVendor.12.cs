using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor
{
    public sealed partial class GarmevioVendor : Vendor
    {
    }
}
