// Stand-in for the trading platform's API: the margin that a vendor computes for an order (none unless the vendor
// says).
namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual MarginInfo GetMarginInfo(OrderRequestParameters parameters) => null;
    }
}
